/*
 * Marks a level edge trigger with its side, which Bystander reads on contact.
 */
using UnityEngine;

public class LevelBounds : MonoBehaviour {

	public Position position;

	public enum Position {
		up,
		down,
		left,
		right,
		none
	}
}
