/*
 * Drives a pooled sea mine that rises from one of a few fixed x slots until it meets an object
 * whose name contains "joint". It then rides that object's height, blinks faster and explodes,
 * sending IslandSmall to a GameManager or, during the first-install tutorial, to the
 * TutorialManager. FallDown, called from outside, instead drops the mine with gravity, stops the
 * countdown and pools it after five seconds without that message. OnEnable adds a Rigidbody and
 * OnDisable destroys it, so every activation starts with fresh physics settings from BuoyanceSet.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Mine move.
/// 
/// </summary>
public class MineMove : MonoBehaviour {

	const float _y_boom = -21f;
	public bool isfalldown;
	public bool isBuoyancy;
	float stopMine_x;
	int rand_directon;

	Rigidbody mineRigid;
	BoxCollider coll;
	SphereCollider s_coll;
	ObjectPool pool;
	GameObject normalMine_child;
	GameObject warningMine_child;
	GameObject blink_child;
	GameObject mineEffect;
	GameObject mineSmokeEffect;

	private float blink_time;
	GameManager gm;
	bool isBoomStart;
	
	float x_leftMax = -21f;
	float x_rightMax = 6.5f;
	
	Vector3 leftAppear = new Vector3 (-42.17f, -5.8f, 5.6f);
	Vector3 rightAppear = new Vector3 (44.2f, -5.8f, 5.6f);
	float[] appear_pos_x_pad = {-28.81741f, -20.88002f, -12.94264f, -5.00526f, 2.932124f, 10.8695f};
	float[] appear_pos_x_phone = {-20.88002f, -12.94264f, -5.00526f, 2.932124f, 8.488289f};
	
	float y_constant = -35f;
	
	void OnEnable() {
        // Added on each enable and destroyed in OnDisable, so the body's settings never carry over
        // between uses.
        mineRigid = gameObject.AddComponent<Rigidbody> ();
		if (!TempstaticMemory.isFirstInstall) {
			// In the "Game" scene the GameManager is a child of the root, elsewhere it sits on the
			// root itself. The tutorial skips this lookup and messages the TutorialManager
			// instead.
			if (Application.loadedLevelName.Equals ("Game")) {
				gm = transform.root.FindChild ("GameManager").GetComponent<GameManager> ();
			} else {
				gm = transform.root.GetComponent<GameManager> ();
			}
		}
		normalMine_child = transform.FindChild ("mine_normal").gameObject;
		warningMine_child = normalMine_child.transform.FindChild ("mine_warning").gameObject;
		blink_child = normalMine_child.transform.FindChild ("mine_blink").gameObject;
		mineEffect = transform.FindChild ("mineEffect").gameObject;
		mineSmokeEffect = transform.FindChild ("mine_touch_effect").gameObject;
		
		normalMine_child.SetActive(true);
		warningMine_child.SetActive(true);
		mineEffect.SetActive(false);
		mineSmokeEffect.SetActive(false);
		
		coll = GetComponent<BoxCollider>();
		s_coll = GetComponent<SphereCollider>();
		pool = ObjectPool.getInstance ();
		coll.isTrigger = false;
		
		BuoyanceSet();
		
		// Picks a random spawn slot: 5 slots on phone and 6 on pad.
		if(TempstaticMemory.isPhone){
			int rand = Random.Range(0, appear_pos_x_phone.Length);
			transform.localPosition = new Vector3 (appear_pos_x_phone[rand], y_constant, 5.9f);
			
		} else {
			int rand = Random.Range(0, appear_pos_x_pad.Length);
			transform.localPosition = new Vector3 (appear_pos_x_pad[rand], y_constant, 5.9f);
		}
		if (TempstaticMemory.isFirstInstall) {
			StartCoroutine ("TutorialFinger");
		} 
		
		isBoomStart = false;
		blink_time = 0.4f;
		StartCoroutine ("blinkCoroutine");
	}
	/// <summary>
	/// Buoyances the set.
	/// </summary>
	private void BuoyanceSet() {
		// With gravity off, rotation frozen and z fixed, the mine moves only through Update's
		// upward Translate and fixedFlowUpdate's repositioning.
		mineRigid.useGravity = false	;
		mineRigid.isKinematic = false;
		mineRigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		mineRigid.mass = 10;
		mineRigid.drag = 0.1f;

	}

	public void FallDown() {		
		// Stopping blinkCoroutine below cancels the explosion, and isfalldown also ends any
		// fixedFlowUpdate chain on its next step.
		coll.isTrigger = true;
		isfalldown = true;
		mineRigid.useGravity = true;
		mineRigid.drag = 0f;
		
		StopCoroutine ("blinkCoroutine");
		StopCoroutine ("fixedFlowUpdate");
		
		if (TempstaticMemory.isFirstInstall) {
			transform.FindChild ("Tuto").FindChild ("TutoObj").gameObject.SetActive (false);
		}

		normalMine_child.GetComponent<MeshRenderer> ().enabled = false;
		blink_child.GetComponent<MeshRenderer> ().enabled = true;
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			GetComponent<AudioSource> ().enabled = true;
		}
		transform.FindChild ("touchEffect").gameObject.SetActive (true);
		mineSmokeEffect.SetActive (true);
		StartCoroutine ("selfDelete");
	}
	
	IEnumerator FallDownBlink() {
		float t = 0;
		
		Vector3 modify_scale = normalMine_child.transform.localScale;
		modify_scale *= 0.9f;
		normalMine_child.transform.localScale = modify_scale;
		
		do {
			yield return new WaitForSeconds (0.1f);
			normalMine_child.GetComponent<MeshRenderer>().enabled = false;
			blink_child.GetComponent<MeshRenderer>().enabled = true;
			
			yield return new WaitForSeconds (0.1f);
			normalMine_child.GetComponent<MeshRenderer>().enabled = true;
			blink_child.GetComponent<MeshRenderer>().enabled = false;
			
			t += Time.fixedDeltaTime;
		} while (t < 0.25f);
		yield return null;
	}
	
	/// <summary>
	/// Restores the normal mesh before pooling so the next activation shows the unblinked mine.
	/// </summary>
	IEnumerator selfDelete () {
		yield return new WaitForSeconds (5f);
		normalMine_child.GetComponent<MeshRenderer> ().enabled = true;
		blink_child.GetComponent<MeshRenderer> ().enabled = false;
		pool.PoolObject (gameObject);
	}
	
	void OnDisable () {
		isfalldown = false;
		isBuoyancy = false;
		isBoomStart = false;
		
		if (TempstaticMemory.isFirstInstall) {
			StopCoroutine ("TutorialFinger");
		}
		GetComponent<AudioSource> ().enabled = false;
		normalMine_child.transform.localScale = new Vector3 (1, 1, 1);
		normalMine_child.GetComponent<MeshRenderer> ().enabled = true;
		blink_child.GetComponent<MeshRenderer> ().enabled = false;
		
		StopCoroutine ("blinkCoroutine");
		if (TempstaticMemory.isFirstInstall) {
			transform.FindChild ("Tuto").gameObject.SetActive (false);
			transform.FindChild ("Tuto").FindChild ("TutoObj").gameObject.SetActive (true);
			GetComponent<SphereCollider> ().enabled = true;
			
		}
		
		Destroy (GetComponent<Rigidbody> ());
	} 
	
	IEnumerator blinkCoroutine () {
		// t counts finished blink cycles, not seconds: it stays 0 until isBoomStart, then grows by
		// one fixed step per cycle. With a 0.02 fixed step and blink_time 0.1, the loop ends after
		// 13 cycles (t = 0.26), about 2.6 seconds after contact.
		float t = 0;
		do {
			yield return new WaitForSeconds (blink_time);
			normalMine_child.GetComponent<MeshRenderer>().enabled = false;
			warningMine_child.GetComponent<MeshRenderer>().enabled = true;
			
			yield return new WaitForSeconds (blink_time);
			normalMine_child.GetComponent<MeshRenderer>().enabled = true;
			warningMine_child.GetComponent<MeshRenderer>().enabled = false;
			
			if (isBoomStart) {
				t += Time.fixedDeltaTime;
			} else {
				t = 0;
			}
		} while (t < 0.25f || !isBoomStart);
		
		normalMine_child.GetComponent<MeshRenderer> ().enabled = false;
		warningMine_child.GetComponent<MeshRenderer> ().enabled = false;
		
		// Turning the colliders off and the body kinematic stops touches and further pushes while
		// the explosion effect plays.
		GetComponent<SphereCollider> ().enabled = false;
		GetComponent<BoxCollider> ().enabled = false;
		
		StopCoroutine ("fixedFlowUpdate");
		mineRigid.isKinematic = true;

		mineEffect.SetActive (true);
		if(PlayerPrefs.GetInt("sound",1)==1){
			mineEffect.GetComponent<AudioSource> ().enabled = true;
		} else {
			mineEffect.GetComponent<AudioSource> ().enabled = false;
		}
		// Only an exploded mine, not one that was made to fall, sends IslandSmall and vibrates the
		// device.
		if (!isfalldown) {
			if (TempstaticMemory.isFirstInstall) {
				transform.root.GetComponent<TutorialManager>().SendMessage("IslandSmall", true, SendMessageOptions.DontRequireReceiver);
			} else {
				gm.SendMessage ("IslandSmall", true, SendMessageOptions.DontRequireReceiver);
			}
			
			if(TempstaticMemory.isVibrateOn) {
				Handheld.Vibrate();
			}
		}
		
		if (TempstaticMemory.isFirstInstall) {
			transform.FindChild("Tuto").gameObject.SetActive(false);
		}

		// After 1.2 seconds of effect the mine is pooled, and its meshes, effect and colliders are
		// set back for the next use.
		yield return new WaitForSeconds (1.2f);
		pool.PoolObject (gameObject);
		normalMine_child.GetComponent<MeshRenderer> ().enabled = true;
		warningMine_child.GetComponent<MeshRenderer> ().enabled = false;
		mineEffect.SetActive (false);
		mineEffect.GetComponent<AudioSource> ().enabled = false;
		GetComponent<SphereCollider> ().enabled = true;
		GetComponent<BoxCollider> ().enabled = true;
		
		yield return null;
	}
	
	void OnTriggerEnter (Collider hit) {
		
	}

	/// <summary>
	/// Pins the mine 0.2 above the joint's y once per physics step by restarting itself. x is left
	/// unchanged, and the chain stops when isfalldown is set or the coroutine is stopped by name.
	/// </summary>
	IEnumerator fixedFlowUpdate(Transform trs) {
		if (!isfalldown) {
			Vector3 pos = transform.position;
			pos.y = trs.position.y + 0.2f;
			transform.position = pos;
			
			yield return new WaitForFixedUpdate ();
			StartCoroutine ("fixedFlowUpdate", trs);
		}
	}

	void OnCollisionEnter (Collision hit) {
		// Contact with a joint switches the mine to a trigger, shortens the blink to 0.1 s, starts
		// the countdown in blinkCoroutine and sets isBuoyancy so Update stops rising.
		if (hit.gameObject.name.Contains ("joint")) {
			coll.isTrigger = true;
			blink_time = 0.1f;
			isBoomStart = true;
			Transform target = hit.gameObject.transform;
			StartCoroutine("fixedFlowUpdate",target);
			isBuoyancy = true;
		} 
	}
	
	/// <summary>
	/// In the tutorial the sphere collider is off for the first three seconds, then the Tuto hint
	/// is shown.
	/// </summary>
	IEnumerator TutorialFinger () {
		GetComponent<SphereCollider> ().enabled = false;
		yield return new WaitForSeconds (3);
		
		GetComponent<SphereCollider> ().enabled = true;
		transform.FindChild ("Tuto").gameObject.SetActive (true);
	}
	
	void Update () {
		// Rises 8.5 units per second in local space from y -35 until a joint contact sets
		// isBuoyancy.
		if (!isBuoyancy) {
			transform.Translate (Vector3.up * Time.deltaTime * 8.5f);
		}
	}
}
