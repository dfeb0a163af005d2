/*
 * Animates an ocean whose height comes from two time-shifted sines; each physics step moves every
 * mesh vertex onto that surface through the inherited ProjectPointOntoSurface.
 */
using UnityEngine;

public class Ocean : FluidVolume {
	/// <summary>
	/// The height magnitude is at most 0.8 + 0.2 = 1.0, and each wave repeats every 4π units along
	/// its axis.
	/// </summary>
	public override float WaveFunction(Vector3 worldPoint) {
		return Mathf.Sin(worldPoint.x * 0.5f + Time.time) * 0.8f +
			Mathf.Sin(worldPoint.z * 0.5f + Time.time) * 0.2f;
	}

	public void FixedUpdate() {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Vector3[] vertices = mesh.vertices;
		for (int index = 0; index < vertices.Length; index++) {
			// Vertices go to world space for the projection and come back to local space, so the
			// mesh stays under its own transform.
			Vector3 worldPoint = transform.TransformPoint(vertices[index]);
			Vector3 projectedPoint = ProjectPointOntoSurface(worldPoint);
			Vector3 localPoint = transform.InverseTransformPoint(projectedPoint);
			vertices[index] = localPoint;
		}
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}
}
