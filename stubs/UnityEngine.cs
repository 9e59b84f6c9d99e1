// Stand-in for the Unity engine: only the members that the game's scripts and the example call.
// No renderer, physics or audio output; Engine is the frame loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	[NonSerialized] public string name;
	[NonSerialized] internal bool destroyed;
	public override string ToString() { return name; }
	static bool Dead(Object o) { return (object)o == null || o.destroyed; }
	public static implicit operator bool(Object o) { return !Dead(o); }
	public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	/// <summary>
	/// Destroy takes effect at once and accepts only a GameObject; Unity destroys at the end of the
	/// frame and also accepts a component, which this cast rejects with InvalidCastException.
	/// </summary>
	public static void Destroy(Object o) { ((GameObject)o).Kill(); }
	/// <summary>
	/// Given a component, this throws InvalidCastException, while Unity keeps that component's
	/// object; a child object is also marked here, whereas Unity acts only on root objects.
	/// </summary>
	public static void DontDestroyOnLoad(Object o) { ((GameObject)o).keep = true; }
	public static Object FindObjectOfType(Type t) { return Engine.Live().FirstOrDefault(t.IsInstanceOfType); }
	public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

	// Copies the object with its children and its components' fields; references into the copied
	// hierarchy point at the copies. The copy is active.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var map = new Dictionary<Object, Object>();
		GameObject copy = Clone((GameObject)original, null, map);
		foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
			for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
		copy.transform.position = position;
		copy.SetActive(true);
		return copy;
	}
	static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map) {
		GameObject g = new GameObject(parent ? src.name : src.name + "(Clone)");
		g.active = parent && src.active;
		g.tag = src.tag;
		g.transform.parent = parent;
		g.transform.localPosition = src.transform.localPosition;
		map[src] = g;
		map[src.transform] = g.transform;
		foreach (Component c in src.components.Where(c => !(c is Transform))) map[c] = g.AddComponent(c.GetType());
		foreach (Transform child in src.transform.children) Clone(child.gameObject, g.transform, map);
		return g;
	}
	static object Map(object v, Dictionary<Object, Object> map) {
		Object o = v as Object;
		GameObject[] list = v as GameObject[];
		if (list != null) return Array.ConvertAll(list, g => (GameObject)Map(g, map));
		return (object)o != null && map.ContainsKey(o) ? map[o] : v;
	}
}

public class Component : Object {
	[NonSerialized] public GameObject gameObject;
	public Transform transform { get { return gameObject.transform; } }
	public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
	public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	public T GetComponentInChildren<T>() where T : Component {
		T found = GetComponent<T>();
		foreach (Transform child in transform.children.Where(c => c.gameObject.active))
			found = found ?? child.GetComponentInChildren<T>();
		return found;
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	[NonSerialized] internal bool awoken, started;
	public Coroutine StartCoroutine(IEnumerator routine) {
		Coroutine c = new Coroutine { owner = this, routine = routine };
		Engine.routines.Add(c);
		c.Step();
		return c;
	}
	public void Invoke(string method, float time) { InvokeRepeating(method, time, -1); }
	public void InvokeRepeating(string method, float time, float repeatRate) {
		Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, at = Time.time + time, rate = repeatRate });
	}
	public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }
}

public class Coroutine {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal bool done;
	int frame;
	internal bool Ready() {
		WaitForSeconds wait = routine.Current as WaitForSeconds;
		Coroutine other = routine.Current as Coroutine;
		return frame < Engine.frameCount && (wait == null || Time.time >= wait.until) && (other == null || other.done);
	}
	internal void Step() {
		frame = Engine.frameCount;
		try {
			done = !routine.MoveNext();
		} catch (Exception e) {
			done = true;
			Console.Error.WriteLine(e);
		}
	}
}

public class WaitForSeconds {
	internal float until;
	public WaitForSeconds(float seconds) { until = Time.time + seconds; }
}

