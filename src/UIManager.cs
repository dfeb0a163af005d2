using UnityEngine;

/// <summary>
/// The game scene's UI root: starts a run from the menu and shows the menu again with the result when
/// the run ends.
/// </summary>
public class UIManager : MonoBehaviour {
	public GameObject menu;
	public GameObject gameManager;
	public GameObject ResultCount;
	public UILabel timeLabel;
	public UILabel bestLabel;

	void Start () {
		// The Start button reloads the scene with isGameStart already set, so the run begins at once.
		if(TempstaticMemory.isGameStart)
			GameStart();
	}

	void GameStart () {
		TempstaticMemory.isGameStart = true;
		menu.SetActive(false);
		BroadcastMessage("StartGameProcess", SendMessageOptions.DontRequireReceiver);
		gameManager.SendMessage("StartSignal");
	}

	void GameEndProcess () {
		BroadcastMessage("EndGameProcess", SendMessageOptions.DontRequireReceiver);
		float time = TempstaticMemory.currentTime;
		float best = PlayerPrefs.GetFloat("BestTime", 0);
		if(time > best)
		{
			best = time;
			PlayerPrefs.SetFloat("BestTime", best);
		}
		menu.SetActive(true);
		// The bar missed what the run changed while it was hidden (ducks reaching 15, the first run).
		menu.SendMessage("RefreshButtons");
		ResultCount.SetActive(true);
		timeLabel.text = time.ToString("0#");
		bestLabel.text = TempstaticMemory.Best_Name + " " + best.ToString("0#");
	}
}
