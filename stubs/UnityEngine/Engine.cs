// Stand-in for the game engine (UnityEngine): the host's entry points (scenes, frames, input), time, application, saved preferences, logging, resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine;

public static class Engine
{
	public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	public static event Action reset;
	public static List<Touch> touches = new List<Touch>();
	public static List<KeyCode> keysUp = new List<KeyCode>();
	public static bool quit;
	public static List<string> log = new List<string>();
	internal static List<GameObject> all = new List<GameObject>();	// scene objects and prefabs, in creation order
	internal static List<Object> dying = new List<Object>();
	internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();
	public static Dictionary<string, object> prefs = new Dictionary<string, object>();	// PlayerPrefs, for the host to list
	internal static int hold;	// > 0 while a scene is built or a copy made: Awake/OnEnable wait
	internal static string scene, next;

	public static void Reset()
	{
		foreach (GameObject g in all) g.destroyed = true;
		all.Clear();
		dying.Clear();
		pairs.Clear();
		prefs.Clear();
		touches.Clear();
		keysUp.Clear();
		log.Clear();
		Time.t = Time.lvl = Time.real = 0;
		Time.frameCount = 0;
		Time.deltaTime = 0;
		Time.timeScale = 1;
		Screen.width = 1920;
		Screen.height = 1080;
		Random.r = new System.Random(0);
		quit = false;
		scene = next = null;
		hold = 0;
		reset?.Invoke();
	}

	public static void Load(string name)
	{
		if (!scenes.TryGetValue(name, out Action build)) {
			Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the scene table");
			return;
		}
		foreach (GameObject g in all.ToArray())
			if (g.transform.p is null && !g.keep) Kill(g);
		scene = name;
		Time.lvl = 0;
		Print("Loaded scene " + name);
		hold++;
		try { build(); } finally { hold--; }
		foreach (GameObject g in all.ToArray()) g.Sync();
	}

	public static void Frame(float dt)
	{
		Time.frameCount++;
		Time.deltaTime = dt * Time.timeScale;
		Time.t += Time.deltaTime;
		Time.lvl += Time.deltaTime;
		Time.real += dt;
		StartAll();
		Physics.Step();
		foreach (MonoBehaviour m in Scripts())
			if (m.on && m.started) m.Call("Update");
		foreach (MonoBehaviour m in Scripts())
			if (!m.dead) m.Tick();
		Camera.Look();
		while (dying.Count > 0) {
			Object o = dying[0];
			dying.RemoveAt(0);
			Kill(o);
		}
		if (next != null) {
			string n = next;
			next = null;
			Load(n);
		}
		touches.Clear();
		keysUp.Clear();
	}

	// Start of every enabled script not yet started: before its first physics message and before
	// any input reaches it, as in the engine.
	public static void StartAll()
	{
		foreach (MonoBehaviour m in Scripts())
			if (m.on && !m.started) {
				m.started = true;
				if (m.Call("Start") is IEnumerator e) m.StartCoroutine(e);
			}
	}

	// "A/B/C": a root named A (inactive ones too), then children by name.
	public static GameObject Find(string path)
	{
		string[] ns = path.Split('/');
		Transform t = all.Find(g => g.transform.p is null && !g.prefab && g.nm == ns[0])?.transform;
		for (int i = 1; i < ns.Length && t is not null; i++) t = t.FindChild(ns[i]);
		return t?.go;
	}

	// An object outside the scene, like a prefab asset: only its copies live. One made while a
	// scene is built goes with that scene.
	public static GameObject Prefab(string name) => new GameObject(name) { prefab = true, keep = hold == 0 };

	static List<MonoBehaviour> Scripts()
	{
		var l = new List<MonoBehaviour>();
		foreach (GameObject g in all)
			foreach (Component c in g.comps)
				if (c is MonoBehaviour m) l.Add(m);
		return l;
	}

