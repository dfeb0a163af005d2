/*
 * Adds the horizontal and vertical input axes into yaw and pitch each frame, holds pitch within
 * ±80 degrees, and applies both as the object's rotation.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
	private Vector2 rotation;
	
	// Update is called once per frame
	public void Update() {
		rotation.x -= Input.GetAxis("Horizontal");
		rotation.y += Input.GetAxis("Vertical");
		rotation.y = Mathf.Clamp(rotation.y, -80.0f, 80.0f);
		transform.rotation = Quaternion.Euler(rotation.y, rotation.x, 0);
	}
}
