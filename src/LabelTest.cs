/*
 * Fills a UILabel every frame according to its GameObject's name. "Google" shows whether
 * GameCenterManager is authenticated, "Size" shows window and screen sizes, and "DeviceName" shows
 * the device model; other names leave the text alone.
 */
using UnityEngine;
using JsonData = LitJson.JsonData;
using JsonMapper = LitJson.JsonMapper;

public class LabelTest : MonoBehaviour {
	UILabel thisLabel;
	string sizeResult;
	// Use this for initialization
	void Start () {
		thisLabel = GetComponent<UILabel>();
		int windowWidth = Screen.width;
		int windowHeight = Screen.height;

		int screenWidth = Screen.currentResolution.width;
		int screenHeight = Screen.currentResolution.height;

		// Window size on line one and current screen resolution on line two, e.g.
		// "1080/1920\n1080/1920"; it is built once in Start, so later resizes are not shown.
		sizeResult = windowWidth.ToString()+"/"+windowHeight.ToString()+'\n'+screenWidth.ToString()+"/"+screenHeight.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.name.Equals("Google")) {
			thisLabel.text = GameCenterManager.authenticated.ToString();
		}
		else if (gameObject.name.Equals("Size")) {
			thisLabel.text = sizeResult;
		}
		else if (gameObject.name.Equals("DeviceName")) {
			thisLabel.text = SystemInfo.deviceModel;
		}
	}
}
