using UnityEngine;

/// <summary>
/// A trigger volume of water whose surface lies at this object's height plus WaveFunction. It tells each
/// collider that enters or leaves it with a FluidVolumeMessage.
/// </summary>
public class FluidVolume : MonoBehaviour {

	public virtual float WaveFunction(Vector3 worldPoint) {
		return 0f;
	}

	public Vector3 ProjectPointOntoSurface(Vector3 point) {
		return new Vector3(point.x, transform.position.y + WaveFunction(point), point.z);
	}

	void OnTriggerEnter(Collider other) {
		other.SendMessageUpwards("OnFluidVolumeEnter", new FluidVolumeMessage(this, other), SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerExit(Collider other) {
		other.SendMessageUpwards("OnFluidVolumeExit", new FluidVolumeMessage(this, other), SendMessageOptions.DontRequireReceiver);
	}
}
