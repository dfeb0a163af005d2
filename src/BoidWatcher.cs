using UnityEngine;

public class BoidWatcher : MonoBehaviour {
    public Transform boidController;	// Object to look at
	void LateUpdate(){
		if(boidController){
			// flockCenter is used as an offset from the controller, so the controller position is
			// added before LookAt. The target must carry a PlayerControl.
			Vector3 flockPos = boidController.GetComponent<PlayerControl>().flockCenter;	// Look at center of flock			
			transform.LookAt(flockPos + boidController.transform.position);
		}
	}
}
