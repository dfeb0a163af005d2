using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While in a fluid volume, pushes the Rigidbody up in proportion to how deep it is under the surface,
/// times WeightFactor. The push is shared by four points around the body, so a tilted body rights itself.
/// </summary>
public class BuoyancyForce : MonoBehaviour {
	public float WeightFactor = 1f;

	List<Collider> inside = new List<Collider>();
	FluidVolume volume;

	void OnFluidVolumeEnter(FluidVolumeMessage message) {
		volume = message.fluidVolume;
		inside.Add(message.collider);
	}

	void OnFluidVolumeExit(FluidVolumeMessage message) {
		inside.Remove(message.collider);
		if (inside.Count == 0)
			volume = null;
	}

	void FixedUpdate() {
		Rigidbody body = GetComponent<Rigidbody>();
		if (volume == null || body == null || body.isKinematic)
			return;
		// The points lie as far out as the body's colliders in the water reach.
		float reach = 0;
		foreach (Collider c in inside) {
			Vector3 lo = c.bounds.min - transform.position, hi = c.bounds.max - transform.position;
			reach = Mathf.Max(reach, Mathf.Max(Mathf.Max(-lo.x, hi.x), Mathf.Max(-lo.z, hi.z)));
		}
		Vector3[] sides = { Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
		foreach (Vector3 side in sides) {
			Vector3 point = transform.position + transform.rotation * side * reach;
			float depth = volume.ProjectPointOntoSurface(point).y - point.y;
			if (depth > 0)
				body.AddForceAtPosition(Vector3.up * -Physics.gravity.y * depth * WeightFactor * body.mass / sides.Length, point);
		}
	}
}
