/*
 * Drives one round of the game: it starts when signalled, runs a chain of timed phases that switch
 * on spawners and hazard loops, tilts the boat on shark or bear hits, rolls random weather,
 * reports score progress and shows ads between rounds. StartSignal launches NextToPhase, each
 * phase starts coroutines that restart themselves by name, and EndSignal or StopUpdateCoroutine
 * stops them all by those same names. Shared state lives in TempstaticMemory: currentTime paces
 * every spawn interval, phaseStage records how far the phase chain got so ContinueGameSignal can
 * replay it, and iceStageCount tracks removed ice.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	private const float rotateAngle = 12.5f;
	private const float fadeoutConstant = 0.075f;
	
	public UIManager UI;
	
	/// <summary>
	/// Points where shark hits push the boat; each needs iceBrown and iceEffect children.
	/// </summary>
	[HideInInspector] public Transform LeftPosition;
	[HideInInspector]public Transform RightPosition;
	
	public GameObject Boat;
	[HideInInspector]public GameObject fishCreate;
	[HideInInspector]public GameObject mineCreate;
	[HideInInspector]public GameObject UfoCreate;
	[HideInInspector]public GameObject IslandCreate;
	[HideInInspector]public GameObject RabbitCreate;
		
	[HideInInspector]public Animator BoatMoveAnimator;
	public Animator water_animator;
	public Animator water_curtain_animator;
	
	public SharkControl shark;
	public BearControl bear;
	public IceControl IceManager;
	public PlayerControl player;
	private Rigidbody Boat_rigid;
	
	private GameObject Island;
	private ObjectPool pool;
	private BuoyancyForce bf;
	/// <summary>
	/// IslandSmall copies this from TempstaticMemory.iceStageCount and writes it back, so the
	/// static value is what persists.
	/// </summary>
	private int lastCount = 1;
	/// <summary>
	/// Upward push for shark and bear hits; StartSharkAttack raises it from 13 to 17 as currentTime
	/// grows, and before 30 s of play it keeps its last value.
	/// </summary>
	public float Attack_Power;
	
	[HideInInspector]public GameObject MagNetUFO;
	[HideInInspector]public GameObject FlowUFO;
	
	private bool isbuyRemoveAds;
	
    /// <summary>
    /// Score targets for achievements SCORE 1 to 6; the score is reported as a percentage of each,
    /// capped at 100.
    /// </summary>
    private float[] score_achieve_standard = {30,50,100,150,200,300};
	
    /// <summary>
    /// Stage n waits phaseTime[n+1]; index 0 is used only when a continued game restarts from
    /// phaseStage 0.
    /// </summary>
    private float[] phaseTime = {10,5,5,5,5,5,5,5,5,5,5,5};
	private bool oneTimeGameStart = true;
	
	public GameObject SoundObj;
	private GameSoundControl sound;
	private IceControl ice;
	private float angle;
	private bool GameProcessing;
	private float constantX_boat;
	
	/// <summary>
	/// True only while the matching attack coroutine runs; a bear hit replaces the tilting shark
	/// push with a straight lift.
	/// </summary>
	private bool isSharkAttack;
	private bool isBearAttack;
	
	#region weather effect
	public GameObject Snow;
	public GameObject Rain;
	public GameObject Storm;
	public SpriteRenderer bg_weather_Dark;
	#endregion
	
	#region weather boolean
	/// <summary>
	/// Cast to int for the player's weatherEffect message, so the order clear, snow, rain, storm (0
	/// to 3) is part of that message.
	/// </summary>
	private enum weather{
		clear,
		snow,
		rain,
		storm
	}
	public bool rain;
	public bool snow; 
	public bool storm;
	public bool clear;
	#endregion
	
	private bool pressAttack;
	private Vector3 eulerAngle;
	
	/// <summary>
	/// Loads the ad-removal and vibration settings (vibration defaults to on), may show a
	/// home-screen interstitial on the third or later app run before any game was played, and
	/// registers InterstitialListener for ad events.
	/// </summary>
	void Awake(){
		TempstaticMemory.sceneName = Application.loadedLevelName;
		TempstaticMemory.isFirstTouch = false;
		isbuyRemoveAds = PlayerPrefs.GetInt("ADRemove")==1? true:false;
		TempstaticMemory.isVibrateOn = PlayerPrefs.GetInt("vibrate",1)==1;
		if(PlayerPrefs.GetInt("AppRunCount")>=3&&PlayerPrefs.GetInt("GameCount") ==0&&Heyzap.HZInterstitialAd.ChartboostIsAvailableForLocation(ChartboostSDK.CBLocation.HomeScreen.ToString())){
			Heyzap.HZInterstitialAd.ChartboostShowForLocation(ChartboostSDK.CBLocation.HomeScreen.ToString());
		}
		Heyzap.HZInterstitialAd.AdDisplayListener listener = new Heyzap.HZInterstitialAd.AdDisplayListener(InterstitialListener);
		Heyzap.HZInterstitialAd.SetDisplayListener(listener);
		Application.targetFrameRate = 30;
	}
	
	/// <summary>
	/// Needs Boat to have a child named iceCollection with an IceControl; StopUpdateCoroutine runs
	/// first so every loop and the boat animator stay off until a round begins.
	/// </summary>
	void Start () {
		sound = SoundObj.GetComponent<GameSoundControl>();
		pool = ObjectPool.getInstance();	 

		Island = Boat.transform.FindChild("iceCollection").gameObject;
		ice = Island.GetComponent<IceControl>();
		
		StopUpdateCoroutine();
		
		bf = Boat.GetComponent<BuoyancyForce>();
		Boat_rigid = Boat.GetComponent<Rigidbody>();
		player.gameObject.SetActive(true);
		Resources.UnloadUnusedAssets();
	}
	
	#region Attack Action
	/// <summary>
	/// Bear hits lift the whole body; otherwise an instant velocity change at LeftPosition tilts
	/// the boat and an ice effect child shows for 2 s.
	/// </summary>
	private void testLeftBigRotation()
	{
		if(isBearAttack)
		{
			Boat_rigid.AddForce(Vector3.up*Attack_Power);
		}else{			
			Boat_rigid.AddForceAtPosition(Vector3.up*Attack_Power , LeftPosition.position, ForceMode.VelocityChange);
			// Skins 7, 8, 21, 22, 24 and 25 use the iceBrown child; all others use iceEffect.
			if(TempstaticMemory.skinNumber == 7 || TempstaticMemory.skinNumber == 8 || TempstaticMemory.skinNumber == 25 || TempstaticMemory.skinNumber == 22 || TempstaticMemory.skinNumber == 24 || TempstaticMemory.skinNumber == 21)
			{
				StartCoroutine("SharkAttackIsland",	LeftPosition.FindChild("iceBrown").gameObject);
			}else{
				StartCoroutine("SharkAttackIsland",	LeftPosition.FindChild("iceEffect").gameObject);
			}
		}
	}
	
	/// <summary>
	/// Mirror of testLeftBigRotation using RightPosition.
	/// </summary>
	private void testRightBigRotation()
	{		
		if(isBearAttack)
		{
			Boat_rigid.AddForce(Vector3.up*Attack_Power);
		}else{
			Boat_rigid.AddForceAtPosition(Vector3.up*Attack_Power , RightPosition.position, ForceMode.VelocityChange);
			if(TempstaticMemory.skinNumber == 7 || TempstaticMemory.skinNumber == 8 || TempstaticMemory.skinNumber == 25 || TempstaticMemory.skinNumber == 22 || TempstaticMemory.skinNumber == 24 || TempstaticMemory.skinNumber == 21)
			{
				StartCoroutine("SharkAttackIsland",	RightPosition.FindChild("iceBrown").gameObject);
			}else{
				StartCoroutine("SharkAttackIsland",	RightPosition.FindChild("iceEffect").gameObject);
			}
		}
	}
	IEnumerator SharkAttackIsland(GameObject obj)
	{
		obj.SetActive(true);
    	yield return new WaitForSeconds(2);
		obj.SetActive(false);
	}
	
	/// <summary>
	/// Example: iceStageCount 6 calls removeIce(6) and lastCount becomes 7; with final set,
	/// removeIce(-1) is also called, and 7 is stored back.
	/// </summary>
	private void IslandSmall(bool final=false)
	{
		lastCount = TempstaticMemory.iceStageCount;
		IceControl the_island = Island.GetComponent<IceControl>();
		the_island.removeIce(lastCount++);
		if(final&&lastCount>6)
			the_island.removeIce(-1);
		TempstaticMemory.iceStageCount = lastCount;
	}
	
	#endregion
	
	#region Game State Method
	/// <summary>
	/// Resets the ice stage to 1, notifies the player and MissionControl, counts the game, starts
	/// phase 0, shows a bottom banner unless ads are removed, plays the start sound if enabled, and
	/// starts achievement reporting when signed in.
	/// </summary>
	private void StartSignal()
	{
		lastCount = TempstaticMemory.iceStageCount = 1;
		player.SendMessage("StartGame",SendMessageOptions.DontRequireReceiver);
		GetComponent<MissionControl>().SendMessage("StartGame",SendMessageOptions.DontRequireReceiver);
		
		PlayerPrefs.SetInt("totalGameCount",PlayerPrefs.GetInt("totalGameCount",0)+1);
		StartCoroutine("NextToPhase",0);
		if(!isbuyRemoveAds)
		Heyzap.HZBannerAd.ShowWithOptions( new Heyzap.HZBannerShowOptions { Position = "bottom" } );
		
		if(PlayerPrefs.GetInt("sound",1)==1){
			sound.SendMessage("GameStartSound",SendMessageOptions.DontRequireReceiver);
		}
		
		if(GameCenterManager.authenticated)
			StartCoroutine("GetRewardAchievementClock");
	}
	/// <summary>
	/// Restarts itself by name every 2 s, which lets EndSignal stop it with StopCoroutine on the
	/// same name.
	/// </summary>
	IEnumerator GetRewardAchievementClock()
	{
		GetRewardAchievement(TempstaticMemory.currentTime+TempstaticMemory.fishValue);
		yield return new WaitForSeconds(2);
		StartCoroutine("GetRewardAchievementClock");
	}
	/// <summary>
	/// Example: a score of 75 reports 100, 100, 75, 50, 37.5 and 25 for the six targets, since 250
	/// and 150 are capped.
	/// </summary>
	private void GetRewardAchievement(float _score)
	{
		float reward_percent = 0;
		for(int i=0 ; i<6 ; i++)
		{
			reward_percent = (_score/score_achieve_standard[i])*100.0f;
			GameCenterManager.ReportProgress (TempstaticMemory.SocialID.getExternID("SCORE",i+1), reward_percent>100?100:reward_percent);
		}
	}
	/// <summary>
	/// Adds 5 penguins and passes -1 so NextToPhase replays every phase already reached, restarting
	/// the loops EndSignal stopped.
	/// </summary>
	private void ContinueGameSignal()
	{
		TempstaticMemory.isGameStart = true;
		player.SendMessage("IncreasePenguin",5);
		StartCoroutine("NextToPhase",-1);
	}
	/// <summary>
	/// Spawners get StopGame before they are deactivated, and isGameStart is cleared before the UI
	/// and player hear the round ended; MissionControl's StopGame uses the default options, so a
	/// missing receiver logs an error.
	/// </summary>
	private void EndSignal()
	{
		GameProcessing = false;
		fishCreate.SendMessage("StopGame",SendMessageOptions.DontRequireReceiver);
		mineCreate.SendMessage("StopGame",SendMessageOptions.DontRequireReceiver);
		GetComponent<MissionControl>().SendMessage("StopGame");
		fishCreate.SetActive(false);
		mineCreate.SetActive(false);
		StopUpdateCoroutine();
		if(!isbuyRemoveAds)
		Heyzap.HZBannerAd.Hide();
		
		if(PlayerPrefs.GetInt("sound",1)==1){
			sound.SendMessage("GameEndSound",SendMessageOptions.DontRequireReceiver);
		}
		
		if(GameCenterManager.authenticated)
			StopCoroutine("GetRewardAchievementClock");
		
		StartCoroutine("DelayAdsCreator");
		
		TempstaticMemory.isGameStart= false;
		UI.SendMessage("GameEndProcess",SendMessageOptions.DontRequireReceiver);
		player.SendMessage("TimeOver",SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// From the second app run on, shows on even nonzero GameCount (2, 4, 6); otherwise only on odd
	/// GameCount from 5 (5, 7). Skipped when ads are removed or none is loaded.
	/// </summary>
	IEnumerator DelayAdsCreator()
	{
		// #. Interstitial ads
		yield return new WaitForSeconds(0.3f);
		if(!isbuyRemoveAds)
		{
		int gamecount = PlayerPrefs.GetInt("GameCount");
		int appcount = PlayerPrefs.GetInt("AppRunCount");
		if(appcount>1)
		{
		if(gamecount!=0&&gamecount%2==0&&Heyzap.HZInterstitialAd.IsAvailable())
		{
			if(PlayerPrefs.GetInt("sound",1)==1){
				sound.SendMessage("InsterstitialAdsSound",SendMessageOptions.DontRequireReceiver);
			}
			Heyzap.HZInterstitialAd.Show();
		}
		}else{
		if(gamecount>=5&&gamecount%2==1&&Heyzap.HZInterstitialAd.IsAvailable())
		{
			if(PlayerPrefs.GetInt("sound",1)==1){
				sound.SendMessage("InsterstitialAdsSound",SendMessageOptions.DontRequireReceiver);
			}
			Heyzap.HZInterstitialAd.Show();
		}
		}
		}
	}
	
	#endregion
	
	private void CreateUfo()
	{
		pool.GetObjectWithType("UFO",UfoCreate.transform);
	}
		
	/// <summary>
	/// Any character other than 'r' or 'l' is ignored.
	/// </summary>
	private void PressPower(char direction)
	{
		if(direction=='r')
		{
			testRightBigRotation();
		}else if(direction =='l'){
			testLeftBigRotation();
		}
	}
	/* Phase Start
	 *  1. Before 10s from game start it starts.
	 *  2. After 10 seconds from game start, it starts checking every 5 seconds	 
	 * */
	
	public IEnumerator NextToPhase(int stage)
	{
		// Runs one phase, stores stage+1 in phaseStage, waits and starts the next stage. Example:
		// stage 0 waits phaseTime[1] = 5 s; stage 7 waits phaseTime[8] and starts no successor,
		// ending the chain.
		if(stage==-1)
		{
			// With phaseStage 3, stages 0 to 2 rerun and the chain resumes at 3; with phaseStage
			// 0, stage becomes -1, waits phaseTime[0] = 10 s, then runs stage 0.
			int stageLength = TempstaticMemory.phaseStage;
			for(int i=0; i<stageLength; i++)
			{
				PhaseState	(i);
			}
			stage = stageLength-1;
		}else{
			PhaseState	(stage);
		}
		TempstaticMemory.phaseStage = stage+1;
		if(stage>=7)
			yield return new WaitForSeconds(phaseTime[8]);
		else{
			yield return new WaitForSeconds(phaseTime[stage+1]);
			StartCoroutine("NextToPhase",++stage);
			Debug.Log(stage);
		}
		yield return null;
	}
	
	/// <summary>
	/// Stages 4 to 7 start nothing and only advance phaseStage, which StartWeatherStart reads to
	/// pick the weather.
	/// </summary>
	private void PhaseState(int stage)
	{
		if(stage==0)
		{
			StartCoroutine("StartWaveAttack");
			fishCreate.SendMessage("StartGame",SendMessageOptions.DontRequireReceiver);
			StartCoroutine("StartGiftPresent");
			player.StartCoroutine("StartWindAttack");
		}else if(stage==1)
		{
			StartCoroutine("StartWeatherStart");
			StartCoroutine("StartDuckPresent");
			shark.gameObject.SetActive(true);
		}else if(stage==2)
		{
			StartCoroutine("StartSharkAttack");
			StartCoroutine("StartUFOPresent");
		}else if(stage==3)
		{
			mineCreate.SendMessage("StartGame",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	#region Start/Stop Action Coroutine
	/// <summary>
	/// Also starts the bear and island loops, which PhaseState does not start.
	/// </summary>
	private void StartUpdateCoroutine(){
		player.StartCoroutine("StartWindAttack");
		BoatMoveAnimator.enabled = true;
		StartCoroutine("StartGiftPresent");
		StartCoroutine("StartUFOPresent");
		StartCoroutine("StartBearAttack");
		StartCoroutine("StartSharkAttack");
		StartCoroutine("StartIslandCreate");
		StartCoroutine("StartWaveAttack");
		StartCoroutine("StartDuckPresent");
	}
	
	/// <summary>
	/// Loops started by name stop by the same name, which halts the current instance of each
	/// self-restarting loop; the wind loop runs on the player, so it is stopped there.
	/// </summary>
	private void StopUpdateCoroutine(){
		player.StopCoroutine("StartWindAttack");
		BoatMoveAnimator.enabled = false;
		StopCoroutine("StartGiftPresent");
		StopCoroutine("StartUFOPresent");
		StopCoroutine("StartBearAttack");
		StopCoroutine("StartSharkAttack");
		StopCoroutine("StartWaveAttack");
		StopCoroutine("StartIslandCreate");
		StopCoroutine("StartRabbitPresent");
		StopCoroutine("StartWeatherStart");
		StopCoroutine("NextToPhase");
		StopCoroutine("StartDuckPresent");
	}
	#endregion
	
	#region Present Object Create Coroutine
	
	/// <summary>
	/// Interval grows with play time plus a fixed 2 s: at 30 s the wait is 9 to 16 s, past 60 s it
	/// is 17 to 22 s.
	/// </summary>
	IEnumerator StartGiftPresent()
	{
		float RandTime = Random.Range(5f,8f);
		if(TempstaticMemory.currentTime > 60)
		{
			RandTime = Random.Range(15f,20f);
		}else if(TempstaticMemory.currentTime > 40)
		{
			RandTime = Random.Range(10f,17f);
		}else if(TempstaticMemory.currentTime > 25)
		{
			RandTime = Random.Range(7f,14f);
		}else{
			RandTime = Random.Range(5.5f,13);
		}
		yield return new WaitForSeconds(RandTime+2);
		pool.GetObjectWithType("Gift",null);
		StartCoroutine("StartGiftPresent");
	}
	
	/// <summary>
	/// Ducks come faster late in a round: 20 to 30 s before 75 s of play, down to 5 to 8 s after
	/// 130 s.
	/// </summary>
	IEnumerator StartDuckPresent()
	{
		float RandTime = Random.Range(20f,30f);
		if(TempstaticMemory.currentTime > 130)
		{
			RandTime = Random.Range(5f,8f);
		}else if(TempstaticMemory.currentTime > 105)
		{
			RandTime = Random.Range(12f,17f);
		}else if(TempstaticMemory.currentTime > 75)
		{
			RandTime = Random.Range(17f,25f);
		}else{
			RandTime = Random.Range(20f,30f);
		}
		yield return new WaitForSeconds(RandTime); 
		pool.GetObjectWithType("Duck",null);
		StartCoroutine("StartDuckPresent");
	}
	
	/// <summary>
	/// Waits shrink from 10 to 13 s early to 1 to 2 s after 120 s, and each UFO is followed by a
	/// fixed 5 s pause.
	/// </summary>
	IEnumerator StartUFOPresent()
	{
		float rand_time = Random.Range(9,10);
		Debug.Log("UfoCreate");
		float _time = TempstaticMemory.currentTime;
		
		if(_time>120)
		{
			rand_time = Random.Range(1f,2f);
		}else if(_time>90)
		{
			rand_time = Random.Range(2f,4f);
		}else if(_time>70)
		{
			rand_time = Random.Range(4f, 7f);
		}else if(_time>55)
		{
			rand_time = Random.Range(6f,8f);
		}else if(_time > 40)
		{
			rand_time = Random.Range(9.5f,12);
		}else if(_time>25)
		{
			rand_time = Random.Range(10f,14f);
		}else if(_time>11)
		{
			rand_time = Random.Range(7f,13f);
		}else{
			rand_time = Random.Range(10f, 13f);
		}
		yield return new WaitForSeconds(rand_time);
		
		CreateUfo();
		yield return new WaitForSeconds(5);
		StartCoroutine("StartUFOPresent");
	}
	
	#endregion
	
	#region Boat animal attack coroutine
	
	IEnumerator StartBearAttack()
	{
		// Int overload, so early delays are whole seconds 5 to 19.
		float rand_time = Random.Range(5,20);
		if(TempstaticMemory.currentTime>60)
		{
			rand_time = Random.Range(1.5f,4.5f);
		}else if(TempstaticMemory.currentTime>40)
		{
			rand_time = Random.Range(5f,10f);
		}
		yield return new WaitForSeconds(rand_time);
		
		if(isSharkAttack)
			yield return new WaitForSeconds(6);
		
		isBearAttack = true;
		// Yielding the bear's coroutine waits for it to end, so isBearAttack covers the whole
		// attack.
		yield return bear.StartCoroutine("BearAttackProcess");
		isBearAttack = false;
		
		StartCoroutine("StartBearAttack");
	}
	
	/// <summary>
	/// After 150 s hits come every 1 to 1.5 s at power 17; up to 30 s the int range gives 5 to 9 s.
	/// </summary>
	IEnumerator StartSharkAttack()
	{
		float _time = TempstaticMemory.currentTime;
		float rand_time = Random.Range(5,10); 
		if(_time>150)
		{
			rand_time = Random.Range(1f,1.5f);
			Attack_Power = 17;
		}else if(_time>120)
		{
			rand_time = Random.Range(1.5f,2);
			Attack_Power = 16;
		}else if(_time>90)
		{
			rand_time = Random.Range(1.5f,3.5f);
			Attack_Power = 16;
		}else if(_time>60)
		{
			rand_time = Random.Range(3.5f,5.5f);
			Attack_Power = 15;
		}else if(_time>45)
		{
			rand_time = Random.Range(5f,7f);
			Attack_Power = 14;
		}else if(_time>30)
		{
			rand_time = Random.Range(5f,10f);
			Attack_Power = 13;
		}
		yield return new WaitForSeconds(rand_time);
		
		isSharkAttack =true;
		yield return shark.StartCoroutine("SharkAttack");
		isSharkAttack = false;
		
		StartCoroutine("StartSharkAttack");
	}
	#endregion
	
	/// <summary>
	/// After 2 to 7.5 s, with a 5, 10 or 15 percent chance by play time, activates the magnet or
	/// flow UFO at even odds and waits 14 s; otherwise waits 5 s. It does not restart itself.
	/// </summary>
	IEnumerator StartBigUFOAttack(){
		yield return new WaitForSeconds(Random.Range(2.0F,7.5F));
		float random_percent = Random.Range(0.0F, 100.0F);
		int pecentValue=0;
		float _time = TempstaticMemory.currentTime;
		
		if(_time>55)
		{
			pecentValue = 15;
		}else if(_time > 25)
		{
			pecentValue = 10;
		}else{
			pecentValue = 5;
		}
		if(pecentValue > random_percent ){
			int _rand = Random.Range(0, 2);
			if(_rand==0)	MagNetUFO.SetActive(true); 
			else			FlowUFO.SetActive(true);
			yield return new WaitForSeconds(14F);
		}else{
			 yield return new WaitForSeconds(5);
		}
	}
	#region player Attack
	
	/// <summary>
	/// Fires once, 90 s after phase 0 starts it.
	/// </summary>
	IEnumerator StartWaveAttack()
	{
		yield return new WaitForSeconds(90f); // 1.5minute
		water_animator.SetTrigger("Next");
		water_curtain_animator.SetTrigger("Next");
	}
	private void SharkAttack()
	{
		shark.SharkOn();
	}
	
	#endregion
	#region Weather CHANGE
	
	/// <summary>
	/// Also sets the dark overlay fully transparent; RequireReceiver makes a missing weatherEffect
	/// handler log an error.
	/// </summary>
	private void ClearWeahter()
	{
		Snow.SetActive(false);
		Rain.SetActive(false);
		Storm.SetActive(false);
		bg_weather_Dark.color = new Color(255,255,255,0);
		player.SendMessage("weatherEffect",(int)weather.clear,SendMessageOptions.RequireReceiver);
	}
	
	private void SnowEffect()
	{
		Snow.SetActive(true);
		player.SendMessage("weatherEffect",(int)weather.snow);
	}
	
	private void RainEffect()
	{
		Rain.SetActive(true);
		player.SendMessage("weatherEffect",(int)weather.rain);
	}
	
	private void StormEffect()
	{
		Storm.SetActive(true);
		player.SendMessage("weatherEffect",(int)weather.storm);
	}
	
	IEnumerator StartWeatherStart()
	{	
		int rand_weather=0;
		yield return new WaitForSeconds(Random.Range(3f,9f));
		// Before phase stage 4 only rain or snow is picked, at 4 always storm, later any of the
		// three.
		if(TempstaticMemory.phaseStage<4)
		{
			rand_weather =  Random.Range(0, 2);
		}else if(TempstaticMemory.phaseStage ==4)
		{
			rand_weather =  2;
		}else{
			rand_weather =  Random.Range(0, 3);
		}
		
		// Int roll 0 to 99: rain and snow start 10 % of the time; storm never up to 25 s, then 10,
		// 20, 30 and 70 % after 200 s. Example: a storm at 50 s needs a roll below 20.
		float Rand_percent = Random.Range(0,100);
		int percentValue = 0;
		float _time = TempstaticMemory.currentTime;
		
		if(rand_weather==2)
		{
			if(_time>200)
			{
				percentValue = 70;
			}else if(_time>55)
			{
				percentValue = 30;
			}else if(_time > 40)
			{
				percentValue = 20;
			}else if(_time>25)
			{
				percentValue = 10;
			}
		}else{
			percentValue = 10;
		}
		if(percentValue > Rand_percent)
		{
			// Yielding waits for the weather to finish before the next roll, so this loop never
			// overlaps weathers.
			switch(rand_weather)
			{
			case 0:
				yield return StartCoroutine ("ChangeToRain");
				break;
			case 1:
				yield return StartCoroutine ("ChangeToSnow");
				break;
			case 2:
				yield return StartCoroutine ("ChangeToStorm");
				break;
			default:
				yield return new WaitForSeconds(10);
				break;
			}
		}else{
			yield return new WaitForSeconds(5);
		}
		StartCoroutine("StartWeatherStart");
	}
	
	/// <summary>
	/// Snow adds no darkening and lasts 16.5 s.
	/// </summary>
	public IEnumerator ChangeToSnow()
	{
		SnowEffect();
		yield return new WaitForSeconds(16.5f);
		ClearWeahter();
	}
	
	/// <summary>
	/// Adds 0.005 alpha per physics step until above 0.5 (101 steps from 0), rains 12 s, then fades
	/// below 0 before clearing.
	/// </summary>
	public IEnumerator ChangeToRain()
	{
		Color _color = bg_weather_Dark.color;
		do{
			_color.a +=0.005f;
			yield return new WaitForFixedUpdate();
			bg_weather_Dark.color = _color;
		}while(_color.a<=0.5f);
		RainEffect();
		yield return new WaitForSeconds(12);
		do{
			_color.a -=0.005f;
			yield return new WaitForFixedUpdate();
			bg_weather_Dark.color = _color;
		}while(_color.a>=0);
		ClearWeahter();
	}
	
	/// <summary>
	/// Twice as fast as rain, up to full darkness, and also starts iceStormEffect on IceManager.
	/// </summary>
	public IEnumerator ChangeToStorm()
	{
		Color _color = bg_weather_Dark.color;
		do{
			_color.a +=0.01f;
			yield return new WaitForFixedUpdate();
			bg_weather_Dark.color = _color;
		}while(_color.a<=1);
		StormEffect();
		IceManager.StartCoroutine("iceStormEffect");
		yield return new WaitForSeconds(12);
		do{
			_color.a -=0.01f;
			yield return new WaitForFixedUpdate();
			bg_weather_Dark.color = _color;
		}while(_color.a>=0);
		ClearWeahter();
	}
	#endregion
	
	/// <summary>
	/// On hide restores the end-of-round sounds; while ad audio plays it calls SoundControl with 0
	/// at start and 1 at end, only when sound is enabled.
	/// </summary>
	void InterstitialListener(string adState, string adTag)
	{
		
		if (adState.Equals("show"))
		{
		}
		else if (adState.Equals("hide"))
		{
			if(PlayerPrefs.GetInt("sound",1)==1){
				sound.SendMessage("GameEndSound",SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (adState.Equals("click"))
		{

		}
		else if (adState.Equals("failed"))
		{

		}
		else if (adState.Equals("available"))
		{

		}
		else if (adState.Equals("fetch_failed"))
		{

		}
		else if (adState.Equals("audio_starting"))
		{
			if(PlayerPrefs.GetInt("sound",1)==1){
				SoundChecker.getInstance().SoundControl(0);
			}

		}else if (adState.Equals("audio_finished"))
		{
			if(PlayerPrefs.GetInt("sound",1)==1){
				SoundChecker.getInstance().SoundControl(1);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The test panel's flags start their weather once.
		if(snow){ snow = false; StartCoroutine("ChangeToSnow"); }
		if(rain){ rain = false; StartCoroutine("ChangeToRain"); }
		if(storm){ storm = false; StartCoroutine("ChangeToStorm"); }

		// First running frame only: let physics move the boat.
		if(oneTimeGameStart&&TempstaticMemory.isGameStart)
		{
			Boat_rigid.isKinematic = false;
  			GameProcessing = true;
			oneTimeGameStart = false;
		}		
		
		if(TempstaticMemory.isGameStart)
		{
			// localEulerAngles runs 0 to 360, so one tilt reads 270 to 357 and the other 3 to 90;
			// within 3 degrees of level nothing is sent and the last MoveAuto value stands.
			float _angle = Boat.transform.localEulerAngles.x;
			if(_angle>270&&_angle<357)
			{
				player.SendMessage("MoveAuto",true,SendMessageOptions.DontRequireReceiver);
			}else if(_angle>3&&_angle<90){
				player.SendMessage("MoveAuto",false,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
