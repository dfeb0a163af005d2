/*
 * Half a second after StartDelayUFO, records the beam child's world position, gives it to the
 * player and starts the player's MagnetUFO coroutine; five seconds later it fires the Touch
 * trigger.
 */
using UnityEngine;
using System.Collections;

public class MagUFOControl : MonoBehaviour {
	
	Vector3 centerPos;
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

        centerPos = transform.FindChild("beam").position;
        player.UFOTESTPOS(centerPos);
        player.StartCoroutine("MagnetUFO");
		yield return new WaitForSeconds (5f);
		GetComponent<Animator> ().SetTrigger ("Touch");
	}
	
	public Vector3 MagPos{
		get{
			// Stays at the zero vector until DelayUFO has passed its first wait.
			return centerPos;
		}
	}

	void endMagnetUFO()
	{
		transform.parent.gameObject.SetActive (false);
	}
}
