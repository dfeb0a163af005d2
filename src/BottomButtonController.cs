/*
 * Runs the bottom button bar of a menu screen. Start routes every child's click to ButtonAction,
 * fills in the mode button labels, shows Achievement only on Android, then calls RefreshButtons to
 * enable or restyle buttons from sign-in state, saved flags and the encrypted duck count.
 * ButtonAction picks its behaviour from the clicked object's name: changing scene, starting a
 * game, sharing, opening menus, or granting ducks. Every duck read or write goes through EncryptIO
 * under the same key, and the reward from an ad arrives later through IncentiveListener.
 */
using UnityEngine;

public class BottomButtonController : MonoBehaviour
{
	private Transform manager;
	/// <summary>
	/// Both flags are set to true in Start and cleared after first use, so Gift and Review each act
	/// once per instance.
	/// </summary>
	private bool oneGift; 
	private bool oneReview;
	public PresentController presentManager;
	public GameObject ResultCount;
	private Color disable_present_color;
	
	/// <summary>
	/// Share counts at which each of the four SHARE achievements reaches 100 percent; index i
	/// reports to achievement i+1.
	/// </summary>
	private float[] share_achieve_standard = {1, 10, 20, 30};

	/// <summary>
	/// Each restyled button gets the same name on its Background sprite and its normalSprite, so
	/// the look holds after hover or press.
	/// </summary>
	void RefreshButtons() {
		bool removeADFlag = PlayerPrefs.GetInt("ADRemove", 0) == 1;

		// A missing key reads as 0, so the remover button shows until the flag is saved as 1.
		transform.FindChild("ADRemover").gameObject.SetActive(!removeADFlag);

		string str = "";
		Debug.Log(GameCenterManager.authenticated);
		// When not signed in, only the colliders are turned off; the sprites keep whatever they
		// already were.
		if (GameCenterManager.authenticated) {
			transform.FindChild("Rank").GetComponent<BoxCollider>().enabled = true;

			UIButton btn = transform.FindChild("Rank").GetComponent<UIButton>();
			str = "ready_btn03_off"; 
			transform.FindChild("Rank").FindChild("Background").GetComponent<UISprite>().spriteName = str;
			btn.normalSprite = str;

			transform.FindChild("Achievement").GetComponent<BoxCollider>().enabled = true;

			btn = transform.FindChild("Achievement").GetComponent<UIButton>();
			str = "05_achieve";
			transform.FindChild("Achievement").FindChild("Background").GetComponent<UISprite>().spriteName = str;
			btn.normalSprite = str;
		} else {
			transform.FindChild("Rank").GetComponent<BoxCollider>().enabled = false;
			transform.FindChild("Achievement").GetComponent<BoxCollider>().enabled = false;
		}

		// ButtonAction sets firstGameStart when a mode is picked and clears it on Start, so Share
		// stays off until a game has been started.
		if (TempstaticMemory.firstGameStart) {
			transform.FindChild("Share").GetComponent<BoxCollider>().enabled = false;
		} else {
			UIButton btn = transform.FindChild("Share").GetComponent<UIButton>();
			str = "ready_btn02_off"; 
			transform.FindChild("Share").FindChild("Background").GetComponent<UISprite>().spriteName = str;
			btn.normalSprite = str;

			transform.FindChild("Share").GetComponent<BoxCollider>().enabled = true;
		}
		
		
		int DuckValue = EncryptIO.GetIntData("duck", EncryptIO.secretKey);

		// Prize unlocks at 15 ducks: 14 leaves it disabled, 15 enables and restyles it.
		if (DuckValue >= 15) {
			UIButton btn = transform.FindChild("Prize").GetComponent<UIButton>();
			str = "ready_btn07_off"; 
			transform.FindChild("Prize").FindChild("Background").GetComponent<UISprite>().spriteName = str;
			btn.normalSprite = str;
			transform.FindChild("Prize").GetComponent<BoxCollider>().enabled = true;
		} else {
			transform.FindChild("Prize").GetComponent<BoxCollider>().enabled = false;
		}
		
		// Undoes the collider disabling done in the Reward case; this runs once per Start.
		GetComponent<StartButton>()._RewardButton.GetComponent<BoxCollider>().enabled = true;
	}

