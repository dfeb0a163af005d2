/*
 * Swims a pooled fish horizontally across the water and hands it back to the ObjectPool once it
 * leaves the view or has been touched. ReFreshFish must run first: it clears the pool flag, picks
 * a side and depth, and fetches the FishsData that Touch writes to. All pooling happens in
 * FixedUpdate through the pool flag, which ForcedPool's coroutine sets one second later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Fish move.
/// 물고기의 움직임을 관리하는 클래스
/// </summary>
public class FishMove : MonoBehaviour {

	const float leftX = -28f;
	const float rightX = 16f;
	const float constantZ = 0;
	
	ObjectPool instance;
	
	char direction;
	float speed = 2f;
	
	GameObject spriteChild;
	GameObject touchEffect;

	int number;
	
	Vector3 rightRotate = new Vector3(0, 180, 0);

	FishsData data;
	
	/// <summary>
	/// Starts true, so a fish that has not been refreshed is handed back to the pool on its first
	/// physics step.
	/// </summary>
	bool pool = true;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		instance = ObjectPool.getInstance ();
	}

	/// <summary>
	/// Res the fresh fish.
	/// </summary>
	public void ReFreshFish(){
		data = FishsData.getInstance ();
		pool = false;
		touchEffect = transform.FindChild ("touchEffect").gameObject;
		touchEffect.SetActive (false);

		gameObject.GetComponent<AudioSource> ().enabled = false;
		touchEffect.transform.localPosition = Vector3.zero;
		
		
		spriteChild = transform.FindChild ("fish").gameObject;
		spriteChild.SetActive(true);
		int randDir = Random.Range (0, 2);// 0 left, 1 right
		float randY = Random.Range (-17f, -10f);
		if(randDir == 0){
			// On the left side the fish is turned 180 degrees about y, so the local-left Translate
			// in FixedUpdate carries it rightward across the view.
			transform.localPosition = new Vector3(leftX, randY, constantZ);
			
			transform.localEulerAngles = rightRotate;
		}else {
			transform.localPosition = new Vector3(rightX, randY, constantZ);
			transform.localEulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Touch this instance.
	/// 터치되었을 때 물고기 수집 기록.
	/// </summary>
	public void Touch () {
		data.setFishCollection (number);
	}

	public void ForcedPool(){
		touchEffect.SetActive (true);

		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			gameObject.GetComponent<AudioSource> ().enabled = true;
		} else {
			gameObject.GetComponent<AudioSource> ().enabled = false;
		
		}
		StartCoroutine ("SoundPlaying");
		data = null;
	}

	IEnumerator SoundPlaying() {
		spriteChild.SetActive(false);
		gameObject.GetComponent<BoxCollider> ().enabled = false;
		yield return new WaitForSeconds (1f);
		gameObject.GetComponent<BoxCollider> ().enabled = true;
		pool = true;
	}

	/// <summary>
	/// Sets the speed.
	/// </summary>
	/// <param name="speed">Speed.</param>
	public void setSpeed (float speed)
	{
		this.speed = speed;
	}

	/// <summary>
	/// Fixeds the update.
	/// 물고기 움직임 업데이트
	/// </summary>
	void FixedUpdate () {
		if (pool) {
			instance.PoolObject (gameObject);
			pool = false;
		} else {
			transform.Translate (Vector3.left * speed * Time.fixedDeltaTime);
		}
		// The bounds of -30 and 18 lie just past the spawn points of -28 and 16, so a fish is
		// pooled only after crossing the whole band.
		if (transform.localPosition.x < -30 || transform.localPosition.x > 18) {
			pool = true;
		}
	}

	public int setNumber{
		set{
			number = value;
		}
	}
}
