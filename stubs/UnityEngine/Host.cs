// Stand-in for Unity's time, input, screen, GUI and application (the host cannot run here): only what the
// game's scripts, CameraFade and Levels call, written from those callers. Player sets them each frame.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime = 0.02f;
		public static float time;
		public static float timeSinceLevelLoad;
	}

	public enum KeyCode {
		Space, LeftControl, RightControl, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D, Mouse0
	}

	public static class Input {
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

		/// <summary>Screen pixels, origin bottom left.</summary>
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}

		/// <summary>True in the first frame the key is held.</summary>
		public static bool GetKeyDown(KeyCode key) {
			return held.Contains(key) && !heldBefore.Contains(key);
		}

		public static bool GetButton(string button) {
			return button == "Fire1" && (GetKey(KeyCode.Mouse0) || GetKey(KeyCode.LeftControl));
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	public class GUIStyle {
	}

	public class GUISkin {
		public GUIStyle box = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle window = new GUIStyle();
	}

	/// <summary>Records what is drawn for the screen print; a button returns true when the pending click
	/// names its text.</summary>
	public static class GUI {
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		internal static List<string> drawn = new List<string>();
		internal static string click;

		static void draw(string kind, string text) {
			string tint = color.Equals(Color.white) ? string.Empty : " " + color;
			drawn.Add(kind + " \"" + text.Replace("\n", "\\n") + "\"" + tint);
		}

		/// <summary>Runs the window function at once.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction function, string text, GUIStyle style) {
			draw("Window", text);
			function(id);
			return clientRect;
		}

		public static void Box(Rect position, string text, GUIStyle style = null) {
			draw("Box", text);
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			draw("Button", text);
			return text == click;
		}

		public static void Label(Rect position, string text) {
			draw("Label", text);
		}
	}

	public enum RuntimePlatform {
		WindowsPlayer
	}

	public static class Application {
		/// <summary>The game's build target.</summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;

		/// <summary>Ends the console player.</summary>
		public static void Quit() {
			Player.quit = true;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) {
			Player.levelToLoad = name;
		}
	}
}
