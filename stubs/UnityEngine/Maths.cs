// Stand-in for the game engine (UnityEngine): vectors, rotations, colours and number helpers.
using System;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public float magnitude => (float)Math.Sqrt(x * x + y * y);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
	public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 left => new Vector3(-1, 0, 0);
	/// <summary>
	/// An index other than 0 or 1 gives z in this stub, whereas the engine's indexer throws for
	/// anything outside 0 to 2; the engine's indexer can also be assigned, this one cannot.
	/// </summary>
	public float this[int i] => i == 0 ? x : i == 1 ? y : z;
	public float magnitude => (float)Math.Sqrt(Dot(this, this));
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	// Approximate, as the engine's.
	public static bool operator ==(Vector3 a, Vector3 b) => Dot(a - b, a - b) < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	// Clamped; gives a and b exactly at its ends.
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp(t, 0, 1); return a * (1 - t) + b * t; }
}

public struct Quaternion
{
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
		a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}

	// Approximate: the same rotation within float error.
	public static bool operator ==(Quaternion a, Quaternion b) => Math.Abs(Dot(a, b)) > 0.999999f;
	public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
	static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

	public static Quaternion AngleAxis(float angle, Vector3 axis)
	{
		Vector3 n = axis.normalized;
		double h = angle * Math.PI / 360;
		float s = (float)Math.Sin(h);
		return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
	}

	// The engine's order: Z first, then X, then Y.
	public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

	// Shortest way; gives b exactly at t >= 1.
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
	{
		if (t >= 1) return b;
		t = Math.Max(t, 0);
		float d = Dot(a, b), sg = d < 0 ? -1 : 1, wa = 1 - t, wb = t;
		d *= sg;
		if (d < 0.9995f) {
			double th = Math.Acos(d), s = Math.Sin(th);
			wa = (float)(Math.Sin(wa * th) / s);
			wb = (float)(Math.Sin(t * th) / s);
		}
		wb *= sg;
		Quaternion r = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		float m = (float)Math.Sqrt(Dot(r, r));
		return new Quaternion(r.x / m, r.y / m, r.z / m, r.w / m);
	}

	// The inverse of Euler, each angle in [0, 360).
	public Vector3 eulerAngles {
		get {
			double m12 = 2.0 * (y * z - w * x), m10 = 2.0 * (x * y + w * z), m11 = 1 - 2.0 * (x * x + z * z), c = Math.Sqrt(m10 * m10 + m11 * m11);
			double ax = Math.Atan2(-m12, c), ay, az = 0;
			if (c > 1e-5) {
				ay = Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y));
				az = Math.Atan2(m10, m11);
			} else ay = Math.Atan2(-2.0 * (x * z - w * y), 1 - 2.0 * (y * y + z * z));
			return new Vector3(Deg(ax), Deg(ay), Deg(az));
		}
	}

	static float Deg(double r)
	{
		float d = (float)(r * 180 / Math.PI) % 360;
		d = d < 0 ? d + 360 : d;
		return d >= 360 ? 0 : d + 0f;	// + 0f turns -0 into 0
	}
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new Color(1, 1, 1);
	public static Color red => new Color(1, 0, 0);
	public static Color green => new Color(0, 1, 0);
	public static Color blue => new Color(0, 0, 1);
	public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
}

public struct Color32
{
	public byte r, g, b, a;
	public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
	static byte B(float f) => (byte)Math.Round(Mathf.Clamp(f, 0, 1) * 255);
	public static Color32 Lerp(Color32 a, Color32 b, float t)
	{
		t = Mathf.Clamp(t, 0, 1);
		return new Color32(L(a.r, b.r, t), L(a.g, b.g, t), L(a.b, b.b, t), L(a.a, b.a, t));
	}
	static byte L(byte a, byte b, float t) => (byte)(a + (b - a) * t);
}

public static class Mathf
{
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static float Lerp(float a, float b, float t) { t = Clamp(t, 0, 1); return a * (1 - t) + b * t; }
	public static float PingPong(float t, float length)
	{
		float m = t % (2 * length);
		if (m < 0) m += 2 * length;
		return length - Math.Abs(m - length);
	}
}

public static class Random
{
	/// <summary>
	/// Seeded with 0, so every run draws the same sequence, unlike the engine, which seeds its
	/// generator differently each run; Range here also never returns max, while the engine's float
	/// Range can.
	/// </summary>
	internal static System.Random r = new System.Random(0);
	public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
}

public struct LayerMask
{
	public int value;
	/// <summary>
	/// Layer names come from this fixed table rather than the project's settings, so NameToLayer
	/// gives the index in this table, or -1 for a name not listed, as the engine does for unknown
	/// names.
	/// </summary>
	static string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "car", "Interactive" };
	public static implicit operator int(LayerMask m) => m.value;
	public static implicit operator LayerMask(int v) => new LayerMask { value = v };
	public static int NameToLayer(string name) => Array.IndexOf(names, name);
}
