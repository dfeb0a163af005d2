/*
 * Refreshes the in-game labels each frame from shared static state and accumulates play time while
 * TempstaticMemory.isGameStart is set. time feeds the time label, while _time is published to
 * TempstaticMemory.currentTime and through duringTime.
 */
using UnityEngine;

public class ScoreDisplay : MonoBehaviour {
	public UILabel timeLable;		
	public UILabel penGuinLabel;	
	public UILabel duckLabel;		
	public UILabel fishLabel;		
	
	float[] phaseTime = new float[7]{15,17,19,21,23,25,27};
	private float time ;
	
	public float questTime = 15;
	
	private float _time;
	int stageLevel;
	
	public UILabel addCount_duck;
	public UILabel addCount_penguin;
	
	bool oneTimeDetector;
	
	// Use this for initialization
	void Start () {
		// On the very first game, these labels start hidden. Update shows them on the first
		// running frame through oneTimeDetector, but keeps the time label hidden on a first
		// install.
		if(TempstaticMemory.firstGameStart)
		{
			penGuinLabel.gameObject.SetActive(false);
			timeLable.gameObject.SetActive(false);
			fishLabel.gameObject.SetActive(false);
			oneTimeDetector = true;
		}	
		timeLable.trueTypeFont = TempstaticMemory.numeric_Font_Name;
		penGuinLabel.trueTypeFont = TempstaticMemory.numeric_Font_Name;
		duckLabel.trueTypeFont = TempstaticMemory.numeric_Font_Name;
		fishLabel.trueTypeFont = TempstaticMemory.numeric_Font_Name;
		
		addCount_penguin.trueTypeFont = TempstaticMemory.numeric_Font_Name;
		addCount_duck.trueTypeFont = TempstaticMemory.numeric_Font_Name;
	}
	
	/// <summary>
	/// Write-only and additive: assigning 5 when questTime is 15 makes it 20.
	/// </summary>
	public float addQuestTime
	{ set{questTime+=value;}}
	
	void EndGameProcess()
	{
		penGuinLabel.gameObject.SetActive(false);
		fishLabel.gameObject.SetActive(false);
	}
	
	
	bool resultOneTime = true;

	// Update is called once per frame
	void Update ()
	{
		// "0#" pads to two digits, so 7 becomes "07". This line runs even while the game is not
		// started.
		penGuinLabel.text = TempstaticMemory.penguinCount.ToString("0#");
		
		if(TempstaticMemory.isGameStart)
		{
			time += Time.deltaTime;
			_time+=Time.deltaTime;	
			TempstaticMemory.currentTime = _time;
			timeLable.text = time.ToString("0#");
			fishLabel.text = TempstaticMemory.fishValue.ToString("0#");
						//게임 실행중
			if(oneTimeDetector)
			{
				oneTimeDetector = false;
				penGuinLabel.gameObject.SetActive(true);
				timeLable.gameObject.SetActive(!TempstaticMemory.isFirstInstall);
				fishLabel.gameObject.SetActive(true);
			}
			// When stageLevel is positive, the label counts down from questTime. Once time passes
			// questTime, play stops and QuestEndProcess is sent up the hierarchy, where a missing
			// receiver is ignored.
			if(stageLevel>0)
			{
				if(time > questTime)
				{					
					TempstaticMemory.isGameStart=false;
					
					SendMessageUpwards("QuestEndProcess",SendMessageOptions.DontRequireReceiver);
					
				}
				timeLable.text=(questTime-time).ToString("0#");
			}
			else
			{
				timeLable.text = time.ToString("0#");
			}
		}
		
	}
	
	public float duringTime
	{
		get{return _time;}
	}
}
