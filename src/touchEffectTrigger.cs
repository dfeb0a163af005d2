/*
 * Holds a GUI camera, an effect prefab and a unit touch scale; its Start method is empty.
 */
using UnityEngine;

public class touchEffectTrigger : MonoBehaviour {
	
	UISpriteAnimation test;
	
	public Camera GUICamera;
	public GameObject effectPrefab;
	GameObject touchEffect;
	
	Transform TouchPanel;
	Vector3 touchScale = new Vector3(1,1,1);

	// Use this for initialization
	void Start () {
		
		
	}
}
