/*
 * Handles touches during the tutorial. Each new touch that hits an object is routed, by the
 * object's name, to that object's script and to TutorialManager, which marks the matching tutorial
 * step as done. Other touches steer the penguins left or right depending on the side of the
 * screen. Nothing happens until the game is flagged as started.
 */
using UnityEngine;

public class TurorialTouch : MonoBehaviour
{
    public PlayerControl player;
    public Camera thisCamera;
    private const string UFOName = "UFOTest";
    private const string FishName = "Fish";
    private string hitObjectName;

    public addPenguinCount addCountLabel, addTimeLabel;
    public GameObject Penguins;

    MissionControl mission;

    bool isTouchControl;

    // Use this for initialization
    void Start()
    {
        mission = GetComponent<MissionControl>();
        // Reads the touch setting; it is 1 when it was never saved.
        isTouchControl = (PlayerPrefs.GetInt("touch", 1) == 1) ? true : false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!TempstaticMemory.isGameStart)
            return;
        if (Input.touchCount == 0) return;
        if (Input.touchCount >= 1)
        {
            RaycastHit hit;
            foreach (Touch touch in Input.touches)
            {
                // Both the raycast and the Began phase must pass. A touch that hits an object
                // while moving falls through to the steering branch, so dragging over an object
                // still steers.
                if (Physics.Raycast(thisCamera.ScreenPointToRay(touch.position), out hit) && touch.phase == TouchPhase.Began)
                {
                    hitObjectName = hit.transform.name;
                    // For a gift, the label shows the gift's penguin count, then Present_Penguin
                    // goes to the gift and checkPenguin to TutorialManager, which sets its gift
                    // flag.
                    if (hitObjectName.Equals("Gift"))
                    {
                        GiftControl giftScript = hit.transform.GetComponent<GiftControl>();
                        addCountLabel.setCount(giftScript.getGiftPenguin);
                        giftScript.SendMessage("Present_Penguin", SendMessageOptions.DontRequireReceiver);
                        GetComponent<TutorialManager>().SendMessage("checkPenguin", SendMessageOptions.DontRequireReceiver);
                    }

                    else if (hitObjectName.Equals(FishName))
                    {
                        // Counts the fish, reports it to MissionControl, then calls Touch and
                        // ForcedPool on the fish.
                        TempstaticMemory.fishValue++;
                        mission.SendMessage("Touch_Fish", SendMessageOptions.DontRequireReceiver);
                        hit.transform.GetComponent<FishMove>().Touch();
                        hit.transform.GetComponent<FishMove>().ForcedPool();
                    }
                    else if (hitObjectName.Equals("Duck"))
                    {
                        // The new duck total is saved right away through EncryptIO, using the key
                        // derived on the loading screen.
                        TempstaticMemory.DuckValue++;
                        EncryptIO.SetIntData("duck", TempstaticMemory.DuckValue, EncryptIO.secretKey);
                        hit.transform.GetComponent<GiftControl>().SendMessage("Present_Penguin", SendMessageOptions.DontRequireReceiver);
                    }
                    else if (hitObjectName.Equals(UFOName))
                    {
                        // Plain SendMessage requires a Touched receiver, so Unity logs an error if
                        // none exists. UFOTest and UFO are handled the same way.
                        hit.transform.gameObject.GetComponent<UFOControl>().SendMessage("Touched");
                        GetComponent<TutorialManager>().SendMessage("checkUFO", SendMessageOptions.DontRequireReceiver);
                    }
                    else if (hitObjectName.Equals("Mine"))
                    {
                        MineMove mine_Script = hit.transform.GetComponent<MineMove>();
                        mine_Script.FallDown();
                        GetComponent<TutorialManager>().SendMessage("checkMine", SendMessageOptions.DontRequireReceiver);
                    }
                    else if (hitObjectName.Equals("UFO"))
                    {
                        hit.transform.GetComponent<UFOControl>().SendMessage("Touched");
                        GetComponent<TutorialManager>().SendMessage("checkUFO", SendMessageOptions.DontRequireReceiver);
                    }
                }

                else
                {
                    if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved)
                    {
                        Vector3 pos = thisCamera.ScreenToViewportPoint(touch.position);
                        // Viewport x below 0.45 steers left and above 0.55 steers right, and
                        // detectTouchDirect records which side was used. The middle tenth, for
                        // example x = 0.5, does nothing.
                        if (pos.x < 0.45f)
                        {
                            TempstaticMemory.isFirstTouch = true;
                            player.SendMessage("leftPenguinsMove", SendMessageOptions.DontRequireReceiver);
                            GetComponent<TutorialManager>().SendMessage("detectTouchDirect", true);
                        }

                        else if (pos.x > 0.55f)
                        {
                            TempstaticMemory.isFirstTouch = true;
                            player.SendMessage("rightPenguinsMove", SendMessageOptions.DontRequireReceiver);
                            GetComponent<TutorialManager>().SendMessage("detectTouchDirect", false);
                        }
                    }
                }
            }
        }

        else
            return;
    }
}