public class GameObject : Object {
	public string tag = "Untagged";
	public Transform transform;
	internal List<Component> components = new List<Component>();
	internal bool active = true, keep;
	public GameObject(string name) {
		this.name = name;
		Engine.objects.Add(this);
		transform = new Transform { gameObject = this };
		components.Add(transform);
	}
	public bool activeSelf { get { return active; } }
	public bool activeInHierarchy { get { return active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
	public void SetActive(bool value) {
		active = value;
		Engine.Wake(this);
	}
	public Component AddComponent(Type type) {
		Component c = (Component)Activator.CreateInstance(type, true);
		c.gameObject = this;
		components.Add(c);
		if (activeInHierarchy) Engine.Wake(c);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
	/// <summary>
	/// Find matches only the exact name; Unity also accepts a path with slashes.
	/// </summary>
	public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	/// <summary>
	/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	/// <summary>
	/// If no component has the method, nothing happens here, while Unity by default logs an error
	/// about a missing receiver.
	/// </summary>
	public void SendMessage(string method, object value) {
		foreach (Component c in components.ToList()) Engine.Call(c, method, value);
	}
	internal void Kill() {
		destroyed = true;
		components.ForEach(c => c.destroyed = true);
		transform.children.ForEach(c => c.gameObject.Kill());
		Engine.objects.Remove(this);
	}
}

public class Transform : Component {
	public Vector3 localPosition;
	Transform up;
	internal List<Transform> children = new List<Transform>();
	public Transform parent {
		get { return up; }
		set {
			Vector3 world = position;
			if (up) up.children.Remove(this);
			up = value;
			if (up) up.children.Add(this);
			position = world;
		}
	}
	public Vector3 position {
		get { return up ? up.position + localPosition : localPosition; }
		set { localPosition = up ? value - up.position : value; }
	}
	public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
}

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(float d, Vector3 a) { return new Vector3(d * a.x, d * a.y, d * a.z); }
}

public struct Quaternion {
	public static Quaternion identity { get { return new Quaternion(); } }
}

public static class Mathf {
	public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
	public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
	public static float Abs(float f) { return Math.Abs(f); }
}

public static class Random {
	static System.Random random = new System.Random();
	public static float value { get { return (float)random.NextDouble(); } }
	/// <summary>
	/// The result never reaches max, since NextDouble stays below 1; Unity's float Range can return
	/// max.
	/// </summary>
	public static float Range(float min, float max) { return min + value * (max - min); }
}

public static class Time {
	public static float deltaTime, time, timeScale = 1f;
}

public struct Touch {
	public Vector2 position;
}

// The host sets the touches that are down.
public static class Input {
	public static List<Touch> touches = new List<Touch>();
	public static int touchCount { get { return touches.Count; } }
	public static Touch GetTouch(int index) { return touches[index]; }
}

public static class Screen {
	/// <summary>
	/// The width is fixed at 1080, whereas Unity reports the real screen's width.
	/// </summary>
	public static int width = 1080;
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}

public class Camera : Behaviour {
	public float orthographicSize = 5f;
	public static Camera main { get { return Engine.Live().OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
}

public class SpriteRenderer : Behaviour {}
public class Collider2D : Behaviour {}
public class PolygonCollider2D : Collider2D {}
public class BoxCollider2D : Collider2D {
	public Vector2 offset, size;
	public bool isTrigger;
}

public class Animator : Behaviour {
	[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
	public void SetBool(string name, bool value) { bools[name] = value; }
	public bool GetBool(string name) { return bools.ContainsKey(name) && bools[name]; }
}

public enum WrapMode { Default, Once, Loop }

// There are no clips: a play lasts the frame it started in.
public class Animation : Behaviour {
	public WrapMode wrapMode;
	[NonSerialized] int playFrame = -1;
	public bool isPlaying { get { return playFrame == Engine.frameCount; } }
	public void Play() { playFrame = Engine.frameCount; }
	public void PlayQueued(string animation) { Play(); }
}

public class AudioClip : Object {}

// Plays nothing; remembers what it last played.
public class AudioSource : Behaviour {
	public AudioClip clip, lastPlayed;
	public bool mute, loop;
	public void Play() { lastPlayed = clip; }
	public void PlayOneShot(AudioClip sound) { lastPlayed = sound; }
}

public static class Resources {
	// A file under Resources/ beside the program at that path, any extension; null when none.
	public static T Load<T>(string path) where T : Object, new() {
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
		bool found = Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0;
		return found ? new T { name = Path.GetFileName(path) } : null;
	}
}

// Kept as key=value lines in persistentDataPath, read at first use and written on Save and at exit.
public static class PlayerPrefs {
	static Dictionary<string, int> prefs;
	static string loadedFrom;
	static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Save(); }
	static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
	public static IDictionary<string, int> All {
		get {
			if (loadedFrom != FilePath) {
				loadedFrom = FilePath;
				prefs = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
			}
			return prefs;
		}
	}
	public static bool HasKey(string key) { return All.ContainsKey(key); }
	public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? All[key] : defaultValue; }
	public static void SetInt(string key, int value) { All[key] = value; }
	public static void DeleteKey(string key) { All.Remove(key); }
	public static void Save() {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllLines(FilePath, All.Select(p => p.Key + "=" + p.Value));
	}
}

public static class Application {
	// GAME_DATA_PATH moves it.
	public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
		?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
	public static int targetFrameRate;
	public static string loadedLevelName;
	public static void LoadLevel(string name) { Engine.pendingLevel = name; }
}

public class TooltipAttribute : Attribute {
	public TooltipAttribute(string tooltip) {}
}
public class SerializeField : Attribute {}
public class HideInInspector : Attribute {}

// The host's side: scenes by name, and the frame loop.
public static class Engine {
	public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	public static int frameCount;
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Coroutine> routines = new List<Coroutine>();
	internal static List<Invocation> invokes = new List<Invocation>();
	internal static string pendingLevel;
	static bool loading;

	internal class Invocation {
		public MonoBehaviour owner;
		public string method;
		public float at, rate;
	}

	// Every component of an active object that is not destroyed.
	internal static List<Component> Live() {
		return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
	}
	static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

	// Destroys everything, kept objects too, so that a new scene starts afresh.
	public static void Reset() {
		objects.ToList().ForEach(g => g.Kill());
		routines.Clear();
		invokes.Clear();
		Input.touches.Clear();
	}

	// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.
	public static void Load(string name) {
		foreach (GameObject g in objects.Where(g => !g.transform.parent && !g.keep).ToList()) g.Kill();
		Application.loadedLevelName = name;
		loading = true;
		scenes[name]();
		loading = false;
		foreach (GameObject g in objects.Where(g => !g.transform.parent).ToList()) Wake(g);
	}

	internal static void Wake(GameObject g) {
		if (!g.activeInHierarchy) return;
		foreach (Component c in g.components.ToList()) Wake(c);
		foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
	}
	internal static void Wake(Component c) {
		MonoBehaviour b = c as MonoBehaviour;
		if (b == null || b.awoken || loading || b.destroyed) return;
		b.awoken = true;
		Call(b, "Awake");
	}

	// Unity logs an exception in a script and goes on with the frame.
	internal static void Call(Component c, string method, params object[] args) {
		MethodInfo m = c.destroyed ? null : c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try {
			if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine(e.InnerException);
		}
	}

	public static void Frame() {
		frameCount++;
		// Every frame lasts exactly timeScale/60 seconds here, while Unity measures the real time
		// of each frame.
		Time.deltaTime = Time.timeScale / 60f;
		Time.time += Time.deltaTime;
		List<MonoBehaviour> fresh;
		while ((fresh = Live().OfType<MonoBehaviour>().Where(b => !b.started && Runs(b)).ToList()).Count > 0)
			foreach (MonoBehaviour b in fresh) {
				b.started = true;
				Call(b, "Start");
			}
		List<MonoBehaviour> all = Live().OfType<MonoBehaviour>().ToList();
		foreach (MonoBehaviour b in all.Where(Runs)) Call(b, "Update");
		foreach (Coroutine c in routines.ToList())
			if (!c.done && Runs(c.owner) && c.Ready()) c.Step();
		routines.RemoveAll(c => c.done || c.owner.destroyed);
		foreach (Invocation i in invokes.ToList())
			if (Runs(i.owner) && Time.time >= i.at) {
				if (i.rate < 0) invokes.Remove(i);
				i.at += i.rate;
				Call(i.owner, i.method);
			}
		invokes.RemoveAll(i => i.owner.destroyed);
		foreach (MonoBehaviour b in all.Where(Runs)) Call(b, "LateUpdate");
		if (pendingLevel != null) {
			string level = pendingLevel;
			pendingLevel = null;
			Load(level);
		}
	}
}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {}
	public interface IPointerClickHandler {
		void OnPointerClick(PointerEventData eventData);
	}
}
