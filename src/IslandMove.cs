/*
 * Slides a pooled floating block in from a random side and pools it when it meets an object named
 * with "ice", which also starts IceControl's iceAttack, or the DieCharacterLine. Movement is a
 * coroutine that moves one fixed step and restarts itself. Touched stops it and hands the body to
 * physics and BuoyancyForce, and OnDisable restores those settings for reuse.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Island move.
/// 
/// </summary>
public class IslandMove : MonoBehaviour {

	public IceControl iceManager;
	public float speed = 1f;
	
	void OnEnable () {
		int randDir = Random.Range (0, 2);
		float x = -40;
		// randDir 0 spawns at x 45 and moves left, and 1 spawns at x -40 and moves right.
		if (randDir == 0) { // L
			x = 45f;
		}
		transform.localPosition = new Vector3 (x, 0f, 0f);
		if(randDir==0) {
			StartCoroutine ("LeftMove");
		} else {
			StartCoroutine ("RightMove");
		}
	}

	void OnTriggerEnter (Collider hit) {
		if (hit.gameObject.name.Contains ("ice")) {
			iceManager.StartCoroutine ("iceAttack");
			ObjectPool.getInstance ().PoolObject (gameObject);
		}
		if (hit.gameObject.name.Equals ("DieCharacterLine")) {
			ObjectPool.getInstance ().PoolObject (gameObject);
		}
	}

	IEnumerator LeftMove() {
		transform.Translate (Vector3.left * Time.fixedDeltaTime * speed);
		yield return new WaitForFixedUpdate ();
		StartCoroutine ("LeftMove");
	}

	IEnumerator RightMove() {
		transform.Translate (Vector3.right * Time.fixedDeltaTime * speed);
		yield return new WaitForFixedUpdate ();
		StartCoroutine ("RightMove");
	}

	void Touched(){
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		GetComponent<Rigidbody> ().drag = 0;
		speed = 0;
		StopCoroutine ("RightMove");
		StopCoroutine ("LeftMove");
		GetComponent<BuoyancyForce> ().WeightFactor = 0f;

	}
	/// <summary>
	/// Speed is reset to 2 here rather than the field's initial 1, so reused blocks move at 2.
	/// </summary>
	void OnDisable ()
	{
		GetComponent<Rigidbody> ().drag = 0.01f;
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		GetComponent<BoxCollider> ().enabled = true;
		GetComponent<BuoyancyForce> ().WeightFactor = 1f;
		speed = 2f;
	}

	void Update () {
	}
}
