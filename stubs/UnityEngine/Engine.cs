// Stand-in for the Unity engine (UnityEngine.dll), written from the game's calls; no engine source.
// This file: objects, components, scenes and the frame loop that Unity would run. No rendering and
// no audio output: what a player would hear or see beside the game's own drawing goes to Engine's log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	internal bool destroyed;
	string ownName;
	public virtual string name { get { return ownName; } set { ownName = value; } }

	static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
	// As in Unity, a destroyed object is false and equals null.
	public static implicit operator bool(Object o) { return Alive(o); }
	public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
	public static bool operator !=(Object a, Object b) { return !(a == b); }

	internal Object Copy() { return (Object)MemberwiseClone(); }

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		return Engine.Clone((GameObject)original, position);
	}
	public static void Destroy(Object obj) { Engine.pendingDestroy.Add(obj); }
	public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
	public static void DontDestroyOnLoad(Object obj) {
		Transform t = obj is GameObject g ? g.transform : ((Component)obj).transform;
		while (t.parent != null) t = t.parent;
		t.gameObject.persistent = true;
	}
}

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal bool asset, persistent, active = true;
	public string tag = "Untagged";
	public int layer;
	public Transform transform { get; private set; }

	public GameObject(string name) {
		this.name = name;
		transform = new Transform();
		transform.go = this;
		components.Add(transform);
		Engine.objects.Add(this);
	}

	public bool activeSelf { get { return active; } }
	public bool activeInHierarchy {
		get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
	}
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

	public T GetComponent<T>() where T : Component {
		foreach (Component c in components) if (c is T t && !c.destroyed) return t;
		return null;
	}
	public Component AddComponent(Type type) {
		Component c = (Component)Activator.CreateInstance(type, true);
		c.go = this;
		components.Add(c);
		// Awake comes at once, except while a scene or a copy is being built: then it comes after.
		if (c is MonoBehaviour b && !Engine.building && !asset && activeInHierarchy) Engine.Awake(b);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

	public void SetActive(bool value) {
		if (active == value) return;
		active = value;
		if (value) Engine.Wake(this);
		else Engine.StopInactiveRoutines();
	}

	/// <summary>Active objects only, children included, in the order made.</summary>
	public static GameObject Find(string name) {
		return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}
}

public class Component : Object {
	internal GameObject go;
	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public Renderer renderer { get { return go.renderer; } }
	public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
	public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;

	/// <summary>Runs the routine at once up to its first yield.</summary>
	public Coroutine StartCoroutine(IEnumerator routine) {
		Coroutine c = new Coroutine { owner = this, routine = routine };
		Engine.Resume(c);
		if (!c.done) Engine.routines.Add(c);
		return c;
	}
	public void StopAllCoroutines() {
		foreach (Coroutine c in Engine.routines) if (c.owner == (object)this) c.done = true;
	}
	public void Invoke(string methodName, float time) {
		Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
	}
}

/// <summary>Position and z rotation; a child follows its parent's position and z rotation.</summary>
public class Transform : Component, IEnumerable {
	Transform parentT;
	internal readonly List<Transform> children = new List<Transform>();
	public Vector3 localPosition;
	internal float angle;

	public Transform parent {
		get { return parentT; }
		set { if (parentT != null) parentT.children.Remove(this); parentT = value; if (value != null) value.children.Add(this); }
	}
	float worldAngle { get { return (parentT == null ? 0 : parentT.worldAngle) + angle; } }

	public Vector3 position {
		get { return parentT == null ? localPosition : parentT.position + Turn(localPosition, parentT.worldAngle); }
		set { localPosition = parentT == null ? value : Turn(value - parentT.position, -parentT.worldAngle); }
	}
	static Vector3 Turn(Vector3 v, float degrees) {
		double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
		return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
	}
	public void Rotate(Vector3 eulers) { angle = (angle + eulers.z) % 360; }
	public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { angle = (angle + zAngle) % 360; }
	public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
	public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
}

public class YieldInstruction {
}

public sealed class WaitForSeconds : YieldInstruction {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction {
}

public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal float wakeAt;
	internal int frame;
	internal bool endOfFrame, done;
}

