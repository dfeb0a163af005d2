/*
 * Gotcha draw screen. On wake it sets the resolution and duck counter position for phone or pad.
 * Start localizes the title, hooks three prize boxes to a shared handler, applies the numeric font
 * and sets sound from preferences. A click spends a draw, locks every box and reveals a random
 * penguin team or map skin, kept as temp values in TempstaticMemory for Gotcha_button's Apply to
 * save.
 */
using UnityEngine;

public class Gotcha_shot : MonoBehaviour{
    public UILabel Get_item_name;
    
    public GameObject box_1;
    public GameObject box_2;
    public GameObject box_3;
    public GameObject GotCha_select_panel;
    public GameObject Pangpare;
    
    public UISprite image_penguin;
    public UISprite image_skin;
    
	public Transform DuckUI;
    public Transform context;

    public AudioSource BGMSound;
    public AudioSource DrumSound;
    void Awake(){
        System.GC.Collect();
        
       SwitchPhoneAndPad( TempstaticMemory.isPhone ); 
    }
        
    void SwitchPhoneAndPad(bool isPhone){
          if (isPhone)
        {
            Screen.SetResolution(1080, 1920, true);
            
            //stage PopBack
            DuckUI.localPosition = new Vector2( -199.86f , 551f );
        }else{
            Screen.SetResolution(1535, 2048, true);
            
            //stage PopUp
            DuckUI.localPosition = new Vector2( -256f , 510f );
        }
    
    }
    
    // Use this for initialization
    void Start () {
      LitJson.JsonData languageData = TempstaticMemory.language_data;
    
      context.GetComponent< UILabel >().text = languageData["Menu"]["Title"]["Gotcha"].ToString().ToUpper();
    
        UIEventListener.Get(box_1).onClick -= Button_On;
        UIEventListener.Get(box_1).onClick += Button_On;
        UIEventListener.Get(box_2).onClick -= Button_On;
        UIEventListener.Get(box_2).onClick += Button_On;
        UIEventListener.Get(box_3).onClick -= Button_On;
        UIEventListener.Get(box_3).onClick += Button_On;
        
        NumericFontFix();
        
        BGMOnOff();
    }
    
    void BGMOnOff(){
        // Sound defaults to on (1) when the preference was never set; any other value mutes both
        // the music and the drum sources.
        if (PlayerPrefs.GetInt("sound", 1) == 1 ){
            BGMSound.enabled = true;
            DrumSound.enabled = true;
        }else{
            BGMSound.enabled = false;
            DrumSound.enabled = false;
        }
    }
    
    void Button_On(GameObject go){
                
        int gotchaCount = EncryptIO.GetIntData("duck", EncryptIO.secretKey );
        
        // The first draw after install is free: the flag is cleared instead of charging. Later
        // draws write the count back minus 15, so 40 becomes 25.
        if( TempstaticMemory.isFirstInstall ){
             TempstaticMemory.isFirstInstall = false;
        }else {
            EncryptIO.SetIntData("duck", gotchaCount - 15, EncryptIO.secretKey);
        }
        
        
        // All three boxes are disabled at once so only one draw happens per visit; which box was
        // clicked does not affect the prize.
        box_1.GetComponent<BoxCollider>().enabled = false;
        box_2.GetComponent<BoxCollider>().enabled = false;
        box_3.GetComponent<BoxCollider>().enabled = false;
        
        GotCha_select_panel.SetActive(false);
        Pangpare.SetActive(true);
        
        // With integer arguments, Random.Range excludes the upper bound, so i is 1 or 2: 1 draws a
        // penguin team and 2 draws a skin, each about half the time.
        int i = UnityEngine.Random.Range(1,3);
        
        
        if( i == 1 ){ //펭귄 펭귄팀
                PenguinsData penguin_data  = PenguinsData.getInstance();
                
                image_skin.gameObject.SetActive(false);
                
                int number = penguin_data.getGotchaNumber();
                GameObject factoryThumbnail = null;
                    
                // The team number picks the display atlas: 1–15 use the first, 16–26 the second,
                // and higher numbers the third; for example, team 20 uses penguin_display_2.
                if( number <= 15 ) {
                    factoryThumbnail = (GameObject)Resources.Load("003_Atlas/penguin/display/penguin_display_1");
                }else if( number <= 26 ) {
                    factoryThumbnail = (GameObject)Resources.Load("003_Atlas/penguin/display/penguin_display_2");
                }else {
                    factoryThumbnail = (GameObject)Resources.Load("003_Atlas/penguin/display/penguin_display_3");
                }
                
                image_penguin.atlas = factoryThumbnail.GetComponent<UIAtlas>();
                // "0#" pads to two digits, so team 7 looks up sprite penguins_07_1.
                image_penguin.spriteName = "penguins_"+number.ToString("0#")+"_1";
                
                // Teams are kept zero-based, the same offset penguinPanel reads from
                // selectPenguinTeam, so team 7 is stored as 6.
                TempstaticMemory.tempPenguinTeam = number - 1; 
                penguin_data.setSpecialPenguin(number-1);
                image_penguin.MakePixelPerfect();
                
                Get_item_name.text = penguin_data.getTeamName(number);
                
                PlayerPrefs.SetInt("penguinAlram", 1);
                image_penguin.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                
                penguin_data = null;
        }else { //스킨
            image_penguin.gameObject.SetActive(false);
            
            int number = MapsData.getInstance().random_map_gotcha();
            GameObject factoryThumbnail = null;
                
            // The skin number is kept without an offset; Apply copies it straight into skinNumber.
            TempstaticMemory.tempskinNumber = number; 

            
            factoryThumbnail = (GameObject)Resources.Load("003_Atlas/Location/location1");
            
            
            image_skin.atlas = factoryThumbnail.GetComponent<UIAtlas>();
            // Every skin prize uses the single location1 atlas with a two-digit number; for
            // example, skin 3 becomes location_items_03.
            image_skin.spriteName = "location_items_"+number.ToString("0#");
            
            MapsData.getInstance().setSkin(number);

            Get_item_name.text = getSkinName(number);
            
            // skinAlram set here is reset to 0 when LocationUI starts.
            PlayerPrefs.SetInt("skinAlram", 1);
            image_skin.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        }
        
    }
    
    void NumericFontFix(){
        box_1.transform.FindChild("prizeduck").FindChild("Label").GetComponent<UILabel>().trueTypeFont = TempstaticMemory.numeric_Font_Name;
        box_2.transform.FindChild("prizeduck").FindChild("Label").GetComponent<UILabel>().trueTypeFont = TempstaticMemory.numeric_Font_Name;
        box_3.transform.FindChild("prizeduck").FindChild("Label").GetComponent<UILabel>().trueTypeFont = TempstaticMemory.numeric_Font_Name;
    }
    
    void OnDisable(){
        // Clearing the atlases drops this component's references to the atlases loaded through
        // Resources.
        image_penguin.atlas = null;
        image_skin.atlas    = null;
    }
    
    string getSkinName(int number){
       return MapsData.getInstance().MapsName(number);
    }
}
