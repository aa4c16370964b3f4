// Stand-in for the Unity engine, which can't run here: the members that src/ and example/ call,
// and the frame loop (Engine) that the host drives. Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement { }

namespace UnityEngine {
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent (Type type) { this.type = type; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return string.Format ("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Quaternion { public static Quaternion identity; }

	public class Object {
		public string name;
		internal bool destroyed;

		// As in the engine, a destroyed object (or a component of one) compares equal to null.
		static bool Gone (Object o) { return ReferenceEquals (o, null) || o.destroyed || o is Component c && c.gameObject.destroyed; }
		public static bool operator == (Object a, Object b) { return Gone (a) ? Gone (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Unlike Unity, which destroys at the end of the frame and also accepts components, this
		/// stub removes a GameObject and its descendants at once and does nothing for any other
		/// object.
		/// </summary>
		public static void Destroy (Object o) {
			if (o is GameObject g)
				foreach (GameObject k in GameObject.all.Where (k => k.Under (g)).ToList ()) {
					k.destroyed = true;
					GameObject.all.Remove (k);
				}
		}

		public static void DontDestroyOnLoad (Object o) { ((GameObject) o).keep = true; }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject) Instantiate (original);
			copy.transform.position = position;
			return copy;
		}

		// Copies the object, its children and their components; references inside the copied tree
		// are pointed at the copies, the rest are kept.
		public static Object Instantiate (Object original) {
			GameObject root = (GameObject) original;
			var map = new Dictionary<Object, Object> ();
			foreach (GameObject g in GameObject.all.Where (k => k.Under (root)).ToList ()) {
				GameObject copy = (GameObject) g.MemberwiseClone ();
				copy.components = g.components.Select (c => (Component) (map[c] = (Object) c.MemberwiseClone ())).ToList ();
				map[g] = copy;
				GameObject.all.Add (copy);
			}
			foreach (Object o in map.Values)
				for (Type t = o.GetType (); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (o) is Object v && map.ContainsKey (v))
							f.SetValue (o, map[v]);
			((GameObject) map[root]).asset = false;
			return map[root];
		}
	}

	public class GameObject : Object {
		// Every object of the scene, and the prefabs, which are assets: never active in the scene.
		public static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool active = true, asset, keep;
		public string tag = "Untagged";

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			all.Add (this);
		}

		public Transform transform { get { return (Transform) components[0]; } }
		public bool activeInHierarchy { get { return active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool Under (GameObject g) { return ReferenceEquals (this, g) || transform.parent != null && transform.parent.gameObject.Under (g); }

		/// <summary>
		/// Only the flag changes here, whereas Unity also calls OnEnable or OnDisable on the
		/// object's scripts.
		/// </summary>
		public void SetActive (bool value) { active = value; }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }
		public T AddComponent<T> () where T : Component { return (T) AddComponent (typeof (T)); }

		public Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (!components.Any (r.type.IsInstanceOfType))
					AddComponent (r.type);
			Component c = (Component) Activator.CreateInstance (type);
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			return c;
		}

		public static GameObject Find (string name) { return all.FirstOrDefault (g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag (string tag) { return all.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Transform parent;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public static void print (object message) { Debug.Log (message); }
		public void StartCoroutine (IEnumerator routine) { Engine.Run (this, routine); }
	}

	public class Canvas : Behaviour { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public void Play () { PlayOneShot (clip); }
		public void PlayOneShot (AudioClip clip) { Debug.Log (name + " plays " + (clip == null ? "nothing" : clip.name)); }
	}

	public class Camera : Behaviour {
		public static Camera main { get { GameObject g = GameObject.FindWithTag ("MainCamera"); return g == null ? null : g.GetComponent<Camera> (); } }

		// An 800x600 screen over an orthographic size of 5: 60 pixels a unit, around the camera.
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			return transform.position + new Vector3 ((p.x - 400) / 60, (p.y - 300) / 60, p.z);
		}
	}

	public static class Input { public static Vector3 mousePosition; }

	public static class Time {
		internal static double now;
		public static float time { get { return (float) now; } }
		public static float timeScale = 1;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Debug { public static void Log (object message) { Console.WriteLine (message); } }

	public static class Random {
		static System.Random random = new System.Random ();
		/// <summary>
		/// The result here is never max, whereas Unity's float Range can return max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float) random.NextDouble () * (max - min); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in this dictionary and are lost when the process ends, whereas Unity
		/// stores them on disk.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int> ();
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key, int defaultValue = 0) { return values.TryGetValue (key, out int v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Physics2D {
		public static HashSet<(int, int)> ignored = new HashSet<(int, int)> ();
		/// <summary>
		/// Only the pair in the order given is recorded, and nothing undoes it; Unity's method
		/// takes a third argument that can restore collisions and treats a pair the same in either
		/// order.
		/// </summary>
		public static void IgnoreLayerCollision (int layer1, int layer2) { ignored.Add ((layer1, layer2)); }
	}

	public static class Resources {
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		public static void Add (string path, GameObject prefab) { prefab.asset = true; prefabs[path] = prefab; }
		public static Object Load (string path) { return prefabs.GetValueOrDefault (path); }
	}

	public static class Application {
		// The build settings: the scenes by index, and how the host builds one.
		public static string[] levels;
		public static Action<string> build;
		public static string identifier = "com.example.game";
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get { return levels[loadedLevel]; } }

		public static void LoadLevel (int index) { LoadLevel (levels[index]); }

		public static void LoadLevel (string name) {
			foreach (GameObject g in GameObject.all.Where (g => g.transform.parent == null && !g.asset && !g.keep).ToList ())
				Object.Destroy (g);
			loadedLevel = Array.IndexOf (levels, name);
			build (name);
		}

		/// <summary>
		/// This stub only logs the address, whereas Unity opens it.
		/// </summary>
		public static void OpenURL (string url) { Debug.Log ("Opening " + url); }
	}

	// The engine's frame loop, driven by the host: steps of 0.02 s of scaled time.
	public static class Engine {
		public const double step = 0.02;
		static List<(MonoBehaviour owner, IEnumerator body, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)> ();

		static List<MonoBehaviour> Behaviours () {
			return GameObject.all.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<MonoBehaviour> ()).ToList ();
		}

		static void Call (MonoBehaviour b, string method) {
			if (b != null)
				b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, null);
		}

		// Runs a routine to its next yield; it waits for that many seconds, or a step.
		internal static void Run (MonoBehaviour owner, IEnumerator body) {
			if (body.MoveNext ())
				routines.Add ((owner, body, Time.now + (body.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		// Awake, then Start, for every new component of an active object.
		public static void StartAll () {
			List<MonoBehaviour> fresh;
			while ((fresh = Behaviours ().Where (b => !b.started).ToList ()).Count > 0) {
				foreach (MonoBehaviour b in fresh.Where (b => !b.awoken)) {
					b.awoken = true;
					Call (b, "Awake");
				}
				foreach (MonoBehaviour b in fresh) {
					b.started = true;
					Call (b, "Start");
				}
			}
		}

		public static void Step () {
			Time.now += step * Time.timeScale;
			StartAll ();
			// FixedUpdate runs on every step here, even at a time scale of 0, where Unity calls no
			// FixedUpdate.
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.enabled))
				Call (b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.enabled))
				Call (b, "Update");
			var waiting = routines;
			routines = new List<(MonoBehaviour, IEnumerator, double)> ();
			foreach (var r in waiting) {
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
					continue;
				if (Time.now < r.due - 1e-4)
					routines.Add (r);
				else
					Run (r.owner, r.body);
			}
		}

		// For tests: the state of a program that has just started, but for the prefabs.
		public static void Reset () {
			foreach (GameObject g in GameObject.all.Where (g => g.transform.parent == null && !g.asset).ToList ())
				Object.Destroy (g);
			routines.Clear ();
			Time.now = 0;
			Time.timeScale = 1;
			Physics2D.ignored.Clear ();
		}
	}
}
