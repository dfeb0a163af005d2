/*
 * Opens the Gotcha prize scene with a given duck count and checks the draw. A box costs 15 ducks
 * unless it is the first draw after install, and StandIn.SetSeed fixes whether a team or a
 * location is won. The prize is written to the prefs and applied through the Loading scene.
 * StandIn records achievements, Android calls and requested scenes, which tests read after waits.
 * Share writes Score.png, whose size is read from the file header.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GotchaTests
{
	static void StartWithDucks(int ducks, params (string key, object value)[] prefs)
	{
		Play.Open("Prize", ducks, prefs);
		Assert.Equal("Gotcha", Application.loadedLevelName);
	}

	static string Sprite(string name) { return Play.Get<UISprite>(name).spriteName; }
	static string Atlas(string name) { return Play.Get<UISprite>(name).atlas.name; }

	// The PNG's width and height from its IHDR chunk.
	static (int, int) PngSize()
	{
		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Score.png"));
		// Checks the first four signature bytes, then reads width and height as four big-endian
		// bytes each.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		return ((png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19], (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
	}

	[Fact]
	public void PhoneScreenShowsTheTitlePlacesTheDuckCounterAndPlaysMusic()
	{
		StartWithDucks(20);
		Assert.Equal("PRIZE DRAW", Play.Text("Title"));
		Assert.Equal(new Vector3(-199.86f, 551f, 0), App.Find("DuckUI").transform.localPosition);
		Assert.True(Play.Get<AudioSource>("BGM").enabled && Play.Get<AudioSource>("Drum").enabled);
		// Pangpare shows only after a draw.
		Assert.False(Play.Active("Pangpare"));
	}

	[Fact]
	public void PadScreenWithSoundOffPlacesTheCounterCapturesItsSizeAndExitsToThePadGame()
	{
		string device = SystemInfo.deviceName;
		try
		{
			SystemInfo.deviceName = "iPad";
			// sound 0 turns off both audio sources. On a pad the counter moves, the capture is
			// larger, and Exit asks for Game_pad instead of Game.
			StartWithDucks(20, ("sound", 0));
			Assert.Equal(new Vector3(-256f, 510f, 0), App.Find("DuckUI").transform.localPosition);
			Assert.False(Play.Get<AudioSource>("BGM").enabled || Play.Get<AudioSource>("Drum").enabled);
			App.Click("box_1");
			App.Click("Share");
			App.Wait(2);
			Assert.Equal((1433, 1104), PngSize());
			App.Click("Exit");
			App.Wait(1);
			Assert.Equal("Game_pad", StandIn.Requested);
		}
		finally { SystemInfo.deviceName = device; }
	}

	[Fact]
	public void ADrawCostsFifteenDucksLocksTheBoxesAndRetryNeedsFifteenMore()
	{
		StartWithDucks(20);
		App.Click("box_2");
		// 20 ducks less one draw leaves 5, so a draw costs 15. With 5 left, Retry shows its
		// disabled sprite and ignores clicks.
		Assert.Equal(5, App.Ducks());
		Assert.All(new[] { "box_1", "box_2", "box_3" }, b => Assert.False(App.Find(b).GetComponent<BoxCollider>().enabled));
		Assert.False(Play.Active("GotCha_select_panel"));
		Assert.True(Play.Active("Pangpare"));
		Assert.Equal("RETRY", Play.Text("Gotcha/Pangpare/Retry/Label"));
		Assert.Equal("ready_btn07_dis", Sprite("Gotcha/Pangpare/Retry/Background"));
		Assert.Equal("Retry: not clickable", App.Click("Retry"));
	}

	[Fact]
	public void TheFirstDrawAfterInstallIsFree()
	{
		StartWithDucks(20);
		// Set after the scene opens but before the click, so only the draw reads it. That draw
		// costs nothing, clears the flag, and the 20 ducks still allow Retry.
		TempstaticMemory.isFirstInstall = true;
		App.Click("box_3");
		Assert.Equal(20, App.Ducks());
		Assert.False(TempstaticMemory.isFirstInstall);
		Assert.True(App.Find("Retry").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void ATeamPrizeIsOwnedShownAndAppliedThroughLoading()
	{
		StartWithDucks(20);
		// Seed 7 makes box_1 give team 22. After Apply, selectPenguinTeam is 21, the team number
		// less one, and the scene passes through Loading before asking for Game.
		StandIn.SetSeed(7);
		App.Click("box_1");
		Assert.Equal("penguins_22_1", Sprite("image_penguin"));
		Assert.Equal("WIZZARD PENGUIN", Play.Text("ItemName"));
		Assert.False(Play.Active("image_skin"));
		Assert.Equal(1 << 2, PlayerPrefs.GetInt("specialPenguin2"));
		Assert.Equal(2, PlayerPrefs.GetInt("OwnPenguinTeam"));
		Assert.Equal(1, PlayerPrefs.GetInt("penguinAlram"));
		App.Click("Apply");
		Assert.Equal(21, PlayerPrefs.GetInt("selectPenguinTeam"));
		Assert.Equal("Loading", Application.loadedLevelName);
		App.Wait(1);
		Assert.Equal("Game", StandIn.Requested);
	}

	[Fact]
	public void ALocationPrizeIsOwnedShownAndApplied()
	{
		StartWithDucks(20);
		// Seed 0 gives location 24, marked by a 2 at index 23 of ownSkin. Apply sets skinNumber in
		// both the prefs and TempstaticMemory and leaves selectPenguinTeam unset.
		StandIn.SetSeed(0);
		App.Click("box_1");
		Assert.Equal("location_items_24", Sprite("image_skin"));
		Assert.Equal("location1", Atlas("image_skin"));
		Assert.Equal("LOCATION 24", Play.Text("ItemName"));
		Assert.False(Play.Active("image_penguin"));
		Assert.Equal('2', PlayerPrefs.GetString("ownSkin")[23]);
		Assert.Equal(1, PlayerPrefs.GetInt("skinAlram"));
		App.Click("Apply");
		Assert.Equal(24, PlayerPrefs.GetInt("skinNumber"));
		Assert.Equal(24, TempstaticMemory.skinNumber);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(-1, PlayerPrefs.GetInt("selectPenguinTeam", -1));
	}

	[Fact]
	public void ADrawnLocation28IsAppliedAndThenMarkedInTheList()
	{
		StartWithDucks(20);
		StandIn.SetSeed(4);
		App.Click("box_1");
		Assert.Equal("LOCATION 28", Play.Text("ItemName"));
		App.Click("Apply");
		App.Wait(1);
		// Here Game is actually loaded after the wait, so its Location list can be opened and
		// checked for the new prize.
		Assert.Equal("Game", Application.loadedLevelName);
		App.Click("Location");
		App.Wait(1);
		Assert.Equal("2 / 28", Play.Text("skin_count"));
		Assert.Equal(Color.yellow, App.Find("Skin_28/Name").GetComponent<UILabel>().color);
		Assert.True(Play.Active("Skin_28/lock"));
		Assert.Equal("bg_28", Play.Get<UISprite>("changeSkinBack").spriteName);
	}

	[Fact]
	public void TheDrawOfThe31stTeamPaysThePenguinCollectionOnce()
	{
		// Starting at 30 owned teams, the draw makes 31 and reports the achievement at 100, which
		// adds team 28 as bit 9. Reporting 100 again leaves the count at 32, so the reward is paid
		// once.
		StartWithDucks(20, ("OwnPenguinTeam", 30));
		StandIn.SetSeed(7);
		App.Click("box_1");
		Assert.Equal(100, StandIn.Achievements["ACHIEVEMENT_ID_PENGUIN_MASTER"]);
		// Team 22 drawn, then team 28 paid by the achievement: 30 + 2.
		Assert.Equal(1 << 2 | 1 << 9, PlayerPrefs.GetInt("specialPenguin2"));
		Assert.Equal(32, PlayerPrefs.GetInt("OwnPenguinTeam"));
		Assert.Equal(1, PlayerPrefs.GetInt("penguinAlram"));
		GameCenterManager.ReportProgress("ACHIEVEMENT_ID_PENGUIN_MASTER", 100);
		Assert.Equal(32, PlayerPrefs.GetInt("OwnPenguinTeam"));
	}

	[Fact]
	public void TheDuckCounterShowsTheCountAndFollowsADraw()
	{
		StartWithDucks(20);
		// The counter text is read only after short waits, both after the scene opens and after
		// the draw.
		App.Wait(0.2f);
		Assert.Equal("20", Play.Text("DuckUI/DuckCount"));
		App.Click("box_2");
		App.Wait(0.3f);
		Assert.Equal("5", Play.Text("DuckUI/DuckCount"));
	}

	[Fact]
	public void RetryDrawsAgainAndBothExitsGoBackToTheGameThroughLoading()
	{
		StartWithDucks(40);
		App.Click("box_1");
		App.Click("Retry");
		Assert.Equal("Gotcha", Application.loadedLevelName);
		// The scene shows after its first frame: its boxes hear a click at once.
		App.Click("box_1");
		// 40 ducks less two draws of 15 leaves 10: one draw before Retry reloaded Gotcha and one
		// after.
		Assert.Equal(10, App.Ducks());
		App.Click("Exit");
		Assert.Equal("Loading", Application.loadedLevelName);
		App.Wait(1);
		Assert.Equal("Game", StandIn.Requested);

		StartWithDucks(40);
		// Gotcha_exit also leaves Game in TempstaticMemory.sceneName before Loading asks for it.
		App.Click("Gotcha_exit");
		Assert.Equal("Loading", Application.loadedLevelName);
		App.Wait(1);
		Assert.Equal("Game", TempstaticMemory.sceneName);
		Assert.Equal("Game", StandIn.Requested);
	}

	[Fact]
	public void ShareWritesThePngAndSendsOneIntentAttachingItOnlyWhenWritten()
	{
		StartWithDucks(20);
		App.Click("box_1");
		App.Click("Share");
		App.Wait(2);
		Assert.Equal((1008, 1035), PngSize());
		Assert.Single(StandIn.AndroidCalls, c => c.EndsWith("startActivity(android.content.Intent)"));
		Assert.Contains(StandIn.AndroidCalls, c => c.StartsWith("android.content.Intent.putExtra(EXTRA_STREAM"));

		StartWithDucks(20);
		// A directory at the PNG's path stops the file from being written. The share still starts
		// one activity but attaches no EXTRA_STREAM.
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Score.png"));
		App.Click("box_1");
		App.Click("Share");
		App.Wait(2);
		Assert.Single(StandIn.AndroidCalls, c => c.EndsWith("startActivity(android.content.Intent)"));
		Assert.DoesNotContain(StandIn.AndroidCalls, c => c.Contains("EXTRA_STREAM"));
	}

	[Fact]
	public void PrizeDrawsSkipTheAchievementTeamsAndLocations()
	{
		Play.Start("Loading", ("AppRunCount", 1));
		// 3000 draws over 27 allowed teams give each about 111 tries, so every allowed number is
		// expected to appear. Range(3, 30) covers 3 to 32, and Range(2, 27) below covers 2 to 28.
		int[] teams = Enumerable.Range(0, 3000).Select(_ => PenguinsData.getInstance().getGotchaNumber()).ToArray();
		Assert.Equal(Enumerable.Range(3, 30).Except(new[] { 18, 24, 29 }), teams.Distinct().OrderBy(n => n));
		int[] maps = Enumerable.Range(0, 3000).Select(_ => MapsData.getInstance().random_map_gotcha()).ToArray();
		Assert.Equal(Enumerable.Range(2, 27).Except(new[] { 20, 26 }), maps.Distinct().OrderBy(n => n));
	}

	[Theory]
	[InlineData(28, "image_penguin", "penguins_03_1", "penguin_display_1")]
	[InlineData(60, "image_penguin", "penguins_15_1", "penguin_display_1")]
	[InlineData(9, "image_penguin", "penguins_16_1", "penguin_display_2")]
	[InlineData(34, "image_penguin", "penguins_26_1", "penguin_display_2")]
	[InlineData(150, "image_penguin", "penguins_27_1", "penguin_display_3")]
	[InlineData(8, "image_skin", "location_items_06", "location1")]
	public void PrizePicturesComeFromTheAtlasOfTheirNumber(int seed, string image, string sprite, string atlas)
	{
		// Rows sit on each side of an atlas edge: 15 and 16 split penguin_display_1 from
		// penguin_display_2, and 26 and 27 split penguin_display_2 from penguin_display_3.
		StartWithDucks(20);
		StandIn.SetSeed(seed);
		App.Click("box_1");
		Assert.Equal(sprite, Sprite(image));
		Assert.Equal(atlas, Atlas(image));
	}
}
