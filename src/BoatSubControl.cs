/*
 * Holds the local rotation steady out of the water. Leaving a collider named "Water" saves the
 * current angles, and FixedUpdate reapplies them until the object re-enters the water.
 */
using UnityEngine;

public class BoatSubControl : MonoBehaviour {

    bool fixedRotate;
    Vector3 fixedRotation;
	void Start () {
	}
	
    void OnTriggerEnter(Collider hit)
    {
        if (fixedRotate && hit.gameObject.name.Equals("Water"))
        {
            fixedRotate = false;
        }

    }
    void OnTriggerExit(Collider hit)
    {
        if (hit.gameObject.name.Equals("Water"))
        {
            
            fixedRotation = transform.localEulerAngles;
            
            fixedRotate = true;
        }
    }
    void FixedUpdate()
    {
        if (fixedRotate)
            {
                Debug.Log(fixedRotation.ToString());
                transform.localEulerAngles = fixedRotation;
            }
    }
}
