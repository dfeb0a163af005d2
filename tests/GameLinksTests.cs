using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the team, location and share screens change in the game scene.</summary>
public class GameLinksTests
{
	static void Game(string scene, params (string key, object value)[] prefs)
	{
		// AppRunCount 1 is always appended after the caller's prefs. The half-second wait lets the
		// scene finish its opening frames before a test reads it.
		Play.Start(scene, prefs.Append(("AppRunCount", 1)).ToArray());
		App.Wait(0.5f);
	}

	/// <summary>The flock of a run started from the menu.</summary>
	static CharacterMove[] Flock()
	{
		App.Click("Start");
		CharacterMove[] flock = App.Find("Player").GetComponentsInChildren<CharacterMove>();
		Assert.Equal(5, flock.Length);
		return flock;
	}
	/// <summary>
	/// Throws if the child path is missing or has no SpriteRenderer, so a wrong path fails the test
	/// instead of returning a name.
	/// </summary>
	static string Art(Component c, string path) { return c.transform.Find(path).GetComponent<SpriteRenderer>().sprite.name; }
	static string Island()
	{
		Transform ice = App.Find("iceCollection").transform;
		// Single fails when no ice_ child is active or more than one is, so this also checks that
		// exactly one island is shown.
		return Enumerable.Range(0, ice.childCount).Select(ice.GetChild).Single(t => t.gameObject.activeSelf && t.name.StartsWith("ice_")).name;
	}

	/// <summary>A run started in place, then one started by the Start button's reload; both end at once.</summary>
	static void TwoRuns()
	{
		for (int run = 0; run < 2; run++)
		{
			App.Click("Start");
			App.Wait(0.2f);
			App.Find("GameManager").SendMessage("EndSignal");
			App.Wait(0.2f);
		}
	}

	static (int, int) PngSize()
	{
		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Score.png"));
		// Reads only the low two bytes of the big-endian IHDR width (bytes 16 to 19) and height
		// (bytes 20 to 23), so it holds for sizes below 65536.
		return ((png[18] << 8) | png[19], (png[22] << 8) | png[23]);
	}

	[Fact]
	public void TheNextRunsFlockIsTheChosenTeamWithItsSkill()
	{
		// selectPenguinTeam holds the team number less one: 1 gives Penguin_2_ art here, and 4
		// gives team 5 below.
		Game("Game", ("specialPenguin", 3), ("selectPenguinTeam", 1));
		CharacterMove[] flock = Flock();
		Assert.All(flock, p => Assert.StartsWith("Penguin_2_", Art(p, "Body/penguin")));
		// Team 2's skill: weight +30%, once also in a run that the Start button's reload begins.
		Assert.All(flock, p => Assert.Equal(637f, p.GetComponent<Rigidbody>().mass, 2));
		App.Find("GameManager").SendMessage("EndSignal");
		App.Click("Start");
		App.Wait(0.5f);
		Assert.All(App.Find("Player").GetComponentsInChildren<Rigidbody>(), p => Assert.Equal(637f, p.mass, 2));
		Assert.Equal(0, StandIn.ErrorCount);
	}

	[Fact]
	public void TheFrictionSkillHoldsThroughTheWeather()
	{
		Game("Game", ("selectPenguinTeam", 4));
		CharacterMove[] flock = Flock();
		GameManager gm = Play.Get<GameManager>("GameManager");
		App.Wait(0.2f);
		// Team 5's skill: friction +30% on the ice's 0.03, snow's 7 times that, and back after it.
		Assert.All(flock, p => Assert.Equal(0.039f, p.GetComponent<SphereCollider>().material.dynamicFriction, 4));
		// Snow's friction is read with no wait, which relies on the coroutine's code before its
		// first yield running inside StartCoroutine. Traced: 0.03 × 1.3 = 0.039, and × 7 gives
		// 0.273.
		gm.StartCoroutine("ChangeToSnow");
		Assert.All(flock, p => Assert.Equal(0.273f, p.GetComponent<SphereCollider>().material.staticFriction, 4));
		gm.SendMessage("ClearWeahter");
		Assert.All(flock, p => Assert.Equal(0.039f, p.GetComponent<SphereCollider>().material.staticFriction, 4));
	}

	[Theory]
	[InlineData(1 << 17, 0, 18, 2400f)]
	[InlineData(0, 1 << 12, 32, 2800f)]
	public void TheRandomTeamIsDrawnFromAllOpenTeamsAndGetsItsSkill(int first, int second, int team, float wind)
	{
		// Each row opens one team through a single bit of one mask and asks for a random team with
		// -1. The drawn team's art and wind can then be checked directly.
		Game("Game", ("specialPenguin", first), ("specialPenguin2", second), ("selectPenguinTeam", -1));
		CharacterMove[] flock = Flock();
		Assert.All(flock, p => Assert.StartsWith("Penguin_" + team + "_", Art(p, "Body/penguin")));
		// Team 18's skill: wind -40%; team 32's: wind -30%.
		Assert.All(flock, p => Assert.Equal(wind, p.windPower, 2));
	}

