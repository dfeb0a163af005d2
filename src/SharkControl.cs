using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns one predator model by stage and cycles it: circle the floe, pause, attack one side, swim
/// back in, then circle again.
/// </summary>
public class SharkControl : MonoBehaviour {
    public GameObject shark;
    public GameObject crocodile;
    public GameObject whale;
    GameObject shark_idle;    
    GameObject shark_attack;
    Vector3 rotateAnguler;
    public Transform rotatePos;
    public Transform startPos;

    float rotateSpeed = 15f;
    bool attackTime = false;
    bool appearTime = false;

    int StageNumber;
    GameManager gm;

    private float removeTime = 0f;

    // Use this for initialization
    void Start () {
	
		StageNumber = TempstaticMemory.skinNumber;
        // Stages 7, 8 and 22 get the crocodile, 23, 12, 20, 17 and 15 the whale, every other stage
        // the shark.
        if (StageNumber==7 || StageNumber==8||StageNumber==22)
        {
            GameObject temp = Instantiate(crocodile) as GameObject;
            temp.transform.parent = gameObject.transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = new Vector3(1, 1, 1);

            shark_idle = temp.transform.FindChild("idle").gameObject;
            shark_attack = temp.transform.FindChild("attack").gameObject;
        }
        else if(StageNumber==23||StageNumber==12||StageNumber==20||StageNumber==17||StageNumber==15)
        {
            GameObject temp = Instantiate(whale) as GameObject;
            temp.transform.parent = gameObject.transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = new Vector3(1, 1, 1);

            shark_idle = temp.transform.FindChild("idle").gameObject;
            shark_attack = temp.transform.FindChild("attack").gameObject;
        }
        else
        {
            GameObject temp = Instantiate(shark) as GameObject;
            temp.transform.parent = gameObject.transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = new Vector3(1, 1, 1);

            shark_idle = temp.transform.FindChild("idle").gameObject;
            shark_attack = temp.transform.FindChild("attack").gameObject;
        }

        // Both poses start at scale 45; SharkAttack raises this to 55 or 70 as play time grows.
        shark_idle.transform.localScale = new Vector3(45, 45, 45);
        shark_attack.transform.localScale = new Vector3(45, 45, 45);

        rotateAnguler = new Vector3(0, 20, 0);

        // The tutorial has no GameManager, so gm stays null and SharkAttack reports to
        // TutorialManager instead.
        if (!TempstaticMemory.isFirstInstall)
        {
            if (Application.loadedLevelName.Equals("Game"))
            {
                gm = transform.root.FindChild("GameManager").GetComponent<GameManager>();
            }
            else
            {
                gm = transform.root.GetComponent<GameManager>();
            }
        }

        shark_attack.SetActive(false);
        SharkIdle();        
	}

    public void SharkOn()
    {
    }

    void SharkIdle()
    {
        shark_idle.transform.localEulerAngles = new Vector3(0, 270, 0);
        shark_idle.transform.localPosition = new Vector3(-3.8f, -13f, 44.5f);
        shark_idle.SetActive(true);
    }

    /// <summary>
    /// Waits 4 - removeTime seconds before striking, so at the top tier (removeTime 2) attacks come
    /// after 2 seconds instead of 4.
    /// </summary>
    IEnumerator SharkAttack()
    {
        // While attackTime is set, FixedUpdate pushes the idle model straight forward instead of
        // circling.
        attackTime = true;
        yield return new WaitForSeconds(4f - removeTime);
        shark_idle.SetActive(false);
        shark_attack.SetActive(true);
        // 0 strikes from the left and tips the floe left, 1 strikes from the right and tips it
        // right.
        int random_pos = Random.Range(0, 2);
        if (random_pos == 0)
        {
            shark_attack.transform.localPosition = new Vector3(-18.8f, -20.4f, 11.5f);
            // The tilt fires 1.3 seconds after the attack pose appears, after the lunge is shown.
            yield return new WaitForSeconds(1.3f);
            if (TempstaticMemory.isFirstInstall)
            {
                transform.root.GetComponent<TutorialManager>().SendMessage("LeftBigRotation");
            }
            else
            {
                gm.SendMessage("testLeftBigRotation");
            }
        }
        else
        {
            shark_attack.transform.localPosition = new Vector3(2f, -20.4f, 11.5f);
            yield return new WaitForSeconds(1.3f);
            if (TempstaticMemory.isFirstInstall)
            {
                transform.root.GetComponent<TutorialManager>().SendMessage("RightBigRotation");
            }
            else
            {
                gm.SendMessage("testRightBigRotation");
            }
        }

        if (PlayerPrefs.GetInt("vibrate", 1) == 1)
        {
            Handheld.Vibrate();
        }

        attackTime = false;
        yield return new WaitForSeconds(1f);
        shark_attack.SetActive(false);
        // The idle model restarts away from the floe and swims back in during the 3.3 second
        // appearTime window.
        shark_idle.transform.localPosition = new Vector3(54.9f, -13f, 51.5f);
        shark_idle.SetActive(true);

        // Tiers are checked from highest down, so only the first match applies; at 25 seconds or
        // less nothing changes. Example: currentTime 45 gives speed 30 and removeTime 1.25 with
        // scale unchanged.
        float currentTime = TempstaticMemory.currentTime;
        if (currentTime > 55)
        {
            shark_idle.transform.localScale = new Vector3(70, 70, 70);
            shark_attack.transform.localScale = new Vector3(70, 70, 70);
            rotateSpeed = 45f;
            removeTime = 2f;
        }
        else if(currentTime > 40)
        {
            rotateSpeed = 30f;
            removeTime = 1.25f;
        }
        else if(currentTime > 25)
        {
            shark_idle.transform.localScale = new Vector3(55, 55, 55);
            shark_attack.transform.localScale = new Vector3(55, 55, 55);
            rotateSpeed = 22.5f;
            removeTime = 0.5f;
        }

        appearTime = true;
        yield return new WaitForSeconds(3.3f);
        appearTime = false;
        // SharkIdle resets pose and position, so the next circle always starts from the same spot.
        SharkIdle();
    }

	void FixedUpdate () {

        if (attackTime)
        {
            // Attack run moves 5 units per second faster than the current circling speed.
            shark_idle.transform.Translate(Vector3.forward*Time.fixedDeltaTime*(rotateSpeed+5f));
        }
        else if (appearTime)
        {
            shark_idle.transform.LookAt(startPos.position);
            // Swims in only while x is above -3, then holds the SharkIdle heading.
            if (shark_idle.transform.position.x > -3f)
            {
                shark_idle.transform.Translate(Vector3.forward * Time.fixedDeltaTime * 20f);
                shark_idle.transform.localEulerAngles = new Vector3(0, 270 , 0);
            }          
        }
        else
        {
            // Negative angle circles around rotatePos in the opposite direction; uses
            // Time.deltaTime although this runs in FixedUpdate.
            shark_idle.transform.RotateAround(rotatePos.position, new Vector3(0, 3, 0), Time.deltaTime * rotateSpeed * -1);
        }
       
	
	}
}
