// Stand-in for the car-physics package on the player's car: the meshes it deforms, a bounce, and
// what it tells the car's scripts (moving backwards, slowing down).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vehicle : MonoBehaviour {
	public List<MeshFilter> deformMeshes = new List<MeshFilter>();
	bool rear, stop;
	float lastSpeed;

	// RearMove(bool) while the car moves backwards, StopMove(bool) while it slows down; each sent
	// when it changes.
	void Update() {
		Vector3 v = GetComponent<Rigidbody>().velocity;
		Tell("RearMove", ref rear, Vector3.Dot(v, transform.forward) < 0);
		Tell("StopMove", ref stop, v.magnitude < lastSpeed);
		lastSpeed = v.magnitude;
	}

	void Tell(string message, ref bool state, bool now) {
		if (state != now) {
			state = now;
			SendMessage(message, now, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetDeformMeshes(MeshFilter mesh) {
		deformMeshes.Add(mesh);
	}

	public void DoBounce() {
		StartCoroutine(Bounce());
	}

	// Up 0.2 and back down over half a second.
	IEnumerator Bounce() {
		float t = 0, y = 0;
		while (t < 0.5f) {
			yield return null;
			t = Mathf.Clamp(t + Time.deltaTime, 0, 0.5f);
			float ny = 0.2f * (float)Math.Sin(t * 2 * Math.PI);
			transform.position += new Vector3(0, ny - y, 0);
			y = ny;
		}
	}
}
