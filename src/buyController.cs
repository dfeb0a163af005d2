/*
 * Purchase popup for a map skin. setSkinData fills the name and sprite and remembers the one-based
 * skin number. OnEnable reloads the ownSkin string and attaches the buy and cancel handlers, and
 * OnDisable detaches them, so each handler is attached once per enable.
 */
using UnityEngine;

public class buyController : MonoBehaviour {
	
	public UILabel skinName;
	public UILabel price;
	
	
	public UISprite skinSprite;
	
	public GameObject buyButton;
	public GameObject cancelButton;
	
	public GameObject Skins;
	
	int skinPrice;
	int skinIndex;
	
	char[] savedSkinData;
	
	
	void OnEnable(){
		savedSkinData = PlayerPrefs.GetString("ownSkin", TempstaticMemory.ownSkinDefault ).ToCharArray();
	
		UIEventListener.Get(buyButton).onClick 	   += ButtonAction;
		UIEventListener.Get(cancelButton).onClick  += ButtonAction;	
	}
	
	void OnDisable(){
		UIEventListener.Get(buyButton).onClick 	   -= ButtonAction;
		UIEventListener.Get(cancelButton).onClick  -= ButtonAction;		
	}
	
	public void setSkinData(string name, string spriteName, int index)
	{
		skinName.text = name;
		skinSprite.spriteName = spriteName;
		
			
		skinIndex = index;
	}
	
	void ButtonAction(GameObject go)
	{
		switch( go.name )
		{
		case "buyButton":
			      int totalDuck = TempstaticMemory.DuckValue;
			      if ( totalDuck >= skinPrice )
			      {
				      // Skin numbers are one-based while the ownSkin string is zero-based, so
				      // buying skin 3 writes '2' (owned) at position 2.
				      savedSkinData[skinIndex-1] = '2';
				      PlayerPrefs.SetString( "ownSkin", new string(savedSkinData) );
				      
				      totalDuck = totalDuck - skinPrice;
			          TempstaticMemory.DuckValue = totalDuck;
			          EncryptIO.SetIntData("duck", TempstaticMemory.DuckValue, EncryptIO.secretKey);

			          // The bought skin also becomes the selected one. Toggling Skins off and on
			          // makes components on it, such as skinController, run OnDisable and OnEnable
			          // again and rebuild.
			          PlayerPrefs.SetInt("skinNumber", TempstaticMemory.skinNumber = skinIndex);
			          
			          Skins.SetActive(false);
                      Skins.SetActive(true);
			        
			        base.SendMessageUpwards("DisplayDuckCount", SendMessageOptions.DontRequireReceiver);
			      } 
			      // The popup closes after either outcome, including when there are not enough
			      // ducks.
			      gameObject.SetActive(false);
		break;
		case "cancelButton":
			gameObject.SetActive(false);
		break;
		
		}
	}
}
