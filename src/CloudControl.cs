/*
 * Scrolls two cloud groups right in turns so the sky never empties. Group 1 starts group 2 once it
 * passes x 80 and resets to the origin at 110.1. Group 2 restarts group 1 at x 95 and resets at
 * 120. Both positions are published to TempstaticMemory every frame.
 */
using UnityEngine;

public class CloudControl : MonoBehaviour {

    public GameObject cloud_group1;
    public GameObject cloud_group2;

    private bool group1_Moving;
    private bool group2_Moving;

    public float speed = 3;

    void Start()
    {
        group1_Moving = true;
        group2_Moving = false;
        cloud_group1.transform.localPosition = Vector3.zero;
        cloud_group2.transform.localPosition = Vector3.zero;
    }
    void Update()
    {
        if (group1_Moving)
        {
            // Scales by fixedDeltaTime inside Update, so each rendered frame moves the group a
            // fixed step: with speed 3 and the default 0.02 s step, that is 0.06 units per frame.
            cloud_group1.transform.Translate(Vector3.right * Time.fixedDeltaTime * speed);
            if (cloud_group1.transform.localPosition.x >= 110.1f)
            {
                cloud_group1.transform.localPosition = Vector3.zero;
                group1_Moving = false;
            }
            else if (cloud_group1.transform.localPosition.x >= 80.0f)
            {
                group2_Moving = true;
            }
        }
        if (group2_Moving)
        {
            cloud_group2.transform.Translate(Vector3.right * Time.fixedDeltaTime * speed);

            if (cloud_group2.transform.localPosition.x >= 120.0f)
            {
                group2_Moving = false;
                cloud_group2.transform.localPosition = Vector3.zero;
            }
            else if (cloud_group2.transform.localPosition.x >= 95.0f)
            {
                group1_Moving = true;

            }
        }

        TempstaticMemory.cloud1Group1 = cloud_group1.transform.localPosition;
        TempstaticMemory.cloud1Group2 = cloud_group2.transform.localPosition;
    }



}
