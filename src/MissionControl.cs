/*
 * Tracks touch counts for one run's quest and for lifetime totals, and reports achievement
 * progress. StartGame zeroes the per-run counters and loads the saved UFO, fish and mine totals
 * from PlayerPrefs. StopGame writes those totals back. The Touch_ handlers add to the run and
 * lifetime counts and mark the quest complete when the run count hits its target. When the player
 * is signed in, they report each achievement tier's progress as a percentage capped at 100.
 */
using UnityEngine;

public class MissionControl : MonoBehaviour {
    public static MissionControl instance;

    /// <summary>
    /// Source of the owned fish count used for fish achievements; it is fetched once in Awake.
    /// </summary>
    FishsData f_Data;

    public GameObject Fish;
    public GameObject UFO;

    private GameObject First_Quest;
    private GameObject Seconds_Quest;//임시보류..

    /// <summary>
    /// Reward added to TempstaticMemory.DuckValue when the active quest completes. Both quest
    /// setups set it to 1.
    /// </summary>
    private int getDuckValue;
    private SocialData IDData;

    /// <summary>
    /// Counters for the current run, zeroed in StartGame and compared with the targets below.
    /// </summary>
    private int getUFOTouchCount = 0;
    private int getGiftTouchCount = 0;
    private int getMineTouchCount = 0;
    private int getAddedPenguinCount = 0;
    private int getDuckTouchCount = 0;
    private int getFishTouchCount = 0;
    private int getSharkAttackCount = 0;
    private int getGameStartCount = 0;
    //게임이 시작될때 랜덤하게 선정된 변수.
    private int UFOTouchCount = 0;
    private int GiftTouchCount = 0;
    private int MineTouchCount = 0;
    private int AddedPenguinCount = 0;
    private int DuckTouchCount = 0;
    private int FishTouchCount = 0;
    private int SharkAttackCount = 0;
    private int GameStartCount = 0;
    /// <summary>
    /// Lifetime totals. Only the UFO, fish and mine totals are loaded and saved.
    /// </summary>
    private int TotalUFOTouchCount = 0;
    private int TotalGiftTouchCount = 0;
    private int TotalMineTouchCount = 0;
    private int TotalAddedPenguinCount = 0;
    private int TotalDuckTouchCount = 0;
    private int TotalFishTouchCount = 0;
    private int TotalSharkAttackCount = 0;
    private int TotalGameStartCount = 0;

    public UIManager UI;

    private bool isSuccessQuest = false;

    private int needsFirstQuestCount = 0;
    private int needsSecondsQuestCount = 0;

    /// <summary>
    /// The Vector2 values convert to Vector3 with z set to 0.
    /// </summary>
    private Vector3 first_quest_localPos = new Vector2(0, 0);
    private Vector3 Seconds_quest_localPos = new Vector2(0, -68);
    /// <summary>
    /// Touch totals needed for each UFO tier. For example, 45 touches report 150% capped to 100 for
    /// tier 1, 75% for tier 2 and 45% for tier 3.
    /// </summary>
    private float[] ufo_achieve_standard = new float[] { 30f, 60f, 100f };
    private float[] mine_achieve_standard = new float[] { 30f, 60f, 100f };
    /// <summary>
    /// Owned fish counts needed for the four fish tiers.
    /// </summary>
    private float[] fish_achieve_standard = new float[] { 10f, 20f, 30f, 44f };

    /// <summary>
    /// The first call searches the scene for the object named GameManager. Later calls return the
    /// cached component for as long as instance stays set.
    /// </summary>
    public static MissionControl getInstance() {
        if (instance == null) {
            instance = GameObject.Find("GameManager").GetComponent<MissionControl>();
        }
        return instance;
    }

    /// <summary>
    /// Sets the targets to 0. The touch handlers pre-increment their counters, so the first touch
    /// already makes a count of 1, and no quest completes until a Quest_ setup gives it a real
    /// target.
    /// </summary>
    void Awake() {
        UFOTouchCount = GiftTouchCount = MineTouchCount = AddedPenguinCount = DuckTouchCount = SharkAttackCount = FishTouchCount = 0;
        f_Data = FishsData.getInstance();
    }

    void StartGame() {
        getUFOTouchCount = getGiftTouchCount = getMineTouchCount = getAddedPenguinCount = getDuckTouchCount = getSharkAttackCount = getFishTouchCount = 0;

        IDData = TempstaticMemory.SocialID;

        int randQuestNumber = 3;
        if (randQuestNumber == 0) {
            Quest_Fish_Setting(Random.Range(1, 4));
        } else if (randQuestNumber == 1) {
            Quest_UFO_Setting(Random.Range(1, 4));
        }



        // Totals are loaded after the run counters are reset; a missing key starts at 0.
        TotalUFOTouchCount = PlayerPrefs.GetInt("UFOTouch", 0);
        TotalFishTouchCount = PlayerPrefs.GetInt("FishTouch", 0);
        TotalMineTouchCount = PlayerPrefs.GetInt("MineTouch", 0);
    }

