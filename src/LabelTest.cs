using UnityEngine;
using JsonData = LitJson.JsonData;
using JsonMapper = LitJson.JsonMapper;

/// <summary>
/// Debug label whose text depends on the object's own name: sign-in state, window and screen sizes,
/// or device model.
/// </summary>
public class LabelTest : MonoBehaviour {
	UILabel thisLabel;
	string sizeResult;
	// Use this for initialization
	void Start () {
		thisLabel = GetComponent<UILabel>();
		int a = Screen.width;
		int b = Screen.height;

		int x = Screen.currentResolution.width;
		int y = Screen.currentResolution.height;

		// Window size first, then the full screen resolution, one per line.
		sizeResult = a.ToString()+"/"+b.ToString()+'\n'+x.ToString()+"/"+y.ToString();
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
