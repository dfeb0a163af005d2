/*
 * Runs one pooled UFO. It catches objects named Penguin that enter its trigger and holds them as
 * children until ten are caught. Touched releases them, hides the mesh and turns on gravity
 * through disappearReady, then starts fallDownSound, which after its sounds restores the UFO and
 * returns the parent to ObjectPool. appearReady and disableReady reset the UFO on each reuse. A
 * separate collision count fires the Touch trigger at ten penguins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UFOControl : MonoBehaviour {
	/// <summary>
	/// Set once the catch list reaches maxCathcedCount and blocks further catches until appearReady
	/// clears it.
	/// </summary>
	private bool isCatched = false;
	private bool ishunting = false;
	
	private int maxCathcedCount = 10;
	public GameObject penguins;
	public int number;

	private float speed = 4f;
	private Vector3 ufoposition;
	GameObject catchedPenguin;
	
	/// <summary>
	/// Counts solid-collider hits by penguins, separately from the catch list.
	/// </summary>
	private int successCount = 0;
	
	bool isTouched;
	
	public AudioClip ufoIOAudio;
	public AudioClip beamAudio;
	public AudioClip downAudio;
	public AudioClip clickAudio;
	
	List<GameObject> catchedPenguins;
	
	BoxCollider coll;

	Vector3 leftAppear;
	Vector3 randomStop;
	Vector3 rightAppear;
	public BoxCollider eater;
    void Awake()
    {
		// The list is created here so Catch works even before appearReady runs.
		catchedPenguins = new List<GameObject>();
		maxCathcedCount = 10;
		
		// With the default sound preference of 1 the volume is 0.7; a stored 0 mutes it.
		GetComponent<AudioSource> ().volume = PlayerPrefs.GetInt ("sound", 1) * 0.7f;
	}

	void OnTriggerEnter( Collider hit ){
		if(!isCatched && hit.gameObject.name == "Penguin"){
			Catch(hit.gameObject);
		}
	}
	
	void OnCollisionEnter(Collision hit)
	{
		if(hit.gameObject.name.Equals("Penguin"))
		{
			successCount++;
			// Checks for equality, so the trigger fires once on the tenth hit and not on later
			// ones until appearReady resets the count.
			if(successCount == maxCathcedCount)
			{
				Debug.Log("Max Catch Penguin");
				GetComponent<Animator>().SetTrigger("Touch");
			}
		}
	}
	
	void CatchPrepare()
	{
		ishunting = true;
	}
	
	void Touched()
	{
		ishunting = false;
		Release ();
		
		// Beam off and broken model on; disappearReady then hides the mesh and turns on gravity,
		// so the broken model falls.
		transform.FindChild("beam").gameObject.SetActive(false);
		transform.FindChild ("touchEffect").gameObject.SetActive(true);
		transform.FindChild ("UFO_Broken").gameObject.SetActive (true);
		
		disappearReady ();
		eater.enabled = false;
		
		if(TempstaticMemory.isFirstInstall)
			transform.FindChild("Tuto").FindChild("TutoObj").gameObject.SetActive(false);
		
		StartCoroutine ("fallDownSound");
	}
	
	/// <summary>
	/// Runs on each reuse from the pool to restore visibility and physics turned off by
	/// disappearReady, and to start the catches and their counts again.
	/// </summary>
	void appearReady()
	{
		successCount = 0;
		isCatched = false;
		catchedPenguins = new List<GameObject>();
		GetComponent<AudioSource>().enabled = true;
		// Caches the box collider that Release disables, and starts the UFO with it off.
		coll = GetComponent<BoxCollider>();
		coll.enabled = false;
		
		GetComponent<MeshRenderer> ().enabled = true;
		GetComponent<Animator> ().enabled = true;
		GetComponent<Rigidbody> ().useGravity = false;
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
		GetComponent<SphereCollider> ().enabled = true;
	}
	
	/// <summary>
	/// Also runs when the parent is disabled. In the tutorial it hides the Tuto hint and re-enables
	/// TutoObj for the next UFO.
	/// </summary>
	void disappearReady()
	{
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		
		GetComponent<MeshRenderer> ().enabled = false;
		GetComponent<Animator> ().enabled = false;
		GetComponent<Rigidbody> ().useGravity = true;
		GetComponent<SphereCollider> ().enabled = false;
		GetComponent<AudioSource> ().enabled = false;

		if(TempstaticMemory.isFirstInstall)
		{
			transform.FindChild ("Tuto").gameObject.SetActive (false);
			transform.FindChild ("Tuto").FindChild ("TutoObj").gameObject.SetActive (true);
		}
	}
	
	void disableReady()
	{
		transform.FindChild("beam").gameObject.SetActive(false);
		transform.FindChild ("touchEffect").gameObject.SetActive(false);
		transform.FindChild ("UFO_Broken").gameObject.SetActive (false);
	}
	
	void forcedPool()
	{
		// Stops the beam timer and hands the parent back to the pool; appearReady makes a new list
		// on reuse.
		StopCoroutine ("DelayUFO");
		catchedPenguins = null;
		ObjectPool.getInstance ().PoolObject (transform.parent.gameObject);
	}
	
	IEnumerator fallDownSound()
	{
		AudioSource audio = GetComponent<AudioSource> ();
		audio.enabled = false;
		audio.clip = clickAudio;
		audio.enabled = true;
		// Example: a 0.4 s click clip plus the 2 s fall wait means the UFO is restored and pooled
		// about 2.4 s after Touched.
		yield return new WaitForSeconds (audio.clip.length);
		
		audio.enabled = false;
		audio.clip = downAudio;
		audio.enabled = true;
		audio.loop = false;
		yield return new WaitForSeconds (2f);
		// Reverses what disappearReady and Touched changed (collider, gravity, mesh, eater, broken
		// model) before the parent is pooled.
		GetComponent<SphereCollider>().enabled = true;
		GetComponent<AudioSource> ().mute = false;
		GetComponent<AudioSource> ().clip = ufoIOAudio;
		GetComponent<Rigidbody> ().useGravity = false;
		transform.FindChild ("UFO_Broken").gameObject.SetActive (false);
		GetComponent<MeshRenderer> ().enabled = true;
		eater.enabled = true;
		ObjectPool.getInstance ().PoolObject (transform.parent.gameObject);
	}
	
	void Catch(GameObject penguin)
	{
		catchedPenguins.Add(penguin);
		penguin.GetComponent<CharacterMove>().SendMessage("UfoCatchProcess", SendMessageOptions.DontRequireReceiver);
		
		// Keeps the penguin's y and z but moves it to the UFO's x. Example: UFO at x 12, penguin
		// at (5, 0, 3), result (12, 0, 3).
		Vector3 pos = penguin.transform.position;
		penguin.transform.parent = transform;
		pos.x = transform.position.x;
		penguin.transform.position = pos;
		if(isFullCatched())
			isCatched = true;
	}
	
	void StartDelayUFO()
	{
		Debug.Log ("Start Delay UFO");
		GetComponent<AudioSource> ().clip = beamAudio;
		GetComponent<AudioSource>().enabled = false;
		GetComponent<AudioSource> ().loop = true;
		StartCoroutine("DelayUFO");
	}
	
	IEnumerator DelayUFO()
	{
		// Beam audio, set to loop by StartDelayUFO, starts after 0.5 s; the Touch trigger fires
		// 4.5 s after the start.
		yield return new WaitForSeconds (0.5f);
		GetComponent<AudioSource>().enabled = true;
		yield return new WaitForSeconds (4f);
		GetComponent<Animator> ().SetTrigger ("Touch");
	}
	
	void Release()
	{
		coll.enabled = false;
		// Takes penguins from the front one at a time, sending each UfoCatchFailed, until the list
		// is empty.
		while(catchedPenguins.Count > 0)
		{
			GameObject obj = catchedPenguins[0];
			obj.GetComponent<CharacterMove>().SendMessage("UfoCatchFailed", SendMessageOptions.DontRequireReceiver);
			catchedPenguins.Remove(obj);
		}
		catchedPenguins.Clear ();
	}

	void OutSound()
	{
		GetComponent<AudioSource> ().loop = false;
		GetComponent<AudioSource> ().clip = ufoIOAudio;
		Debug.Log ("OutSound");
	}
	
	IEnumerator TutorialFinger()
	{
		Debug.Log ("Create UFO Tutorial");
		// Turns the sphere collider off for 2.75 s, then turns it back on and shows the tutorial
		// hint.
		GetComponent<SphereCollider>().enabled = false;
		yield return new WaitForSeconds (2.75f);
		GetComponent<SphereCollider>().enabled = true;
		transform.FindChild("Tuto").gameObject.SetActive(true);
		yield return new WaitForSeconds (3f);
	}
	bool isFullCatched()
	{
		return catchedPenguins.Count == maxCathcedCount;
	}
}
