/*
 * Turns keyboard input into movement and shots for the player character each frame. It stays still
 * while the static GameController.immobilePlayer flag is set. GameController calls startRound to
 * put it back at its starting spot before each round, and enrage before the third round. Shots are
 * copies of a blueprint EnergyBall, which aims them from its own reading of the keys.
 */
using UnityEngine;

public class Avatar : MonoBehaviour {
	public float speed;

	public EnergyBall energyBallBluePrint;

	bool facingLeft;

	/// <summary>
	/// Captured once in Awake and restored by startRound, so each round starts from the scene's
	/// placement.
	/// </summary>
	Vector3 standardPosition;

	float lastKnownXSpeed;

	/// <summary>
	/// Set by startRound so that the Space/Ctrl press that closed the round's window does not also
	/// fire; Update does nothing until all fire keys are released.
	/// </summary>
	bool roundStartedThisFrame;

	bool enraged;

	// Use this for initialization
	void Start () {
	
	}

	void Awake() {
		standardPosition = transform.localPosition;
		
	}

	// Update is called once per frame
	void Update () {
		// Static flag that GameController sets between rounds and clears when a round starts.
		if(GameController.immobilePlayer) {
			return;
		}
		if(roundStartedThisFrame) {
			if(!Input.GetKey(KeyCode.Space) && !Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl)) {
				roundStartedThisFrame = false;
			} else {
				return;
			}
		}
		float newXSpeed = 0;
		float newYSpeed = 0;
		if(Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) {
			newYSpeed -= speed;
		}
		if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {
			newYSpeed += speed;
		}
		if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {
			newXSpeed -= speed;
		}
		if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
			newXSpeed += speed;
		}
		
		// Only motion toward an edge is stopped once past it, so moving back inside still works;
		// the bounds are tested before the step, so one frame's movement can pass them slightly.
		if(newYSpeed > 0) {
			if(transform.position.y > 0.54) {
				newYSpeed = 0;
			}
		}
		if(newYSpeed < 0) {
			if(transform.position.y < -0.84) {
				newYSpeed = 0;
			}
		}
		if(newXSpeed > 0) {
			if(transform.position.x > 1.25) {
				newXSpeed = 0;
			}
		}
		if(newXSpeed < 0) {
			if(transform.position.x <-1.25) {
				newXSpeed = 0;
			}
		}
		
		transform.localPosition = transform.localPosition + (new Vector3(newXSpeed, newYSpeed, 0) * Time.deltaTime);
		lastKnownXSpeed = newXSpeed;
		// With no horizontal key the speed is 0, and neither rotation nor facingLeft changes, so
		// the avatar keeps facing its last direction; the 180° turn around Y mirrors the sprite.
		if(lastKnownXSpeed < 0) {
			transform.localEulerAngles = new Vector3(0, 180, 0);
			facingLeft = true;
		} else if(lastKnownXSpeed > 0) {
			transform.localEulerAngles = new Vector3(0, 0, 0);
			facingLeft = false;
		}
		
		// Fires one ball per key press.
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) {
			GameObject copy = Instantiate(energyBallBluePrint.gameObject) as GameObject;
			copy.SetActive(true);
			EnergyBall ball = copy.GetComponent<EnergyBall>();
			ball.fillVariablesAndShoot(energyBallBluePrint, facingLeft);
		}
		// Once enraged, fires a ball on every frame the key is held, on top of the press-frame
		// ball, so the first frame gives two.
		if(enraged) {
			if(Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) {
				GameObject copy = Instantiate(energyBallBluePrint.gameObject) as GameObject;
				copy.SetActive(true);
				EnergyBall ball = copy.GetComponent<EnergyBall>();
				ball.fillVariablesAndShoot(energyBallBluePrint, facingLeft);
			}
		}
	}

	internal void startRound ()
	{
		roundStartedThisFrame = true;
		transform.localPosition = standardPosition;
		transform.localEulerAngles = new Vector3(0, 0, 0);
	}

	public void enrage() {
		enraged = true;
	}
}
