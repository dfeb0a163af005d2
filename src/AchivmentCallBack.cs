/*
 * Turns achievement report strings into in-game rewards. ReportResult splits a report into a sent
 * flag, a success flag and an achievement id. Only when both flags are set does it call
 * RewardAchievement, which compares the id with the external ids that IDData resolves per category
 * and grants ducks, a special penguin or a map skin. IDData is captured in Start, so reports must
 * not arrive before Start has run. The ducks granted in one call are summed and passed to addDuck
 * so the increase can be shown.
 */
using UnityEngine;

public class AchivmentCallBack : MonoBehaviour {

    string AchivmentId;

    bool isSended;
    bool isSucceed;

    public addPenguinCount addDuck;

    bool[] isRewardByScore;
    SocialData IDData;

    void Start()
    {
        IDData = TempstaticMemory.SocialID;
    }

    void DebugAndroid(string msg)
    {
        Debug.Log("Receive Android  :  :" + msg);
    }

    void ReportResult(string result)
    {
        // Needs at least three '/'-separated fields, or indexing parts throws
        // IndexOutOfRangeException; the matches are exact and case-sensitive, so a report such as
        // "TRUE/Success/abc" rewards id "abc", while "true/Success/abc" rewards nothing.
        string[] parts = result.Split('/');
        isSended = parts[0].Equals("TRUE");
        isSucceed = parts[1].Equals("Success");
        AchivmentId = parts[2];

        if (isSended && isSucceed)
        {
            RewardAchievement(AchivmentId);
            Debug.Log("All Clear");
        }
    }

    void RewardAchievement(string id)
    {
        // The id itself is the PlayerPrefs key and is set to 1 before any category check, so an id
        // that matches no branch below is still marked.
        PlayerPrefs.SetInt(id, 1);
        Debug.Log("ID : " + id);
        // Counts only the ducks added below; penguin and skin rewards leave it unchanged.
        int tempCount = 0;

        // Each check is a separate if with no else, so an id equal to several external ids
        // collects every matching reward. Each duck grant reads the encrypted "duck" value, adds
        // to it and writes it back.
        if (id.Equals(IDData.getExternID("SCORE", 1)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 3, EncryptIO.secretKey);
            tempCount += 3;
        }
        if (id.Equals(IDData.getExternID("SCORE", 2)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 3, EncryptIO.secretKey);
            tempCount += 3;
        }
        if (id.Equals(IDData.getExternID("SCORE", 3)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 5, EncryptIO.secretKey);
            tempCount += 5;
        }
        if (id.Equals(IDData.getExternID("SCORE", 4)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 5, EncryptIO.secretKey);
            tempCount += 5;
        }
        // Raises the "penguinAlram" flag in PlayerPrefs and unlocks special penguin 1, adding
        // nothing to tempCount.
        if (id.Equals(IDData.getExternID("SCORE", 5)))
        {
            PenguinsData penguinData = PenguinsData.getInstance();
            PlayerPrefs.SetInt("penguinAlram", 1);
            penguinData.setSpecialPenguin(1);
        }
        // A match here grants nothing beyond the PlayerPrefs mark set above.
        if (id.Equals(IDData.getExternID("SCORE", 6)))
        {
            
        }
       
        if (id.Equals(IDData.getExternID("FISH", 1)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 3, EncryptIO.secretKey);
            tempCount += 3;
        }
        if (id.Equals(IDData.getExternID("FISH", 2)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 5, EncryptIO.secretKey);
            tempCount += 5;
        }
        if (id.Equals(IDData.getExternID("FISH", 3)))
        {
            PlayerPrefs.SetInt("penguinAlram", 1);
            PenguinsData.getInstance().setSpecialPenguin(17);
        }
        if (id.Equals(IDData.getExternID("FISH", 4)))
        {
            // Unlocks map skin 26 through MapsData instead of granting ducks.
            MapsData.getInstance().setSkin(26);
        }
        if (id.Equals(IDData.getExternID("MINE", 1)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 3, EncryptIO.secretKey);
            tempCount += 3;
        }
        if (id.Equals(IDData.getExternID("MINE", 2)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 5, EncryptIO.secretKey);
            tempCount += 5;
        }
        if (id.Equals(IDData.getExternID("MINE", 3)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 5, EncryptIO.secretKey);
            tempCount += 5;
        }
        if (id.Equals(IDData.getExternID("UFO", 1)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 3, EncryptIO.secretKey);
            tempCount += 3;
        }
        if (id.Equals(IDData.getExternID("UFO", 2)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 5, EncryptIO.secretKey);
            tempCount += 5;
        }
        if (id.Equals(IDData.getExternID("UFO", 3)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 5, EncryptIO.secretKey);
            tempCount += 5;
        }

        if (id.Equals(IDData.getExternID("SKIN", 1)))
        {
            MapsData.getInstance().setSkin(20);
        }
        
        // Only index 2 of the "PENGUIN" category is checked, and it unlocks special penguin 28.
        if (id.Equals(IDData.getExternID("PENGUIN", 2)))
        {
            PlayerPrefs.SetInt("penguinAlram", 1);
            PenguinsData.getInstance().setSpecialPenguin(28);
        }
        
        if (id.Equals(IDData.getExternID("SHARE", 1)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 3, EncryptIO.secretKey);
            tempCount += 3;
        }
        if (id.Equals(IDData.getExternID("SHARE", 2)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 3, EncryptIO.secretKey);
            tempCount += 3;
        }
        if (id.Equals(IDData.getExternID("SHARE", 3)))
        {
            EncryptIO.SetIntData("duck", EncryptIO.GetIntData("duck", EncryptIO.secretKey) + 5, EncryptIO.secretKey);
            tempCount += 5;
        }
        if (id.Equals(IDData.getExternID("SHARE", 4)))
        {
            PlayerPrefs.SetInt("penguinAlram", 1);
            PenguinsData.getInstance().setSpecialPenguin(23);
            
        }

        Debug.Log(tempCount);
        // setCount is called only when ducks were granted; for example, a "SHARE" 3 match calls
        // setCount(5), while a "SKIN" 1 match does not call it at all.
        if (tempCount > 0)
        {
            addDuck.setCount(tempCount);
        }
    }
}
