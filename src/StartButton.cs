/*
 * Lays out the start button and an optional reward button each time the menu is enabled. On the
 * very first game, only the "First" child is shown instead. Otherwise a roll from 0 to 99,
 * adjusted by run and game counts, decides the layout. Either the start button stays large on its
 * own, or it shrinks under a large reward button that is renamed and re-skinned as a review,
 * reward or gift button.
 */
using UnityEngine;

public class StartButton : MonoBehaviour
{
	public Transform _StartButton;
	public Transform _RewardButton;

	Vector3 bigButtonPos = new Vector3(11.76471f,34.21176f,0);
	Vector3 bigButtonScale = new Vector3(0.9411764f,0.9411764f,0.9411764f);
	
	Vector3 smallButtonPos = new Vector3(11.76471f,-184,0);
	Vector3 smallButtonScale = new Vector3(0.6f,0.6f,0.6f);
	
	UILabel duckCount;
	public UISprite rewardButtonSprite;
	void Awake()
	{
	}
	
	void OnEnable()
	{
		//어플을 최초 실행했다면? 튜토리얼 표시,
		if(TempstaticMemory.firstGameStart)
		{
			transform.FindChild("First").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("First").gameObject.SetActive(false);
			
			if(!TempstaticMemory.isPhone)
			{
				// Non-phone screens get larger scales, and these fields keep the new values for
				// later enables.
				bigButtonScale = new Vector3(1f,1f,1f);
				smallButtonScale = new Vector3(0.7f,0.7f,0.7f);
			}
			
			ProcessRandDisplay ();
		}
	}
	
	/// <summary>
	/// Final roll ranges: below 40 shows the start button only, 40–49 gives Review, 50–89 Reward
	/// and 90–99 Gift. With AppRunCount 1 and GameCount 7, the roll is forced to 0. A roll of 1
	/// when ReviewCount is 1 becomes 80, a Reward. When no incentivized ad is available, the roll
	/// is always 0.
	/// </summary>
	void ProcessRandDisplay()
	{
		int rand = UnityEngine.Random.Range(0,100);
		int gameCount = PlayerPrefs.GetInt("GameCount",0);
		int appRun = PlayerPrefs.GetInt("AppRunCount",0);
		duckCount = _RewardButton.FindChild("count").GetComponent<UILabel>();
		duckCount.gameObject.SetActive(true);
		
		if(appRun>1)
		{
			if(gameCount!= 0 && gameCount%2==0 && rand==2)
			{
				rand = 0;
			}
		}
		else
		{
			if(gameCount >= 5  && gameCount%2==1)
			{
				rand = 0;
			}
		}	
		if(PlayerPrefs.GetInt("ReviewCount",0)==1 && rand == 1)
		{
			rand = 80;
		}
		//비디오가 없다면? 그 어떤것도 보여지지 말라.
		if(!Heyzap.HZIncentivizedAd.IsAvailable()) rand=0;
			
		if(rand<40)
		{
			_StartButton.localPosition = bigButtonPos;
			_StartButton.localScale = 	 bigButtonScale;
			_RewardButton.gameObject.SetActive(false);
		}
		else
		{
			_RewardButton.gameObject.SetActive(true);
			_StartButton.localPosition = smallButtonPos;
			_StartButton.localScale = 	 smallButtonScale;
			_RewardButton.localPosition = bigButtonPos;
			_RewardButton.localScale = 	 bigButtonScale;
			
			if(rand<50)
			{
				_RewardButton.name = "Review";
				
				rewardButtonSprite.spriteName="ad01";
				duckCount.gameObject.SetActive(false);
			}
			else if(rand<90) 
			{
				_RewardButton.name="Reward";
				rewardButtonSprite.spriteName="ad02";
				duckCount.transform.localPosition = new Vector3(38,-67);
				duckCount.color = Color.yellow;
				duckCount.text="20";
			}
			else
			{
				_RewardButton.name="Gift";
				rewardButtonSprite.spriteName="ad03";
				duckCount.transform.localPosition = new Vector3(14,-76);
				duckCount.text="10";
				duckCount.color = Color.white;
				
			}
			// Keeps the UIButton's normal sprite equal to the sprite just chosen.
			_RewardButton.GetComponent<UIButton>().normalSprite = rewardButtonSprite.spriteName;
		}
	}
}