	internal static void Refresh(GameObject g)
	{
		if (hold == 0) Walk(g.transform);
	}

	static void Walk(Transform t)
	{
		t.go.Sync();
		foreach (Transform k in t.kids.ToArray()) Walk(k);
	}

	// Destroys now: OnDisable and OnDestroy, then the object (and its children) is gone.
	internal static void Kill(Object o)
	{
		if (!o) return;
		if (o is GameObject g) {
			var l = new List<GameObject>();
			Tree(g.transform, l);
			foreach (GameObject x in l)
				foreach (Component c in x.comps.ToArray()) Drop(c);
			foreach (GameObject x in l) x.destroyed = true;
			g.transform.p?.kids.Remove(g.transform);
			all.RemoveAll(x => x.destroyed);
		} else if (o is Component c) {
			Drop(c);
			c.go.comps.Remove(c);
		} else o.destroyed = true;
	}

	static void Drop(Component c)
	{
		c.Sync(false);
		if (c is MonoBehaviour m && m.awoken) m.Call("OnDestroy");
		c.destroyed = true;
	}

	static void Tree(Transform t, List<GameObject> l)
	{
		l.Add(t.go);
		foreach (Transform k in t.kids) Tree(k, l);
	}

	internal static void Print(string s)
	{
		Console.WriteLine(s);
		log.Add(s);
	}

	internal static void Fail(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message);
}

public static class Time
{
	internal static double t, lvl, real;
	public static float timeScale = 1;
	public static float deltaTime { get; internal set; }
	internal static int frameCount;
	public static float time => (float)t;
	public static float timeSinceLevelLoad => (float)lvl;
	public static float realtimeSinceStartup => (float)real;
}

public enum KeyCode { Escape = 27 }
public enum TouchPhase { Began, Moved }

public struct Touch
{
	public TouchPhase phase;
	public Vector2 position, deltaPosition;
}

public static class Input
{
	public static int touchCount => Engine.touches.Count;
	public static Touch GetTouch(int index) => Engine.touches[index];
	public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
}

public static class Screen
{
	public static int width = 1920, height = 1080;
}

public static class Application
{
	public static string loadedLevelName => Engine.scene;
	public static void LoadLevel(string name) => Engine.next = name;	// at the end of the frame
	public static void OpenURL(string url) => Engine.Print("Opened URL " + url);
	public static void Quit() => Engine.quit = true;
}

// In memory; the host may read and fill them (Engine.prefs); Engine.Reset clears them.
public static class PlayerPrefs
{
	static Dictionary<string, object> p => Engine.prefs;
	public static bool HasKey(string key) => p.ContainsKey(key);
	public static int GetInt(string key, int defaultValue = 0) => p.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
	public static float GetFloat(string key, float defaultValue = 0) => p.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
	public static string GetString(string key, string defaultValue = "") => p.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
	public static void SetInt(string key, int value) => p[key] = value;
	public static void SetFloat(string key, float value) => p[key] = value;
	public static void SetString(string key, string value) => p[key] = value;
}

public static class Debug
{
	public static void Log(object message) => Engine.Print(message + "");
	public static void LogError(object message) => Engine.Print("Error: " + message);
}

public static class Resources
{
	// An AudioClip for Resources/NAME.wav beside the program, its length from the WAV header.
	public static Object Load(string name)
	{
		string f = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".wav");
		if (!File.Exists(f)) return null;
		byte[] b = File.ReadAllBytes(f);
		int rate = 0;
		for (int i = 12; i + 8 <= b.Length; ) {
			string id = Encoding.ASCII.GetString(b, i, 4);
			int n = BitConverter.ToInt32(b, i + 4);
			if (id == "fmt ") rate = BitConverter.ToInt32(b, i + 16);
			if (id == "data") return new AudioClip { name = name, length = rate > 0 ? (float)n / rate : 0 };
			i += 8 + n + (n & 1);
		}
		return null;
	}
}