	void Start ()
	{

		// Used only to find OptionPanel when Setting is clicked.
		manager = transform.root.FindChild("UIRoot");

		int childCount = transform.childCount;
		disable_present_color = new Color(115f, 102f, 77f, 1.0f);

		GameObject go = transform.FindChild ("Achievement").gameObject;

		if (Application.platform == RuntimePlatform.Android) {
			go.SetActive(true);
		} else {
			go.SetActive(false);
		}

		for (int i = 0; i < childCount; i++) {
			GameObject child = transform.GetChild (i).gameObject;

			// Removing before adding keeps a single subscription per child if Start runs again.
			UIEventListener.Get (child).onClick -= ButtonAction;		
			UIEventListener.Get (child).onClick += ButtonAction;
		}

		// Gift and Review are each allowed once more per Start.
		oneGift = oneReview = true;

		for (int i=0; i<childCount; i++) {
			UILabel label = null;
			
			switch(transform.GetChild(i).name) {
			case "Penguin":
				label = transform.GetChild(i).FindChild("Label").GetComponent<UILabel>();
				label.text = TempstaticMemory.Penguin_Button_Name;
				break;
			case "Fish":
				label = transform.GetChild(i).FindChild("Label").GetComponent<UILabel>();
				label.text = TempstaticMemory.Fish_Button_Name;
				break;
			case "Location":
				label = transform.GetChild(i).FindChild("Label").GetComponent<UILabel>();
				label.text = TempstaticMemory.Location_Button_Name;
				break;
			case "Prize":
				label = transform.GetChild(i).FindChild("Label").GetComponent<UILabel>();
				label.text = TempstaticMemory.Prize_Button_Name;
				break;
			}
		}

		// Runs last, after the handlers and labels are in place.
		RefreshButtons ();
	}
	