    void StopGame() {
        PlayerPrefs.SetInt("UFOTouch", TotalUFOTouchCount);
        PlayerPrefs.SetInt("FishTouch", TotalFishTouchCount);
        PlayerPrefs.SetInt("MineTouch", TotalMineTouchCount);
    }

    /// <summary>
    /// Shows the UFO quest panel in the top slot, writes the target into its Count label and the
    /// reward into duck_count, and arms UFOTouchCount. Random.Range(1, 4) with ints excludes 4, so
    /// targets run from 1 to 3.
    /// </summary>
    void Quest_UFO_Setting(int value) {
        First_Quest = UFO;
        First_Quest.SetActive(true);
        First_Quest.transform.localPosition = first_quest_localPos;

        First_Quest.transform.FindChild("Count").GetComponent<UILabel>().text = value.ToString();

        UILabel scoreLabel = First_Quest.transform.FindChild("Quest").FindChild("duck_count").GetComponent<UILabel>();

        getDuckValue = 1;
        scoreLabel.text = getDuckValue.ToString();
        UFOTouchCount = value;

    }

    /// <summary>
    /// Same setup as the UFO quest, but it arms FishTouchCount with the Fish panel.
    /// </summary>
    void Quest_Fish_Setting(int value) {
        First_Quest = Fish;
        First_Quest.SetActive(true);
        First_Quest.transform.localPosition = first_quest_localPos;

        First_Quest.transform.FindChild("Count").GetComponent<UILabel>().text = value.ToString();

        UILabel scoreLabel = First_Quest.transform.FindChild("Quest").FindChild("duck_count").GetComponent<UILabel>();

        getDuckValue = 1;
        scoreLabel.text = getDuckValue.ToString();
        FishTouchCount = value;
    }

    void Quest_Mine_Setting(int value) {

    }

    void Touch_UFO() {
        // Completion fires only on the touch that exactly equals the target, so later touches do
        // not add the reward again.
        if ((++getUFOTouchCount) == UFOTouchCount) {
            if (First_Quest.Equals(UFO)) {
                First_Quest.transform.FindChild("complete_line").gameObject.SetActive(true);
                First_Quest.transform.FindChild("Quest").gameObject.SetActive(false);
                // Here DuckValue changes only in memory; the fish handler also saves it through
                // EncryptIO.
                TempstaticMemory.DuckValue += getDuckValue;
            }
        }
        TotalUFOTouchCount++;
        //업적을 달성했다는 것을 구글 플레이 서비스에 보냄.
        if (GameCenterManager.authenticated) {
            float temp = 0;
            // Each tier reports total / threshold × 100, capped at 100. Tier ids are i + 1, so
            // they run from 1 to 3.
            for (int i = 0; i < 3; i++) {
                temp = (((float)TotalUFOTouchCount / ufo_achieve_standard[i]) * 100.0f);
                GameCenterManager.ReportProgress(TempstaticMemory.SocialID.getExternID("UFO", i + 1), (temp >= 100f) ? 100f : temp);
            }
        }
    }

    /// <summary>
    /// No quest target is checked for mines; only the lifetime total and its three tiers change.
    /// </summary>
    void Touch_Mine() {
        TotalMineTouchCount++;
        //업적을 달성했다는 것을 구글 플레이 서비스에 보냄.
        if (GameCenterManager.authenticated) {
            float temp = 0;
            for (int i = 0; i < 3; i++) {
                temp = (((float)TotalMineTouchCount / mine_achieve_standard[i]) * 100.0f);
                GameCenterManager.ReportProgress(TempstaticMemory.SocialID.getExternID("MINE", i + 1), (temp >= 100f) ? 100f : temp);
            }
        }
    }

    void Touch_Fish() {
        if ((++getFishTouchCount) == FishTouchCount) {
            if (First_Quest.Equals(Fish)) {
                First_Quest.transform.FindChild("complete_line").gameObject.SetActive(true);
                First_Quest.transform.FindChild("Quest").gameObject.SetActive(false);
                TempstaticMemory.DuckValue += getDuckValue;
                EncryptIO.SetIntData("duck", TempstaticMemory.DuckValue, EncryptIO.secretKey);
            }
        }
        TotalFishTouchCount++;
        //업적을 달성했다는 것을 구글 플레이 서비스에 보냄.
        if (GameCenterManager.authenticated) {
            // Fish tiers use the owned fish count, not TotalFishTouchCount. For example, 15 owned
            // fish report 100, 75, 50 and about 34.1 percent.
            int current_fish_count = f_Data.ownFishCount;
            float temp = 0;
            for (int i = 0; i < 4; i++) {
                temp = (((float)current_fish_count / fish_achieve_standard[i]) * 100.0f);
                GameCenterManager.ReportProgress(TempstaticMemory.SocialID.getExternID("FISH", i + 1), (temp >= 100f) ? 100f : temp);
            }
        }
    }
}
