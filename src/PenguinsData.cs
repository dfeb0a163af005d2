/*
 * Looks up penguin data by number: display names, short labels, sprite file names, special-skill
 * values, and localized team and skill names read from the loaded language JSON. It also draws
 * random penguin numbers and records unlocked special penguins as bits in PlayerPrefs. Each newly
 * set bit raises an owned-team count, and an achievement is reported when that count reaches 31. A
 * shared instance is created lazily through getInstance and captures the language data when it is
 * constructed, so TempstaticMemory.language_data, and TempstaticMemory.SocialID for the report,
 * must be set first.
 */
using UnityEngine;
using System;

public class PenguinsData : MonoBehaviour 
{
	/// <summary>
	/// This is assigned only in the constructor, so replacing TempstaticMemory.language_data later
	/// does not reach an existing instance.
	/// </summary>
	private LitJson.JsonData p_data;
	private const string penguinMasterId = "penguinMaster";

	/// <summary>
	/// This is the highest number getGotchaNumber can return, and it also sets the achievement
	/// threshold of 31 owned teams.
	/// </summary>
	private int penguinCount = 32;

	/// <summary>
	/// getInstance fills this field; because it is public and static, any code can also replace it.
	/// </summary>
	public static PenguinsData _instance;
	public PenguinsData() {
		p_data = TempstaticMemory.language_data;
	}

	/// <summary>
	/// The first call creates the instance, and every later call returns that same object.
	/// </summary>
	public static PenguinsData getInstance(){
		if(_instance == null){
			_instance = new PenguinsData();
		}
		return _instance;
	}

	/// <summary>
	/// Indexes 1 to 37 have names, which is more than the 32 counted by penguinCount; any other
	/// value, including 0 and negatives, returns "No Penguin Name".
	/// </summary>
	public string PenguinName(int index)
	{
		string buf = string.Empty;

		switch(index)
		{
		case 1:  buf = "Basic  Penguin"; break;
		case 2:  buf = "Fat  Penguin"; break;
		case 3:  buf = "Long  Penguin"; break;
		case 4:  buf = "King  Penguin"; break;
			
		case 5:  buf = "Police  Penguin"; break;
		case 6:  buf = "Safety  Penguin"; break;
		case 7:  buf = "Neck  Penguin"; break;
		case 8:  buf = "Giant  Penguin"; break;
			
		case 9:  buf = "FireFighter  Penguin"; break;
		case 10: buf = "Doctor  Penguin"; break;
		case 11: buf = "Penguin Girl"; break;
		case 12: buf = "Cowboy  Penguin"; break;
			
		case 13: buf = "Agent  Penguin"; break;
		case 14: buf = "Wood  Penguin"; break;
		case 15: buf = "Cap  Penguin"; break;
		case 16: buf = "Football  Penguin"; break;
			
		case 17: buf = "Ninza  Penguin"; break;
		case 18: buf = "Oldman  Penguin"; break;
		case 19: buf = "Swim  Penguin"; break;
		case 20: buf = "Lambo  Penguin"; break;
			
		case 21: buf = "Cook  Penguin"; break;
		case 22: buf = "Wizzard  Penguin"; break;
		case 23: buf = "Pirate  Penguin"; break;
		case 24: buf = "Knight  Penguin"; break;
			
		case 25: buf = "Soldier  Penguin"; break;
		case 26: buf = "RobinHood  Penguin"; break;
		case 27: buf = "Farmer  Penguin"; break;
		case 28: buf = "Solim  Penguin"; break;
			
		case 29: buf = "Painter  Penguin"; break;
		case 30: buf = "Sherlock  Penguin"; break;
		case 31: buf = "Sejong  Penguin"; break;
		case 32: buf = "Chicken"; break;

		case 33: buf = "Monkey"; break;
		case 34: buf = "Kingkong"; break;
		case 35: buf = "Mallard"; break;
		case 36: buf = "Pig"; break;

		case 37: buf = "Sheep"; break;
		default : buf = "No Penguin Name"; break;

		}

		return buf;
	}

