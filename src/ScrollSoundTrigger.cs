/*
 * Plays an entering collider's AudioSource when that source is active and enabled and the saved
 * sound setting, default 1, is on.
 */
using UnityEngine;

public class ScrollSoundTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.GetComponent<AudioSource>().isActiveAndEnabled) {
			if (PlayerPrefs.GetInt ("sound", 1) == 1) {
				col.gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
}
