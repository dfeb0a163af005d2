/*
 * Picks random fish indices and records which fish the player has caught, keeping the collection
 * in PlayerPrefs. getFishIndex_wholeSpace rolls from a fixed pool, and getFishIndex_byBG rolls
 * from the current background number. setFishCollection stores a caught index as one bit in one of
 * three pairs of integer keys and counts first catches. getFishName reads the language JSON, which
 * is copied from TempstaticMemory.language_data when the singleton is first built, so the language
 * must be loaded before the first getInstance call.
 */
using UnityEngine;
using JsonData = LitJson.JsonData;
using JsonMapper = LitJson.JsonMapper;
public class FishsData : MonoBehaviour {
	
	public static FishsData _instance;

	JsonData f_data;
	
	public FishsData() {
		f_data = TempstaticMemory.language_data;
	}
	
	
	public static FishsData getInstance() {
		if (_instance == null) {
			_instance = new FishsData();
		}
		return _instance;
	}

	public int getFishIndex_wholeSpace() {
		// Random.Range with int bounds returns 0 to 169, so values below 90 (90 of 170, about 53%)
		// pick evenly among the three low-grade indices and the rest among the sixteen high-grade
		// ones.
		float random = Random.Range(0,170);
		int[] LowGradeFishArray = {0,1,3};
		int[] HightGradeFishArray = {
			10,14,15,
			18,19,20,22,
			24,25,26,27,
			30,31,34,35,
			37
		};
		
		if (random < 90) {
			int index = Random.Range (0,3);
			return LowGradeFishArray[index];
		} else {
			int index = Random.Range (0,16);
			return HightGradeFishArray[index];
		}
	}
	public void setFishCollection(int value) {
		
		int fishState = PlayerPrefs.GetInt("FishStorage1",0);
		int newFishState = PlayerPrefs.GetInt("NewFishStorage1",0);
		
		
		int onebits = 1;
		int bitPosition = value;
		
		// Indices 0 to 19 use the first key pair, 20 to 39 the second, and 40 and up the third;
		// e.g. value 25 becomes bit position 6 in FishStorage2.
		if (bitPosition > 39) {
			bitPosition -= 39;
			fishState = PlayerPrefs.GetInt("FishStorage3",0);
			newFishState = PlayerPrefs.GetInt("NewFishStorage3",0);
		}
		else if (bitPosition > 19) {
			bitPosition -= 19;
			fishState = PlayerPrefs.GetInt("FishStorage2",0);
			newFishState = PlayerPrefs.GetInt("NewFishStorage2",0);
		}
		
		// The loop shifts bitPosition-1 times, so bit position 6 gives mask 32.
		int mask = 1;
		for(int i=1;i<bitPosition;i++)
			mask <<= 1;
		
		fishState |= mask;
		
		int mask_two = newFishState;
		for(int i=1;i<bitPosition;i++)
			mask_two >>= 1;
		
		// The low bit of the shifted NewFishStorage value tells whether this fish was recorded
		// before; only a first catch raises OwnFishCount and sets fishAlram, which
		// newAlramController reads.
		if ((mask_two & onebits) == 1) {
			
		}
		else {
			PlayerPrefs.SetInt("OwnFishCount", PlayerPrefs.GetInt("OwnFishCount",0)+1);
			PlayerPrefs.SetInt("fishAlram",1);
		}
		
		newFishState |= mask;
		
		if (value < 20) {
			PlayerPrefs.SetInt("FishStorage1",fishState);
			PlayerPrefs.SetInt("NewFishStorage1",newFishState);
		} else if (value < 40) {
			PlayerPrefs.SetInt("FishStorage2",fishState);
			PlayerPrefs.SetInt("NewFishStorage2",newFishState);
		} else {
			PlayerPrefs.SetInt("FishStorage3",fishState);
			PlayerPrefs.SetInt("NewFishStorage3",newFishState);
		}
	}
	public int getFishIndex_byBG(int number) {
		int result = -1;
		float random = Random.Range(0f,100f);
		// With random at most 3, the background number selects one fish (e.g. 10 gives 21); from 3
		// to 6 only numbers 2 and 15 return a fish (6 and 43); above that, or for an unmapped
		// number, the result stays -1.
		if (random <= 3f) {
			switch (number) {
			case 2:
				if(random < 50f)
					result = 6;
				else
					result = 2;
				break;
			case 3:
				result = 4;
				break;
			case 4:
				result = 8;
				break;
			case 5:
				result = 11;
				break;
			case 6:
				result = 23;
				break;
			case 7:
				result = 38;
				break;
			case 8:
				result = 13;
				break;
			case 9:
				result = 16;
				break;
			case 10:
				result = 21;
				break;
			case 11:
				result = 9;
				break;
			case 12:
				result = 32;
				break;
			case 13:
				result = 40;
				break;
			case 14:
				result = 29;
				break;
			case 15:
				if(random < 50f)
					result = 43;
				else
					result = 41;
				break;
			case 16:
				result = 33;
				break;
			case 17:
				result = 17;
				break;
			case 18:
				result = 36;
				break;
			case 19:
				result = 12;
				break;
			case 21:
				result = 5;
				break;
			case 23:
				result = 39;
				break;
			case 24:
				result = 28;
				break;
			case 25:
				result = 42;
				break;

			default:
				result = -1;
				break;
			}
		} else if (random < 6f){
			switch (number) {
			case 2:
				result = 6;
				break;
			case 15:
				result = 43;
				break;
			}
		}
		return result;


	}
	
	public string getFishName(int number) {
		return f_data["FishName"][number].ToString().ToUpper();
	}

	public int ownFishCount {
		get {
			return PlayerPrefs.GetInt("OwnFishCount",0);
		}
	}
}