	/// <summary>
	/// This uses the same index range as PenguinName but returns shorter labels: 7 gives "Scarf"
	/// and 36 gives "Livestock" where PenguinName gives Neck and Pig, and unknown numbers give
	/// "Special Penguin".
	/// </summary>
	public string simple_getPenguinName(int number)
	{

		string buf = string.Empty;
		
		switch(number)
		{
		case 1:  buf = "Basic"; break;
		case 2:  buf = "Fat"; break;
		case 3:  buf = "Long"; break;
		case 4:  buf = "King"; break;
			
		case 5:  buf = "Police"; break;
		case 6:  buf = "Safety"; break;
		case 7:  buf = "Scarf"; break;
		case 8:  buf = "Giant"; break;
			
		case 9:  buf = "FireFighter"; break;
		case 10: buf = "Doctor"; break;
		case 11: buf = "Girl"; break;
		case 12: buf = "Cowboy"; break;
			
		case 13: buf = "Agent"; break;
		case 14: buf = "Wood"; break;
		case 15: buf = "Cap"; break;
		case 16: buf = "Football"; break;
			
		case 17: buf = "Ninza"; break;
		case 18: buf = "Oldman"; break;
		case 19: buf = "Swim"; break;
		case 20: buf = "Lambo"; break;
			
		case 21: buf = "Cook"; break;
		case 22: buf = "Wizzard"; break;
		case 23: buf = "Pirate"; break;
		case 24: buf = "Knight"; break;
			
		case 25: buf = "Soldier"; break;
		case 26: buf = "RobinHood"; break;
		case 27: buf = "Farmer"; break;
		case 28: buf = "Solim"; break;
			
		case 29: buf = "Painter"; break;
		case 30: buf = "Sherlock"; break;
		case 31: buf = "Sejong"; break;
		case 32: buf = "Chicken"; break;
			
		case 33: buf = "Monkey"; break;
		case 34: buf = "Kingkong"; break;
		case 35: buf = "Mallard"; break;
		case 36: buf = "Livestock"; break;

		case 37: buf = "Sheep"; break;

		default : buf = "Special Penguin"; break;
			
		}
		
		return buf;
	}



	/// <summary>
	/// Reads element number from the Penguin.Name array of the language JSON and returns it
	/// upper-cased, with no range check here.
	/// </summary>
	public string getTeamName( int number){
		return p_data["Penguin"]["Name"][number].ToString().ToUpper();
	}

	/// <summary>
	/// Does the same lookup against the Penguin.Skill array.
	/// </summary>
	public string getSkillName(int number){
		return p_data["Penguin"]["Skill"][number].ToString().ToUpper();
	}

