/*
 * Chooses random map skins and looks up map names in the language JSON copied at first
 * construction. It records owned skins in PlayerPrefs as a string with one character per skin.
 */
using UnityEngine;
using JsonData = LitJson.JsonData;
using JsonMapper = LitJson.JsonMapper;

public class MapsData : MonoBehaviour {
	public static MapsData instance;
	
	private const string skinMasterId = "SkinMaster";
	
	JsonData m_data;

	public MapsData() {
		m_data = TempstaticMemory.language_data;
	}
	
	public static MapsData getInstance() {
		if (instance == null) {
			instance = new MapsData();
		}
		return instance;
	}
	
	public int random_map_gotcha() {
		// The int Range excludes its upper bound, so results run from 2 to totalskinCount, and 20
		// and 26 are rerolled.
		int result = Random.Range(2,TempstaticMemory.totalskinCount+1);

		if (result == 20 || result == 26)
			return random_map_gotcha();

		return result;
	}
	
	public string MapsName(int number) {
		
		return m_data["MapName"][number].ToString().ToUpper();
	}
	
	public void setSkin(int value = 0) {
		char[] skins = PlayerPrefs.GetString("ownSkin",TempstaticMemory.ownSkinDefault).ToCharArray();
		// value is 1-based: skin 3 sets character index 2.
		skins [value-1] = '2';
		PlayerPrefs.SetString("ownSkin",new string (skins));

		int skinNumber = 0;
		for(int i=0;i<skins.Length;i++) {
			if (skins[i] == '2') {
				skinNumber += 1;
			}
		}

		// Reports the achievement when the count of '2' characters equals totalskinCount-1, e.g.
		// 29 owned when totalskinCount is 30, and only while signed in.
		if (skinNumber == TempstaticMemory.totalskinCount-1 &&	GameCenterManager.authenticated) {
			GameCenterManager.ReportProgress(TempstaticMemory.SocialID.getExternID("SKIN",1),100.0f);
		}
	}


}
