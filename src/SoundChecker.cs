/*
 * Applies the saved sound setting, default on, by enabling or disabling the AudioListener on this
 * object. In the Game and Game_pad scenes only, it also switches the soundObj group. getInstance
 * finds the component on the "GAMECamera" object once and caches it.
 */
using UnityEngine;
using System.Collections;

public class SoundChecker : MonoBehaviour { 
	const int TRUE = 1;
	const int FALSE = 0;
	
	public GameObject soundObj;
	
	public static SoundChecker instance;
	
	public static SoundChecker getInstance(){
		if (SoundChecker.instance == null) {
			SoundChecker.instance = GameObject.Find("GAMECamera").GetComponent<SoundChecker>();
			
		}
		return SoundChecker.instance;
	}
	// Use this for initialization
	void Start () {
		int sound = PlayerPrefs.GetInt("sound", TRUE);
		SoundControl(sound);
	}
	

	/// <summary>
	/// Fades the children in turn: volume drops 0.1 per child with a 0.1 s wait each, so three
	/// children get 0.9, 0.8 and 0.7, and passes repeat until volume falls below 0.
	/// </summary>
	IEnumerator TutorialEnd() {
		float volume = 1f;
		while(volume >= 0.0f) {
			for(int i = 0; i < soundObj.transform.childCount; i++) {
				volume -= 0.1f;
				AudioSource sound = soundObj.transform.GetChild(i).GetComponent<AudioSource>();
				sound.volume = volume;
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	public void SoundControl(int value) {
		AudioListener listener = gameObject.GetComponent<AudioListener>();
		if (value == TRUE) {
			listener.enabled	= true;
			if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Game_pad")
				soundObj.SetActive(true);
		} else {
			listener.enabled = false;
			if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "Game_pad")
				soundObj.SetActive(false);

		}
	}	
}
