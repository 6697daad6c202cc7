/*
 * Animates the king on screen. Once the game leaves the intro state, his speech bubble switches to
 * a random line from a fixed list every five seconds. At random physics steps he also makes a
 * short hop up and back down. The hop's top point is computed once in Start from jumpHeight.
 */
using UnityEngine;
using System.Collections.Generic;

public class King : MonoBehaviour {
	
	bool jumping;
	float jumpTimePassed;
	public float jumpDuration = 0.2f;
	public float jumpHeight;
	public float jumpThreshold = 0.005f;
	Vector3 normalPosition;
	Vector3 jumpPosition;

	List<string> kingTexts;

	float displayMessageTimePassed;
	float displayMessageDuration = 5f;

	public GameController gameController;

	public GUIText speechBubble;

	// Use this for initialization
	void Start () {
		normalPosition = transform.position;
		// Set once here, so later changes to jumpHeight have no effect.
		jumpPosition = normalPosition + new Vector3(0f, jumpHeight, 0f);
		speechBubble.text = " Party!!! \n Party!!! ";
		// Starts at 4 of 5 seconds, so the first new line comes one second after the intro ends.
		displayMessageTimePassed = 4f;

		this.kingTexts = new List<string>();
		this.kingTexts.Add("Find the revolutionists!");
		this.kingTexts.Add("Long live the king!");	
		this.kingTexts.Add(" They cannot hide \n forever! ");
		this.kingTexts.Add(" I will remain \n victorious! ");
		this.kingTexts.Add(" Party!!! \n Party!!! ");
		this.kingTexts.Add("I hereby declare a Party!");
		this.kingTexts.Add("Kiss the king!");
		this.kingTexts.Add(" Its my life and \n I hope it's forever ");
		this.kingTexts.Add("Celebrate the knight!");
		this.kingTexts.Add("Celebrate the knight!");
		this.kingTexts.Add("Fruit for the people!");
		this.kingTexts.Add(string.Empty);
	}

	// Update is called once per frame
	void Update () {
		if(gameController.state != GameController.State.beforeFirstTry) {
			displayMessageTimePassed += Time.deltaTime;
			if(displayMessageTimePassed > displayMessageDuration) {
				updateMessage();
			}
		}
		if(jumping) {
			jumpTimePassed += Time.deltaTime;
			// Rises for the first half of jumpDuration and falls back in the second half.
			if (jumpTimePassed <= jumpDuration / 2) {
				// e.g. with jumpDuration 0.2: at 0.05 s he is halfway up, at 0.1 s at the top, and
				// at 0.15 s halfway down.
				transform.position = Vector3.Lerp(normalPosition, jumpPosition, jumpTimePassed / (jumpDuration / 2));

			} else {
				transform.position = Vector3.Lerp(jumpPosition, normalPosition, (jumpTimePassed - (jumpDuration / 2)) / (jumpDuration / 2));
			}
			// Lerp clamps its factor, so the last frame lands on normalPosition before the jump
			// ends.
			if(jumpTimePassed > jumpDuration) {
				jumping = false;
			}
		}
	}

	void updateMessage() {
		speechBubble.text = kingTexts[Random.Range(0, kingTexts.Count)];
		displayMessageTimePassed = 0;
	}

	void FixedUpdate() {
		// A new jump can start only after the current one ends, with chance jumpThreshold per
		// physics step.
		if(!jumping && Random.Range(0f, 1f) < jumpThreshold) {
			jumpTimePassed = 0f;
			jumping = true;
		}
	}
}
