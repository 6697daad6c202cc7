/*
 * Moves a crowd member at random with its Rigidbody2D, steering away from the level edge it last
 * touched, and kills it when a "Weapon" collider touches it. BystanderManager calls initialize
 * after each copy is made and receives the death report. BystanderManager calls flee to send it
 * away from the avatar, and from then on it ignores edges and random speed changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bystander : MonoBehaviour {

	/// <summary>
	/// Edge from the last bound contact; it steers the next random velocity and is reset to none
	/// after use.
	/// </summary>
	LevelBounds.Position lastLevelBoundColliderPosition;

	public List<Sprite> possibleSkins;
	SpriteRenderer spriteRenderer;

	public List<Sprite> bloodSprites;

	public float framesPerSecond;
	public float bloodStartTime;

	public BystanderManager manager;

	public float speed = 1;
	
	public float changeSpeedThreshold = 0.005f;
	public float stopSpeedThreshold = 0.05f;

	public bool alive = true;

	public Avatar avatar;

	bool fleeing;
	public float fleeSpeed = 2;
	// Use this for initialization
	void Start () {
	
	}

	public void initialize() {
		spriteRenderer = renderer as SpriteRenderer;
		// The integer Random.Range excludes its upper bound, so any skin index can be picked.
		Sprite sprite = possibleSkins[Random.Range(0, possibleSkins.Count)];
		spriteRenderer.sprite = sprite;
		transform.position = new Vector2(Random.Range(-1.2f, 1.2f), Random.Range(-0.87f, -0.15f));
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate() {
		if(!alive) {
			return;
		}
		if(fleeing) {
			return;
		}
		// Stopped bystanders start moving with chance changeSpeedThreshold per physics step, and
		// moving ones stop with chance stopSpeedThreshold; at 0.05 a walk lasts about 20 steps on
		// average.
		float currentSpeed = rigidbody2D.velocity.magnitude;
		if((currentSpeed == 0 && Random.Range(0f, 1f) < changeSpeedThreshold) || 
			(currentSpeed != 0 && Random.Range(0f, 1f) < stopSpeedThreshold)) {
			changeMovementSpeed();
		}
	}

	/// <summary>
	/// Toggles: a moving bystander stops, and a stopped one gets a new random velocity.
	/// </summary>
	void changeMovementSpeed() {
		if(rigidbody2D.velocity.magnitude > 0) {
			rigidbody2D.velocity = Vector2.zero;
			return;
		}
		float newXSpeed = Random.Range(-1f, 1f);
		float newYSpeed;
		// After touching the up bound, y is drawn from [-1, -0.5], which always heads back down;
		// left and right work the same way for x.
		if(lastLevelBoundColliderPosition == LevelBounds.Position.up) {
			newYSpeed = Random.Range(-1f, -0.5f);
		} else if(lastLevelBoundColliderPosition == LevelBounds.Position.down) {
			newYSpeed = Random.Range(0.5f, 1f);
		} else {
			newYSpeed = Random.Range(-1f, 1f);
		}
		if(lastLevelBoundColliderPosition == LevelBounds.Position.left) {
			newXSpeed = Random.Range(0.5f, 1f);
		} else if(lastLevelBoundColliderPosition == LevelBounds.Position.right) {
			newXSpeed = Random.Range(-1f, -0.5f);
		} else {
			newXSpeed = Random.Range(-1f, 1f);
		}
		// Each component is at most speed, so a diagonal walk can reach about 1.41 times speed.
		rigidbody2D.velocity = new Vector2 (newXSpeed * speed, newYSpeed * speed);
		lastLevelBoundColliderPosition = LevelBounds.Position.none;
	}
	
	void OnTriggerEnter2D(Collider2D collider) {
		if(!alive) {
			return;
		}
		// Fleeing bystanders skip bound contacts and keep their flee velocity.
		if(!fleeing && collider.CompareTag("LevelBound")) {
			LevelBounds boundCollider = collider.transform.GetComponent<LevelBounds>();
			lastLevelBoundColliderPosition = boundCollider.position;
			changeMovementSpeed();
		} else if(collider.CompareTag("Weapon")) {
			alive = false;
			rigidbody2D.velocity = Vector2.zero;
			// Covers a weapon hit before initialize has cached the renderer.
			if(spriteRenderer == null) {
				spriteRenderer = renderer as SpriteRenderer;
			}
			spriteRenderer.sprite = bloodSprites[Random.Range(0, bloodSprites.Count)];
			transform.localEulerAngles = new Vector3(0f , 0f, Random.Range(0f, 360f));
			bloodStartTime = Time.time;
			fleeing = false;
			manager.bystanderDied(this);
		}
	}

	/// <summary>
	/// e.g. bystander at (0.5, 0.2) and avatar at (0, 0) gives direction (0.5, 0), so the velocity
	/// is (fleeSpeed, 0); upward motion is removed, and one straight above the avatar gets a zero
	/// vector and stays put.
	/// </summary>
	internal void flee ()
	{
		fleeing = true;
		Vector2 direction = transform.position - avatar.transform.position;
		if(direction.y > 0) {
			direction.y = 0;
		}
		rigidbody2D.velocity = direction.normalized * fleeSpeed;
	}
}