	private void ButtonAction(GameObject go) {
		
		switch (go.name) {
		case "Penguin":
			// Each mode button records its scene name and sets firstGameStart before loading the
			// Loading scene.
			TempstaticMemory.firstGameStart = true;
			TempstaticMemory.sceneName = "Penguins";
			Application.LoadLevel("Loading");
			break;
		case "Fish":
			TempstaticMemory.firstGameStart = true;
			TempstaticMemory.sceneName = "Fish";
			Application.LoadLevel("Loading");
			break;
		case "Location":
			TempstaticMemory.firstGameStart = true;
			TempstaticMemory.sceneName = "Location";
			Application.LoadLevel("Loading");
			break;
		case "Share":
			// DontRequireReceiver means nothing is raised if no component handles these messages.
			go.GetComponent<TestScreenShot>().SendMessage("SetDisplayData", TempstaticMemory.penguinTeam + 1, SendMessageOptions.DontRequireReceiver);
			go.GetComponent<TestScreenShot>().SendMessage("ShareProcess", SendMessageOptions.DontRequireReceiver);	

			int shareCount = PlayerPrefs.GetInt("ShareCount", 0);	
			shareCount ++;

			if(GameCenterManager.authenticated){
				float rate = 0.0f;

				// The array is float, so the division is not truncated. With shareCount 5 this
				// gives 500, 50, 25 and about 16.7, reported as 100, 50, 25 and 16.7.
				for(int i = 0; i < 4; i++){
					rate = (shareCount / share_achieve_standard[i])*100.0f;

					GameCenterManager.ReportProgress(TempstaticMemory.SocialID.getExternID("SHARE", i+1), rate < 100.0f ? rate : 100.0f);
				}
			}

			// Saved whether or not the player is signed in, so later reports include earlier
			// shares.
			PlayerPrefs.SetInt("ShareCount", shareCount);
			break;
		case "Rank":
			if(GameCenterManager.authenticated)
				GameCenterManager.ShowLeaderboardUI();
			break;
		case "Achievement":
			if(GameCenterManager.authenticated)
				GameCenterManager.ShowAchievementsUI();
			break;
		case "Prize":
			TempstaticMemory.firstGameStart = true;
			TempstaticMemory.sceneName = "Gotcha";
			Application.LoadLevel("Loading");
			break;
		case "Setting" :
			manager.FindChild("OptionPanel").gameObject.SetActive(true);
			break;
		case "ADRemover" :
			break;		
			
		case "Start":
			ResultCount.SetActive(false);
			
			TempstaticMemory.isGameStart = true;
			
			TempstaticMemory.fishValue = 0;
			TempstaticMemory.DuckValue = EncryptIO.GetIntData("duck", EncryptIO.secretKey);
			
			PlayerPrefs.SetInt("GameCount", PlayerPrefs.GetInt("GameCount", 0) + 1);
			
			// After Start has been pressed once, the chosen scene is loaded directly. On the first
			// press the flag is cleared and the parent's UIManager gets GameStart instead, so play
			// begins in this scene.
			if(TempstaticMemory.firstGameStart == false)
			{
				Application.LoadLevel(TempstaticMemory.sceneName);
			}
			else
			{
				TempstaticMemory.firstGameStart = false;
				
				transform.parent.GetComponent<UIManager>().SendMessage("GameStart");
			}	
			break;
		case "Reward" :
			Debug.Log ("Click REWARD");
			// Sound is muted while the ad plays. The button is greyed out and disabled until
			// RefreshButtons re-enables the collider.
			if (Heyzap.HZIncentivizedAd.IsAvailable ()) {
				Heyzap.HZIncentivizedAd.Show(); 
				SoundChecker.getInstance().SoundControl(0);
				Heyzap.HZIncentivizedAd.AdDisplayListener listener = IncentiveListener; 
				Heyzap.HZIncentivizedAd.SetDisplayListener (listener);

				go.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ad02_btn_off";

				go.GetComponent<BoxCollider>().enabled = false;
				go.transform.FindChild("count").GetComponent<UILabel>().color = Color.grey;

			} 
			break;
		case "Gift" :
			Debug.Log ("Click Gift");
			if(oneGift) {

				// Adds 10 ducks and shows the present panel with the same amount.
				int value = EncryptIO.GetIntData("duck", EncryptIO.secretKey);
				EncryptIO.SetIntData("duck", value + 10, EncryptIO.secretKey);

				presentManager.gameObject.SetActive(true);
				presentManager.Gift_data_set("duck", 10);
				
				go.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "ad03_off";
				
				go.transform.FindChild("count").GetComponent<UILabel>().color = Color.grey;
				
				go.GetComponent<BoxCollider>().enabled = false;
				
				oneGift = false;
			}
			else Debug.Log ("Already Present");
			break;
		case "Review" :
			Debug.Log ("Click Review");
			if(oneReview)
			{
				Application.OpenURL("http://games.example/driftingpenguins");
				oneReview = false;
			}
			break;
		case "Heyzap" :
			Heyzap.HeyzapAds.ShowMediationTestSuite();
			break;
		}
	}


	void Update ()
	{
		// Set again every frame, which keeps the screen in portrait.
		Screen.orientation = ScreenOrientation.Portrait;
	}

	void IncentiveListener(string adState,string adTag)
	{	
		// A completed ad adds 20 ducks on top of the stored count.
		if(adState.Equals ("incentivized_result_complete"))
		{	
			Debug.Log ("Reward Get");
			int value = EncryptIO.GetIntData("duck", EncryptIO.secretKey);
			EncryptIO.SetIntData("duck", value + 20, EncryptIO.secretKey);
		}
		// Sound comes back when the ad ends, completed or not, or fails to show, only if the saved
		// sound setting is on, which defaults to on.
		else if((adState.Equals ("hide") || adState.Equals ("failed")) && PlayerPrefs.GetInt("sound", 1) == 1)
			SoundChecker.getInstance().SoundControl(1);
	}
}
