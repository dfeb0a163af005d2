/*
 * Builds one external-ID set per achievement or ad category, choosing variants by bundle
 * identifier, and turns a category name plus an index into an ID string.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialData {
	GameExternalID UFO; 
	GameExternalID FISH; 
	GameExternalID SHARE; 
	GameExternalID MINE; 
	GameExternalID ADS; 
	GameExternalID PENGUINS;
	GameExternalID LOCATIONS;
	GameExternalID SCORE;
	
	public SocialData(){
		// A bundle identifier containing "ixnono" selects the Amazon ID sets; any other selects
		// the rest.
		bool isAmazon = (Application.bundleIdentifier.Contains ("ixnono")) ? true : false;

		Debug.Log (Application.bundleIdentifier);
		
		// Every set receives the same flag, so all categories switch variants together.
		UFO = new UFO_ACHIEVE_Data(isAmazon);
		FISH = new FISH_ACHIEVE_Data(isAmazon);
		SHARE = new Share_ACHIEVE_Data(isAmazon);
		MINE = new Mine_ACHIEVE_Data(isAmazon);

		ADS = new AdsData(isAmazon);
		PENGUINS = new Penguin_ACHIEVE_Data(isAmazon);
		LOCATIONS = new SKIN_ACHIEVE_Data(isAmazon);
		SCORE = new Score_ACHIEVE_Data(isAmazon);
	}
	
	/// <summary>
	/// Names must match exactly, including case. "SKIN" selects the LOCATIONS set and "AD" the ADS
	/// set; any other name uses a freshly constructed GameExternalID, and its getId decides what is
	/// returned.
	/// </summary>
	public string getExternID(string name, int index = 0){
		GameExternalID buf = new GameExternalID();
		
		switch(name){
		case "UFO":
			buf = UFO;
			break;
		case "FISH":
			buf = FISH;
			break;
		case "MINE":
			buf = MINE;
			break;
		case "SHARE":
			buf = SHARE;
			break;
		case "AD":
			buf = ADS;
			break;
		case "PENGUIN":
			buf = PENGUINS;
			break;
		case "SKIN":
			buf = LOCATIONS;
			break;
		case "SCORE":
			buf = SCORE;
			break;
		default:
			break;
			
		}
		
		return buf.getId(index);
	}
}
