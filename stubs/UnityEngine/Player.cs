// Stand-in for the Unity player (the host cannot run here): runs the frame loop on the objects in the scene
// and plays typed commands from a console, printing the screen as text after each.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public static class Player {
		/// <summary>The builders of the levels, by name; LoadLevel runs one on an empty scene.</summary>
		public static Dictionary<string, System.Action> levels = new Dictionary<string, System.Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		internal static string levelToLoad;
		internal static bool quit;
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		/// <summary>Loads the level, plays a frame, then one command a line until the input ends or the game
		/// quits.</summary>
		public static void run(string level, TextReader input, TextWriter output) {
			quit = false;
			load(level);
			frame(new HashSet<KeyCode>());
			output.Write(screen());
			string command;
			while(!quit && (command = input.ReadLine()) != null) {
				output.Write(play(command) ? screen() : "not understood: " + command + "\n");
			}
		}

		static void load(string level) {
			objects.Clear();
			touching.Clear();
			Time.timeSinceLevelLoad = 0;
			levels[level]();
		}

		/// <summary>"KEY ... [N]" holds the keys N frames and then releases them for one; "N" plays N frames;
		/// "click TEXT" clicks that button in the next frame, then plays one more; "mouse X Y" moves the
		/// mouse. False, and nothing played, for anything else.</summary>
		public static bool play(string command) {
			string[] words = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			HashSet<KeyCode> none = new HashSet<KeyCode>();
			if(words.Length > 1 && words[0] == "click") {
				GUI.click = command.Trim().Substring(5).Trim();
				frame(none);
				frame(none);
				return true;
			}
			float x, y;
			if(words.Length == 3 && words[0] == "mouse" && float.TryParse(words[1], out x) && float.TryParse(words[2], out y)) {
				Input.mousePosition = new Vector3(x, y, 0);
				return true;
			}
			int frames;
			int keyWords = words.Length;
			if(keyWords > 0 && int.TryParse(words[keyWords - 1], out frames)) {
				keyWords--;
			} else {
				frames = 1;
			}
			HashSet<KeyCode> keys = new HashSet<KeyCode>();
			for(int i = 0; i < keyWords; i++) {
				KeyCode key;
				if(!char.IsLetter(words[i][0]) || !System.Enum.TryParse(words[i], true, out key)) {
					return false;
				}
				keys.Add(key);
			}
			if(words.Length == 0 || frames < 0) {
				return false;
			}
			for(int i = 0; i < frames; i++) {
				frame(keys);
			}
			if(keys.Count > 0) {
				frame(none);
			}
			return true;
		}

		/// <summary>One frame with these keys held: Awake and Start where due, FixedUpdate, the physics step,
		/// Update, OnGUI, then what Destroy and LoadLevel asked for.</summary>
		public static void frame(HashSet<KeyCode> keys) {
			Input.heldBefore = Input.held;
			Input.held = keys;
			send("Awake", 0);
			send("Start", 1);
			send("FixedUpdate", 2);
			physics();
			send("Update", 2);
			GUI.drawn.Clear();
			send("OnGUI", 2);
			GUI.click = null;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach(GameObject gameObject in destroyed) {
				objects.Remove(gameObject);
			}
			destroyed.Clear();
			if(levelToLoad != null) {
				load(levelToLoad);
				levelToLoad = null;
			}
		}

		/// <summary>Sends the message to the behaviours of active objects at that stage; Awake and Start move
		/// them on to the next.</summary>
		static void send(string message, int stage) {
			foreach(GameObject gameObject in objects.ToArray()) {
				foreach(Component component in gameObject.components.ToArray()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if(behaviour != null && behaviour.stage == stage && gameObject.activeInHierarchy) {
						behaviour.stage = System.Math.Min(stage + 1, 2);
						call(behaviour, message);
					}
				}
			}
		}

		/// <summary>Messages are found by name, public or not.</summary>
		static void call(MonoBehaviour behaviour, string message, params object[] arguments) {
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null) {
				method.Invoke(behaviour, arguments);
			}
		}

		/// <summary>Moves each Rigidbody2D, then sends OnTriggerEnter2D to both sides of each pair of boxes that
		/// begins to overlap, one of them on an object with a Rigidbody2D.</summary>
		static void physics() {
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach(GameObject gameObject in objects) {
				if(!gameObject.activeInHierarchy) {
					continue;
				}
				Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
				if(body != null) {
					gameObject.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				}
				BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
				if(box != null) {
					boxes.Add(box);
				}
			}
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for(int i = 0; i < boxes.Count; i++) {
				for(int j = i + 1; j < boxes.Count; j++) {
					BoxCollider2D a = boxes[i];
					BoxCollider2D b = boxes[j];
					Vector3 distance = a.transform.position - b.transform.position;
					if((a.rigidbody2D == null && b.rigidbody2D == null) || Mathf.Abs(distance.x) * 2 >= a.size.x + b.size.x
						|| Mathf.Abs(distance.y) * 2 >= a.size.y + b.size.y) {
						continue;
					}
					now.Add((a, b));
					if(!touching.Contains((a, b))) {
						trigger(a, b);
						trigger(b, a);
					}
				}
			}
			touching = now;
		}

		static void trigger(BoxCollider2D receiver, BoxCollider2D other) {
			foreach(Component component in receiver.gameObject.components.ToArray()) {
				if(component is MonoBehaviour) {
					call((MonoBehaviour)component, "OnTriggerEnter2D", other);
				}
			}
		}

		/// <summary>The GUI drawn in the last frame, then each active object with its position, sprite, text
		/// and audio sources.</summary>
		public static string screen() {
			StringBuilder text = new StringBuilder();
			foreach(string drawn in GUI.drawn) {
				text.AppendLine("GUI " + drawn);
			}
			foreach(GameObject gameObject in objects) {
				if(!gameObject.activeInHierarchy) {
					continue;
				}
				text.Append(gameObject.name + " " + gameObject.transform.position);
				SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
				if(renderer != null && renderer.sprite != null) {
					text.Append(" sprite " + renderer.sprite);
				}
				GUIText guiText = gameObject.GetComponent<GUIText>();
				if(guiText != null) {
					text.Append(" text \"" + guiText.text.Replace("\n", "\\n") + "\"");
				}
				foreach(Component component in gameObject.components) {
					AudioSource audio = component as AudioSource;
					if(audio != null) {
						text.Append(" | audio " + audio.clip + " pitch " + audio.pitch.ToString("F3") + (audio.loop ? " loop" : "") + (audio.isPlaying ? " playing" : " stopped"));
					}
				}
				text.AppendLine();
			}
			return text.ToString();
		}
	}
}
