using UnityEngine;

/// <summary>
/// Keeps a penguin with its flock: while a game runs it steers the Rigidbody toward the flock centre and
/// velocity that its controller's PlayerControl works out, with a little randomness. The steering is kept
/// between minVelocity and maxVelocity, and so is the penguin's own speed at the top.
/// </summary>
public class BoidFlocking : MonoBehaviour {
	private PlayerControl controller;

	public void SetController(GameObject theController) {
		controller = theController.GetComponent<PlayerControl>();
	}

	void FixedUpdate() {
		if (controller == null || !TempstaticMemory.isGameStart)
			return;
		Rigidbody body = GetComponent<Rigidbody>();
		if (body.isKinematic)
			return;
		Vector3 velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
		Vector3 randomize = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)) * controller.randomness;
		Vector3 steer = (controller.flockCenter - transform.localPosition) + (controller.flockVelocity - velocity) + randomize;
		steer.y = 0;
		float strength = steer.magnitude;
		if (strength < 0.001f)
			return;
		steer = steer.normalized * Mathf.Clamp(strength, controller.minVelocity, controller.maxVelocity);
		velocity += steer * Time.deltaTime;
		if (velocity.magnitude > controller.maxVelocity)
			velocity = velocity.normalized * controller.maxVelocity;
		body.velocity = new Vector3(velocity.x, body.velocity.y, velocity.z);
	}
}
