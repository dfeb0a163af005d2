/*
 * On Android, the back key closes the option panel if it is open, otherwise pauses a running game,
 * and otherwise quits the app.
 */
using UnityEngine;

public class AndButtonController : MonoBehaviour {
    public GameObject optionButton;
    public OptionController option;

	// Update is called once per frame
	void Update () {
        if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Escape))
        {
            if (optionButton.activeSelf) optionButton.SetActive(false);
            else if (TempstaticMemory.isGameStart) option.GamePause();
            else Application.Quit();
        }
	}
}
