/*
 * Each time the object is enabled, shows or hides the penguin, location and fish badges from the
 * saved penguinAlram, skinAlram and fishAlram flags, where 1 means show;
 * FishsData.setFishCollection sets fishAlram on a first catch.
 */
using UnityEngine;

public class newAlramController : MonoBehaviour {
	const int TRUE = 1;
	const int FALSE = 0;

	public GameObject penguin;
	public GameObject location;
	public GameObject fish;

	private void OnEnable() {

		if (PlayerPrefs.GetInt ("penguinAlram", FALSE) == TRUE) {
			penguin.SetActive(true);	
		}
		else
			penguin.SetActive(false);

		if (PlayerPrefs.GetInt ("skinAlram", FALSE) == TRUE) {
			location.SetActive(true);	
		}
		else
			location.SetActive(false);
		if (PlayerPrefs.GetInt ("fishAlram", FALSE) == TRUE) {
			fish.SetActive(true);	
		}
		else
			fish.SetActive(false);


	}
	
}
