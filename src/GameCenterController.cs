/*
 * Maps a small 1-based slot number to an achievement or ad identifier string. GameExternalID is
 * the common base, and each subclass stores one set of strings chosen by the isTestMode flag in
 * its constructor. Each subclass switches on the slot number and falls back to the base for slots
 * it does not map. The ad, penguin and skin lookups hold a single string and ignore the slot.
 */
using UnityEngine;
using SmartLocalization;

/// <summary>
/// The base answer is the literal string "Null", not a null reference; subclasses return it through
/// base.getId for slots they don't map.
/// </summary>
public class GameExternalID  {
	public virtual string getId(int num) {return "Null";}
}

//////////////////////////////////////////////////////////////

class UFO_ACHIEVE_Data : GameExternalID {
	private string ufo_touch_30_id;
	private string ufo_touch_60_id;
	private string ufo_touch_100_id;
	
	/// <summary>
	/// The mode is fixed at construction, so switching between test and live identifiers needs a
	/// new instance.
	/// </summary>
	public UFO_ACHIEVE_Data(bool isTestMode) {
		if (isTestMode) {
			ufo_touch_30_id = "TEST_ACHIEVEMENT_ID_UFO_30";
			ufo_touch_60_id = "UFOClick60";
			ufo_touch_100_id = "UFOClick100";
		} else {
			ufo_touch_30_id = "ACHIEVEMENT_ID_UFO_30";
			ufo_touch_60_id = "ACHIEVEMENT_ID_UFO_60";
			ufo_touch_100_id = "ACHIEVEMENT_ID_UFO_100";
		}
	}
	
	/// <summary>
	/// Slots 1, 2 and 3 give the 30, 60 and 100 identifiers; with no default case any other slot
	/// returns string.Empty instead of the base "Null".
	/// </summary>
	public override string getId (int num)
	{
		string result = string.Empty;
		switch(num) {
		case 1:
			result = ufo_touch_30_id;
			break;
		case 2:
			result = ufo_touch_60_id;
			break;
		case 3:
			result = ufo_touch_100_id;
			break;


		}
		
		return result;
	}
}

///////////////////////////////////////////////////

class FISH_ACHIEVE_Data : GameExternalID {
	private string fish_collect_10_id;
	private string fish_collect_20_id;
	private string fish_collect_30_id;
	private string fish_collect_44_id;
	
	public FISH_ACHIEVE_Data(bool isTestMode) {
		if (isTestMode) {
			fish_collect_10_id = "fishCollect10";
			fish_collect_20_id = "fishCollect20";
			fish_collect_30_id = "fishCollect30";
			fish_collect_44_id = "fishCollect44";	
		} else {
			fish_collect_10_id = "ACHIEVEMENT_ID_FISH_10";
			fish_collect_20_id = "ACHIEVEMENT_ID_FISH_20";
			fish_collect_30_id = "ACHIEVEMENT_ID_FISH_30";
			fish_collect_44_id = "ACHIEVEMENT_ID_FISH_44";
		}
	}
	
	/// <summary>
	/// Slots 1 to 4 give the 10, 20, 30 and 44 identifiers; e.g. getId(5) falls to the base and
	/// returns "Null".
	/// </summary>
	public override string getId (int num)
	{
		string result = string.Empty;
		switch(num) {
		case 1:
			result = fish_collect_10_id;
			break;
		case 2:
			result = fish_collect_20_id;
			break;
		case 3:
			result = fish_collect_30_id;
			break;
		case 4:
			result = fish_collect_44_id;
			break;
		default :
			result = base.getId(num);
			break;
		}
		return result;
	}
}

class Mine_ACHIEVE_Data : GameExternalID {
	private string mine_touch_30_id;
	private string mine_touch_60_id;
	private string mine_touch_100_id;
	
	public Mine_ACHIEVE_Data(bool isTestMode) {
		if (isTestMode) {
			mine_touch_30_id = "TEST_ACHIEVEMENT_ID_MINE_30";	
			mine_touch_60_id = "MineClick60";
			mine_touch_100_id = "MineClick100";
		} else {
			mine_touch_30_id = "ACHIEVEMENT_ID_MINE_30";
			mine_touch_60_id = "ACHIEVEMENT_ID_MINE_60";
			mine_touch_100_id = "ACHIEVEMENT_ID_MINE_100";
		}
	}
	
	/// <summary>
	/// Slots 1 to 3 give the 30, 60 and 100 identifiers; slot 0 or 4 returns "Null".
	/// </summary>
	public override string getId (int num)
	{
		string result = string.Empty;
		switch(num) {
		case 1:
			result = mine_touch_30_id;
			break;
		case 2:
			result = mine_touch_60_id;
			break;
		case 3:
			result = mine_touch_100_id;
			break;
		default :
			result = base.getId(num);
			break;
		}
		return result;
	}
}

