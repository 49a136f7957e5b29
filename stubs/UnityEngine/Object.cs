// Stand-in for the game engine (UnityEngine): objects, components, scripts and their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Object
{
	internal string nm;
	internal bool destroyed;
	public virtual string name { get => nm; set => nm = value; }
	internal virtual bool dead => destroyed;

	// A destroyed object counts as null, as in the engine.
	public static implicit operator bool(Object o) => !(o is null) && !o.dead;
	public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
	public static bool operator !=(Object a, Object b) => !(a == b);

	public static void Destroy(Object o) => Engine.dying.Add(o);
	public static void DestroyImmediate(Object o) => Engine.Kill(o);
	public static void DontDestroyOnLoad(Object o)
	{
		// The engine's DontDestroyOnLoad works only on root objects and warns for a child; this
		// stub instead climbs to the root and marks it, so the whole tree is kept.
		Transform t = o is Component c ? c.transform : ((GameObject)o).transform;
		while (t.p is not null) t = t.p;
		t.go.keep = true;
	}

	public static T FindObjectOfType<T>() where T : Object
	{
		foreach (GameObject g in Engine.all)
			if (g.activeInHierarchy)
				foreach (Component c in g.comps)
					if (c is T t && !c.destroyed) return t;
		return null;
	}

	// Copies the object with its children and components; references inside the copied tree
	// point at the copies. Awake/OnEnable run once every field is copied.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		var map = new Dictionary<Object, Object>();
		GameObject g = original as GameObject ?? ((Component)original).go;
		Engine.hold++;
		Transform t = Copy(g.transform, null, map);
		foreach (var kv in map)
			if (kv.Key is Component a && !(a is Transform))
				Fields(a, (Component)kv.Value, map);
		t.go.nm = g.nm + "(Clone)";
		t.localPosition = position;
		t.localRotation = rotation;
		Engine.hold--;
		Engine.Refresh(t.go);
		return map[original];
	}

	static Transform Copy(Transform t, Transform p, Dictionary<Object, Object> map)
	{
		GameObject g = t.go, n = new GameObject(g.nm, t.GetType()) { tag = g.tag, layer = g.layer, self = g.self };
		Transform nt = n.transform;
		nt.localPosition = t.localPosition;
		nt.localRotation = t.localRotation;
		nt.localScale = t.localScale;
		nt.Attach(p);
		map[g] = n;
		map[t] = nt;
		foreach (Component c in g.comps)
			if (!(c is Transform)) map[c] = n.AddComponent(c.GetType());
		foreach (Transform k in t.kids) Copy(k, nt, map);
		return nt;
	}

	// Serialized fields as the engine has them: public ones and [SerializeField] ones.
	static void Fields(Component a, Component b, Dictionary<Object, Object> map)
	{
		if (a is Behaviour x) ((Behaviour)b).en = x.en;
		// Public fields are copied even when readonly or marked NonSerialized, which the engine's
		// serializer skips, so on such fields the copy gets the original's value rather than its
		// initializer.
		for (Type t = a.GetType(); t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
					f.SetValue(b, Map(f.GetValue(a), map));
	}

	static object Map(object v, Dictionary<Object, Object> map)
	{
		if (v is Object o) return map.TryGetValue(o, out Object n) ? n : v;
		if (v is Array a) {
			Array b = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), map), i);
			return b;
		}
		if (v is IList l && v.GetType().IsGenericType) {
			IList b = (IList)Activator.CreateInstance(v.GetType());
			foreach (object e in l) b.Add(Map(e, map));
			return b;
		}
		// Any other value is returned as it is, so an instance of a plain serializable class ends
		// up shared by the original and the copy, whereas the engine's Instantiate gives the copy
		// its own instance.
		return v;
	}
}

public class GameObject : Object
{
	public string tag = "Untagged";
	public int layer;
	internal bool self = true, keep, prefab;
	internal List<Component> comps = new List<Component>();
	public Transform transform { get; private set; }

	public GameObject(string name, params Type[] types)
	{
		nm = name;
		Type tt = Array.Find(types, x => typeof(Transform).IsAssignableFrom(x)) ?? typeof(Transform);
		transform = (Transform)Activator.CreateInstance(tt);
		transform.go = this;
		comps.Add(transform);
		Engine.all.Add(this);
		foreach (Type x in types)
			if (x != tt) AddComponent(x);
	}

	public bool activeSelf => self;
	public bool activeInHierarchy => self && !destroyed && (transform.p is null ? !prefab : transform.p.go.activeInHierarchy);

	public void SetActive(bool v)
	{
		if (self == v) return;
		self = v;
		Engine.Refresh(this);
	}

