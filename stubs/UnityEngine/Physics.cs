// Stand-in for the game engine (UnityEngine): box colliders, triggers, rigid bodies, raycasts and the camera.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// An axis-aligned box of size (world units) around the transform's position.
public class Collider : Component
{
	public Vector3 size = Vector3.one;
	public bool isTrigger;
	internal Vector3 lo => transform.position - size / 2;

	// The Rigidbody that carries it (on its object or a parent).
	internal Rigidbody body {
		get {
			for (Transform t = transform; t is not null; t = t.p)
				if (t.go.GetComponent<Rigidbody>() is Rigidbody r) return r;
			return null;
		}
	}
}

public class Rigidbody : Component
{
	public Vector3 velocity;
	public bool isKinematic, freezeRotation;
}

public struct Ray
{
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit
{
	public Collider collider;
	public float distance;
}

public static class Physics
{
	// The nearest box on the ray within maxDistance whose layer is in the mask; a box holding the
	// ray's origin is not hit.
	public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
	{
		hit = default;
		bool any = false;
		Vector3 o = ray.origin, d = ray.direction;
		foreach (Collider c in Colliders()) {
			if ((layerMask >> c.go.layer & 1) == 0) continue;
			Vector3 lo = c.lo, hi = lo + c.size;
			float a = 0, b = any ? hit.distance : maxDistance;
			bool inside = true;
			for (int k = 0; k < 3 && a <= b; k++) {
				inside &= o[k] > lo[k] && o[k] < hi[k];
				if (Math.Abs(d[k]) < 1e-9f) {
					if (o[k] < lo[k] || o[k] > hi[k]) b = -1;
				} else {
					float t1 = (lo[k] - o[k]) / d[k], t2 = (hi[k] - o[k]) / d[k];
					a = Math.Max(a, Math.Min(t1, t2));
					b = Math.Min(b, Math.Max(t1, t2));
				}
			}
			if (a <= b && !inside) {
				any = true;
				hit = new RaycastHit { collider = c, distance = a };
			}
		}
		return any;
	}

	static List<Collider> Colliders()
	{
		var l = new List<Collider>();
		foreach (GameObject g in Engine.all)
			if (g.activeInHierarchy)
				foreach (Component c in g.comps)
					if (c is Collider x) l.Add(x);
		return l;
	}

	// Bodies move by their velocity, then trigger boxes that started or stopped overlapping
	// another box tell both objects' scripts (boxes on one object or one body never do).
	internal static void Step()
	{
		foreach (GameObject g in Engine.all.ToArray())
			if (g.activeInHierarchy && g.GetComponent<Rigidbody>() is Rigidbody r && !r.isKinematic)
				g.transform.position += r.velocity * Time.deltaTime;
		List<Collider> cs = Colliders();
		List<Vector3> lo = cs.ConvertAll(c => c.lo);
		List<Rigidbody> body = cs.ConvertAll(c => c.body);
		var now = new HashSet<(Collider, Collider)>();
		var enter = new List<(Collider, Collider)>();
		for (int i = 0; i < cs.Count; i++)
			for (int j = i + 1; j < cs.Count; j++) {
				Collider a = cs[i], b = cs[j];
				if (!(a.isTrigger || b.isTrigger) || a.go == b.go || body[i] is not null && body[i] == body[j]) continue;
				bool hit = true;
				for (int k = 0; k < 3; k++)
					hit &= lo[i][k] < lo[j][k] + b.size[k] && lo[j][k] < lo[i][k] + a.size[k];
				if (hit && now.Add((a, b)) && !Engine.pairs.Contains((a, b))) enter.Add((a, b));
			}
		var old = Engine.pairs;
		Engine.pairs = now;
		foreach (var (a, b) in old)
			if (!now.Contains((a, b)) && a.go.activeInHierarchy && b.go.activeInHierarchy) {
				a.go.Msg("OnTriggerExit", b);
				b.go.Msg("OnTriggerExit", a);
			}
		foreach (var (a, b) in enter) {
			a.go.Msg("OnTriggerEnter", b);
			b.go.Msg("OnTriggerEnter", a);
		}
	}
}

public class Camera : Behaviour
{
	const float fieldOfView = 60;	// vertical, in degrees

	// The first enabled camera on an active object tagged MainCamera.
	public static Camera main {
		get {
			foreach (GameObject g in Engine.all)
				if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.en) return c;
			return null;
		}
	}

	static float tan => (float)Math.Tan(fieldOfView * Math.PI / 360);
	static float aspect => (float)Screen.width / Screen.height;

	public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position,
		transform.rotation * new Vector3((2 * p.x / Screen.width - 1) * tan * aspect, (2 * p.y / Screen.height - 1) * tan, 1));

	bool Sees(Vector3 w)
	{
		Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
		return l.z > 0 && Math.Abs(l.y) <= l.z * tan && Math.Abs(l.x) <= l.z * tan * aspect;
	}

	// A renderer whose object's position enters or leaves the main camera's view tells every
	// script on its object.
	internal static void Look()
	{
		Camera cam = main;
		foreach (GameObject g in Engine.all.ToArray())
			if (g.activeInHierarchy && g.GetComponent<Renderer>() is Renderer r) {
				bool v = cam && r.enabled && cam.Sees(g.transform.position);
				if (v != r.seen) {
					r.seen = v;
					g.Msg(v ? "OnBecameVisible" : "OnBecameInvisible", null);
				}
			}
	}
}
