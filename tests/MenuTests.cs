/*
 * Drives the game scene's menu: the bottom bar, the options and credits panels, the rewarded ad
 * and gift buttons, pause and the back key. Menu starts the Game scene directly as a later launch
 * with any extra prefs and the given duck count, written through EncryptIO. MenuFromLoading starts
 * at Loading instead, so the ads fetched there are available once the menu comes up.
 * RunEndsRolling starts a run and ends it with EndSignal after choosing a seed whose first draw
 * between 0 and 99 is the wanted roll, and the menu that returns shows or hides the reward buttons
 * according to that roll.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game scene's menu before and between runs (issue 3).</summary>
public class MenuTests
{
	/// <summary>The game scene on a later launch, with these ducks; Start has run.</summary>
	static void Menu(int ducks = 0, params (string key, object value)[] prefs)
	{
		// AppRunCount 1 is always put first; the caller's prefs follow it.
		Play.Start("Game", prefs.Prepend(("AppRunCount", 1)).ToArray());
		// The ducks are stored encrypted with the same secret key the tests read back through
		// App.Ducks, and the wait lets Start pick them up.
		EncryptIO.SetIntData("duck", ducks, EncryptIO.secretKey);
		App.Wait(0.2f);
	}

	/// <summary>As the app gets there: through Loading, which fetches the ads.</summary>
	static void MenuFromLoading(int ducks = 0)
	{
		Play.Start("Loading", ("AppRunCount", 1));
		EncryptIO.SetIntData("duck", ducks, EncryptIO.secretKey);
		// 1.5 s covers the loading scene; the assertion makes sure the menu was actually reached.
		App.Wait(1.5f);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	static bool Clickable(string name) { return App.Find(name).GetComponent<Collider>().enabled; }

	/// <summary>Starts the first run and ends it, the start button's roll coming out as that number.</summary>
	static void RunEndsRolling(int roll)
	{
		App.Click("Start");
		int seed = 0;
		while (new System.Random(seed).Next(0, 100) != roll) seed++;
		StandIn.SetSeed(seed);
		App.Find("GameManager").SendMessage("EndSignal");
		App.Wait(0.5f);
	}

	[Fact]
	public void TheBarIsLabelledAndItsScreenButtonsGoThroughLoading()
	{
		Menu();
		Assert.Equal("PENGUIN", Play.Text("Penguin/Label"));
		Assert.Equal("LOCATION", Play.Text("Location/Label"));
		Assert.Equal("FISH", Play.Text("Fish/Label"));
		Assert.Equal("PRIZE", Play.Text("Prize/Label"));
		App.Click("Penguin");
		// A screen button first loads Loading and reaches its target scene only a second later.
		Assert.Equal("Loading", Application.loadedLevelName);
		App.Wait(1);
		Assert.Equal("Penguins", Application.loadedLevelName);
	}

	[Fact]
	public void SettingRankAndAchievementOpenTheirViews()
	{
		Menu();
		App.Click("Setting");
		Assert.True(Play.Active("OptionPanel"));
		App.Click("Rank");
		Assert.True(Play.Logged("[social] Leaderboard"));
		App.Click("Achievement");
		Assert.True(Play.Logged("[social] Achievements"));
	}

	[Fact]
	public void PrizeOpensAtFifteenDucksAndTheLabelRefreshesTheBar()
	{
		Menu(14);
		Assert.Equal("14", Play.Text("DuckCount"));
		// With 14 ducks the Prize button's collider is off; at 15 it turns on with no click,
		// within half a second.
		Assert.False(Clickable("Prize"));
		EncryptIO.SetIntData("duck", 15, EncryptIO.secretKey);
		App.Wait(0.5f);
		Assert.Equal("15", Play.Text("DuckCount"));
		Assert.True(Clickable("Prize"));
		Assert.Equal("ready_btn07_off", Play.Get<UIButton>("Prize").normalSprite);
		App.Click("Prize");
		App.Wait(1);
		Assert.Equal("Gotcha", Application.loadedLevelName);
	}

	[Fact]
	public void DucksReachingFifteenInARunOpenThePrizeAndShareWhenTheMenuComesBack()
	{
		Menu(14);
		App.Click("Start");
		// Ducks rising from 14 to 17 during the run open Prize and Share once EndSignal brings the
		// menu back.
		EncryptIO.SetIntData("duck", 17, EncryptIO.secretKey);
		App.Wait(0.5f);
		App.Find("GameManager").SendMessage("EndSignal");
		App.Wait(0.5f);
		Assert.True(Clickable("Prize"));
		Assert.True(Clickable("Share"));
	}

	[Fact]
	public void TheAdRemoverIsHiddenOncePaidAndItsPurchaseIsRefused()
	{
		Menu();
		App.Click("ADRemover");
		// The purchase is refused, so ADRemove stays 0; the restart with ADRemove 1 hides the
		// button.
		Assert.True(Play.Logged("[billing] purchase failed"));
		Assert.Equal(0, PlayerPrefs.GetInt("ADRemove"));
		Menu(0, ("ADRemove", 1));
		Assert.False(Play.Active("ADRemover"));
	}

	[Fact]
	public void TheFirstStartShowsTheHintAndLaterStartsOfferNothingWithoutAnAd()
	{
		Menu();
		Assert.True(Play.Active("First"));
		// The rewarded ad that Loading fetched is used up.
		Heyzap.HZIncentivizedAd.Show();
		RunEndsRolling(95);
		Assert.False(Play.Active("First"));
		Assert.False(Play.Active("Reward"));
		// With no Reward button shown, Start stays at this height; with the reward showing it
		// moves down to -184.
		Assert.Equal(new Vector3(11.76471f, 34.21176f, 0), App.Find("Start").transform.localPosition);
	}

	[Fact]
	public void ARewardedAdThatCompletesAddsTwentyDucksOnce()
	{
		MenuFromLoading(3);
		// With an ad loaded, a roll of 60 brings up the Reward button offering 20 ducks.
		RunEndsRolling(60);
		Assert.True(Play.Active("Reward"));
		Assert.Equal("20", Play.Text("Reward/count"));
		Assert.Equal(new Vector3(11.76471f, -184, 0), App.Find("Start").transform.localPosition);
		App.Click("Reward");
		// 3 stored ducks plus the reward of 20 make 23.
		Assert.Equal(23, App.Ducks());
		// The reward is paid only once: the button's collider goes off and its background shows
		// the off sprite.
		Assert.False(Clickable("Reward"));
		Assert.Equal("ad02_btn_off", Play.Get<UISprite>("Reward/Background").spriteName);
	}

	[Fact]
	public void ARewardedAdThatDoesNotCompleteAddsNothing()
	{
		MenuFromLoading(3);
		RunEndsRolling(60);
		// An ad that does not complete pays nothing; the camera's listener is muted while it plays
		// and the game sound comes back after the result.
		StandIn.RewardedAdCompletes = false;
		App.Find("Reward").SendMessage("OnClick");
		Assert.False(Play.Get<AudioListener>("GAMECamera").enabled);
		App.Wait(0.1f);
		Assert.True(Play.Logged("incentivized_result_incomplete"));
		Assert.Equal(3, App.Ducks());
		Assert.True(Play.Get<AudioListener>("GAMECamera").enabled);
		Assert.True(Play.Active("GameSound"));
	}

	[Fact]
	public void TheGiftAddsTenDucksOnceShowsThePresentAndRefreshesTheBar()
	{
		MenuFromLoading(10);
		RunEndsRolling(95);
		App.Click("Gift");
		// 10 stored ducks plus the gift of 10 make 20, and the label reads "   +10" with its
		// leading spaces.
		Assert.Equal(20, App.Ducks());
		Assert.True(Play.Active("Present"));
		Assert.Equal("duck", Play.Text("ItemName"));
		Assert.Equal("   +10", Play.Text("ItemValue"));
		Assert.Equal("Gotcha1", Play.Get<UISprite>("BackLight").atlas.name);
		App.Wait(0.2f);
		Assert.Equal(0, StandIn.ErrorCount);
		Assert.True(Clickable("Prize"));
		// Gift stays clickable, but the second click leaves the ducks at 20.
		Assert.True(Clickable("Gift"));
		App.Click("Gift");
		Assert.Equal(20, App.Ducks());
		App.Click("PresentExit");
		Assert.False(Play.Active("Present"));
	}

	[Fact]
	public void ReviewOpensTheAddressOnceAndHeyzapItsTestSuite()
	{
		MenuFromLoading();
		RunEndsRolling(45);
		App.Click("Review");
		App.Click("Review");
		// Two clicks on Review open the address only once.
		Assert.Equal(1, StandIn.Log.Count(l => l.StartsWith("[app] OpenURL http://games.example")));
		App.Click("Heyzap");
		Assert.True(Play.Logged("[ads] mediation test suite"));
	}

	[Fact]
	public void TheBadgesShowTheStoredNewItems()
	{
		Menu(7, ("penguinAlram", 1), ("fishAlram", 1));
		Assert.Equal("7", Play.Text("DuckCount"));
		Assert.True(Play.Active("Penguin/new"));
		Assert.True(Play.Active("Fish/new"));
		// No locationAlram pref is stored, so that badge stays off.
		Assert.False(Play.Active("Location/new"));
	}

	[Fact]
	public void OptionTogglesFlipTheirSettingsAndTheCreditsOpenAndShut()
	{
		// Vibration stored as off shows as off both in memory and on the toggle.
		Menu(0, ("vibrate", 0));
		Assert.False(TempstaticMemory.isVibrateOn);
		App.Click("Setting");
		Assert.True(Play.Get<UIToggle>("Sound").value);
		Assert.False(Play.Get<UIToggle>("Vibrate").value);
		App.Click("Vibrate");
		Assert.Equal(1, PlayerPrefs.GetInt("vibrate"));
		Assert.True(TempstaticMemory.isVibrateOn);
		// Turning sound off stores 0, mutes the camera's listener and hides the GameSound object.
		App.Click("Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.False(Play.Get<AudioListener>("GAMECamera").enabled);
		Assert.False(Play.Active("GameSound"));
		// Control switches to tilt: touch becomes 0, the toggle reads true and its background is
		// hidden.
		App.Click("Control");
		Assert.Equal(0, PlayerPrefs.GetInt("touch"));
		Assert.True(Play.Get<UIToggle>("Control").value);
		Assert.False(Play.Active("Control/Background"));
		App.Click("Credit");
		Assert.True(Play.Active("CreditPanel"));
		App.Click("Ixnono");
		Assert.True(Play.Logged("[app] OpenURL http://game.developer.example/"));
		App.Click("Back");
		Assert.False(Play.Active("CreditPanel"));
		App.Click("okButton");
		Assert.False(Play.Active("OptionPanel"));
		// Setting sound back to 1 outside the panel shows on the toggle when the panel is opened
		// again.
		PlayerPrefs.SetInt("sound", 1);
		App.Click("Setting");
		Assert.True(Play.Get<UIToggle>("Sound").value);
		App.Click("Credit");
		// Closing from the credits panel closes the options panel too.
		App.Click("CreditPanel/Close");
		Assert.False(Play.Active("OptionPanel"));
	}

	[Fact]
	public void TiltControlSteersTheFlockInsteadOfTouches()
	{
		// With touch 0 the run is steered by tilt: a side touch leaves isFirstTouch false, and a
		// tilt of -0.8 sets it.
		Menu(0, ("touch", 0));
		App.Click("Start");
		App.Wait(1);
		App.Side(true, 1);
		Assert.False(TempstaticMemory.isFirstTouch);
		StandIn.Tilt(-0.8f);
		App.Wait(0.2f);
		Assert.True(TempstaticMemory.isFirstTouch);
	}

	[Fact]
	public void PauseFreezesTheRunAndResumeCountsDown()
	{
		Menu();
		App.Click("Start");
		App.Wait(1);
		App.Click("Pause");
		// A timeScale of 0 freezes the time label for the two seconds waited.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Active("PausePanel"));
		string time = Play.Text("Time");
		App.Wait(2);
		Assert.Equal(time, Play.Text("Time"));
		App.Click("Resume");
		App.Wait(1);
		// Resume counts down, showing "2" after one second; the run carries on about three seconds
		// after the click.
		Assert.Equal("2", Play.Text("PausePanel/Count"));
		App.Wait(2.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Play.Active("PausePanel"));
		Assert.True(TempstaticMemory.isGameStart);
		// Losing focus during a run pauses it again.
		App.Command("focus false");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Active("PausePanel"));
	}

	[Fact]
	public void TheBackKeyClosesTheOptionsElsePausesARunElseQuits()
	{
		Menu();
		App.Click("Setting");
		// Escape closes the options first, pauses a running game next, and quits only when pressed
		// while paused.
		App.Command("key Escape");
		Assert.False(Play.Active("OptionPanel"));
		Assert.False(Play.Logged("[app] Quit"));
		App.Click("Start");
		App.Command("key Escape");
		Assert.True(Play.Active("PausePanel"));
		Assert.False(Play.Logged("[app] Quit"));
		App.Command("key Escape");
		Assert.True(Play.Logged("[app] Quit"));
	}

	[Fact]
	public void ThePresentsButtonStartsTheFirstRunOrClosesIt()
	{
		Menu();
		// The present panel is forced on: its ok button starts the first run, hides the bottom bar
		// and counts a game; the second time it only closes.
		App.Find("Present").SetActive(true);
		App.Wait(0.1f);
		App.Click("PresentOk");
		Assert.True(TempstaticMemory.isGameStart);
		Assert.False(Play.Active("BottomButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameCount"));
		App.Find("Present").SetActive(true);
		App.Wait(0.1f);
		App.Click("PresentOk");
		Assert.False(Play.Active("Present"));
	}

	[Fact]
	public void TheScenesSoundFollowsTheSettingAndTheRun()
	{
		// Sound stored as off mutes the camera's listener at start.
		Menu(0, ("sound", 0));
		Assert.False(Play.Get<AudioListener>("GAMECamera").enabled);
		Menu();
		Assert.True(Play.Active("GameSound"));
		App.Click("Start");
		Assert.True(Play.Active("BGM"));
		Assert.True(Play.Active("MoveSound"));
		// Ending the run stops the move sound while the background music keeps playing.
		App.Find("GameManager").SendMessage("EndSignal");
		Assert.False(Play.Active("MoveSound"));
		Assert.True(Play.Active("BGM"));
	}
}
