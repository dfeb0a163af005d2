using UnityEngine;

public class Viewer : MonoBehaviour {
	/// <summary>
	/// Notifies an entering collider and its parents through OnViewerNearby; objects without a
	/// handler are ignored.
	/// </summary>
	public void OnTriggerEnter(Collider collider) {
		collider.SendMessageUpwards("OnViewerNearby", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Sends the matching OnViewerFarAway when the collider leaves.
	/// </summary>
	public void OnTriggerExit(Collider collider) {
		collider.SendMessageUpwards("OnViewerFarAway", SendMessageOptions.DontRequireReceiver);
	}
}
