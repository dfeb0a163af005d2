/*
 * Drives the flag's Animator: wind from either side sets start plus a direction trigger, and
 * EndWindAnimation sets end.
 */
using UnityEngine;

public class flagControl : MonoBehaviour {

	Animator flagAnimator;

    void Start()
    {
        flagAnimator = GetComponent<Animator>();
    }

    void LeftWindAnimation()
    {
        flagAnimator.SetTrigger("start");
        flagAnimator.SetTrigger("left");
    }
    void EndWindAnimation()
    {
        flagAnimator.SetTrigger("end");
    }
    void RightWindAnimation()
    {
        flagAnimator.SetTrigger("start");
        flagAnimator.SetTrigger("right");
    }
}