/// <summary>
/// What Unity does around the scripts, for the host and the tests: scenes registered by name,
/// one frame at a time with its input, the log, and what OnGUI drew in the last frame.
/// </summary>
public static class Engine {
	public const float FrameSeconds = 1f / 60f;
	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<Coroutine> routines = new List<Coroutine>();
	internal static readonly List<Invocation> invokes = new List<Invocation>();
	internal static readonly List<Object> pendingDestroy = new List<Object>();
	static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
	internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
	internal static AsyncOperation loading;
	static double clock;
	internal static bool building;

	internal class Invocation { internal MonoBehaviour owner; internal string method; internal float at; }

	/// <summary>Lines a player would hear or see: sounds, URLs opened, Debug.Log, quit, service events.</summary>
	public static readonly List<string> LogLines = new List<string>();
	/// <summary>What OnGUI drew in the last frame, in order.</summary>
	public static readonly List<DrawnItem> Drawn = new List<DrawnItem>();
	public static IReadOnlyList<GameObject> Objects { get { return objects; } }
	public static int frameCount { get; private set; }
	public static bool QuitRequested { get; internal set; }

	public static void Log(string line) { LogLines.Add(line); }
	public static void AddScene(string name, Action builder) { scenes[name] = builder; }

	/// <summary>A prefab: kept out of the scene, never awake, copied by Instantiate.</summary>
	public static GameObject MakeAsset(GameObject g) {
		g.asset = true;
		objects.Remove(g);
		foreach (Transform c in g.transform.children) MakeAsset(c.gameObject);
		return g;
	}

	/// <summary>What DontDestroyOnLoad did not keep is destroyed, then the builder runs, then Awake.</summary>
	public static void LoadScene(string name) {
		foreach (GameObject g in objects.ToList()) if (g.transform.parent == null && !g.persistent) DestroyNow(g);
		building = true;
		try { scenes[name](); } finally { building = false; }
		foreach (GameObject g in objects.ToList())
			if (g.activeInHierarchy) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Awake(b);
	}

	/// <summary>A fresh world: no objects, scenes, assets, time, input or log.</summary>
	public static void Reset() {
		foreach (GameObject g in objects.ToList()) DestroyNow(g);
		objects.Clear(); routines.Clear(); invokes.Clear(); pendingDestroy.Clear(); scenes.Clear();
		touching.Clear(); LogLines.Clear(); Drawn.Clear(); Resources.assets.Clear();
		loading = null; building = false; frameCount = 0; QuitRequested = false;
		clock = Time.time = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
		Input.Set(Vector3.zero, false, KeyCode.None, new Touch[0]);
		Social.Active = null;
	}

