/*
 * On awake, spawns 100 copies of the assigned object on a 10 by 10 grid from -90 to 90 on x and z,
 * each with a random height between 0 and 5 and a random rotation.
 */
using UnityEngine;

public class ObjectCreator : MonoBehaviour {
	public GameObject objectToInstantiate;
	
	public void Awake() {
		int size = 10;
		for (int i = 0; i < size; i++) {
			for (int j = 0; j < size; j++) {
				Instantiate(objectToInstantiate,
				            new Vector3(i * 20.0f - 90.0f, Random.value * 5.0f, j * 20.0f - 90.0f),
				            Random.rotation
				);
			}
		}
	}
}
