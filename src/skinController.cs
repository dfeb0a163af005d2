/*
 * Map skin list that rebuilds each time it is enabled. Entry i of skins stands for skin number i+1
 * and reads character i of the saved ownSkin string: '0' shows a not-ready alert, '1' opens
 * buyPopup, and any other character marks the skin owned and selectable. The Skin_00 child is skin
 * 0 and can always be selected. The selected skin gets a check sprite, a yellow name and its
 * background on changeSkinBack, and SelectSkin moves that highlight and saves skinNumber.
 */
using UnityEngine;
using System.Collections;

public class skinController : MonoBehaviour {
	private const string locked_sprite_name = "item_lock";
	private const string check_sprite_name = "items_apply";
    private const string achiv_sprite_name = "acv_lock";
	
	UISprite locked;
	
	GameObject childDuckImg;
	GameObject priceObj;
	
	char[] savedSkinData;
	
	ArrayList ownSkins;
	public UIAtlas bg_Atlas_2;
	public UISprite changeSkinBack;
	public GameObject[] skins;
	public GameObject buyPopup;
	public GameObject alertPopup;
	float apply_local_x;
	public UILabel skin_count;
	void OnEnable () {
		SkinInitProcess();
	}
	
	void OnDisable () {
		// Removes all three handlers since OnEnable may have attached any of them, and Skin_00's.
		for(int i =0; i < skins.Length ; i++) {
			UIEventListener.Get(skins[i]).onClick -= BuySkin;
			UIEventListener.Get(skins[i]).onClick -= SelectSkin;
			UIEventListener.Get(skins[i]).onClick -= AlertPopUp;
		}
		UIEventListener.Get(transform.FindChild("Skin_00").gameObject).onClick -= SelectSkin;
	}
	
	void SkinInitProcess() {
		
		int ownSkinCount = 0;
		// 0 means Skin_00 with the sky background; numbers from 1 up index skins at number-1.
		int skinNumber = TempstaticMemory.skinNumber;
		ownSkins = new ArrayList();
		
		 MapsData map_data = MapsData.getInstance();
		//Skin01 정의.
		savedSkinData = PlayerPrefs.GetString("ownSkin", TempstaticMemory.ownSkinDefault ).ToCharArray();
		
		GameObject tempGo = transform.FindChild("Skin_00").gameObject;
		UIEventListener.Get(tempGo).onClick += SelectSkin;
		tempGo.transform.FindChild("Name").GetComponent<UILabel>().text = map_data.MapsName(0);
		
		
		if(skinNumber == 0 )
		{
			tempGo.transform.FindChild("Name").GetComponent<UILabel>().color = Color.yellow;
			changeSkinBack.atlas = bg_Atlas_2;
			changeSkinBack.spriteName = "bg_sky";
			// The background size depends on the scene: ETC_Scene gets the smaller 1000x470 frame.
			if(Application.loadedLevelName.Equals("ETC_Scene")){
				changeSkinBack.SetDimensions(1000, 470);
			}else{
				changeSkinBack.SetDimensions(1700, 722);
			}
		
			locked = tempGo.transform.FindChild("lock").GetComponent<UISprite>();
			locked.spriteName = check_sprite_name ;
			locked.gameObject.SetActive(true);
		}
		
		for(int i =0; i < skins.Length ; i++) {
			GameObject go = skins[i];
			
			locked = go.transform.FindChild("lock").GetComponent<UISprite>();
			
			go.transform.FindChild("Name").GetComponent<UILabel>().text = map_data.MapsName(i+1);
			// savedSkinData must hold at least skins.Length characters, since position i is read
			// for every entry.
			if( savedSkinData[i] == '0') { 
				UIEventListener.Get(go).onClick += AlertPopUp;	 // 준비
				locked.spriteName = locked_sprite_name;
			} else if( savedSkinData[i] == '1' ) { // 못구매
				UIEventListener.Get(go).onClick += BuySkin;  	// 구매
				
				locked.spriteName = locked_sprite_name;
                
                // Unbought entries at indices 19 and 25 (skins 20 and 26) show the achievement
                // lock instead of the normal lock.
                if( i==25 || i==19 ){
                    locked.spriteName = achiv_sprite_name;
                }
				
				locked.gameObject.SetActive(true);
			}else { // 구매완료
				ownSkins.Add( go );
				UIEventListener.Get(go).onClick += SelectSkin; //적용
				locked.spriteName = check_sprite_name;
				ownSkinCount ++;
				
				// The saved selection is centred, and its background comes from one of four
				// atlases by number: 1–9 use location_bg_01, 10–18 use _02, 19–27 use _03 and 28
				// up use _04. For example, skin 12 uses location_bg_02 with sprite bg_12.
				if( skinNumber - 1 == i  ) {
					locked.gameObject.SetActive(true);
					
					GameObject factoryThumbnail = null;
		           
					go.GetComponent<UICenterOnClick>().center();
					if( skinNumber < 10 ) {
						factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/Location_bg_Atlas/location_bg_01");
					}else if(  skinNumber < 19 ) {
						factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/Location_bg_Atlas/location_bg_02");
					}else if(  skinNumber < 28 ) {
						factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/Location_bg_Atlas/location_bg_03");
					}else {
						factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/Location_bg_Atlas/location_bg_04");
					}
		            
		            Resources.UnloadUnusedAssets();
		            System.GC.Collect();
					
					changeSkinBack.atlas = factoryThumbnail.GetComponent<UIAtlas>();
					changeSkinBack.spriteName = "bg_"+skinNumber.ToString("0#");
					go.transform.FindChild("Name").GetComponent<UILabel>().color = Color.yellow;
					apply_local_x = go.transform.localPosition.x;
				}else {
					// Owned entries that are not selected hide the check sprite.
					locked.gameObject.SetActive(false);
				}
			}
		}
		
		skin_count.trueTypeFont = TempstaticMemory.numeric_Font_Name;
		// "#0" leaves the owned count unpadded while "0#" pads the total, so 3 owned of 9 shows "3
		// / 09".
		skin_count.text = ownSkinCount.ToString("#0") + " / " + skins.Length.ToString("0#");
	}
	
