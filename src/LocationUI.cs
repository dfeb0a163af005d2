/*
 * Location screen setup: positions the duck counter and popup button for phone or pad, fills two
 * localized title labels and clears the skin alert flag. It also loads the encrypted duck count
 * and the saved skin number into TempstaticMemory and shows the count. The OK button returns to
 * the phone or pad game scene, and the popup button opens a panel.
 */
using UnityEngine;

public class LocationUI : MonoBehaviour {
	
	public UILabel duckCount;
	
	public GameObject okButton;
    public GameObject popupButton;
	public GameObject popUpPanel;
    
	
	public Transform ice_berg1;
	public Transform ice_berg2;
	
	public UILabel context1;
	public UILabel context2;	
	
	public Transform DuckUI;
    public Transform context;
    
	void Awake (){
		SwitchPhoneAndPad( TempstaticMemory.isPhone );
	}
	// Use this for initialization
	void Start () {
		LitJson.JsonData languageData = TempstaticMemory.language_data;
		
		context1.text = languageData["Menu"]["Title"]["Location"][0].ToString().ToUpper();
		context2.text = languageData["Menu"]["Title"]["Location"][1].ToString().ToUpper();
		
		PlayerPrefs.SetInt("skinAlram", 0);
		
		UIEventListener.Get(okButton).onClick -= ButtonAction;
		UIEventListener.Get(okButton).onClick += ButtonAction;
		UIEventListener.Get(popupButton).onClick -= ButtonAction;
		UIEventListener.Get(popupButton).onClick += ButtonAction;
		
		
		TempstaticMemory.DuckValue  = EncryptIO.GetIntData("duck", EncryptIO.secretKey );
		// skinNumber defaults to 1 when nothing is saved, so on a fresh install the first numbered
		// skin counts as selected.
		TempstaticMemory.skinNumber = PlayerPrefs.GetInt("skinNumber", 1);
		
		Resources.UnloadUnusedAssets();
		
		
		DisplayDuckCount();
		
		
	}
	
	void SwitchPhoneAndPad(bool isPhone)
	{
		if (isPhone)
		{
			
			Screen.SetResolution(1080, 1920, true);
			
			DuckUI.localPosition = new Vector2(-255f, 600f);
            popupButton.transform.localPosition = new Vector2(313f , 600);
            
			context.localPosition = new Vector2( 0f, 0f );
			
			popupButton.transform.localScale = new Vector3(1, 1, 1);
			
		}
		else
		{
			
			
			Screen.SetResolution(1535, 2048, true);
			
			//stage PopUp
			DuckUI.localPosition = new Vector2(-333f, 546f);
			popupButton.transform.localPosition = new Vector2(335f, 552f);
			popupButton.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

			context.localPosition = new Vector2( 0f, -65f );
			
		}
	}
	
	void ButtonAction(GameObject go){
		if( go.name.Equals("okButton") ){
			
			// Coming back from either game scene clears isGameStart before the game scene is
			// loaded again.
			if( TempstaticMemory.sceneName == "Game" ||  TempstaticMemory.sceneName.Equals("Game_pad") ){
                 TempstaticMemory.isGameStart = false;
            }
	        
	        if(TempstaticMemory.isPhone){
	            Application.LoadLevel("Game");
	        }else {
	            Application.LoadLevel("Game_pad");
	        }
		}else if( go.name.Equals("Popup") ){
			popUpPanel.SetActive(true);
		}
        
	}
	
	/// <summary>
	/// This method is also reached by name: buyController sends "DisplayDuckCount" upwards after a
	/// purchase to refresh this label.
	/// </summary>
	void DisplayDuckCount (){
		duckCount.text = TempstaticMemory.DuckValue.ToString();
	}
	
	
	void OnDestroy(){
	        
        
		// Leaving the screen triggers another unload of assets that nothing references any more.
		Resources.UnloadUnusedAssets();
    }
}
