/*
 * Drives a touch effect through either an Animator or a UISpriteAnimation, chosen in Start by
 * name. In sprite mode Update destroys the object once the animation stops, while OnEndTouch only
 * deactivates it.
 */
using UnityEngine;

public class touchAnimation : MonoBehaviour {

	UISpriteAnimation spriteAnimation;
	Animator spriteanimator;
	bool isUISpriteAnimation;
	
	// Use this for initialization
	void Start () {
		// The listed parent names and the own names "plus" and "touchBoom" use the Animator;
		// anything else must carry a UISpriteAnimation, which Update reads every frame.
		if(transform.parent.name.Equals("UFO") || 
		   transform.parent.name.Equals("Mine") || 
		   transform.parent.name.Equals("Gift") ||
		   transform.parent.name.Equals("Fish") ||
		   transform.parent.name.Equals("Duck") ||
		   transform.name.Equals("plus") ||
		   transform.name.Equals("touchBoom") ||
		   transform.parent.name.Equals("Click_Effect")) {
			isUISpriteAnimation = false;
			spriteanimator = GetComponent<Animator>();
		}
		else {
			isUISpriteAnimation = true;
			spriteAnimation = GetComponent<UISpriteAnimation>();
		}
	}
	
	void OnEndTouch() {
		gameObject.SetActive(false);
	}
	
	void Update () {
		if (isUISpriteAnimation) {
			if (!spriteAnimation.isPlaying)
				Destroy(gameObject);
		}
	}
}
