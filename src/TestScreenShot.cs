/*
 * Captures part of the screen and shares it as a PNG through an Android send intent, and counts
 * successful shares. ShareProcess forces portrait, shows sharePanel in game scenes and starts
 * sharePicture. sharePicture captures with screenShotPixel, then writes and sends with SendSystem.
 * SetDisplayData loads the share panel's penguin and background sprites from Resources.
 * isGameScene is false only in the "Gotcha" scene, and it picks both the capture region and
 * whether sharePanel is toggled.
 */
using UnityEngine;
using System;
using System.Collections;

public class TestScreenShot : MonoBehaviour {

	Texture2D partialShare;
	public GameObject sharePanel;
	
	public UISprite [] penguins;
	public UISprite ShareBG;
	float [] share_achieve_standard = new float[4]{1,10,20,30};
	
	bool isGameScene;
	
	void Start()
	{
		// This is a static event, so OnDestroy must unsubscribe to keep the event from holding
		// this destroyed object.
		ScreenshotHandler.ScreenshotFinishedSaving += ScreenshotSaved;
		if(Application.loadedLevelName.Equals("Gotcha"))
		{
			isGameScene = false;
		}
		else
			isGameScene = true;
	
	}
	
	void OnDestroy()
	{
		ScreenshotHandler.ScreenshotFinishedSaving -= ScreenshotSaved;
	}
	
	/// <summary>
	/// team picks the penguin atlas: below 16 uses 1, below 27 uses 2 and below 40 uses 3. For
	/// example, team 20 gives sprites penguins_20_1 to _3 from penguin_display_2. The skin index
	/// picks the background: 5 gives shareback_05 from Share_display_01, 11 to 20 use _02, and 21
	/// or more use _03.
	/// </summary>
	void SetDisplayData(int team)
	{
		int index = TempstaticMemory.tempskinNumber;
		UIAtlas atlas_penguin = null;						//펭귄 아틀라스
		UIAtlas atlas_background = null;					//배경 아틀라스
		string path = "003_Atlas/penguin/display/penguin_display_";
		
		if(team<16)		path+="1";
		else if(team<27)	path+="2";
		else if(team<40)	path+="3";//펭귄 정보 불러옴
		
		atlas_penguin = (Resources.Load(path) as GameObject).GetComponent<UIAtlas>();
		
			for(int i=1;i<=3;i++)
			{
				penguins[i-1].atlas= atlas_penguin;
				penguins[i-1].spriteName = "penguins_"+team.ToString("0#")+"_"+i;
				penguins[i-1].MakePixelPerfect();
				// These teams get smaller scales than the default 0.45.
				if(team==29 || team==30 || team==24)
				{
					penguins[i-1].transform.localScale	= new Vector3(0.4f,0.4f,0.4f);
				}
				else if(team == 26 || team==32)
				{
					penguins[i-1].transform.localScale	= new Vector3(0.25f,0.25f,0.25f);
				}
				else if(team ==31)
				{
					penguins[i-1].transform.localScale	= new Vector3(0.35f,0.35f,0.35f);
				}
				else
				{
					penguins[i-1].transform.localScale	= new Vector3(0.45f,0.45f,0.45f);
				}
			}
		
		path = "003_Atlas/Share/Share_display_";
		
		if(index < 11)	path+="01";
		else if(index <21)	path+="02";
		else	path+="03";
		
		atlas_background = (Resources.Load(path) as GameObject).GetComponent<UIAtlas>();
		ShareBG.atlas = atlas_background;
		ShareBG.spriteName = "shareback_"+index.ToString("0#");	
		
		// Clearing the local references before UnloadUnusedAssets lets atlases no longer used by
		// any sprite be freed.
		atlas_penguin=null;
		atlas_background=null;
		Resources.UnloadUnusedAssets();
	}
	
	void ShareProcess()
	{
		Screen.orientation = ScreenOrientation.Portrait;
		if(isGameScene)
		{
			sharePanel.SetActive(true);
		}
		StartCoroutine(sharePicture());
	}
	
	public	IEnumerator sharePicture()
	{
		
		// The capture is awaited, so partialShare is ready before SendSystem encodes it.
		// SendSystem itself is not awaited, and the panel is hidden one second after it starts.
		yield return StartCoroutine("screenShotPixel");
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(SendSystem());
		yield return new WaitForSeconds(1.0f);
		if(isGameScene)
		{
			sharePanel.SetActive(false);
		}
	}
	
