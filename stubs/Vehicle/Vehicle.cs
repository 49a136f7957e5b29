// Stand-in for the car-physics package on the player's car: the meshes it deforms, and a bounce.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vehicle : MonoBehaviour {
	public List<MeshFilter> deformMeshes = new List<MeshFilter>();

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
