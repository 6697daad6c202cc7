/*
 * Moves an object steadily along a direction that holding Fire1 re-aims toward the mouse's world
 * point. It also turns smoothly toward that heading.
 */
using UnityEngine;

public class ZombieController : MonoBehaviour {
	
	public float moveSpeed;
	private Vector3 moveDirection;
	public float turnSpeed;
	
	// Use this for initialization
	void Start () {
		moveDirection = Vector3.right;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 position = transform.position;
		if (Input.GetButton ("Fire1")) {
			moveDirection = Camera.main.ScreenToWorldPoint (Input.mousePosition) - position;
			moveDirection.z = 0f;
			moveDirection.Normalize ();
		}
		// Lerping by deltaTime toward a point moveSpeed ahead moves moveSpeed × deltaTime per
		// frame.
		Vector3 target = moveDirection * moveSpeed + position;
		transform.position = Vector3.Lerp (position, target, Time.deltaTime);
		float targetAngle = Mathf.Atan2 (moveDirection.y, moveDirection.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Slerp (transform.rotation, 
			Quaternion.Euler (0f, 0f, targetAngle), 
			turnSpeed * Time.deltaTime);
	}
}
