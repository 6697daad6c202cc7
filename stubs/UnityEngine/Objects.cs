// Stand-in for Unity's objects and components (the host cannot run here): only what the game's scripts,
// CameraFade and Levels call, written from those callers.
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>Copies a GameObject with shallow copies of its components, at the original's world position,
		/// with no parent.</summary>
		public static Object Instantiate(Object original) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copy.transform.localPosition = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach(Component component in source.components) {
				if(!(component is Transform)) {
					copy.add(component.copy());
				}
			}
			return copy;
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object gameObject) {
			Player.destroyed.Add((GameObject)gameObject);
		}

		public override string ToString() {
			return name;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Player.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public bool CompareTag(string tag) {
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)add(new T());
		}

		internal Component add(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component component in components) {
				if(component is T) {
					return (T)component;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag) {
			return gameObject.CompareTag(tag);
		}

		internal Component copy() {
			Component copy = (Component)MemberwiseClone();
			if(copy is MonoBehaviour) {
				((MonoBehaviour)copy).stage = 0;
			}
			return copy;
		}
	}

	public class MonoBehaviour : Component {
		/// <summary>0 before Awake, 1 before Start, 2 once started.</summary>
		internal int stage;
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Vector3 localEuler;

		/// <summary>The parent's position plus the parent's rotation applied to localPosition.</summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set {
				if(parent == null) {
					localPosition = value;
				} else {
					Quaternion turn = parent.rotation;
					localPosition = new Quaternion(-turn.x, -turn.y, -turn.z, turn.w) * (value - parent.position);
				}
			}
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = value; }
		}

		public Vector3 localEulerAngles {
			get { return localEuler; }
			set {
				localEuler = value;
				localRotation = Quaternion.Euler(value.x, value.y, value.z);
			}
		}
	}

	public class Renderer : Component {
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer {
	}

	public class Sprite : Object {
	}

	/// <summary>Moved by velocity times deltaTime in each physics step.</summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Component {
	}

	/// <summary>A box of size around its object's position; OnTriggerEnter2D is sent when two begin to
	/// overlap.</summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		AudioClip playing;
		public float pitch = 1;
		public bool loop;
		public float time;
		public bool isPlaying;

		/// <summary>A new clip starts from its beginning.</summary>
		public AudioClip clip {
			get { return playing; }
			set {
				playing = value;
				time = 0;
			}
		}

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class GUIText : Component {
		public string text = string.Empty;
	}

	public class Camera : Component {
		public float orthographicSize;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach(GameObject gameObject in Player.objects) {
					if(gameObject.activeInHierarchy && gameObject.CompareTag("MainCamera")) {
						return gameObject.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		/// <summary>For an orthographic camera: screen pixels, origin bottom left, to world units.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 point) {
			float unitsPerPixel = 2 * orthographicSize / Screen.height;
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (point.x - Screen.width / 2f) * unitsPerPixel,
				centre.y + (point.y - Screen.height / 2f) * unitsPerPixel, centre.z + point.z);
		}
	}
}
