/*
 * Only logs a debug message when the button gets its OnClick message.
 */
using UnityEngine;

public class duckButtonControl : MonoBehaviour {
	
	void OnClick(){
		Debug.Log("Button Add Duck Click On");
	}
	
}