class Share_ACHIEVE_Data : GameExternalID {
	private string share_1_id;
	private string share_10_id;
	private string share_20_id;
	private string share_30_id;

	public Share_ACHIEVE_Data(bool isTestMode) {
		if (isTestMode) {
			share_1_id = "TEST_ACHIEVEMENT_ID_SHARE_1";
			share_10_id = "shareClick10";
			share_20_id = "shareClick20";
			share_30_id = "shareClick30";
		} else {
			share_1_id = "ACHIEVEMENT_ID_SHARE_1";
			share_10_id = "ACHIEVEMENT_ID_SHARE_10";
			share_20_id = "ACHIEVEMENT_ID_SHARE_20";
			share_30_id = "ACHIEVEMENT_ID_SHARE_30";
		}
		
	}
	
	/// <summary>
	/// The slot is not the share count: slot 1 is the single-share identifier and slots 2 to 4 the
	/// 10, 20 and 30 ones.
	/// </summary>
	public override string getId (int num)
	{
		string result = string.Empty;
		switch(num) {
		case 1:
			result = share_1_id;
			break;
		case 2:
			result = share_10_id;
			break;
		case 3:
			result = share_20_id;
			break;
		case 4:
			result = share_30_id;
			break;
		default :
			result = base.getId(num);
			break;
		}
		return result;
	}
}

class AdsData : GameExternalID {
	private string HeyzapId;

	public AdsData(bool isTestMode) {
		if (isTestMode) {
			HeyzapId = "YOUR_HEYZAP_TEST_PUBLISHER_ID";
		} else {
			HeyzapId = "YOUR_HEYZAP_PUBLISHER_ID";
		}
	}
	
	/// <summary>
	/// The slot is ignored; every call returns the one Heyzap identifier picked at construction.
	/// </summary>
	public override string getId (int num)
	{
		return HeyzapId;
	}
}

//////////////////////////////////////////////////////////////
class Penguin_ACHIEVE_Data : GameExternalID {
	
	private string PenguinMater;

	public Penguin_ACHIEVE_Data(bool isTestMode) {
		if (isTestMode) {
			PenguinMater = "penguinMaster";
		} else {
			PenguinMater = "ACHIEVEMENT_ID_PENGUIN_MASTER";
		}
	}
	
	/// <summary>
	/// Ignores the slot and always returns the single penguin identifier.
	/// </summary>
	public override string getId (int num)
	{
		return PenguinMater;
	}
}

class SKIN_ACHIEVE_Data : GameExternalID {
	private string skinMasterId;

	public SKIN_ACHIEVE_Data(bool isTestMode) {
		if (isTestMode) {
			skinMasterId = "skinMaster";
		} else {
			skinMasterId = "ACHIEVEMENT_ID_SKIN_MASTER";
		}
	}
	
	/// <summary>
	/// Ignores the slot and always returns the single skin identifier.
	/// </summary>
	public override string getId (int num)
	{
		return skinMasterId;
	}
}


class Score_ACHIEVE_Data : GameExternalID {
	private string time_achievement_1_id;
	private string time_achievement_2_id;
	private string time_achievement_3_id;
	private string time_achievement_4_id;
	private string time_achievement_5_id;
	private string time_achievement_6_id;
	
	/// <summary>
	/// Test mode mixes two naming styles, and slot 6 holds the same string in both modes.
	/// </summary>
	public Score_ACHIEVE_Data(bool isTestMode) {
		if (isTestMode) {
			time_achievement_1_id = "TEST_ACHIEVEMENT_ID_TIME_1";
			time_achievement_2_id = "TEST_ACHIEVEMENT_ID_TIME_2";
			time_achievement_3_id = "time_100_seconds";
			time_achievement_4_id = "time_150_seconds";
			time_achievement_5_id = "TEST_ACHIEVEMENT_ID_TIME_5";
			time_achievement_6_id = "time_300_seconds";
		} else {
			time_achievement_1_id = "ACHIEVEMENT_ID_TIME_1";
			time_achievement_2_id = "ACHIEVEMENT_ID_TIME_2";
			time_achievement_3_id = "ACHIEVEMENT_ID_TIME_3";
			time_achievement_4_id = "ACHIEVEMENT_ID_TIME_4";
			time_achievement_5_id = "ACHIEVEMENT_ID_TIME_5";
			time_achievement_6_id = "time_300_seconds";
		}
	}
	
	public override string getId (int num)
	{
		// result starts as null, but every case and the default assign it, so unmapped slots
		// return "Null".
		string result = null;
		switch(num) {
		case 1:
			result = time_achievement_1_id;
			break;
		case 2:
			result = time_achievement_2_id;
			break;
		case 3:
			result = time_achievement_3_id;
			break;
		case 4:
			result = time_achievement_4_id;
			break;
		case 5:
			result = time_achievement_5_id;
			break;
		case 6:
			result = time_achievement_6_id;
			break;
		default :
			result = base.getId(num);
			break;
		}
		return result;
	}
}
