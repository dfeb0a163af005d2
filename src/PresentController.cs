/*
 * Fills the gift panel and handles its two buttons. Gift_data_set sets the item name and value,
 * and for a duck it swaps in a different atlas. On a first install, a click stores a starting duck
 * balance and loads the Loading scene. Otherwise it reloads the duck balance, counts the game, and
 * then either hides the panel or asks the parent UIManager to start the first game.
 */
using UnityEngine;

public class PresentController : MonoBehaviour {	//펭귄 선물의 UI를 총괄한다. 적용 버튼, 비적용 버튼, 타이틀, 펭귄 이름과 가치, 뒷배경, 전체 UI행위를 관할
	public GameObject applyButton;
	public GameObject exitButton;
	public UISprite backLight;
	public UISprite title;
	public UILabel item_name;
	public UILabel item_value;
	public UISprite presentSprite;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(applyButton).onClick-=ButtonProcess;
		UIEventListener.Get(applyButton).onClick+=ButtonProcess;
		UIEventListener.Get(exitButton).onClick-=ButtonProcess;
		UIEventListener.Get(exitButton).onClick+=ButtonProcess;
	}
	
	void OnEnable()
	{
		// Audio plays only when the "sound" preference is 1 or missing.
		if(PlayerPrefs.GetInt("sound",1)==1)
			GetComponent<AudioSource>().enabled = true;
		else
			GetComponent<AudioSource>().enabled = false;
	}
	
	void OnDisable()
	{	
		// Dropping the atlas references before UnloadUnusedAssets lets the atlas loaded in
		// Gift_data_set be freed.
		backLight.atlas = null;
		title.atlas = null;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// The apply and exit buttons share this handler, so both do the same thing.
	/// </summary>
	void ButtonProcess(GameObject go)
	{
		if(TempstaticMemory.isFirstInstall)
		{
			TempstaticMemory.isFirstInstall = false;
			PlayerPrefs.SetInt("AppRunCount",PlayerPrefs.GetInt("AppRunCount",0)+1);
			EncryptIO.SetIntData("duck",100,EncryptIO.secretKey);
			Application.LoadLevel("Loading");
			TempstaticMemory.currentTime=TempstaticMemory.fishValue=0;
		}
		else
		{
			TempstaticMemory.fishValue = 0;
			TempstaticMemory.DuckValue = EncryptIO.GetIntData("duck",EncryptIO.secretKey);
			PlayerPrefs.SetInt("GameCount",PlayerPrefs.GetInt("GameCount",0)+1);
		
			if(!TempstaticMemory.firstGameStart)
			{	TempstaticMemory.isGameStart = false;	gameObject.SetActive(false);}
			else
			{	TempstaticMemory.firstGameStart = false;	transform.parent.GetComponent<UIManager>().SendMessage("GameStart");}
		}
	}
	
	public void Gift_data_set(string name, int value=0)					//선물 UI 에 아이템 이름, 가치 데이터 배정, 아이템이 오리일 경우 뒷배경의 이미지가 교체된다.
	{
		// For example, ("duck", 20) shows "   +20", while a value of 0 leaves the value label
		// blank.
		if(value!=0)
		{
			item_name.text = name;
			item_value.text = "   +"+value;
		}
		else
		{
			item_name.text = name;
			item_value.text = "  ";
		}
		if(name.Equals("duck"))
		{
			GameObject go = Resources.Load("003_Atlas/Gotcha/Gotcha1") as GameObject;
			UIAtlas atlas = go.GetComponent<UIAtlas>();
			backLight.atlas = atlas;
			title.atlas = atlas;
			go = null;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
