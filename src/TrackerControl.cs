using UnityEngine;
using System.Collections;

/// <summary>
/// Flies a pooled click effect from the tap to the HUD counter of its item, then gives it back to the pool.
/// </summary>
public class TrackerControl : MonoBehaviour {
	public Transform track_parent;
	public Transform duckCounter;
	public Transform fishCounter;
	public float flyTime = 0.5f;

	public void Click_Obj_Effect(GameObject effect, string name) {
		Transform target = name.Equals("Duck") ? duckCounter : fishCounter;
		StartCoroutine(Fly(effect, target));
	}

	IEnumerator Fly(GameObject effect, Transform target) {
		Vector3 from = effect.transform.position;
		float t = 0;
		while (t < flyTime) {
			t += Time.deltaTime;
			effect.transform.position = Vector3.Lerp(from, target.position, t / flyTime);
			yield return null;
		}
		ObjectPool.getInstance().PoolObject(effect);
	}
}
