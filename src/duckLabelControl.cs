/*
 * Shows the encrypted duck count in a UILabel, refreshing every 0.2 seconds. When the count climbs
 * back to 15 or more, it tells BottomButtonController to refresh its buttons.
 */
using UnityEngine;
using System.Collections;

public class duckLabelControl : MonoBehaviour {

	UILabel duckLabel;

	public GameObject BottomButton;
	bool ButtonForceRefresh;
	// Use this for initialization
	void Start () {
		duckLabel = gameObject.GetComponent<UILabel>();

		int count = EncryptIO.GetIntData("duck", EncryptIO.secretKey);
		duckLabel.trueTypeFont = TempstaticMemory.numeric_Font_Name;

		// The "#" format prints nothing for zero, so zero is written out explicitly.
		if (count == 0) {
			duckLabel.text = "0";
		}
		else
			duckLabel.text = count.ToString("#");

		StartCoroutine("UpdateDuckUpdate");
	}
	
	IEnumerator UpdateDuckUpdate(){
		int duckCount = EncryptIO.GetIntData("duck", EncryptIO.secretKey);
		duckLabel.text = duckCount.ToString();
		// ButtonForceRefresh starts false, so a count already at 15 or more on the first poll
		// sends no refresh; a poll below 15 arms it.
		if (ButtonForceRefresh == true && duckCount >= 15) {
			BottomButton.GetComponent<BottomButtonController>().SendMessage("RefreshButtons");
			ButtonForceRefresh = false;
		}
		else if (duckCount < 15){
			ButtonForceRefresh = true;
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine("UpdateDuckUpdate");
	}
}
