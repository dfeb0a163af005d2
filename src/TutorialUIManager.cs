/*
 * Drives the tutorial's text pages. The OK button advances a stage counter and forwards it to
 * TutorialManager. When TutorialManager reports the last step done, this shows the next page or,
 * at stage 1, fades in the background and opens a present popup.
 */
using UnityEngine;
using System.Collections;

public class TutorialUIManager : MonoBehaviour
{
    public TutorialManager Tutorial_GM;
    public GameObject TutoDescription;
    public GameObject Tuto_Ok_Button;
    public PresentController Tutorial_Present_PopUP;
    public UISprite BGSprite;
    int stageCount = 0;

    public Transform TouchFinger;

    void Start()
    {
        // Removing before adding keeps the handler from being registered twice.
        UIEventListener.Get(Tuto_Ok_Button).onClick -= ButtonAction;
        UIEventListener.Get(Tuto_Ok_Button).onClick += ButtonAction;

        TutoDescription.SetActive(true);
        TutoDescription.transform.FindChild("1").gameObject.SetActive(true);
        TutoDescription.transform.FindChild("bg").gameObject.SetActive(true);
    }

    void ButtonAction(GameObject go)
    {
        Tutorial_GM.SendMessage("TutorialProcess", ++stageCount);
        if (stageCount == 1)
            AppearPointer();
        else if (stageCount == 2)
        {
            Debug.Log("StageEnd");
        }
        // Page objects are children named by stage number; for example, after the first press
        // ToString("#") turns 1 into "1" and that page is hidden.
        TutoDescription.transform.FindChild((stageCount).ToString("#")).gameObject.SetActive(false);
        TutoDescription.transform.FindChild("bg").gameObject.SetActive(false);
        TutoDescription.SetActive(false);
    }


    void TutorialProcess()
    {
        TutoDescription.SetActive(true);
        if (stageCount == 1)
        {
            TutoDescription.transform.FindChild("bg").gameObject.SetActive(false);
            Tuto_Ok_Button.SetActive(false);
            StartCoroutine(StartNextScene());
            Debug.Log("StageEnd");
        }
        else
        {
            TutoDescription.transform.FindChild((stageCount + 1).ToString("#")).gameObject.SetActive(true);
            TutoDescription.transform.FindChild("bg").gameObject.SetActive(true);
        }
    }

    void TutorialReShow()
    {
        // Steps back one stage so TutorialProcess shows the current page again; for example, from
        // 3 the counter drops to 2 and page 3 is shown again.
        stageCount--;
        Debug.Log(stageCount + "//Stage");
        TutorialProcess();
    }

    IEnumerator StartNextScene()
    {
        SoundChecker.getInstance().SendMessage("TutorialEnd");
        float alpha = BGSprite.alpha = 0f;
        BGSprite.depth = 5;
        // Alpha rises by 0.05 every 0.1 s, so the fade takes about 20 steps, roughly 2 s, before
        // the popup opens.
        while (alpha <= 1f)
        {
            alpha += 0.05f;
            BGSprite.alpha = alpha;
            yield return new WaitForSeconds(0.1f);
        }

        Tutorial_Present_PopUP.gameObject.SetActive(true);
        Tutorial_Present_PopUP.Gift_data_set("duck", 100);
    }

    void AppearPointer()
    {
        TouchFinger.gameObject.SetActive(true);
    }

    void DisappearPointer()
    {
        TouchFinger.gameObject.SetActive(false);
    }

    void LeftPointer()
    {
        TouchFinger.FindChild("Left").gameObject.SetActive(false);
    }

    void RightPointer()
    {
        TouchFinger.FindChild("Right").gameObject.SetActive(false);
    }
}