	public static void Tap(float x, float y) { Input.Set(new Vector3(x, y, 0), true, KeyCode.None, new Touch[0]); Step(); }
	public static void Key(KeyCode key) { Input.Set(Input.mousePosition, false, key, new Touch[0]); Step(); }
	public static void Drag(float dy) {
		Input.Set(Input.mousePosition, false, KeyCode.None, new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, dy) } });
		Step();
	}
	/// <summary>Frames for so many seconds, or until the game quits.</summary>
	public static void Wait(float seconds) { for (int i = 0; i < Math.Round(seconds * 60) && !QuitRequested; i++) Step(); }

	/// <summary>One frame: scene switch, Start and Update, coroutines and Invoke, physics and
	/// triggers, OnGUI, end-of-frame coroutines, destroys. The input holds for this frame only.</summary>
	public static void Step() {
		frameCount++;
		clock += Time.deltaTime;
		Time.time = (float)clock;
		if (loading != null) {
			if (loading.allowSceneActivation && loading.progress >= 0.9f) {
				AsyncOperation op = loading;
				loading = null;
				LoadScene(op.scene);
				op.progress = 1;
				op.isDone = true;
			}
			else loading.progress = Math.Min(0.9f, loading.progress + 0.1f);
		}
		List<MonoBehaviour> live = Behaviours();
		foreach (MonoBehaviour b in live)
			if (!b.started && Running(b)) { b.started = true; Send(b, "Start"); }
		foreach (MonoBehaviour b in live) if (b.started && Running(b)) Send(b, "Update");
		foreach (Coroutine c in routines.ToList())
			if (!c.endOfFrame && c.frame < frameCount && Due(c.wakeAt)) Resume(c);
		foreach (Invocation i in invokes.ToList())
			if (Due(i.at)) {
				invokes.Remove(i);
				if (Running(i.owner)) Method(i.owner.GetType(), i.method, 0).Invoke(i.owner, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		Physics2D.Simulate(Time.deltaTime);
		Drawn.Clear();
		foreach (MonoBehaviour b in Behaviours()) if (b.started && Running(b)) { GUI.Begin(); Send(b, "OnGUI"); }
		foreach (Coroutine c in routines.ToList()) if (c.endOfFrame) { c.endOfFrame = false; Resume(c); }
		foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
		pendingDestroy.Clear();
		routines.RemoveAll(c => c.done);
		Input.Set(Input.mousePosition, false, KeyCode.None, new Touch[0]);
	}

	/// <summary>Within a rounding of the time: six frames make 0.1 s.</summary>
	static bool Due(float at) { return Time.time >= at - 1e-4f; }

	static List<MonoBehaviour> Behaviours() {
		return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
	}
	static bool Running(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

	internal static void Resume(Coroutine c) {
		if (c.done) return;
		if (!Running(c.owner) || !c.routine.MoveNext()) { c.done = true; return; }
		c.frame = frameCount;
		object y = c.routine.Current;
		c.wakeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0;
		c.endOfFrame = y is WaitForEndOfFrame;
	}
	internal static void StopInactiveRoutines() {
		foreach (Coroutine c in routines) if (!Running(c.owner)) c.done = true;
	}

	internal static void Awake(MonoBehaviour b) {
		if (b.awoken) return;
		b.awoken = true;
		Send(b, "Awake");
	}
	internal static void Wake(GameObject g) {
		if (building || g.asset || !g.activeInHierarchy) return;
		foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Awake(b);
		foreach (Transform c in g.transform.children.ToList()) Wake(c.gameObject);
	}

	internal static void Send(MonoBehaviour b, string message, object argument = null) {
		MethodInfo m = Method(b.GetType(), message, argument == null ? 0 : 1);
		if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
	}
	static MethodInfo Method(Type type, string name, int arguments) {
		string key = type.FullName + "." + name;
		if (!messages.TryGetValue(key, out MethodInfo m)) {
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arguments);
			messages[key] = m;
		}
		return m;
	}

	internal static void DestroyNow(Object o) {
		if (o is GameObject g) {
			if (g.destroyed) return;
			foreach (Transform c in g.transform.children.ToList()) DestroyNow(c.gameObject);
			g.transform.parent = null;
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
		}
		else if (o is Component c) {
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}
		StopInactiveRoutines();
	}

	/// <summary>Instantiate: a copy of the tree with its components; a behaviour's public fields
	/// are copied, references into the tree pointing at the copy. Awake follows on the copy.</summary>
	internal static GameObject Clone(GameObject original, Vector3 position) {
		Dictionary<Object, Object> map = new Dictionary<Object, Object>();
		bool wasBuilding = building;
		building = true;
		GameObject copy = CopyTree(original, null, map);
		building = wasBuilding;
		foreach (KeyValuePair<Object, Object> pair in map)
			if (pair.Key is MonoBehaviour)
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
					object v = f.GetValue(pair.Key);
					f.SetValue(pair.Value, v is Object o && map.ContainsKey(o) ? map[o] : v);
				}
		copy.transform.position = position;
		Wake(copy);
		return copy;
	}
	static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
		GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
		map[source] = g;
		map[source.transform] = g.transform;
		g.transform.parent = parent;
		g.transform.localPosition = source.transform.localPosition;
		g.transform.angle = source.transform.angle;
		foreach (Component c in source.components) {
			if (c is Transform) continue;
			Component n;
			if (c is MonoBehaviour) n = g.AddComponent(c.GetType());
			else {
				n = (Component)c.Copy();
				n.go = g;
				g.components.Add(n);
				if (n is Renderer r) r.material = new Material { color = ((Renderer)c).material.color };
			}
			map[c] = n;
		}
		foreach (Transform t in source.transform.children) CopyTree(t.gameObject, g.transform, map);
		return g;
	}

	internal static IEnumerable<Collider2D> ActiveColliders() {
		return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);
	}
}

public struct DrawnItem {
	/// <summary>label, texture, button, slider, box or window.</summary>
	public string kind;
	public string text;
	/// <summary>On screen, from the top left, as GUI gives it.</summary>
	public Rect rect;
}
}