	void AlertPopUp(GameObject go) {
		Debug.Log("AlertPopUp");
		skinPopUpController popupController = alertPopup.GetComponent< skinPopUpController >();
		alertPopup.SetActive(true);
		
		// The number after '_' picks the preview sprite; an entry ending in _7 shows skin07.
		int index = int.Parse(go.name.Split('_')[1]);
		string spriteName = "skin"+index.ToString("0#");
		string skinName = go.transform.FindChild("Name").GetComponent<UILabel>().text;
		popupController.SetPopupData(spriteName, skinName);
	}
	
	void BuySkin(GameObject go) {
		Debug.Log("Buy");
		buyController buypopupController = buyPopup.GetComponent< buyController >();
		buyPopup.SetActive(true);
		
		int index = int.Parse(go.name.Split('_')[1]);
		// The buy popup gets the item sprite and the one-based number N, which buyController uses
		// to mark the skin owned.
		string spriteName = "location_items_"+index.ToString("0#");
		string skinName = go.transform.FindChild("Name").GetComponent<UILabel>().text;
		
		buypopupController.setSkinData(skinName , spriteName, index);
	}
    
	void SelectSkin(GameObject go) { // 적용
		// The old highlight is cleared first, using the stored number, so
		// TempstaticMemory.skinNumber must match an existing entry: 0 for Skin_00, otherwise
		// skins[number-1].
		int previousSkinNumber 		= TempstaticMemory.skinNumber;
		
		GameObject preSkin0 = transform.FindChild("Skin_00").gameObject;
		if( previousSkinNumber == 0 ) {
			preSkin0.transform.FindChild("lock").gameObject.SetActive(false);
			preSkin0.transform.FindChild("Name").GetComponent<UILabel>().color = Color.white;
		}else {
			GameObject preSkinGo 		= skins[previousSkinNumber-1];
			
			preSkinGo.transform.FindChild("lock").gameObject.SetActive(false);
			preSkinGo.transform.FindChild("Name").GetComponent<UILabel>().color = Color.white;
		}
		
		// The clicked entry's number is the text after '_' in its name, so names must follow the
		// skin order.
		int selectedSkinNumber 	= int.Parse(go.name.Split('_')[1]);
		
		if( selectedSkinNumber == 0 ) {
			preSkin0.transform.FindChild("Name").GetComponent<UILabel>().color = Color.yellow;
			
			changeSkinBack.atlas = bg_Atlas_2;
			changeSkinBack.spriteName = "bg_sky";
			if(Application.loadedLevelName.Equals("ETC_Scene")){
				changeSkinBack.SetDimensions(1000, 470);
			}else{
				changeSkinBack.SetDimensions(1700, 722);
			}
		
			locked = preSkin0.transform.FindChild("lock").GetComponent<UISprite>();
			locked.spriteName = check_sprite_name ;
			locked.gameObject.SetActive(true);
		}else {
			
			GameObject factoryThumbnail = null;
            
			if( selectedSkinNumber < 10 ) {
				factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/Location_bg_Atlas/location_bg_01");
			}else if(  selectedSkinNumber < 19 ) {
				factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/Location_bg_Atlas/location_bg_02");
			}else if(  selectedSkinNumber < 28 ) {
				factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/Location_bg_Atlas/location_bg_03");
			}else {
				factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/Location_bg_Atlas/location_bg_04");
			}
			
			changeSkinBack.atlas = factoryThumbnail.GetComponent<UIAtlas>();
			
			go.transform.FindChild("lock").gameObject.SetActive(true);
			go.transform.FindChild("Name").GetComponent<UILabel>().color = Color.yellow;
			
			changeSkinBack.spriteName = "bg_" + selectedSkinNumber.ToString("0#");
			if(Application.loadedLevelName.Equals("ETC_Scene")){
				// Numbered skin backgrounds use narrower frames than the sky one: 658x470 in
				// ETC_Scene and 1012x722 elsewhere.
				changeSkinBack.SetDimensions(658, 470);
			}else{
				changeSkinBack.SetDimensions(1012, 722);
			}
		}
		
		// One assignment updates both the in-memory and the saved selection.
		PlayerPrefs.SetInt("skinNumber", TempstaticMemory.skinNumber = selectedSkinNumber);
		
		
		Resources.UnloadUnusedAssets();
	}
    
    
    
	void SelectSkin(int number) {
	}
}
