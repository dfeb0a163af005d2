/*
 * Quits the application when Escape is pressed, checked once every frame.
 */
using UnityEngine;

public class QuitManager : MonoBehaviour {

	public void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
}
