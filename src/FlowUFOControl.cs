/*
 * When StartDelayUFO is called, waits half a second, sends FlowUFO to the player and enables
 * audio, then fires the Touch trigger five seconds later.
 */
using UnityEngine;
using System.Collections;

public class FlowUFOControl : MonoBehaviour {

    public PlayerControl player;

	// Use this for initialization
	void Start () {
	}
	
	void StartDelayUFO()
	{
		StartCoroutine("DelayUFO");
	}
	
	IEnumerator DelayUFO()
	{
		yield return new WaitForSeconds (0.5f);
        player.SendMessage("FlowUFO");
        GetComponent<AudioSource>().enabled = true;
		yield return new WaitForSeconds (5f);
		GetComponent<Animator> ().SetTrigger ("Touch");
	}

    void endMagnetUFO()
	{
		// Hides the parent object, not just this one.
		transform.parent.gameObject.SetActive (false);
	}
}
