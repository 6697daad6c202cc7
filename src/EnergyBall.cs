/*
 * Moves a fired projectile and animates its sprite. fillVariablesAndShoot runs on a fresh copy of
 * the blueprint, copying its sprites, speed and spot and setting velocity from the keys held.
 * Update cycles the sprites and destroys the ball once it leaves the ±1.5 square.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyBall : MonoBehaviour {

	public List<Sprite> sprites;
	public float framesPerSecond;

	SpriteRenderer spriteRenderer;

	public float speed;

	public float startTime;

	// Use this for initialization
	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
	}
	
	// Update is called once per frame
	void Update () {
		// e.g. 0.5 s after firing at 8 fps gives frame 4, wrapped by the modulo to loop the
		// sprites.
		int framesPlayed = (int)((Time.time - startTime) * framesPerSecond);
		framesPlayed %= sprites.Count;
		spriteRenderer.sprite = sprites[framesPlayed];
		if(transform.position.x > 1.5f || transform.position.x < -1.5f
			|| transform.position.y > 1.5f || transform.position.y < -1.5f) {
			Destroy(this.gameObject);
		}
	}

	internal void fillVariablesAndShoot (EnergyBall energyBallBluePrint, bool left)
	{
		spriteRenderer = renderer as SpriteRenderer;
		sprites = energyBallBluePrint.sprites;
		speed = energyBallBluePrint.speed;
		framesPerSecond = energyBallBluePrint.framesPerSecond;

		startTime = Time.time;

		transform.position = energyBallBluePrint.transform.position;
		// Unparented so it no longer follows any parent transform after launch.
		transform.parent = null;

		float newXSpeed = 0;
		float newYSpeed = 0;
		// A vertical key wins over facing, and a horizontal key then overrides x, so Up+Right
		// shoots diagonally at (speed, speed).
		if(Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) {
			newYSpeed = -speed;
		} else if(Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {
			newYSpeed = speed;
		} else if(left) {
			newXSpeed = -speed;
		} else {
			newXSpeed = speed;
		}
		
		if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {
			newXSpeed = -speed;
		} else if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
			newXSpeed = speed;
		}

		rigidbody2D.velocity = new Vector2(newXSpeed, newYSpeed);
	}
}