	/// <summary>
	/// Listed numbers return a skill type from 1 to 4 with an amount from 2 to 5; for example, 27
	/// gives type 2 with amount 5. Numbers 1, 29 and anything outside 2 to 32 keep type 0 and
	/// amount 0.
	/// </summary>
	public Penguin_Stat.penguin_skill penguin_special_skill(int number) {
		Penguin_Stat.penguin_skill sr;
		// Both fields are assigned before the switch because a local struct must be fully assigned
		// before it can be returned.
		sr.skill_type = 0;
		sr.amount = 0.0f;
		switch (number) {
		case 2:
			sr.skill_type = 2;
			sr.amount = 3.0f;
			break;
		case 3:
			sr.skill_type = 4;
			sr.amount = 3.0f;
			break;
		case 4:
			sr.skill_type = 3;
			sr.amount = 4.0f;
			break;
		case 5:
			sr.skill_type = 1;
			sr.amount = 3.0f;
			break;
		case 6:
			sr.skill_type = 4;
			sr.amount = 4.0f;
			break;
		case 7:
			sr.skill_type = 2;
			sr.amount = 3.0f;
			break;
		case 8:
			sr.skill_type = 4;
			sr.amount = 3.0f;
			break;
		case 9:
			sr.skill_type = 1;
			sr.amount = 3.0f;
			break;
		case 10:
			sr.skill_type = 3;
			sr.amount = 4.0f;
			break;
		case 11:
			sr.skill_type = 1;
			sr.amount = 3.0f;
			break;
		case 12:
			sr.skill_type = 3;
			sr.amount = 2.0f;
			break;
		case 13:
			sr.skill_type = 4;
			sr.amount = 3.0f;
			break;
		case 14:
			sr.skill_type = 1;
			sr.amount = 3.0f;
			break;
		case 15:
			sr.skill_type = 1;
			sr.amount = 2.0f;
			break;
		case 16:
			sr.skill_type = 2;
			sr.amount = 3.0f;
			break;
		case 17:
			sr.skill_type = 3;
			sr.amount = 3.0f;
			break;
		case 18:
			sr.skill_type = 3;
			sr.amount = 4.0f;
			break;
		case 19:
			sr.skill_type = 4;
			sr.amount = 4.0f;
			break;
		case 20:
			sr.skill_type = 3;
			sr.amount = 4.0f;
			break;
		case 21:
			sr.skill_type = 1;
			sr.amount = 2.0f;
			break;
		case 22:
			sr.skill_type = 3;
			sr.amount = 4.0f;
			break;
		case 23:
			sr.skill_type = 1;
			sr.amount = 3.0f;
			break;
		case 24:
			sr.skill_type = 4;
			sr.amount = 3.0f;
			break;
		case 25:
			sr.skill_type = 2;
			sr.amount = 4.0f;
			break;
		case 26:
			sr.skill_type = 3;
			sr.amount = 2.0f;
			break;
		case 27:
			sr.skill_type = 2;
			sr.amount = 5.0f;
			break;
		case 28:
			sr.skill_type = 1;
			sr.amount = 2.0f;
			break;

		case 30:
			sr.skill_type = 1;
			sr.amount = 2.0f;
			break;
		case 31:
			sr.skill_type = 4;
			sr.amount = 4.0f;
			break;
		case 32 :
			sr.skill_type = 3;
			sr.amount = 3.0f;
			break;
		default :
			break;
		}
		return sr;
	}
	public int rewardNationIndex(int Nationindex) {
		int nationNumber;

		// The switch has only a default branch, so every input yields 28.
		switch(Nationindex)
		{
		default :
			nationNumber = 28;
			break;
			
		}

		return nationNumber;
	}

	/// <summary>
	/// Indexes 1 to 37 map to sprite file names, and unknown indexes fall back to the Basic sprite.
	/// </summary>
	public string PenguinSpriteName(int index)
	{
		string buf = string.Empty;
		
		switch(index)
		{
		case 1:  buf = "Note_Basic.png"; break;
		case 2:  buf = "Note_Fat.png"; break;
		case 3:  buf = "Note_Long.png"; break;
		case 4:  buf = "Note_King.png"; break;
			
		case 5:  buf = "Note_Police.png"; break;
		case 6:  buf = "Note_Safety.png"; break;
		case 7:  buf = "Note_Neck.png"; break;
		case 8:  buf = "Note_Giant.png"; break;
			
		case 9:  buf = "Note_FireFighter.png"; break;
		case 10: buf = "Note_Doctor.png"; break;
		case 11: buf = "Note_Penguin_Girl.png"; break;
		case 12: buf = "Note_Cowboy.png"; break;
			
		case 13: buf = "Note_Agent.png"; break;
		case 14: buf = "Note_Wood.png"; break;
		case 15: buf = "Note_Cap.png"; break;
		case 16: buf = "Note_Ball.png"; break;
			
		case 17: buf = "Note_Ninza.png"; break;
		case 18: buf = "Note_Oldman.png"; break;
		case 19: buf = "Note_Swim.png"; break;
		case 20: buf = "Note_Lambo.png"; break;
			
		case 21: buf = "Note_Cook.png"; break;
		case 22: buf = "Note_Magician.png"; break;
		case 23: buf = "Note_Pirate.png"; break;
		case 24: buf = "Note_Knight.png"; break;
			
		case 25: buf = "Note_Soldier.png"; break;
		case 26: buf = "Note_Robinhood.png"; break;
		case 27: buf = "Note_Farmer.png"; break;
		case 28: buf = "Note_Solim.png"; break;
			
		case 29: buf = "Note_Painter.png"; break;
		case 30: buf = "Note_Sherlock.png"; break;
		case 31: buf = "Note_Sejong.png"; break;
		case 32: buf = "Note_Chicken.png"; break;
			
		case 33: buf = "Note_Monkey.png"; break;
		case 34: buf = "Note_Kingkong.png"; break;
		case 35: buf = "Note_Mallard.png"; break;
		case 36: buf = "Note_Pig.png"; break;
			
		case 37: buf = "Note_Sheep.png"; break;
		default : buf = "Note_Basic.png"; break;

		}
		
		return buf;
	}

