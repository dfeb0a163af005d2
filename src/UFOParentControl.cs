/*
 * Each time it is enabled, picks one of two sides at random, places itself at a random x on that
 * side, mirrors on x for the negative side, and resets the UFO child; disabling hides that child.
 */
using UnityEngine;

public class UFOParentControl : MonoBehaviour {
	
	Vector3 randomStop;
	
	// Use this for initialization
	void OnEnable () {
		int ranLeftOrRight = Random.Range(0,2);
		if(ranLeftOrRight==0)
		{
			randomStop = new Vector3 (Random.Range(9f,21f), 10f, -12.2f);
			transform.localScale = new Vector3 (1,1,1);
		}
		else
		{
			// Example: for side 1, x lies between -38 and -22.9, and a scale of -1 on x flips the
			// UFO to face the other way.
			randomStop = new Vector3 (Random.Range(-22.9f,-38f), 10f, -12.2f);
			transform.localScale = new Vector3 (-1,1,1);
		}
		transform.localPosition=randomStop;
		Debug.Log("UFO CHILD INIT");
		transform.FindChild ("UFO").GetComponent<UFOControl> ().SendMessage ("appearReady", SendMessageOptions.DontRequireReceiver);
		transform.FindChild ("UFO").GetComponent<UFOControl> ().SendMessage ("disableReady", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDisable()
	{
		Debug.Log("UFO CHILD remove");
		transform.FindChild ("UFO").GetComponent<UFOControl> ().SendMessage ("disappearReady", SendMessageOptions.DontRequireReceiver);
	}
}
