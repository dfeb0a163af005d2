/*
 * Runs the tutorial as a chain of checker coroutines. Each one polls a flag once per fixed update
 * by restarting itself, and once the flag is set it starts the next checker and the matching spawn
 * loop. TurorialTouch sets the flags through SendMessage (detectTouchDirect, checkPenguin,
 * checkUFO, checkMine), and the shark attack loop sets its own flag. The order is: steer both
 * ways, touch a gift, shark attacks, touch a UFO, touch a mine. The last step hands control back
 * to TutorialUIManager. Spawn waits are chosen from TempstaticMemory.currentTime.
 */
using UnityEngine;
using System.Collections;
public class TutorialManager : MonoBehaviour
{
    public PlayerControl player;
    public TutorialUIManager Tutorial_UI;
    [HideInInspector]
    public bool _left = false, _right = false, _gift = false, _shark = false, _UFO = false, _Mine = false;
    public SharkControl shark;
    public Rigidbody Boat_rigid;
    public CreateFishControl mineCreate;
    public Transform LeftPosition, RightPosition;
    public Transform UFOCreate;

    private ObjectPool pool;
    /// <summary>
    /// Upward velocity change used by the shark hits. It stays 0 until StartSharkAttack assigns it.
    /// </summary>
    private float Attack_Power;
    public IceControl ice;
    private bool tutorialRestart = false;
    private bool firstCreate = true;
    // Use this for initialization
    void Start()
    {
        // Resets the time scale, which TutorialReStart sets to 0 before reloading the scene.
        Time.timeScale = 1;
        pool = ObjectPool.getInstance();
    }

    /// <summary>
    /// TutorialUIManager sends its stage counter here. Stage 1 starts the game and the first
    /// checker, and every stage ends by resuming play.
    /// </summary>
    void TutorialProcess(int stageCount)
    {
        switch (stageCount)
        {
            case 1:
                TempstaticMemory.isGameStart = true;
                TempstaticMemory.iceStageCount = 1;
                player.SendMessage("StartGame", SendMessageOptions.DontRequireReceiver);
                StartCoroutine("Phase1Checker");
                break;
            case 2:
                StartCoroutine("StartGiftPresent");
                StartCoroutine("Phase2Checker");
                break;
            case 3:
                StartCoroutine("Phase3Checker");
                break;
            case 4:
                break;
            case 5:
                break;
        }
        TutoResume();
    }

    void TutoPause()
    {
        // Stops gameplay through the shared start flag without changing the time scale.
        TempstaticMemory.isGameStart = false;
        firstCreate = true;
    }

    void TutoResume()
    {
        Time.timeScale = 1f;
        TempstaticMemory.isGameStart = true;
        // After a restart, the player also receives StartGame again.
        if (tutorialRestart)
        {
            player.SendMessage("StartGame", SendMessageOptions.DontRequireReceiver);
            tutorialRestart = false;
        }
    }

    IEnumerator Phase1Checker()
    {
        yield return new WaitForFixedUpdate();
        // Each side hides its pointer as soon as it is used; both sides must be used before moving
        // on.
        if (_left)
        {
            Tutorial_UI.SendMessage("LeftPointer", SendMessageOptions.DontRequireReceiver);
        }
        if (_right)
        {
            Tutorial_UI.SendMessage("RightPointer", SendMessageOptions.DontRequireReceiver);
        }
        if (_left && _right)
        {
            StartCoroutine("StartGiftPresent");
            Tutorial_UI.SendMessage("DisappearPointer", SendMessageOptions.DontRequireReceiver);
            // Gift checking begins two seconds after gifts start appearing.
            yield return new WaitForSeconds(2f);
            StartCoroutine("Phase2Checker");
            StopCoroutine("Phase1Checker");

        }
        else
        {
            // Not done yet, so a fresh copy polls again on the next fixed update.
            StartCoroutine("Phase1Checker");
        }
    }

    void detectTouchDirect(bool left)
    {
        if (left)
            _left = true;
        else
            _right = true;
    }

    IEnumerator Phase2Checker() //Gift_check
    {
        yield return new WaitForFixedUpdate();
        if (_gift)
        {
            // Half a second after the gift touch, the shark appears and its attack loop begins.
            yield return new WaitForSeconds(0.5f);
            shark.gameObject.SetActive(true);
            StartCoroutine("StartSharkAttack");
            StopCoroutine("Phase2Checker");
            StartCoroutine("Phase3Checker");
        }
        else
        {
            StartCoroutine("Phase2Checker");
        }
    }

