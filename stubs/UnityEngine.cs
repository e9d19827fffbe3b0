// Engine stand-in: a plain replacement for the Unity engine, which is not on these machines. It holds
// only what the scripts, the host and the tests call: frames of 0.02 s, scenes built by the host,
// GUI calls kept as a list of what was drawn, Resources read from files, and input fed by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
	}

	public class Texture2D : Object { }
	public class AudioClip : Object { }
	public class Font : Object { }

	public enum FontStyle { Normal, Bold }
	public enum KeyCode { Escape, C }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero = new Vector3 (0, 0, 0);
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	// Only the Euler angles are kept: the lean is a pitch about x.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3 (x, y, z) }; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white = new Color (1, 1, 1, 1);
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState (), hover = new GUIStyleState (), active = new GUIStyleState ();
		public int fontSize;
		public FontStyle fontStyle;
		public Font font;
	}

	public class GameObject : Object {
		public static List<GameObject> all = new List<GameObject> ();
		public List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public static GameObject Find (string name) { return all.Find (g => g.name == name); }

		// No Awake here: the next frame wakes every new behaviour.
		public T AddComponent<T> () where T : Component, new () {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }

		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		public void SendMessage (string methodName) {
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) {
				received |= Engine.Call (b, methodName);
			}
			if (!received) {
				Debug.Log ("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	// The scenes use no parents, so root is the object's own transform.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Transform root { get { return this; } }
	}

	public class MonoBehaviour : Component {
		internal bool awake, started;
	}

	// Play starts from the beginning; time runs with the frames while it plays.
	public class AudioSource : Component {
		public bool isPlaying;
		public float time;
		public void Play () { time = 0; isPlaying = true; }
		public void Pause () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip) { }
	}

	public static class Debug {
		public static List<string> lines = new List<string> ();
		public static void Log (object message) { lines.Add (message.ToString ()); }
	}

	public static class Mathf {
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
	}

	public static class Screen {
		public const int width = 800, height = 480;
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get { return Engine.frame * timeScale; } }
	}

	public static class Input {
		// The host fills these for the next frame; keys last that one frame.
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static Touch[] touches = new Touch[0];
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static int GetInt (string key) { return prefs.TryGetValue (key, out object v) && v is int i ? i : 0; }
		public static float GetFloat (string key) { return prefs.TryGetValue (key, out object v) && v is float f ? f : 0; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Resources {
		static Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		// Resources/<name>.<ext> beside the program; null where there is none.
		public static Object Load (string name) {
			if (!loaded.ContainsKey (name)) {
				string file = Directory.GetFiles (Path.Combine (AppContext.BaseDirectory, "Resources"), name + ".*").FirstOrDefault ();
				switch (Path.GetExtension (file)) {
				case ".png": loaded[name] = new Texture2D { name = name }; break;
				case ".wav": loaded[name] = new AudioClip { name = name }; break;
				case ".ttf": loaded[name] = new Font { name = name }; break;
				default: loaded[name] = null; break;
				}
			}
			return loaded[name];
		}

		public static T Load<T> (string name) where T : Object { return Load (name) as T; }
	}

	public static class Application {
		public static int loadedLevel;
		public static bool quitting;
		public static void LoadLevel (string name) { Engine.pending = Engine.scenes.FindIndex (s => s.Key == name); }
		public static void LoadLevel (int index) { Engine.pending = index; }
		public static void OpenURL (string url) { Debug.Log ("OpenURL " + url); }
		public static void Quit () { quitting = true; }
	}

	public static class GUI {
		// What the frame drew, for the host; click is a GUI point (y down) that the next frame's
		// first Button holding it uses up.
		public static List<string> drawn = new List<string> ();
		public static Vector2? click;
		static Stack<Vector2> groups = new Stack<Vector2> ();

		static Rect Place (Rect r) {
			Vector2 o = groups.Count > 0 ? groups.Peek () : new Vector2 ();
			return new Rect (r.x + o.x, r.y + o.y, r.width, r.height);
		}

		public static void BeginGroup (Rect r) {
			Rect corner = Place (r);
			groups.Push (new Vector2 (corner.x, corner.y));
		}

		public static void EndGroup () { groups.Pop (); }

		public static void DrawTexture (Rect r, Texture2D image) {
			if (image == null) {
				Debug.Log ("null texture passed to GUI.DrawTexture");
				return;
			}
			drawn.Add ("texture " + image.name);
		}

		public static bool Button (Rect r, string text, GUIStyle style) {
			r = Place (r);
			drawn.Add (string.Format ("button {0} {1:0.#} {2:0.#} {3:0.#} {4:0.#}", style.normal.background?.name ?? "-", r.x, r.y, r.width, r.height));
			if (click.HasValue && r.Contains (click.Value)) {
				click = null;
				return true;
			}
			return false;
		}

		public static void Label (Rect r, string text, GUIStyle style) { drawn.Add ("label " + text); }
	}

	// The frame loop and the scenes: not a Unity API, but the engine's own part that the host drives.
	public static class Engine {
		public const float frame = 0.02f;
		public static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>> ();
		public static int pending = -1, loads;

		// Every GameObject goes, statics and PlayerPrefs stay, and the scene's builder runs.
		public static void Load (int index) {
			pending = -1;
			GameObject.all.Clear ();
			Application.loadedLevel = index;
			loads++;
			scenes[index].Value ();
		}

		public static void Frame () {
			List<MonoBehaviour> all = GameObject.all.SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour b in all.Where (b => !b.awake)) {
				b.awake = true;
				Call (b, "Awake");
			}
			foreach (MonoBehaviour b in all.Where (b => !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			all.ForEach (b => Call (b, "Update"));
			// A click is an event of its own, as in Unity: OnGUI runs for it, then again to draw.
			if (GUI.click != null) {
				all.ForEach (b => Call (b, "OnGUI"));
			}
			GUI.click = null;
			GUI.drawn.Clear ();
			all.ForEach (b => Call (b, "OnGUI"));
			foreach (AudioSource a in GameObject.all.SelectMany (g => g.components).OfType<AudioSource> ().Where (a => a.isPlaying)) {
				a.time += frame;
			}
			Input.keys.Clear ();
			if (pending >= 0) {
				Load (pending);
			}
		}

		// The method by name, private ones too, also where a base class declares it.
		internal static bool Call (MonoBehaviour b, string name) {
			for (Type t = b.GetType (); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					m.Invoke (b, null);
					return true;
				}
			}
			return false;
		}
	}
}
