// Stands in for the community CameraFade script, which cannot be had here; written from its one caller,
// GameController.everybodyIsDead.
using UnityEngine;

/// <summary>
/// After the delay the overlay goes from clear to the colour over the duration (the other way for a fade
/// in), drawn over the whole screen; when it is done the callback is called once and the fade removes itself.
/// </summary>
public class CameraFade : MonoBehaviour {
	Color color;
	bool fadeIn;
	float duration;
	float delay;
	System.Action onFadeFinish;
	float timePassed;

	public static void StartAlphaFade(Color color, bool isFadeIn, float duration, float delay, System.Action onFadeFinish) {
		CameraFade fade = new GameObject("CameraFade").AddComponent<CameraFade>();
		fade.color = color;
		fade.fadeIn = isFadeIn;
		fade.duration = duration;
		fade.delay = delay;
		fade.onFadeFinish = onFadeFinish;
	}

	void Update() {
		timePassed += Time.deltaTime;
		if(timePassed >= delay + duration) {
			onFadeFinish();
			Destroy(gameObject);
		}
	}

	void OnGUI() {
		if(timePassed < delay) {
			return;
		}
		float alpha = Mathf.Clamp01((timePassed - delay) / duration);
		GUI.color = new Color(color.r, color.g, color.b, color.a * (fadeIn ? 1 - alpha : alpha));
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
		GUI.color = Color.white;
	}
}