    IEnumerator StartGiftPresent()
    {
        // Before the first gift touch, a gift appears after 0.5 s and then waits for its finger
        // hint. After that touch the wait depends on play time: for example, currentTime 30 falls
        // in the over-25 band and waits 7 to 14 s.
        float RandTime = Random.Range(5f, 8f);
        if (_gift)
        {
            if (TempstaticMemory.currentTime > 60)
                RandTime = Random.Range(15f, 20f);
            else if (TempstaticMemory.currentTime > 40)
                RandTime = Random.Range(10, 17f);
            else if (TempstaticMemory.currentTime > 25)
                RandTime = Random.Range(7, 14f);
            else
                RandTime = Random.Range(2, 8f);
        }
        else
            RandTime = Random.Range(0.5f, 0.5f);
        yield return new WaitForSeconds(RandTime);

        GameObject Gift = pool.GetObjectWithType("Gift");

        if (!_gift)
        {
            yield return Gift.GetComponent<GiftControl>().StartCoroutine("TutorialFinger");
        }
        StartCoroutine("StartGiftPresent");
    }

    void checkPenguin()
    {
        _gift = true;
    }

    IEnumerator Phase3Checker()
    {
        yield return new WaitForFixedUpdate();
        // StartSharkAttack sets _shark before its first wait, so this step passes right after the
        // shark loop starts.
        if (_shark)
        {
            StartCoroutine("StartUFOPresent");
            StartCoroutine("Phase4Checker");
            StopCoroutine("Phase3Checker");
        }
        else
        {
            StartCoroutine("Phase3Checker");
        }
    }
    IEnumerator StartSharkAttack()
    {
        float _time = TempstaticMemory.currentTime;
        // The integer overload gives 5 to 9 whole seconds. This value is kept once _shark is set
        // and currentTime is 30 or less, and Attack_Power then keeps its previous value.
        float rand_time = Random.Range(5, 10);
        if (_shark)
        {
            if (_time > 150)
            {
                rand_time = Random.Range(0.5f, 1f);
                Attack_Power = 17f;
            }
            else if (_time > 120)
            {
                rand_time = Random.Range(0.5f, 2.5f);
                Attack_Power = 16f;
            }
            else if (_time > 90)
            {
                rand_time = Random.Range(1.5f, 3.5f);
                Attack_Power = 16f;
            }
            else if (_time > 60)
            {
                rand_time = Random.Range(3.5f, 5.5f);
                Attack_Power = 15f;
            }
            else if (_time > 45)
            {
                rand_time = Random.Range(5f, 7f);
                Attack_Power = 14f;
            }
            else if (_time > 30)
            {
                rand_time = Random.Range(5f, 10f);
                Attack_Power = 13f;
            }

        }
        else
            rand_time = Random.Range(0.0f, 1.5f);

        _shark = true;
        yield return new WaitForSeconds(rand_time);
        // Waits for the shark's own attack coroutine to finish before scheduling the next attack.
        yield return shark.StartCoroutine("SharkAttack");
        Debug.Log("?SHARK?");
        StartCoroutine("StartSharkAttack");
    }
    /// <summary>
    /// Pushes the boat up at the left point by Attack_Power as a velocity change and shows the left
    /// ice effect for 2 s. Skins 7, 8, 21, 22, 24 and 25 use the brown effect.
    /// </summary>
    void LeftBigRotation()
    {
        Boat_rigid.AddForceAtPosition(Vector3.up * Attack_Power, LeftPosition.position, ForceMode.VelocityChange);
        if (TempstaticMemory.skinNumber == 7 ||
            TempstaticMemory.skinNumber == 8 ||
            TempstaticMemory.skinNumber == 25 ||
            TempstaticMemory.skinNumber == 22 ||
            TempstaticMemory.skinNumber == 24 ||
            TempstaticMemory.skinNumber == 21)
        {
            StartCoroutine(SharkAttackIsland(LeftPosition.FindChild("iceBrown").gameObject));
        }
        else
            StartCoroutine(SharkAttackIsland(LeftPosition.FindChild("iceEffect").gameObject));
    }
    /// <summary>
    /// Mirror of LeftBigRotation for the right side.
    /// </summary>
    void RightBigRotation()
    {
        Boat_rigid.AddForceAtPosition(Vector3.up * Attack_Power, RightPosition.position, ForceMode.VelocityChange);

        if (TempstaticMemory.skinNumber == 7 ||
            TempstaticMemory.skinNumber == 8 ||
            TempstaticMemory.skinNumber == 25 ||
            TempstaticMemory.skinNumber == 22 ||
            TempstaticMemory.skinNumber == 24 ||
            TempstaticMemory.skinNumber == 21)
        {
            StartCoroutine(SharkAttackIsland(RightPosition.FindChild("iceBrown").gameObject));
        }
        else
            StartCoroutine(SharkAttackIsland(RightPosition.FindChild("iceEffect").gameObject));
    }

