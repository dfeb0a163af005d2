/*
 * Holds game-wide state as static fields, so any script reads and writes it without an instance;
 * fields without initializers start at their type defaults (0, false or null). Other classes
 * depend on some of these being filled before use. PenguinsData, for example, captures
 * language_data when it is constructed and reads SocialID when it reports an achievement.
 */
using UnityEngine;

public class TempstaticMemory : MonoBehaviour {

	/// <summary>
	/// This field starts at 0 and is separate from the private penguinCount of 32 inside
	/// PenguinsData.
	/// </summary>
	public static int penguinCount;

	public static int ownFishCount = 3;
	public static int iceStageCount = 1;
	public static int TimeValue = 0;
	public static int fishValue = 0;
	public static int DuckValue = 0;

	public static bool isPhone = true;

	public static int phaseStage = 0;
	public static int skinNumber = 1;
	public static int tempskinNumber = 0;
	public static int totalskinCount = 28;

	public static int penguinTeam = 1;
	public static int tempPenguinTeam = 0;

	public static string sceneName = "Bridge";
	public static bool isGameStart = false;
	public static bool firstGameStart = true;
	public static float currentTime = 0.0f;

	public static bool isFirstTouch = false;
	public static bool isFirstInstall = true;
	public static Vector3 cloud1Group1 = new Vector3(0.0f, 0.0f, 0.0f);
	public static Vector3 cloud1Group2 = new Vector3(0.0f, 0.0f, 0.0f);

	//setting
	public static int soundVolume = 1;
	public static bool isVibrateOn = true;

	/// <summary>
	/// No array is allocated here, so this stays null until some code assigns an array before
	/// indexing it.
	/// </summary>
	public static bool[] isRewaredByFish;

	/// <summary>
	/// PenguinsData copies this reference in its constructor, so it must be loaded before the first
	/// PenguinsData is created.
	/// </summary>
	public static LitJson.JsonData language_data;

	public static string Penguin_Button_Name;
	public static string Location_Button_Name;
	public static string Fish_Button_Name;
	public static string Prize_Button_Name;
	public static string Share_Button_Name;
	public static string Apply_Button_Name;
	public static string Retry_Button_Name;
	public static string Best_Name;
	public static string Option_Setting_Name;
	public static string Duck_Name;

	public static Font Font_Name;
	public static Font numeric_Font_Name;

	//Achievement
	public static SocialData SocialID;

	public static string ownSkinDefault = "21111111111111111111111111111111111111111111111";

	public static string AchieveCallBackID = "AchivmentChecker";

}