	public T GetComponent<T>()
	{
		foreach (Component c in comps)
			if (c is T t && !c.destroyed) return t;
		return default;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

	public Component AddComponent(Type t)
	{
		if (t.Namespace == "UnityEngine.UI" && !(transform is RectTransform)) Rect();
		Component c = (Component)Activator.CreateInstance(t, true);
		c.go = this;
		comps.Add(c);
		c.Sync(activeInHierarchy);
		return c;
	}

	// A UI widget puts a RectTransform in place of the Transform.
	void Rect()
	{
		Transform o = transform;
		RectTransform r = new RectTransform { go = this, p = o.p, kids = o.kids, localPosition = o.localPosition, localRotation = o.localRotation, localScale = o.localScale };
		if (o.p is not null) o.p.kids[o.p.kids.IndexOf(o)] = r;
		foreach (Transform k in r.kids) k.p = r;
		comps[0] = transform = r;
		o.destroyed = true;
	}

	public Renderer renderer => GetComponent<Renderer>();

	// Every script here with a method of that name taking the value, or nothing.
	public void SendMessage(string name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
	{
		if (!(activeInHierarchy && Msg(name, value)) && options == SendMessageOptions.RequireReceiver)
			Debug.LogError("SendMessage " + name + " has no receiver!");
	}

	internal bool Msg(string n, object v)
	{
		bool any = false;
		foreach (Component c in comps.ToArray())
			if (c is MonoBehaviour m && !m.dead && m.Find(n, v) is MethodInfo mi) {
				any = true;
				m.Run(mi, v);
			}
		return any;
	}

	internal void Sync()
	{
		bool a = activeInHierarchy;
		foreach (Component c in comps.ToArray()) c.Sync(a);
	}

	public static GameObject FindGameObjectWithTag(string tag) => Engine.all.Find(g => g.tag == tag && g.activeInHierarchy);
	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.all.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Component : Object
{
	internal GameObject go;
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public string tag => go.tag;
	public override string name { get => go.nm; set => go.nm = value; }
	internal override bool dead => destroyed || go.destroyed;
	public T GetComponent<T>() => go.GetComponent<T>();
	public void SendMessage(string name, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(name, value, options);
	public Renderer renderer => go.renderer;
	public AudioSource audio => go.GetComponent<AudioSource>();
	internal virtual void Sync(bool active) { }
}

public class Behaviour : Component
{
	internal bool en = true;
	public bool enabled {
		get => en;
		set { if (en != value) { en = value; Sync(go.activeInHierarchy); } }
	}
}

public class MonoBehaviour : Behaviour
{
	internal bool awoken, started, on;
	internal List<Coroutine> routines = new List<Coroutine>();
	internal List<(string n, double t)> invokes = new List<(string, double)>();
	static Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

	// Awake once active, then OnEnable/OnDisable as enabled-and-active changes.
	internal override void Sync(bool a)
	{
		if (Engine.hold > 0) return;
		if (a && !awoken) {
			awoken = true;
			Call("Awake");
			a = go.activeInHierarchy;
		}
		bool w = a && en && !dead;
		if (w != on) {
			on = w;
			Call(w ? "OnEnable" : "OnDisable");
		}
		if (!a) routines.Clear();
	}

	// A method of that name, public or private, taking v (or no parameter).
	internal MethodInfo Find(string n, object v)
	{
		var k = (GetType(), n, v?.GetType());
		if (!cache.TryGetValue(k, out MethodInfo m)) {
			MethodInfo zero = null, one = null;
			for (Type t = GetType(); t != null; t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (x.Name == n) {
						ParameterInfo[] p = x.GetParameters();
						if (p.Length == 0) zero ??= x;
						else if (p.Length == 1 && (v == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(v))) one ??= x;
					}
			cache[k] = m = v != null ? one ?? zero : zero ?? one;
		}
		return m;
	}

	// Runs a script's method; what it throws is logged and the frame goes on.
	internal object Run(MethodInfo m, object v)
	{
		try { return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { v }); }
		catch (Exception e) { Engine.Fail(e is TargetInvocationException ? e.InnerException : e); return null; }
	}

	internal object Call(string n) => Find(n, null) is MethodInfo m ? Run(m, null) : null;

	public Coroutine StartCoroutine(IEnumerator e)
	{
		if (!go.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
			return null;
		}
		Coroutine c = new Coroutine { e = e };
		routines.Add(c);
		if (!Step(c)) routines.Remove(c);
		return c;
	}

	public Coroutine StartCoroutine(string name, object value = null) => Find(name, value) is MethodInfo m && Run(m, value) is IEnumerator e ? StartCoroutine(e) : null;

	public void Invoke(string name, float time) => invokes.Add((name, Time.t + time));
	public void CancelInvoke(string name) => invokes.RemoveAll(i => i.n == name);

	internal bool Step(Coroutine c)
	{
		try { if (!c.e.MoveNext()) return false; }
		catch (Exception x) { Engine.Fail(x); return false; }
		c.frame = Time.frameCount;
		// Only WaitForSeconds delays beyond the next frame here; any other yielded value, a
		// Coroutine included, resumes on the next frame, whereas the engine waits for a yielded
		// Coroutine to finish.
		c.until = c.e.Current is WaitForSeconds w ? Time.t + w.s : 0;
		return true;
	}

	// Resumes due coroutines (a yield waits at least till the next frame) and fires due Invokes.
	internal void Tick()
	{
		foreach (Coroutine c in routines.ToArray())
			if (routines.Contains(c) && Time.frameCount > c.frame && Time.t + 1e-5 >= c.until && !Step(c)) routines.Remove(c);
		foreach (var i in invokes.ToArray())
			if (Time.t + 1e-5 >= i.t && invokes.Remove(i)) Call(i.n);
	}
}

public class Coroutine
{
	internal IEnumerator e;
	internal int frame;
	internal double until;
}

public class WaitForSeconds
{
	internal float s;
	public WaitForSeconds(float seconds) { s = seconds; }
}

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
/// <summary>
/// The bounds are dropped in this stub; the engine's RangeAttribute keeps them as its min and max
/// fields.
/// </summary>
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
