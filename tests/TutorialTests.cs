using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// Runs frames until the condition holds, at most that long.
	static void Until(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) App.Wait(0.1f);
		Assert.True(done());
	}

	static bool Struck() { return Play.Active("Tutorial/Boat/LeftPosition/iceEffect") || Play.Active("Tutorial/Boat/RightPosition/iceEffect"); }

	[Fact]
	public void FirstLaunchRunsTheTutorialToTheDuckPresentAndThenTheGame()
	{
		Play.Start("Loading");
		App.Wait(0.1f);
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.True(Play.Active("1") && Play.Active("bg"));
		App.Click("Tuto_Ok_Button");
		Assert.True(TempstaticMemory.isGameStart);
		Assert.True(Play.Active("TouchFinger"));
		Assert.False(Play.Active("TutoDescription"));

		App.Side(true, 0.2f);
		App.Wait(0.1f);
		Assert.False(Play.Active("Left"));
		Assert.True(Play.Active("Right"));
		App.Side(false, 0.2f);
		App.Wait(0.1f);
		Assert.False(Play.Active("TouchFinger"));

		// A gift shows its finger hint, and tapping it brings its penguins aboard.
		Until(() => Play.Active("Gift/Tuto"), 9);
		int before = TempstaticMemory.penguinCount;
		App.Touch("Gift");
		Assert.True(TempstaticMemory.penguinCount > before);
		Assert.Equal("+" + (TempstaticMemory.penguinCount - before), Play.Text("AddPenguin"));
		Until(() => Play.Active("Shark"), 1);

		// A UFO with its hint is tapped; meanwhile the shark strikes a side of the floe.
		Until(() => Play.Active("Tutorial/UfoCreate/UFO/UFO/Tuto"), 7);
		App.Touch("UFO");
		Assert.True(Play.Active("UFO_Broken"));
		Until(Struck, 7);

		// The mine is tapped; 1.7 s later the description returns, the screen fades, the present shows.
		Until(() => App.Find("Tutorial/Mine/Mine") != null, 1);
		App.Touch("Mine");
		Assert.True(Play.Get<MineMove>("Tutorial/Mine/Mine").isfalldown);
		App.Wait(1.5f);
		Assert.False(Play.Active("TutoDescription"));
		App.Wait(0.3f);
		Assert.True(Play.Active("TutoDescription"));
		Assert.False(Play.Active("Tuto_Ok_Button") || Play.Active("Present"));
		Assert.False(TempstaticMemory.isGameStart);
		App.Wait(2.2f);
		Assert.True(Play.Get<UISprite>("BGSprite").alpha >= 1f);
		Assert.True(Play.Active("Present"));
		Assert.Equal("duck", Play.Text("ItemName"));
		Assert.Equal("   +100", Play.Text("ItemValue"));

		App.Click("PresentOk");
		Assert.Equal(1, PlayerPrefs.GetInt("AppRunCount"));
		Assert.Equal(100, App.Ducks());
		Assert.Equal("Loading", Application.loadedLevelName);
		App.Wait(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(0, StandIn.ErrorCount);
	}

	[Fact]
	public void LosingEveryPenguinReloadsTheTutorialWhichGoesOn()
	{
		Play.Start("Loading");
		App.Wait(0.1f);
		App.Click("Tuto_Ok_Button");
		App.Side(true, 0.2f);
		App.Side(false, 0.2f);
		TutorialManager first = Play.Get<TutorialManager>("Tutorial");
		foreach (Transform penguin in App.Find("Tutorial/Player").transform) penguin.position = new Vector3(0, -40, 0);
		App.Wait(0.2f);
		Assert.NotSame(first, Play.Get<TutorialManager>("Tutorial"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Play.Active("1"));

		// The run goes on at once: the new flock stands on the floe, and OK starts stage 1 again.
		App.Wait(1);
		Assert.Equal(5, TempstaticMemory.penguinCount);
		foreach (Transform penguin in App.Find("Tutorial/Player").transform) Assert.InRange(penguin.position.x, -3f, 3f);
		App.Click("Tuto_Ok_Button");
		Assert.True(Play.Active("TouchFinger"));
		App.Side(true, 0.2f);
		App.Side(false, 0.2f);
		App.Wait(0.1f);
		Assert.False(Play.Active("TouchFinger"));
		Until(() => Play.Active("Gift"), 1);
		Assert.Equal(0, StandIn.ErrorCount);
	}

	[Fact]
	public void OnlyTheFirstTutorialMineComesAtOnceAndEachExplosionTakesTheNextPieceOfIce()
	{
		Play.Start("Loading");
		App.Wait(0.1f);
		TutorialManager manager = Play.Get<TutorialManager>("Tutorial");
		CreateFishControl mines = manager.mineCreate;
		mines.isTutorial = true;
		mines.SendMessage("StartGame");
		App.Wait(0.8f);
		Assert.Equal(1, mines.transform.childCount);
		// The next one keeps to the time table (10 s or more), not the tutorial's 0.7 s.
		App.Wait(4.5f);
		Assert.Equal(1, mines.transform.childCount);

		// What an untapped mine's explosion sends: the first takes piece 1, the next piece 2.
		manager.SendMessage("IslandSmall", true);
		manager.SendMessage("IslandSmall", true);
		Assert.Null(App.Find("ice_01_piece_01").transform.parent);
		Assert.Null(App.Find("ice_01_piece_02").transform.parent);
		Assert.Equal(3, TempstaticMemory.iceStageCount);
		Assert.Equal(0, StandIn.ErrorCount);

		// Paused as after the tapped mine, explosions past the sixth drop nothing and log no error.
		manager.SendMessage("TutoPause");
		for (int i = 0; i < 6; i++) manager.SendMessage("IslandSmall", true);
		Assert.Equal(0, StandIn.ErrorCount);
	}
}
