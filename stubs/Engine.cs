// Stand-in for the Unity engine (UnityEngine): objects and components, the frame loop, messages,
// coroutines, scenes, input, GUI and the small services the scripts call. It renders nothing and
// plays no sound. The host (the example and the tests) drives it through the Engine class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public static implicit operator bool(Object o) => !(o == null);
		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
		public static void DontDestroyOnLoad(Object obj) => Engine.Of(obj).transform.root.gameObject.kept = true;
		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		internal bool prefab, kept;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value) => activeSelf = value;
		public void SetActiveRecursively(bool value)
		{
			activeSelf = value;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(value);
		}
		internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

		public T AddComponent<T>() where T : Component, new() => (T)Engine.Attach(this, new T());
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.FirstOrDefault(c => Engine.Chain(c.GetType()).Any(t => t.Name == type));

		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in Engine.Tree(this).ToList()) received |= Engine.Message(g, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver) throw new MissingMethodException(name, method);
		}

		static IEnumerable<GameObject> Live => Engine.LiveObjects;
		/// <summary>
		/// A leading slash matches only a root object whose name equals the rest. Unlike Unity, a
		/// path such as "/GUI/Name" is not walked down the hierarchy here.
		/// </summary>
		public static GameObject Find(string name) => name.StartsWith("/")
			? Live.FirstOrDefault(g => g.transform.parent is null && g.name == name.Substring(1))
			: Live.FirstOrDefault(g => g.name == name);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws; any tag
		/// string is accepted.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Live.FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Live.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public void BroadcastMessage(string method, object value, SendMessageOptions options) => gameObject.BroadcastMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Space, Tab, Escape, LeftShift, C, E, F, R, S }
	public enum ScaleMode { StretchToFill }
	public class UnassignedReferenceException : Exception { }
	public class MissingReferenceException : Exception { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame { }

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 800 by 600, whereas Unity reports the real window size.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// This draws nothing, whereas Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.lastKeys.Contains(key);
		public static bool GetKeyDown(string key) => GetKeyDown(Enum.Parse<KeyCode>(key, true));
		public static bool GetKeyUp(KeyCode key) => !GetKey(key) && Engine.lastKeys.Contains(key);
		public static bool GetMouseButton(int button) => Engine.buttons.Contains(button);
		public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && !Engine.lastButtons.Contains(button);
		public static bool GetMouseButtonUp(int button) => !GetMouseButton(button) && Engine.lastButtons.Contains(button);
		/// <summary>
		/// An axis that was never set gives 0 here, unlike Unity, which throws an ArgumentException
		/// for an axis not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axis) => Engine.axes.GetValueOrDefault(axis);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	// Immediate mode: what is drawn is recorded for the host, and a button is pressed by the host.
	public static class GUI
	{
		public static Color color = Color.white;
		public static void Label(Rect position, string text) => Engine.drawn.Add((text, null, color));
		/// <summary>
		/// The position is ignored: the button reports a press whenever the host has queued its
		/// text, whereas Unity tests the mouse against the rectangle.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			Label(position, text);
			return Engine.clicks.Contains(text);
		}
		public static bool Toggle(Rect position, bool value, string text)
		{
			Label(position, text);
			return Engine.toggles.TryGetValue(text, out bool set) ? set : value;
		}
		public static void DrawTexture(Rect position, Texture image, ScaleMode mode = ScaleMode.StretchToFill) => Engine.drawn.Add((null, image, color));
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName;
		public static void LoadLevel(string name) => Engine.loadRequest = name;
		public static void LoadLevel(int index) => Engine.loadRequest = index;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Keys live only in memory and vanish on Engine.Reset, unlike Unity, which stores them on
		/// disk between runs.
		/// </summary>
		internal static readonly Dictionary<string, object> keys = new Dictionary<string, object>();
		public static void SetInt(string key, int value) => keys[key] = value;
		public static void SetFloat(string key, float value) => keys[key] = value;
		public static void SetString(string key, string value) => keys[key] = value;
		public static int GetInt(string key) => keys.GetValueOrDefault(key) is int v ? v : 0;
		public static float GetFloat(string key) => keys.GetValueOrDefault(key) is float v ? v : 0;
		public static string GetString(string key) => keys.GetValueOrDefault(key) as string ?? "";
		public static bool HasKey(string key) => keys.ContainsKey(key);
		public static void DeleteAll() => keys.Clear();
	}

	/// <summary>The host's side of the engine: scenes, the frame, input, and what was drawn and heard.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static object loadRequest;
		static readonly List<Component> awaking = new List<Component>();
		static readonly List<Routine> routines = new List<Routine>();
		static int hold, frame;
		static float fixedTime;

		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		public static readonly HashSet<int> buttons = new HashSet<int>(), lastButtons = new HashSet<int>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		/// <summary>GUI buttons clicked and toggles set for the next frame.</summary>
		public static readonly HashSet<string> clicks = new HashSet<string>();
		public static readonly Dictionary<string, bool> toggles = new Dictionary<string, bool>();
		/// <summary>Labels, buttons, toggles and textures drawn in the last frame, with GUI.color.</summary>
		public static readonly List<(string text, Texture texture, Color color)> drawn = new List<(string, Texture, Color)>();
		public static readonly List<(AudioSource source, AudioClip clip, float pitch, float volume)> sounds = new List<(AudioSource, AudioClip, float, float)>();

		/// <summary>Back to an empty engine with no scenes: no objects, time 0, no input, no saved keys.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) Kill(g);
			foreach (IList list in new IList[] { scripts, destroys, awaking, routines, scenes, drawn, sounds, Physics.contacts })
				list.Clear();
			keys.Clear(); lastKeys.Clear(); buttons.Clear(); lastButtons.Clear(); axes.Clear(); clicks.Clear(); toggles.Clear();
			PlayerPrefs.DeleteAll();
			Random.InitState(0);
			loadRequest = null; hold = frame = 0; fixedTime = 0;
			Time.time = Time.deltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
			Input.mousePosition = Vector3.zero;
			Application.loadedLevel = 0; Application.loadedLevelName = null;
		}

		/// <summary>A prefab: kept out of the scene, found by no search and given no callbacks.</summary>
		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

		/// <summary>Loads a registered scene by name or build index now, as a level load at a frame's end does.</summary>
		public static void Load(object scene)
		{
			loadRequest = scene;
			LoadPending();
		}

		/// <summary>Plays one frame of dt seconds (before Time.timeScale).</summary>
		public static void Step(float dt = 1 / 60f)
		{
			frame++;
			float scaled = dt * Time.timeScale;
			Starts();
			for (fixedTime += scaled; Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Starts();
			}
			Time.time += scaled;
			Time.deltaTime = scaled;
			// No LateUpdate is ever called here, unlike Unity, which runs it after Update each
			// frame.
			Each("Update");
			Resume(false);
			drawn.Clear();
			// OnGUI runs once per frame here, whereas Unity calls it at least twice per frame, for
			// the layout and repaint events.
			Each("OnGUI");
			clicks.Clear();
			toggles.Clear();
			Resume(true);
			Destroys();
			LoadPending();
			lastKeys.Clear(); lastKeys.UnionWith(keys);
			lastButtons.Clear(); lastButtons.UnionWith(buttons);
		}

		public static void Step(int frames, float dt = 1 / 60f)
		{
			for (int i = 0; i < frames; i++) Step(dt);
		}

		static void LoadPending()
		{
			if (loadRequest == null) return;
			int index = loadRequest is int i ? i : scenes.FindIndex(s => s.name == (string)loadRequest);
			loadRequest = null;
			foreach (GameObject g in objects.ToList())
				if (g.transform.parent is null && !g.kept) Kill(g);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			hold++;
			scenes[index].build();
			hold--;
			Awake();
			Destroys();
		}

		static void Destroys()
		{
			foreach (var d in destroys.ToList())
				if (d.time <= Time.time)
				{
					destroys.Remove(d);
					if (!(d.obj is null)) Kill(d.obj);
				}
		}

		static void Kill(Object obj)
		{
			// No OnDestroy or OnDisable is called on removal, unlike Unity.
			if (obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
				foreach (Component c in g.components) c.destroyed = true;
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
				scripts.RemoveAll(s => s.gameObject == g);
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				scripts.Remove(c as MonoBehaviour);
			}
		}

		internal static GameObject Of(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

		internal static IEnumerable<GameObject> Tree(GameObject g) =>
			new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));

		internal static IEnumerable<Type> Chain(Type type)
		{
			for (Type t = type; t != typeof(Component); t = t.BaseType) yield return t;
		}

		/// <summary>Active objects in the scene, and the components of a kind on them.</summary>
		internal static IEnumerable<GameObject> LiveObjects => objects.Where(g => g.InScene && g.activeInHierarchy);
		internal static IEnumerable<T> All<T>() => LiveObjects.SelectMany(g => g.components.OfType<T>()).ToList();

		internal static Component Attach(GameObject g, Component c)
		{
			c.gameObject = g;
			g.components.Add(c);
			if (c is MonoBehaviour m)
			{
				scripts.Add(m);
				awaking.Add(m);
				Awake();
			}
			return c;
		}

		static void Awake()
		{
			if (hold > 0) return;
			foreach (Component c in awaking.ToList())
				if (c.gameObject.InScene) Invoke(c, "Awake", null);
			awaking.Clear();
		}

		// Callbacks are found by name whatever their access, with no argument or the one given.
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool Invoke(Component c, string name, object arg)
		{
			if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
				methods[(c.GetType(), name)] = m = Chain(c.GetType()).Select(t => t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1)).FirstOrDefault(x => x != null);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
			}
			catch (Exception e)
			{
				Console.WriteLine($"{e.GetType().Name} in {c.GetType().Name}.{name}: {e.Message}\n{e.StackTrace}");
			}
			return true;
		}

		internal static bool Message(GameObject g, string method, object value)
		{
			bool received = false;
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
				if (!m.destroyed) received |= Invoke(m, method, value);
			return received;
		}

		static bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.InScene && m.gameObject.activeInHierarchy;

		static void Starts()
		{
			foreach (MonoBehaviour m in scripts.ToList())
				if (!m.started && Live(m))
				{
					m.started = true;
					Invoke(m, "Start", null);
				}
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour m in scripts.ToList())
				if (m.started && Live(m)) Invoke(m, method, null);
		}

		class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public int frame;
			public float until;
			public bool endOfFrame;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			if (Advance(r)) routines.Add(r);
		}

		// Runs a coroutine to its next yield; false once it has ended.
		static bool Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator e = r.stack.Peek();
				try
				{
					if (!e.MoveNext()) { r.stack.Pop(); continue; }
				}
				catch (Exception ex)
				{
					Console.WriteLine($"{ex.GetType().Name} in a coroutine of {r.owner.GetType().Name}: {ex.Message}\n{ex.StackTrace}");
					return false;
				}
				r.frame = frame;
				r.until = e.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
				r.endOfFrame = e.Current is WaitForEndOfFrame;
				if (e.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
				return true;
			}
			return false;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToList())
			{
				// Only destruction stops a coroutine here; Unity also stops one when the owner's
				// object is deactivated.
				if (r.owner.destroyed) routines.Remove(r);
				else if (r.endOfFrame == endOfFrame && (endOfFrame || (r.frame < frame && Time.time >= r.until)) && !Advance(r))
					routines.Remove(r);
			}
		}

		// A deep copy: references inside the copied hierarchy point to the copies, others stay.
		internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
		{
			GameObject source = Of(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			hold++;
			GameObject copy = CopyTree(source, null, map);
			// Every instance field is copied here, private and non-serialized ones included,
			// whereas Unity's Instantiate copies only serialized state.
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					foreach (Type t in Chain(c.GetType()))
						foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
							f.SetValue(pair.Value, Dup(f.GetValue(c), map));
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
			hold--;
			Awake();
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.SetParent(parent, false);
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				map[c] = Attach(g, (Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		// Objects are mapped, arrays copied, serializable classes copied by value, the rest shared.
		static object Dup(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
				case Array a:
					Array n = (Array)a.Clone();
					for (int i = 0; i < n.Length; i++) n.SetValue(Dup(a.GetValue(i), map), i);
					return n;
				case object v when !(v is string) && !v.GetType().IsValueType && v.GetType().IsDefined(typeof(SerializableAttribute), false):
					return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				default: return value;
			}
		}
	}
}
