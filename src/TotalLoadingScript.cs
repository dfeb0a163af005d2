/*
 * Runs the loading screen. On a fresh launch, marked by the scene name Bridge, Awake picks the
 * device layout, loads language strings and fonts, derives the storage key, starts the ad SDK and
 * counts app runs. It puts these results in TempstaticMemory, where other scripts such as
 * LabelFontChanger read them. The LoginCheck coroutine then fills the progress bar while ads are
 * fetched and hands over to SceneManager.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

using LitJson;
using SmartLocalization;
using System;


public class TotalLoadingScript : MonoBehaviour
{
    private const string heyzapId = "YOUR_HEYZAP_PUBLISHER_ID";
    private const string SecretKeyValue = "YOUR_SECRET_KEY";

    public UIProgressBar progressbar;
    public UISprite Display_LoadingSprite;

    public UILabel loading;

    SceneManager rootManager;
    string sceneName;
    /// <summary>
    /// True only on the fresh-launch path; it gates the wait for the home-screen ad in LoginCheck.
    /// </summary>
    bool isFirst = true;

    void Awake()
    {
        rootManager = SceneManager.getInstance();
        // Bridge marks a fresh launch. Any other value is a scene name kept from before and reused
        // as it is.
        if (TempstaticMemory.sceneName.Equals("Bridge"))
        {
            TempstaticMemory.SocialID = new SocialData();
            LaunageDetector();
            SwitchPhoneAndPad(TempstaticMemory.isPhone);
            Debug.Log(TempstaticMemory.SocialID.getExternID("MINE", 1));
            // A zero or missing AppRunCount means first install.
            TempstaticMemory.isFirstInstall = (PlayerPrefs.GetInt("AppRunCount", 0) == 0) ? true : false;
            MD5 _md5 = new MD5CryptoServiceProvider();
            // MD5 of the constant's UTF-8 bytes gives the same 16-byte key on every launch.
            EncryptIO.secretKey = _md5.ComputeHash(Encoding.UTF8.GetBytes(SecretKeyValue));

            PlayerPrefs.SetInt("GameCount", 0);

            Heyzap.HeyzapAds.Start(heyzapId, Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
            isFirst = true;
            // On first install the tutorial scene is loaded and the duck count is stored as 0. The
            // run counter is not increased on this path, so it stays 0 here.
            if (TempstaticMemory.isFirstInstall)
            {
                Application.LoadLevel("Tutorial");
                EncryptIO.SetIntData("duck", 0, EncryptIO.secretKey);
            }
            else
                PlayerPrefs.SetInt("AppRunCount", PlayerPrefs.GetInt("AppRunCount", 0) + 1);

            // The home-screen interstitial is prefetched only when AppRunCount is 3 or more.
            if (PlayerPrefs.GetInt("AppRunCount", 0) > 2)
                Heyzap.HZInterstitialAd.ChartboostFetchForLocation((ChartboostSDK.CBLocation.HomeScreen).ToString());
        }
        else
        {
            isFirst = false;
            sceneName = TempstaticMemory.sceneName;
        }

        // Releases assets that are no longer referenced and forces a garbage collection before
        // loading goes on.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine("LoginCheck");
    }

    /// <summary>
    /// Decides the layout from the device name and platform alone; the argument is not read. Both
    /// branches set the local and the shared scene name.
    /// </summary>
    void SwitchPhoneAndPad(bool isPhone)
    {
        string device = SystemInfo.deviceName;
        
        // iPad device names and every Android device get the pad layout at 1535x2048. All others
        // get the phone layout at 1080x1920, both full screen.
        if (device.Contains("iPad") || Application.platform == RuntimePlatform.Android)
        {
            TempstaticMemory.isPhone = false;
            sceneName = TempstaticMemory.sceneName = "Game_pad";
            Screen.SetResolution(1535, 2048, true);
        }
        else
        {
            TempstaticMemory.isPhone = true;
            sceneName = TempstaticMemory.sceneName = "Game";
            Screen.SetResolution(1080, 1920, true);
        }
    }

    void LaunageDetector()
    {
        LanguageManager l_manager = LanguageManager.Instance;

        string language = l_manager.GetSystemLanguageEnglishName();

        string systemLanguage_data = l_manager.GetSupportedSystemLanguageCode();

        string Loaded_Font_Language_Name;

        // Chinese resolves to the supported language code instead of its English name, so the
        // variants checked below as zh-CHS and zh-CHT stay apart. A null name falls back to
        // English.
        if (language != null)
        {
            if(language.Equals("Chinese"))
            {
                Loaded_Font_Language_Name = systemLanguage_data;
            }
            else
            {
                Loaded_Font_Language_Name = language;
            }
        }
        else
        {
            Loaded_Font_Language_Name = "English";
        }

        // These languages use the ariblk font and all others steelfish_rg; numbers use BEBAS___ in
        // every case.
        if (Loaded_Font_Language_Name.Equals("Korean")
            || Loaded_Font_Language_Name.Equals("Japanese")
            || Loaded_Font_Language_Name.Equals("Russian")
            || Loaded_Font_Language_Name.Equals("zh-CHS") 
            || Loaded_Font_Language_Name.Equals("zh-CHT"))
        {
            TempstaticMemory.Font_Name = Resources.Load<Font>("006_Font/ariblk");
        }
        else
        {
            TempstaticMemory.Font_Name = Resources.Load<Font>("006_Font/steelfish_rg");
        }

        TempstaticMemory.numeric_Font_Name = Resources.Load<Font>("006_Font/BEBAS___");


        // The JSON file is named after the resolved language; without one the English file is read.
        TextAsset language_json = Resources.Load("999_Database/Language/" + Loaded_Font_Language_Name) as TextAsset;
        if (language_json == null)
            language_json = Resources.Load("999_Database/Language/English") as TextAsset;
        JsonData oneLang = JsonMapper.ToObject(language_json.text);
		// Button names, Best, Duck and the settings title are stored upper-cased, and the whole
		// JSON tree is kept for later lookups.
		TempstaticMemory.Penguin_Button_Name = oneLang ["Menu"] ["Buttons"] ["Penguin"].ToString().ToUpper();
		TempstaticMemory.Location_Button_Name = oneLang ["Menu"] ["Buttons"] ["Location"].ToString().ToUpper();
		TempstaticMemory.Fish_Button_Name = oneLang ["Menu"] ["Buttons"] ["Fish"].ToString().ToUpper();
		TempstaticMemory.Prize_Button_Name = oneLang ["Menu"] ["Buttons"] ["Prize"].ToString().ToUpper();
		TempstaticMemory.Share_Button_Name = oneLang ["Menu"] ["Buttons"] ["Share"].ToString().ToUpper();
		TempstaticMemory.Apply_Button_Name = oneLang ["Menu"] ["Buttons"] ["Apply"].ToString().ToUpper();
		TempstaticMemory.Retry_Button_Name = oneLang ["Menu"] ["Buttons"] ["Retry"].ToString().ToUpper();
		TempstaticMemory.Best_Name = oneLang ["Menu"] ["Best"].ToString().ToUpper();
		TempstaticMemory.Duck_Name = oneLang ["Menu"] ["Duck"].ToString().ToUpper();
		TempstaticMemory.Option_Setting_Name = oneLang ["Menu"] ["Option"] ["Setting"].ToString().ToUpper();

		TempstaticMemory.language_data = oneLang;
		loading.text = oneLang["Menu"]["Loading"].ToString().ToUpper();
		loading.trueTypeFont = TempstaticMemory.Font_Name;
	}


    IEnumerator LoginCheck()//처음 접속시 로그인 체크를 하는 로직
    {
        // The login callback ignores its result, so loading goes on whether or not login succeeds.
        GameCenterManager.Login((bool result) => { return; });

        float time = 0;
        float preProgress = 0;
        // Repeat fresh launches wait one frame per step for the home-screen ad, for up to about 3
        // s, adding 0.001 to the bar each frame. At 60 fps a full 3 s wait adds about 0.18.
        if (PlayerPrefs.GetInt("AppRunCount", 0) > 2 && isFirst)
        {
            while (!Heyzap.HZInterstitialAd.ChartboostIsAvailableForLocation((ChartboostSDK.CBLocation.HomeScreen).ToString()))
            {
                time += Time.deltaTime;
                progressbar.value += 0.001f;
                yield return true;
                if (time >= 3)
                    break;
            }
        }
        else
        {
            // This loop never yields, so it runs within one frame. time grows by the same
            // deltaTime each step, about 0.0167 at 60 fps, which gives roughly 180 steps and about
            // 0.18 on the bar at once.
            while (time <= 3)
            {
                time += Time.deltaTime;
                progressbar.value += 0.001f;
            }
        }

     

        preProgress = progressbar.value;
        yield return new WaitForSeconds(0.5f);
        // After a half-second pause, video, interstitial and incentivized ads are fetched, along
        // with the game-over interstitial.
        Heyzap.HZVideoAd.Fetch();
        Heyzap.HZInterstitialAd.Fetch();
        Heyzap.HZIncentivizedAd.Fetch();
        Heyzap.HZInterstitialAd.ChartboostFetchForLocation((ChartboostSDK.CBLocation.GameOver).ToString());


        time = 0;
        // Each 0.1 s step adds 0.1, clamped to 1. time gains one frame's delta a step, so at 30 fps
        // about fifteen steps run and the bar fills.
        while (time <= 0.5f)
        {
            time += Time.deltaTime;
            progressbar.value += 0.1f;
            if (progressbar.value >= 1)
                progressbar.value = 1;
            yield return new WaitForSeconds(0.1f);
        }//load
        // The game scene is activated first, then the camera moves on to the Location view. The
        // second call leaves solid-color clearing and the Location position in effect, and it
        // shows the UI.
        rootManager.TransactionGameScene();
        rootManager.TransactionScene("Location");
        Display_LoadingSprite = null;
    }

}
