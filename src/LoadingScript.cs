/*
 * Runs the loading screen. On the pass from the "Bridge" scene it sets language text and fonts,
 * chooses the phone or pad game scene and resolution, derives the encryption key, starts the ad
 * SDK and signs in. A coroutine then advances the progress bar, prefetches ads and loads the
 * chosen scene asynchronously. Awake must fill sceneName before the coroutine reaches
 * LoadLevelAsync; on other visits the name is copied from TempstaticMemory.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using JsonData = LitJson.JsonData;
using JsonMapper = LitJson.JsonMapper;

using SmartLocalization;

using ChartboostSDK;
using Heyzap;


public class LoadingScript : MonoBehaviour {
	const string heyzapId = "YOUR_HEYZAP_PUBLISHER_ID";
	
	const string SecretKeyValue =  "YOUR_SECRET_KEY_VALUE";
	
	public UIProgressBar progressbar;
	public UISprite Display_LoadingSprite;
	public UILabel loading;
	
	private string sceneName;


	void Awake () {
		if (TempstaticMemory.sceneName.Equals("Bridge")) {
			TempstaticMemory.SocialID = new SocialData();
			// LaunageDetector stores language_data, which FishsData and MapsData copy when their
			// singletons are first built, so it has to run before those are created.
			LaunageDetector();
			SwitchPhoneAndPad(TempstaticMemory.isPhone);

			TempstaticMemory.isFirstInstall = (PlayerPrefs.GetInt("AppRunCount",0) == 0);

			MD5 mdc = new MD5CryptoServiceProvider();
			// The key is the 16-byte MD5 digest of the UTF-8 bytes of SecretKeyValue; EncryptIO
			// reads and writes values such as "duck" with it, so it must be set before any such
			// call.
			EncryptIO.secretKey = (mdc.ComputeHash(Encoding.UTF8.GetBytes(SecretKeyValue)));

			PlayerPrefs.SetInt("GameCount", 0);
			HeyzapAds.Start (heyzapId, HeyzapAds.FLAG_NO_OPTIONS);

			GameCenterManager.Login(result => {});
			
			if (TempstaticMemory.isFirstInstall == true) {
				Application.LoadLevel("Tutorial");
				EncryptIO.SetIntData("duck", 0, EncryptIO.secretKey);
			}
			else {
				PlayerPrefs.SetInt("AppRunCount", PlayerPrefs.GetInt("AppRunCount",0)+1);
				Debug.Log("?");
			}

			// Chartboost home-screen ads are prefetched only when AppRunCount is above 2, the same
			// threshold StartLoadingScene uses to wait for them.
			if (PlayerPrefs.GetInt("AppRunCount",0) > 2)
				HZInterstitialAd.ChartboostFetchForLocation(CBLocation.HomeScreen.ToString());
		}
		else {
			sceneName = TempstaticMemory.sceneName;
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	// Use this for initialization
	void Start () {
		StartCoroutine ("StartLoadingScene");
	}
	
	private void SwitchPhoneAndPad(bool isPhone) {
		string DeviceName = SystemInfo.deviceName;
		float dpi = Screen.dpi;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			float ratio = (float)Screen.height/(float)Screen.width;
			Debug.Log(ratio+" // "+Screen.height+" // "+Screen.width);
			// Diagonal in inches from pixel size over dpi: 1536x2048 at 264 dpi gives about 5.8 by
			// 7.8 and a diagonal near 9.7, so pad; 750x1334 at 326 dpi gives about 4.7, so phone.
			// A dpi of 0 makes the divisions infinite, and the device then counts as a tablet.
			double diagonalInches = (Mathf.Sqrt (Mathf.Pow (Screen.height/dpi, 2) + Mathf.Pow (Screen.width/dpi, 2)));
			Debug.Log(diagonalInches);
			if(diagonalInches > 7) {
				Debug.Log("Tablet");
				TempstaticMemory.isPhone = false;
				sceneName = TempstaticMemory.sceneName = "Game_pad";
				Screen.SetResolution(1535,2048,true);
			}
			else {
				Debug.Log("Phone");
				TempstaticMemory.isPhone = true;
				sceneName = TempstaticMemory.sceneName = "Game";
				Screen.SetResolution(Screen.width, Screen.width*16/9, true);
			}
		}
		else if (DeviceName.Contains("iPad")) {
			
			// Outside the iOS player, a device name containing "iPad" selects the pad scene; any
			// other device gets the phone scene at 1080x1920.
			TempstaticMemory.isPhone = false;
			sceneName = TempstaticMemory.sceneName = "Game_pad";
			Screen.SetResolution(1535,2048,true);
		}
		else {
			TempstaticMemory.isPhone = true;
			sceneName = TempstaticMemory.sceneName = "Game";
			Screen.SetResolution(1080,1920,true);
		}
	}
	
	private void LaunageDetector() {
		LanguageManager lm = LanguageManager.Instance;
		
		string systemLanguage = lm.GetSystemLanguageEnglishName();
		string code = lm.GetSupportedSystemLanguageCode();
		string supportedLanguage;
		if (systemLanguage != null) {		
			// For Chinese the supported code names the resource instead of the English name
			// (zh-CHS or zh-CHT in the font check below); a null system name falls back to
			// English.
			if (systemLanguage.Equals("Chinese"))
				supportedLanguage = code;
			else 
				supportedLanguage = systemLanguage;
		}
		else {
			supportedLanguage = "English";
		}

		if (supportedLanguage.Equals("Korean") ||
		    supportedLanguage.Equals("Japanese") ||
		    supportedLanguage.Equals("Russian") ||
		    supportedLanguage.Equals("zh-CHS") ||
		    supportedLanguage.Equals("zh-CHT")) {
			TempstaticMemory.Font_Name = Resources.Load("006_Font/ariblk") as Font;
		}
		else {
			TempstaticMemory.Font_Name = Resources.Load("006_Font/steelfish_rg") as Font;
		}

		TempstaticMemory.numeric_Font_Name = Resources.Load("006_Font/BEBAS___") as Font;
		
		// A language with no resource named after it reads the English one.
		TextAsset json_resource = Resources.Load("999_Database/Language/"+supportedLanguage) as TextAsset;
		if (json_resource == null)
			json_resource = Resources.Load("999_Database/Language/English") as TextAsset;
		JsonData json_data = JsonMapper.ToObject (json_resource.text);
		
		TempstaticMemory.Penguin_Button_Name = json_data ["Menu"]["Buttons"]["Penguin"].ToString ().ToUpper ();
		TempstaticMemory.Location_Button_Name = json_data ["Menu"]["Buttons"]["Location"].ToString ().ToUpper ();
		TempstaticMemory.Fish_Button_Name = json_data ["Menu"]["Buttons"]["Fish"].ToString ().ToUpper ();
		TempstaticMemory.Prize_Button_Name = json_data["Menu"]["Buttons"]["Prize"].ToString().ToUpper();
		
		TempstaticMemory.Share_Button_Name = json_data["Menu"]["Buttons"]["Share"].ToString().ToUpper();
		TempstaticMemory.Apply_Button_Name = json_data["Menu"]["Buttons"]["Apply"].ToString().ToUpper();
		TempstaticMemory.Retry_Button_Name = json_data["Menu"]["Buttons"]["Retry"].ToString().ToUpper();
		TempstaticMemory.Best_Name = json_data["Menu"]["Best"].ToString().ToUpper();
		TempstaticMemory.Duck_Name = json_data["Menu"]["Duck"].ToString().ToUpper();
		
		TempstaticMemory.Option_Setting_Name = json_data["Menu"]["Option"]["Setting"].ToString().ToUpper();
		TempstaticMemory.language_data = json_data;
		loading.text = json_data["Menu"]["Loading"].ToString().ToUpper();
		loading.trueTypeFont = TempstaticMemory.Font_Name;
	}
	
	private IEnumerator StartLoadingScene() {
		float time = 0;
		float preProgress = 0;
		if (PlayerPrefs.GetInt("AppRunCount",0) > 2) {
			// Waits for the Chartboost home-screen ad for about 3 seconds at most, one frame per
			// step, adding 0.001 to the bar each frame (about 0.18 at 60 fps).
			while(!HZInterstitialAd.ChartboostIsAvailableForLocation(CBLocation.HomeScreen.ToString())) {
				time += Time.deltaTime;
				progressbar.value += 0.001f;
				yield return true;
				if (time >= 3.0f)
					break;
			}
		} else {
			// This loop has no yield, so it finishes inside one frame: with deltaTime 0.02 it runs
			// about 150 times and adds about 0.15 to the bar at once.
			while(time <= 3.0f) {
				time += Time.deltaTime;
				progressbar.value += 0.001f;
			}
		}

		preProgress = progressbar.value;
		yield return new WaitForSeconds(0.5f);

		HZVideoAd.Fetch();
		HZInterstitialAd.Fetch();
		HZIncentivizedAd.Fetch();
		HZInterstitialAd.ChartboostFetchForLocation(CBLocation.GameOver.ToString());
		
		AsyncOperation asyncScene = Application.LoadLevelAsync(sceneName);
		while (!asyncScene.isDone) {
			if (progressbar.value >= 1.0f)
				progressbar.value = 1.0f;
			// The bar shows load progress on top of what the wait already filled, e.g. preProgress
			// 0.15 plus progress 0.5 gives 0.65.
			progressbar.value = asyncScene.progress + preProgress;
			yield return true;
		}
		
		Display_LoadingSprite = null;
	}
}