    IEnumerator SharkAttackIsland(GameObject obj)
    {
        obj.SetActive(true);
        yield return new WaitForSeconds(2f);
        obj.SetActive(false);
    }

    IEnumerator Phase4Checker()
    {
        yield return new WaitForFixedUpdate();
        if (_UFO)
        {
            // Once a UFO has been touched, mines start spawning in tutorial mode.
            StopCoroutine("Phase4Checker");
            StartCoroutine("Phase5Checker");
            mineCreate.isTutorial = true;
            mineCreate.SendMessage("StartGame", SendMessageOptions.DontRequireReceiver);
        }

        else
        {
            StartCoroutine("Phase4Checker");
        }
    }

    IEnumerator StartUFOPresent()
    {

        // The integer overload gives 0, 1 or 2 s, which is kept while currentTime is 11 or less.
        // Before the first touch, UFOs come within 0.5 s. Later, for example, currentTime 60 falls
        // in the over-55 band and waits 6 to 8 s.
        float rand_time = Random.Range(0, 3);
        if (_UFO)
        {
            float _time = TempstaticMemory.currentTime;
            if (_time > 120)
            {
                rand_time = Random.Range(0.7f, 2f);
            }
            else if (_time > 90)
            {
                rand_time = Random.Range(1f, 4f);
            }
            else if (_time > 70)
            {
                rand_time = Random.Range(4, 7f);
            }
            else if (_time > 55)
            {
                rand_time = Random.Range(6, 8f);
            }
            else if (_time > 40)
            {
                rand_time = Random.Range(9.5f, 12);
            }
            else if (_time > 25)
            {
                rand_time = Random.Range(10, 14f);
            }
            else if (_time > 11)
            {
                rand_time = Random.Range(7f, 13f);
            }
        }
        else
        {
            rand_time = Random.Range(0f, 0.5f);
        }
        Debug.Log(rand_time + "// UFO");
        yield return new WaitForSeconds(rand_time);

        GameObject UFO = pool.GetObjectWithType("UFO", UFOCreate);

        if (!_UFO)
        {
            // Before the first UFO touch, the next UFO waits for the finger hint on the child
            // named UFO.
            yield return UFO.transform.FindChild("UFO").GetComponent<UFOControl>().StartCoroutine("TutorialFinger");
        }
        StartCoroutine("StartUFOPresent");
    }

    void checkUFO()
    {
        _UFO = true;
    }

    IEnumerator Phase5Checker()
    {
        yield return new WaitForFixedUpdate();
        if (_Mine)
        {
            // 1.7 s after the mine touch, the UI is told to finish and play pauses. Then every
            // coroutine on this component stops, spawn loops included.
            yield return new WaitForSeconds(1.7f);
            Tutorial_UI.SendMessage("TutorialProcess");
            TutoPause();
            StopAllCoroutines();
        }
        else
        {
            StartCoroutine("Phase5Checker");
        }
    }

    void checkMine()
    {
        _Mine = true;
    }

    /// <summary>
    /// Removes the ice for the current stage, then advances the stage. For example, at stage 6 with
    /// final set, ice 6 is removed and the stage becomes 7; since that is over 6, removeIce(-1)
    /// also runs.
    /// </summary>
    void IslandSmall(bool final = false)
    {
        int stage = TempstaticMemory.iceStageCount;
        ice.removeIce(stage++);
        if (final && stage > 6)
            ice.removeIce(-1);
        TempstaticMemory.iceStageCount = stage;
    }

    void TutorialReStart()
    {
        // Time scale 0 freezes play until something sets it back, as Start does.
        Time.timeScale = 0;
        StopAllCoroutines();
        tutorialRestart = true;
        Application.LoadLevel("Tutorial");
    }
}