	[Fact]
	public void TheLocationSetsTheBackgroundIslandPredatorAndItsOwnFish()
	{
		Game("Game", ("skinNumber", 8));
		Assert.Equal("background_08", App.Find("BgSprite").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("ice_06", Island());
		App.Click("Start");
		// Phase 1 of the run (5 s in) brings the predator.
		App.Find("GameManager").SendMessage("PhaseState", 1);
		App.Wait(0.1f);
		Assert.NotNull(App.Find("Shark").transform.Find("CrocodileModel(Clone)"));

		// The fish of every location (getFishIndex_wholeSpace), and location 8's own: index 13.
		int[] everywhere = { 0, 1, 3, 10, 14, 15, 18, 19, 20, 22, 24, 25, 26, 27, 30, 31, 34, 35, 37 };
		ObjectPool pool = ObjectPool.getInstance();
		string[] fish = Enumerable.Range(0, 300).Select(_ => Art(pool.GetObjectWithType("Fish").transform, "fish")).Distinct().ToArray();
		Assert.Contains("Fish_14", fish);
		// everywhere holds zero-based indexes while names count from one, so index 0 is Fish_1.
		// Any name left after removing those and Fish_14 fails the test.
		Assert.Empty(fish.Except(everywhere.Select(i => "Fish_" + (i + 1))).Except(new[] { "Fish_14" }));
	}

	[Theory]
	[InlineData(2, null, "bg02(Clone)", "ice_01")]
	[InlineData(22, null, "bg22(Clone)", "ice_04")]
	// 0 draws from the owned locations: here only location 23.
	[InlineData(0, "1111111111111111111111211111", "background_23", "ice_01")]
	public void TheBackgroundIsAPrefabOrASpriteARandomOwnedOneForZeroAndPicksTheIsland(int skin, string owned, string art, string island)
	{
		// A null owned keeps the default ownership. In the given string the only 2 sits at index
		// 22, read as location 23, just as GotchaTests reads index 23 as location 24.
		Game("Game", ("skinNumber", skin), ("ownSkin", owned ?? TempstaticMemory.ownSkinDefault));
		Transform prefab = App.Find("BackGroundImg").transform;
		SpriteRenderer sprite = App.Find("BgSprite").GetComponent<SpriteRenderer>();
		// A prefab background appears as BackGroundImg's first child. With none, the name comes
		// from BgSprite, which must then be the only one enabled.
		Assert.Equal(art, prefab.childCount > 0 ? prefab.GetChild(0).name : sprite.sprite.name);
		Assert.Equal(prefab.childCount == 0, sprite.enabled);
		Assert.Equal(island, Island());
	}

	[Fact]
	public void ShareOpensAfterARunAndSharesTheTeamAndLocationPicture()
	{
		Game("Game", ("selectPenguinTeam", 4), ("skinNumber", 12));
		Assert.Equal("Share: not clickable", App.Click("Share"));
		TwoRuns();
		Assert.Equal("ok", App.Click("Share"));
		Assert.True(Play.Active("SharePanel"));
		Assert.Equal("penguins_05_1", Play.Get<UISprite>("SharePenguin1").spriteName);
		Assert.Equal("penguin_display_1", Play.Get<UISprite>("SharePenguin1").atlas.name);
		Assert.Equal("shareback_12", Play.Get<UISprite>("ShareBG").spriteName);
		Assert.Equal("Share_display_02", Play.Get<UISprite>("ShareBG").atlas.name);
		App.Wait(2);
		Assert.False(Play.Active("SharePanel"));
		// Once the panel has closed, Score.png has been written, and the share sends exactly one
		// startActivity with the file attached as EXTRA_STREAM.
		Assert.Equal((1056, 602), PngSize());
		Assert.Single(StandIn.AndroidCalls, c => c.EndsWith("startActivity(android.content.Intent)"));
		Assert.Contains(StandIn.AndroidCalls, c => c.StartsWith("android.content.Intent.putExtra(EXTRA_STREAM"));
	}

	[Fact]
	public void OnAPadTheGameCapturesThePadsPart()
	{
		string device = SystemInfo.deviceName;
		try
		{
			// Set before the scene opens so the scene's device check sees a pad. finally restores
			// the real name even when an assertion fails.
			SystemInfo.deviceName = "iPad";
			Game("Game_pad");
			TwoRuns();
			App.Click("Share");
			App.Wait(2);
			Assert.Equal((1102, 642), PngSize());
		}
		finally { SystemInfo.deviceName = device; }
	}
}
