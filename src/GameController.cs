/*
 * Runs the game's rounds as a state machine: the intro window, three tries, then the end. Each
 * window's Space/Ctrl or button starts a round, which resets the avatar, unfreezes it and spawns a
 * new crowd. In the first two tries, the first kill freezes the player, scatters the crowd and,
 * after a delay in Update, shows the next window. In the third try each kill raises the music
 * pitch, and when BystanderManager reports everyone dead the screen fades and the state moves to
 * done. OnGUI lays out its elements in a 1000-unit square scaled to the screen height and centered
 * horizontally.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public State state;
	public Avatar avatar;
	public BystanderManager bystanderManager;

	public GUISkin guiStyle;

	public float waitingForNextStateDuration = 3f;
	/// <summary>
	/// Accumulates in Update while waiting; each transition resets it to 0.
	/// </summary>
	float waitedForNextState = 0;

	public AudioClip firstSong;
	public AudioClip secondSong;
	public AudioClip thirdSong;
	public AudioSource audioSource;

	public AudioClip crowdTalking;
	public AudioClip crowdScreaming;
	public AudioSource backgroundAudio;

	string firstMessage = "There is a party at the kings place.\n As the head wizard, it is your duty to guard his life. \n You have been informed that a killer was sent for him today. \n Who is acting out of the ordinary?";

	/// <summary>
	/// Height of the virtual layout space that fixX and fixY scale from.
	/// </summary>
	float pretendHeight = 1000f;

	Rect mainWindowRect;

	/// <summary>
	/// State applied once the waiting delay has passed.
	/// </summary>
	State nextState;

	public MeshRenderer redRenderer;
	public GameObject redBox;
	public GameObject finalText;

	public GameObject king;

	/// <summary>
	/// Static, so it is not put back to true by reloading the scene; Start does that.
	/// </summary>
	public static bool immobilePlayer = true;


	// Use this for initialization
	void Start () {
		immobilePlayer = true;
		audioSource.clip = firstSong;
		audioSource.Play();
	}
	
	// Update is called once per frame
	void Update () {
		if(state == State.waitingForNextState) {
			waitedForNextState += Time.deltaTime;
			// With the default 3 s, the next window appears just after three seconds.
			if(waitedForNextState > waitingForNextStateDuration) {
				state = nextState;
				if(state == State.done) {
					finalText.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// e.g. on 1920×1080: offset 420 and scale 1.08, so x = 1000 maps to 1500 and the 0..1000 range
	/// covers a centered 1080-pixel square.
	/// </summary>
	float fixX(float x) {
		float xAdditional = (Screen.width - Screen.height) / 2f;
		return x * (Screen.height / pretendHeight) + xAdditional;
	}
	
	/// <summary>
	/// No offset vertically: y = 300 maps to 324 on a 1080-pixel screen.
	/// </summary>
	float fixY(float y) {
		return y * (Screen.height / pretendHeight);
	}
	
	float fixHeight(float from, float to) {
		return fixY(to) - fixY(from);
	}
	
	float fixWidth(float from, float to) {
		return fixX(to) - fixX(from);
	}

	/// <summary>
	/// Takes two corners, not a width and height.
	/// </summary>
	Rect getRect(float x, float y, float x2, float y2) {
		return new Rect(fixX(x), fixY(y), fixWidth(x, x2), fixHeight(y, y2));
	}

	Rect getRect(float x, float y, float x2, float y2, float parentWidth, float parentHeight) {
		x = x * parentHeight / pretendHeight;
		y = y * parentHeight / pretendHeight;
		return getRect (x, y, x2, y2);
	}

	void OnGUI() {
		// The Quit button appears only in the Windows standalone player.
		if(Application.platform == RuntimePlatform.WindowsPlayer) {
			if(GUI.Button(new Rect(Screen.width - 200, 0, 200, 30), "Quit", guiStyle.button)) {
				Application.Quit();
			}
		}

		if(state == State.beforeFirstTry) {
			mainWindowRect  = getRect(0, 300f, 1000, 1000);
			// All three windows share id 1; the states don't overlap, so one is drawn per frame.
			GUI.Window(1, mainWindowRect, firstWindowFunction, string.Empty, guiStyle.window);
		}
		if(state == State.beforeSecondTry) {
			mainWindowRect = getRect(0, 300f, 1000, 1000);
			GUI.Window(1, mainWindowRect, secondWindowFunction, string.Empty, guiStyle.window);
		}
		if(state == State.beforeThirdTry) {
			mainWindowRect = getRect(0, 300f, 1000, 1000);
			GUI.Window(1, mainWindowRect, thirdWindowFunction, string.Empty, guiStyle.window);
		}
		if(state == State.done) {
			if(GUI.Button(getRect(0, 900, 1000, 950), "Restart", guiStyle.button)) {
				// Reloading the scene runs Start again, which freezes the player.
				Application.LoadLevel("ThroneRoom");
			}

			GUI.Label(new Rect(20, 20, 300, 500), " Code and Design by Jane Doe \n Music by Sam Lee \n Screams by Pat Rivers (freesound.org) \n Talking crowd by Alex Stone (freesound.org) \n Character Sprites by Kim Brook (pixelsprites.example) \n Castle Sprites by Lee Marsh (castletiles.example) \n Additional support by: \n Chris Field \n Dana Hill \n Max Wood \n Robin Lake ");
		}
	}

	void firstWindowFunction(int windowId) {
		float relativeX = fixWidth(0, 100);
		// Inside a window the coordinates are relative to it, and these pixel offsets are not
		// scaled.
		Rect messageRect = new Rect(relativeX, 100f, mainWindowRect.width - 2f * relativeX, 80f);
		GUI.Box(messageRect, firstMessage, guiStyle.box);
		Rect messageRect2 = new Rect(relativeX, 200f, mainWindowRect.width - 2f * relativeX, 40f);
		GUI.Box(messageRect2, "WASD or arrow keys to move, Space or Ctrl to attack", guiStyle.box);
		Rect buttonRect = new Rect(relativeX, mainWindowRect.height - 100f, mainWindowRect.width - 2f * relativeX, 40f);
		if(GUI.Button(buttonRect, "Space or Ctrl to start", guiStyle.button)) {
			startFirstRound();
		}
		// Relies on Avatar's roundStartedThisFrame to keep this same key press from firing.
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) {
			startFirstRound();
		}
	}

	void secondWindowFunction(int windowId) {
		float relativeX = fixWidth(0, 100);
		Rect messageRect = new Rect(relativeX, 120f, mainWindowRect.width - 2f * relativeX, 50f);
		GUI.Box(messageRect, "No weapons were found on the person you slew. \n It seems you got the wrong guy.", guiStyle.box);
		Rect buttonRect = new Rect(relativeX, mainWindowRect.height - 100f, mainWindowRect.width - 2f * relativeX, 40f);
		if(GUI.Button(buttonRect, "Space or Ctrl to try again", guiStyle.button)) {
			startSecondRound();
		}
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) {
			startSecondRound();
		}
	}
	
	void thirdWindowFunction(int windowId) {
		float relativeX = fixWidth(0, 100);
		Rect messageRect = new Rect(relativeX, 120f, mainWindowRect.width - 2f * relativeX, 50f);
		GUI.Box(messageRect, "No weapons were found on the person you slew. \n One Day, you will get them.", guiStyle.box);
		Rect buttonRect = new Rect(relativeX, mainWindowRect.height - 100f, mainWindowRect.width - 2f * relativeX, 40f);
		if(GUI.Button(buttonRect, "Space or Ctrl to try again", guiStyle.button)) {
			startThirdRound();
		}
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) {
			startThirdRound();
		}
	}

	/// <summary>
	/// avatar.startRound runs before the freeze is lifted, so the avatar's first live Update
	/// already sees the start-of-round flag.
	/// </summary>
	private void startFirstRound() {
		state = State.firstTry;
		avatar.startRound();
		immobilePlayer = false;
		bystanderManager.makeNewBystanders();
		backgroundAudio.clip = crowdTalking;
		backgroundAudio.loop = true;
		backgroundAudio.Play();
	}

	private void startSecondRound() {
		state = State.secondTry;
		avatar.startRound();
		immobilePlayer = false;
		bystanderManager.makeNewBystanders();
		audioSource.clip = secondSong;
		audioSource.pitch = 1.1f;
		audioSource.Play();
		backgroundAudio.clip = crowdTalking;
		backgroundAudio.loop = true;
		backgroundAudio.Play();
	}

	private void startThirdRound() {
		state = State.thirdTry;
		avatar.startRound();
		immobilePlayer = false;
		bystanderManager.makeNewBystanders();
		audioSource.clip = thirdSong;
		audioSource.Play();
		// Enraged stays set for the rest of the scene.
		avatar.enrage();
		backgroundAudio.clip = crowdTalking;
		backgroundAudio.loop = true;
		backgroundAudio.Play();
	}

	private Rect relativeRect(float borderX, float borderY, Rect parentRect) {
		borderX = fixWidth(0, borderX);
		borderY = fixHeight(0, borderY);
		return new Rect(borderX, borderY, mainWindowRect.width - 2f * borderX, mainWindowRect.height - 2f * borderY);
	}

	/// <summary>
	/// In the first two tries one kill ends the round; because state becomes waitingForNextState,
	/// the later checks don't match. In the third try each kill adds 0.003 to the pitch, so ten
	/// kills add 0.03.
	/// </summary>
	internal void bystanderDied (Bystander bystander)
	{
		if(state == State.firstTry) {
			immobilePlayer = true;
			waitedForNextState = 0f;
			state = State.waitingForNextState;
			bystanderManager.makeThemFlee();
			nextState = State.beforeSecondTry;
			backgroundAudio.clip = crowdScreaming;
			// Playback starts 0.22 s into the clip.
			backgroundAudio.time = 0.22f;
			backgroundAudio.loop = false;
			backgroundAudio.Play();
		}
		if(state == State.secondTry) {
			immobilePlayer = true;
			waitedForNextState = 0f;
			state = State.waitingForNextState;
			bystanderManager.makeThemFlee();
			nextState = State.beforeThirdTry;
			backgroundAudio.clip = crowdScreaming;
			backgroundAudio.time = 0.22f;
			backgroundAudio.loop = false;
			backgroundAudio.Play();
		}
		if (state == State.thirdTry) {
			audioSource.pitch += 0.003f;
			backgroundAudio.Stop();
		}
	}

	/// <summary>
	/// Starts the fade with GameEnd as its callback, then waits out the usual delay before done
	/// shows finalText.
	/// </summary>
	internal void everybodyIsDead() {
		CameraFade.StartAlphaFade( Color.black, false, 2, 2,  GameEnd);
		nextState = State.done;
		waitedForNextState = 0f;
		state = State.waitingForNextState;
	}

	void GameEnd() {
		redBox.SetActive(true);
		king.SetActive(false);
	}

	public enum State {
		beforeFirstTry,
		firstTry,
		beforeSecondTry,
		secondTry,
		beforeThirdTry,
		thirdTry,
		done,
		waitingForNextState
	}
}
