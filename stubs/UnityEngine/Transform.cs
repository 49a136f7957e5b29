// Stand-in for the game engine (UnityEngine): transforms, their hierarchy and poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

// World poses go through the parents' positions and rotations (scale is not applied to them).
public class Transform : Component, IEnumerable
{
	internal Transform p;
	internal List<Transform> kids = new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;

	public Transform parent { get => p; set => SetParent(value); }
	public void SetParent(Transform parent) => SetParent(parent, true);

	public void SetParent(Transform parent, bool worldPositionStays)
	{
		Vector3 pos = position;
		Quaternion rot = rotation;
		Attach(parent);
		if (worldPositionStays) {
			position = pos;
			rotation = rot;
		}
		Engine.Refresh(go);
	}

	internal void Attach(Transform t)
	{
		p?.kids.Remove(this);
		p = t;
		t?.kids.Add(this);
	}

	public Vector3 position {
		get => p is null ? localPosition : p.position + p.rotation * localPosition;
		set => localPosition = p is null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
	}

	public Quaternion rotation {
		get => p is null ? localRotation : p.rotation * localRotation;
		set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
	}

	public Vector3 eulerAngles => rotation.eulerAngles;
	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 right => rotation * Vector3.right;

	public int childCount => kids.Count;
	/// <summary>
	/// Only direct children are matched, by exact name; a name with slashes is not taken as a path,
	/// unlike the engine's Transform.Find, which walks one child per segment.
	/// </summary>
	public Transform FindChild(string name) => kids.Find(k => k.name == name);
	public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

	public void SetAsLastSibling()
	{
		if (p is null) return;
		p.kids.Remove(this);
		p.kids.Add(this);
	}

	// In local space, as the engine's default Space.Self.
	public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);
	public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
	public void Translate(Vector3 v) => position += rotation * v;
}

public class RectTransform : Transform { }