	IEnumerator screenShotPixel()
	{
		// ReadPixels needs the finished frame, so it runs after WaitForEndOfFrame. The last
		// capture's texture is released first.
		yield return new WaitForEndOfFrame();	
		if(partialShare != null)
			Destroy(partialShare);
	 	
		// Regions are defined in a 557 by 1020 reference layout and scaled to the real screen. On
		// a 1080 by 1920 phone, the capture is 1056 by 602 pixels starting at (13, 677).
		if(isGameScene)
		{
			
			if(TempstaticMemory.isPhone)
			{
				partialShare = new Texture2D((int)(545 * Screen.width/557f),(int)(320 *Screen.height/1020f),TextureFormat.RGB24,false);	
				partialShare.ReadPixels(new Rect((int)(7f*Screen.width/557f),(int)(360f*Screen.height/1020f),(int)(545f*Screen.width/557f),(int)(320 *Screen.height/1020f)),0,0);
				partialShare.SetPixel((int)(545 * Screen.width/557f),(int)(320 *Screen.height/1020f),new Color(255,255,255,1));
			}
			else
			{
				partialShare = new Texture2D((int)(400 * Screen.width/557f),(int)(320 *Screen.height/1020f),TextureFormat.RGB24,false);	
				partialShare.ReadPixels(new Rect((int)(74*Screen.width/557f),(int)(360*Screen.height/1020f),(int)(400f*Screen.width/557f),(int)(320 *Screen.height/1020f)),0,0);
				partialShare.SetPixel((int)(545 * Screen.width/557f),(int)(320 *Screen.height/1020f),new Color(255,255,255,1));
			}
		}
		else
		{	
			partialShare = new Texture2D((int)(520 * Screen.width/557f),(int)(550 *Screen.height/1020f),TextureFormat.RGB24,false);	
			partialShare.ReadPixels(new Rect((int)(20*Screen.width/557f),(int)(315*Screen.height/1020f),(int)(520f*Screen.width/557f),(int)(550 *Screen.height/1020f)),0,0);
			partialShare.SetPixel((int)(520 * Screen.width/557f),(int)(550 *Screen.height/1020f),new Color(255,255,255,1));
		}	
		// Apply uploads the changed pixels to the texture's GPU copy.
		partialShare.Apply();	
		
		
		
	}
	

	
	IEnumerator SendSystem()
	{
		yield return new WaitForFixedUpdate();
		 byte[] bytes = partialShare.EncodeToPNG();
		
		// The file is overwritten on each share. A write failure is only logged, and the intent is
		// still sent, just without an image if no file exists.
		string path = Application.persistentDataPath+"/Score.png";
		try{
		System.IO.File.WriteAllBytes(path,bytes);
		}catch(Exception e)
		{
			Debug.Log(e.Message);
		}
		
		string _shareMessage= "Share File";
		
	    AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
	    AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
   		///sending text with image
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), _shareMessage);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), _shareMessage);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "http://game.developer.example/driftingpenguins");
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
		AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File",path);
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject); 

		
		bool fileExist = fileObject.Call<bool>("exists");
		
		Debug.Log("File exist : "+ fileExist);
		// check if file exist then attach image
		if(fileExist){
		   intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		}
		
		// start activity for share
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
	public void OniOSMediaSharingClick () 
	{
	}
	
	void ScreenshotSaved()
	{
		Debug.Log("SAVE");
		Screen.orientation = ScreenOrientation.Portrait;

	}
	
	/// <summary>
	/// Only the exact string "Success" counts. Each success raises ShareCount and, when signed in,
	/// reports each tier's percent capped at 100. With 5 shares, the tiers of 1, 10, 20 and 30 get
	/// 100, 50, 25 and about 16.7. The count is saved whether or not progress was reported.
	/// </summary>
	void ShareState(string state)
	{
		if(state.Equals("Success"))
		{
			Debug.Log("Success");
			
			int value = PlayerPrefs.GetInt("ShareCount",0);
			value++;
			
			if(GameCenterManager.authenticated)
			{
				float rate = 0;
				for(int i=0;i<4;i++)
				{
					rate = value/share_achieve_standard[i]*100;
					GameCenterManager.ReportProgress(TempstaticMemory.AchieveCallBackID,"SHARE", i+1, rate<100?rate:100);  
				}
			}
			PlayerPrefs.SetInt("ShareCount",value);
		}
		else
		{
			Debug.Log("false");
		}
	}

}