	/// <summary>
	/// Read-only view of penguinCount, which is 32.
	/// </summary>
	public int maxPenguinNumber{
		get{return penguinCount;}
	}

	public int getGotchaNumber(){
		// Integer Random.Range excludes its upper bound, so this draws from 3 to 32 inclusive;
		// draws of 18, 24 or 29 are rerolled by recursion, leaving 27 equally likely results.
		int nextPenguin = UnityEngine.Random.Range(3 , penguinCount + 1);
		if (nextPenguin == 18 || nextPenguin == 24 || nextPenguin == 29) {
			return getGotchaNumber ();
		} else {
			return nextPenguin;
		}
	}

	/// <summary>
	/// Records special penguin value as one bit. Values below 19 use bit value of "specialPenguin",
	/// which defaults to 1 so bit 0 already reads as owned. Values from 19 up use bit value - 19 of
	/// "specialPenguin2"; for example, 21 shifts by 2 and sets mask 4 there.
	/// </summary>
	public void setSpecialPenguin(int value = 0){
		int kind = 0;
		int temp = value;
		int saveNum = PlayerPrefs.GetInt("specialPenguin", 1);
		if (temp >= 19) {
			kind = 2;
			saveNum = PlayerPrefs.GetInt("specialPenguin2", 0);
			temp -= 19;
		}else if(temp >= 39){
			kind = 3;
			saveNum = PlayerPrefs.GetInt("specialPenguin3", 0);
			temp -= 39;
		}
		int bitMask = 1;
		for(int i = 0; i < temp; i++){
			bitMask <<= 1;
		}
		int checksaveNum = saveNum;
		int numberOfPenguinTeam = PlayerPrefs.GetInt("OwnPenguinTeam", 1);
		// Shifting a copy right by temp brings the target bit to position 0, so the owned count
		// rises only the first time that bit is set, and repeat calls just log.
		checksaveNum >>= temp;
		if ((checksaveNum & 1) == 1) {
			Debug.Log("Existence");
		} else {
			PlayerPrefs.SetInt("OwnPenguinTeam", ++numberOfPenguinTeam);
		}
		// OR-ing an already-set bit leaves the stored value unchanged, so writing it back is
		// harmless.
		saveNum |= bitMask;
		if (kind == 0) {
			PlayerPrefs.SetInt ("specialPenguin", saveNum);		
		}else if(kind == 2){
			PlayerPrefs.SetInt ("specialPenguin2", saveNum);	
		}else if(kind == 3){
			PlayerPrefs.SetInt ("specialPenguin3", saveNum);	
		}

		// The count checked here is the value after any increment, compared against 31, and the
		// report is sent only when a session is authenticated, using index 1 of the "PENGUIN" ID
		// set.
		if (numberOfPenguinTeam == penguinCount - 1) {
			if (GameCenterManager.authenticated) {
				GameCenterManager.ReportProgress (TempstaticMemory.SocialID.getExternID("PENGUIN", 1), 100);
			}		
		}
	}
}
