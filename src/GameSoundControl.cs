/*
 * Switches three child audio objects (BGM, WindSound, MoveSound) on or off for round start, round
 * end and interstitial ads; the handlers take no arguments and are reached by SendMessage.
 */
using UnityEngine;

public class GameSoundControl : MonoBehaviour {
	GameObject BGM;
	GameObject Wind;
	GameObject Move;
	
	void Awake(){
		BGM = transform.FindChild("BGM").gameObject;
		Wind = transform.FindChild("WindSound").gameObject;
		Move = transform.FindChild("MoveSound").gameObject;
	}
	
	void GameStartSound(){
		BGM.SetActive(true);
		Wind.SetActive(false);
		Move.SetActive(true);
	}
	
	void GameEndSound(){
		BGM.SetActive(true);
		Wind.SetActive(false);
		Move.SetActive(false);
	}
	
	void InsterstitialAdsSound(){
		BGM.SetActive(false);
		Wind.SetActive(false);
		Move.SetActive(false);
	}
}
