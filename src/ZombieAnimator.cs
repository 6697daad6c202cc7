using UnityEngine;

/// <summary>
/// Loops through the sprites by time since level load, so every instance shows the same frame at
/// the same moment.
/// </summary>
public class ZombieAnimator : MonoBehaviour {
	public Sprite[] sprites;
	public float framesPerSecond;
	private SpriteRenderer spriteRenderer;
	
	// Use this for initialization
	void Start () {
		spriteRenderer = renderer as SpriteRenderer;
	}
	
	// Update is called once per frame
	void Update () {
		int framesPlayed = (int)(Time.timeSinceLevelLoad * framesPerSecond);
		// Wraps the frame count into the array, for example 2.5 seconds at 4 fps over 3 sprites
		// gives frame 10 % 3 = 1.
		framesPlayed %= sprites.Length;
		spriteRenderer.sprite = sprites[framesPlayed];
	}
}
