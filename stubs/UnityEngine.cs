// Stand-in for the Unity engine: only the members that src/ and the start call, run the way Unity
// runs them (Awake, Start, Update, Invoke, coroutines, scene loads). No rendering, audio or device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Destroy acts at once and only marks and unparents the object, which stays in the object
		/// list; Unity delays destruction until after the current Update loop.
		/// </summary>
		public static void Destroy (Object o) {
			o.destroyed = true;
			if (o is GameObject g) {
				g.transform.parent = null;
			}
		}

		public static T FindObjectOfType<T> () where T : Component {
			return SceneManager.objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public string tag = "Untagged";
		public int layer;
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			SceneManager.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value) {
			active = value;
			SceneManager.Wake (this);
		}

		public T AddComponent<T> () where T : Component, new() {
			// No Awake runs here; Unity calls Awake during AddComponent on an active object, while
			// this stub waits for the next SetActive or scene load.
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T GetComponentInChildren<T> () {
			T c = GetComponent<T> ();
			foreach (Transform child in transform.children) {
				if (c == null && child.gameObject.activeInHierarchy) {
					c = child.gameObject.GetComponentInChildren<T> ();
				}
			}
			return c;
		}

		public static GameObject Find (string name) {
			return SceneManager.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return SceneManager.objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}
		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		internal void Call (string method) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
		}

		public void Invoke (string method, float time) {
			SceneManager.invokes.Add (Tuple.Create (Time.time + time, this, method));
		}

		public void StartCoroutine (IEnumerator routine) {
			SceneManager.Step (Tuple.Create (0f, routine));
		}

		public static void print (object message) { Debug.Log (message); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
	}

	/// <summary>
	/// Values live only in this process's memory and vanish when it ends; Unity keeps PlayerPrefs
	/// on disk between runs.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0, 1); }
		public static float Round (float f) { return (float)Math.Round (f); }
		public static int RoundToInt (float f) { return (int)Math.Round (f); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			return u * (2 * Vector3.Dot (u, v)) + v * (q.w * q.w - Vector3.Dot (u, u)) + Vector3.Cross (u, v) * (2 * q.w);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }
		public static Color Lerp (Color x, Color y, float t) {
			return new Color (Mathf.Lerp (x.r, y.r, t), Mathf.Lerp (x.g, y.g, t), Mathf.Lerp (x.b, y.b, t), Mathf.Lerp (x.a, y.a, t));
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public static class Application {
		public static bool hasQuit;
		public static void OpenURL (string url) { Debug.Log ("OpenURL " + url); }
		public static void Quit () { hasQuit = true; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public bool mute;
		/// <summary>
		/// Play does nothing here; Unity starts playing the source's clip.
		/// </summary>
		public void Play () { }
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool v) && v; }
	}

	public class SpriteRenderer : Behaviour { }
	public class Sprite : Object { }
	public enum KeyCode { None, P }

	public static class Input {
		public static KeyCode pressed;
		public static Vector3 acceleration;
		public static bool GetKeyDown (KeyCode key) { return pressed == key; }
	}

	public class SphereCollider : Component {
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public SphereCollider collider;
	}

	public static class Physics {
		/// <summary>
		/// The nearest sphere on an active object that the ray enters within maxDistance.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit ();
			float nearest = maxDistance;
			Vector3 d = direction * (1 / (float)Math.Sqrt (Vector3.Dot (direction, direction)));
			foreach (SphereCollider s in SceneManager.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<SphereCollider> ())) {
				Vector3 o = origin - s.transform.position;
				float b = Vector3.Dot (o, d);
				float disc = b * b - Vector3.Dot (o, o) + s.radius * s.radius;
				if (disc < 0) {
					continue;
				}
				float root = (float)Math.Sqrt (disc);
				float t = -b - root >= 0 ? -b - root : -b + root;
				if (t >= 0 && t <= nearest) {
					nearest = t;
					hit.collider = s;
				}
			}
			return hit.collider != null;
		}
	}
}

namespace UnityEngine.SceneManagement {
	/// <summary>
	/// The frame loop. The start registers a builder for each scene index and runs the frames.
	/// </summary>
	public static class SceneManager {
		public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action> ();
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static int sceneIndex = -1;
		internal static List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>> ();
		static List<Tuple<float, IEnumerator>> coroutines = new List<Tuple<float, IEnumerator>> ();
		static int toLoad = -1;
		static bool building;

		public static void LoadScene (int index) { toLoad = index; }
		/// <summary>
		/// Nothing is returned and the scene is built in the next frame, just as with LoadScene;
		/// Unity returns an AsyncOperation that reports progress.
		/// </summary>
		public static void LoadSceneAsync (int index) { toLoad = index; }

		internal static void Wake (GameObject g) {
			if (building || !g.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour> ().Where (b => !b.awake)) {
				b.awake = true;
				b.Call ("Awake");
			}
			foreach (Transform child in g.transform.children.ToArray ()) {
				Wake (child.gameObject);
			}
		}

		internal static void Step (Tuple<float, IEnumerator> routine) {
			if (routine.Item2.MoveNext ()) {
				WaitForSeconds wait = routine.Item2.Current as WaitForSeconds;
				coroutines.Add (Tuple.Create (Time.time + (wait == null ? 0 : wait.seconds), routine.Item2));
			}
		}

		static IEnumerable<MonoBehaviour> Running () {
			return objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ()).Where (b => b.enabled).ToList ();
		}

		/// <summary>
		/// Runs one frame of the given length: a requested scene load, Start where due, Update, then
		/// the due Invokes and coroutines.
		/// </summary>
		public static void Frame (float seconds) {
			if (toLoad >= 0) {
				sceneIndex = toLoad;
				toLoad = -1;
				objects.Clear ();
				invokes.Clear ();
				coroutines.Clear ();
				building = true;
				builders [sceneIndex] ();
				building = false;
				objects.ToList ().ForEach (Wake);
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Running ().Where (b => !b.started)) {
				b.started = true;
				b.Call ("Start");
			}
			foreach (MonoBehaviour b in Running ()) {
				b.Call ("Update");
			}
			foreach (var due in invokes.Where (i => i.Item1 <= Time.time).ToList ()) {
				invokes.Remove (due);
				if (due.Item2) {
					due.Item2.Call (due.Item3);
				}
			}
			var steps = coroutines.Where (c => c.Item1 <= Time.time).ToList ();
			coroutines = coroutines.Except (steps).ToList ();
			steps.ForEach (Step);
			Input.pressed = KeyCode.None;
		}
	}
}

namespace UnityEngine.Events {
	public class UnityEvent {
		Action calls;
		public void AddListener (Action call) { calls += call; }
		public void Invoke () { calls?.Invoke (); }
	}

	public class UnityEvent<T> {
		Action<T> calls;
		public void AddListener (Action<T> call) { calls += call; }
		public void Invoke (T value) { calls?.Invoke (value); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
		public Color color = new Color (0, 0, 0, 1);
	}

	public class Image : Behaviour {
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class Slider : Behaviour {
		public float value, maxValue = 1;
	}

	public class Button : Behaviour {
		public readonly Events.UnityEvent onClick = new Events.UnityEvent ();
	}

	public class Toggle : Behaviour {
		public bool isOn;
		public readonly Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool> ();
	}
}
