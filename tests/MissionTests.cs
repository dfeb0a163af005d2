/*
 * Checks what the game reports to the sign-in service as achievement progress and which rewards it
 * pays. Each test seeds lifetime counters in PlayerPrefs, plays a run through Play.Run, taps or
 * ends it, and reads the reported percentages back with Kept. Progress is the counter over the
 * tier's target as a percentage, capped at 100; a tier reaching 100 pays ducks or a special team
 * once. Tolerance compares percentages within 0.01 by default, since values such as one third come
 * back rounded.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MissionTests
{
	// What the sign-in service keeps for a live id ("UFO_30", "TIME_1"), -1 when nothing was reported.
	static double Kept(string id)
	{
		double p;
		// -1 tells an unreported id apart from one reported at 0 progress.
		return StandIn.Achievements.TryGetValue("ACHIEVEMENT_ID_" + id, out p) ? p : -1;
	}

	// The run ends as PlayerControl ends it when the last penguin is lost.
	static void EndRun() { App.Find("GameManager").SendMessage("EndSignal"); App.Wait(0.1f); }

	[Fact]
	public void TapsAreAddedToTheLifetimeTotalsAndReportedPerTier()
	{
		// Each counter is seeded one below a tier, so a single tap of each crosses it.
		Play.Run(("UFOTouch", 29), ("MineTouch", 59), ("FishTouch", 5), ("OwnFishCount", 10));
		App.Wait(3);
		Assert.Equal("ok", App.Touch("Fish"));
		App.Find("GameManager").SendMessage("CreateUfo");
		ObjectPool.getInstance().GetObjectWithType("Mine", App.Find("Mine").transform);
		App.Wait(1.5f);
		Assert.Equal("ok", App.Touch("UFO"));
		Assert.Equal("ok", App.Touch("Mine"));
		// The lifetime total is still 29 after the tap: the counters are written when the run
		// ends.
		Assert.Equal(29, PlayerPrefs.GetInt("UFOTouch"));
		EndRun();
		Assert.Equal((30, 60, 6), (PlayerPrefs.GetInt("UFOTouch"), PlayerPrefs.GetInt("MineTouch"), PlayerPrefs.GetInt("FishTouch")));
		// 30 UFO taps against targets of 30, 60 and 100 give 100, 50 and 30.
		Assert.Equal(new[] { 100, 50, 30.0 }, new[] { "UFO_30", "UFO_60", "UFO_100" }.Select(id => Kept(id)), new Tolerance());
		Assert.Equal(new[] { 100, 100, 60.0 }, new[] { "MINE_30", "MINE_60", "MINE_100" }.Select(id => Kept(id)), new Tolerance());
		// Fish tiers count the owned fish (10), not the taps.
		Assert.Equal(new[] { 100, 50, 33.33, 22.73 }, new[] { "FISH_10", "FISH_20", "FISH_30", "FISH_44" }.Select(id => Kept(id)), new Tolerance());
		// The four completed tiers, UFO_30, MINE_30, MINE_60 and FISH_10, pay the 14 ducks between
		// them.
		Assert.Equal(3 + 3 + 3 + 5, App.Ducks());
	}

	[Fact]
	public void TimePlusFishIsReportedEveryTwoSeconds()
	{
		Play.Run();
		App.Wait(2.5f);
		// Two seconds against the first target of 30 give about 6.67.
		Assert.InRange(Kept("TIME_1"), 6.5, 6.8);
		App.Wait(0.5f);
		Assert.Equal("ok", App.Touch("Fish"));
		App.Wait(1.5f);
		// At 4 s with one fish: 5 against 30, 50, 100, 150, 200 and 300.
		Assert.Equal(new[] { 16.67, 10, 5, 3.33, 2.5, 1.67 }, new[] { "TIME_1", "TIME_2", "TIME_3", "TIME_4", "TIME_5" }
			.Select(id => Kept(id)).Append(StandIn.Achievements["time_300_seconds"]), new Tolerance(0.15));
	}

	[Fact]
	public void SharesAreCountedAndReportedAgainstOneTenTwentyAndThirty()
	{
		// One share short of ten, on a later launch and past the first run.
		App.Reset(RuntimePlatform.Android, Play.NewData(("AppRunCount", 1), ("ShareCount", 9)));
		TempstaticMemory.firstGameStart = false; // as after the first run
		App.Reach("Game");
		Assert.Equal("ok", App.Click("Share"));
		Assert.Equal(10, PlayerPrefs.GetInt("ShareCount"));
		// Ten shares complete SHARE_1 and SHARE_10 and give 10/20 = 50 and 10/30 = 33.33.
		Assert.Equal(new[] { 100, 100, 50, 33.33 }, new[] { "SHARE_1", "SHARE_10", "SHARE_20", "SHARE_30" }.Select(id => Kept(id)), new Tolerance());
		// The two completed share tiers pay 3 ducks each.
		Assert.Equal(6, App.Ducks());
		App.Find("Share").SendMessage("ShareState", "Success");
		App.Find("Share").SendMessage("ShareState", "Cancel");
		// A "Success" share state counts one more share and a "Cancel" counts none, giving 11.
		Assert.Equal(11, PlayerPrefs.GetInt("ShareCount"));
		// 11 shares against 20 give 55.
		Assert.Equal(55, Kept("SHARE_20"), 2);
		Assert.Equal(6, App.Ducks());
	}

	[Fact]
	public void OwningAllButOneLocationAnd31TeamsCompletesTheCollectionAchievements()
	{
		// Locations 20 and 26 missing; 30 teams; all 44 fish: the fish tap pays location 26 and team 17,
		// which complete the collections, which pay location 20 and team 28.
		string skins = new string('2', 28).Remove(25, 1).Insert(25, "1").Remove(19, 1).Insert(19, "1") + new string('1', 19);
		Play.Run(("ownSkin", skins), ("OwnPenguinTeam", 30), ("OwnFishCount", 44));
		App.Wait(3);
		App.Touch("Fish");
		// Each report is answered a frame later; the collections are reported on the first answers.
		StandIn.Step();
		StandIn.Step();
		Assert.Equal(100, Kept("SKIN_MASTER"));
		Assert.Equal(100, Kept("PENGUIN_MASTER"));
		Assert.Equal(new string('2', 28), PlayerPrefs.GetString("ownSkin").Substring(0, 28));
		Assert.Equal(32, PlayerPrefs.GetInt("OwnPenguinTeam"));
		// Bits 0 and 17 of specialPenguin are set, bit 9 of specialPenguin2.
		Assert.Equal(1 | 1 << 17, PlayerPrefs.GetInt("specialPenguin"));
		Assert.Equal(1 << 9, PlayerPrefs.GetInt("specialPenguin2"));
		Assert.Equal(3 + 5, App.Ducks());
	}

	[Fact]
	public void ACompletedAchievementPaysItsRewardAndOtherResultsPayNothing()
	{
		Play.Run();
		// A fishValue of 300 carries every time tier past its target within the first report.
		TempstaticMemory.fishValue = 300;
		App.Wait(2.1f);
		// The four duck tiers, then team 1 for the fifth; the sixth pays nothing.
		Assert.Equal(3 + 3 + 5 + 5, App.Ducks());
		Assert.Equal("+5", Play.Text("AddDuck"));
		Assert.Equal(1 | 1 << 1, PlayerPrefs.GetInt("specialPenguin"));
		foreach (string result in new[] { "TRUE/Failure/", "FALSE/Success/" })
			App.Find("AchivmentChecker").SendMessage("ReportResult", result + "ACHIEVEMENT_ID_UFO_100");
		Assert.Equal(16, App.Ducks());
		EndRun();
		// The team won during the run lights the penguin badge on the menu.
		Assert.True(Play.Active("Game/UIRoot/BottomButton/Penguin/new"));
	}

	[Fact]
	public void ARunEndedPastFiftySecondsIsPaidWhenStartReloadsAsTheInterstitialShows()
	{
		Play.Run();
		App.Wait(1);
		// The last two-second report fell short; the run ends at 50.5 s on its own clock.
		typeof(ScoreDisplay).GetField("_time", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Play.Get<ScoreDisplay>("HUD"), 50.5f);
		EndRun();
		int ducks = App.Ducks();
		// Start in the frame in which the ads' 0.3 s delay ends (EndRun's 3 frames, 5 more, the tap's):
		// the second Start shows the interstitial as the scene reloads.
		App.Wait(5 / 30f);
		App.Click("Start");
		App.Wait(0.1f);
		Assert.Equal(100, Kept("TIME_2"));
		// The run's time is reported on the reload, and TIME_1 and TIME_2 each pay 3 ducks.
		Assert.Equal(ducks + 3 + 3, App.Ducks()); // TIME_1 and TIME_2
		Assert.Equal(0, StandIn.ErrorCount);
		// Only log lines after the last load of the game scene are searched.
		Assert.Contains("[ads] interstitial hide", StandIn.Log.Skip(StandIn.Log.LastIndexOf("[scene] Game")));
	}

	[Fact]
	public void SignedInTheViewsOpenSignedOutTheyStayOffAndNothingIsReported()
	{
		Play.Start("Game", ("AppRunCount", 1));
		App.Wait(0.5f);
		App.Click("Rank");
		App.Click("Achievement");
		Assert.True(Play.Logged("[social] Leaderboard") && Play.Logged("[social] Achievements"));

		// The game scene again, on Android with a fixed seed and 10 owned fish, for the signed-out
		// case.
		App.Start("Game", RuntimePlatform.Android, Play.NewData(("AppRunCount", 1), ("OwnFishCount", 10)), true);
		StandIn.SetSeed(7);
		App.Wait(0.5f);
		Assert.Equal("Rank: not clickable", App.Click("Rank"));
		Assert.Equal("Achievement: not clickable", App.Click("Achievement"));
		App.Click("Start");
		App.Wait(3);
		App.Touch("Fish");
		// The fish tap counts 1 here, not the 10 stored fish, and nothing reaches the service or
		// pays ducks.
		Assert.Equal(1, TempstaticMemory.fishValue);
		Assert.Empty(StandIn.Achievements);
		Assert.Equal(0, App.Ducks());
	}

	/// <summary>
	/// Live and test ids per group and index; an index outside a group gives "" or "Null", as does
	/// an unknown group.
	/// </summary>
	[Theory]
	[InlineData("UFO", 1, "ACHIEVEMENT_ID_UFO_30", "TEST_ACHIEVEMENT_ID_UFO_30")]
	[InlineData("UFO", 3, "ACHIEVEMENT_ID_UFO_100", "UFOClick100")]
	[InlineData("UFO", 4, "", "")]
	[InlineData("FISH", 4, "ACHIEVEMENT_ID_FISH_44", "fishCollect44")]
	[InlineData("FISH", 0, "Null", "Null")]
	[InlineData("MINE", 2, "ACHIEVEMENT_ID_MINE_60", "MineClick60")]
	[InlineData("MINE", 4, "Null", "Null")]
	[InlineData("SHARE", 2, "ACHIEVEMENT_ID_SHARE_10", "shareClick10")]
	[InlineData("SHARE", 4, "ACHIEVEMENT_ID_SHARE_30", "shareClick30")]
	[InlineData("SCORE", 3, "ACHIEVEMENT_ID_TIME_3", "time_100_seconds")]
	[InlineData("SCORE", 6, "time_300_seconds", "time_300_seconds")]
	[InlineData("SCORE", 7, "Null", "Null")]
	[InlineData("PENGUIN", 2, "ACHIEVEMENT_ID_PENGUIN_MASTER", "penguinMaster")]
	[InlineData("SKIN", 1, "ACHIEVEMENT_ID_SKIN_MASTER", "skinMaster")]
	[InlineData("AD", 5, "YOUR_HEYZAP_PUBLISHER_ID", "YOUR_HEYZAP_TEST_PUBLISHER_ID")]
	[InlineData("ADS", 1, "Null", "Null")]
	public void IdsByGroupAndIndexInTheLiveAndTestSets(string group, int index, string live, string test)
	{
		string bundle = Application.bundleIdentifier;
		try
		{
			Assert.Equal(live, new SocialData().getExternID(group, index));
			// This bundle identifier selects the test set; the original identifier is restored in
			// finally.
			Application.bundleIdentifier = "com.ixnono.penguins";
			Assert.Equal(test, new SocialData().getExternID(group, index));
		}
		finally { Application.bundleIdentifier = bundle; }
	}

	[Fact]
	public void ProgressIsCappedAtHundredAndARewardIsPaidOnce()
	{
		Play.Run(("UFOTouch", 99));
		App.Find("GameManager").SendMessage("CreateUfo");
		App.Wait(1.5f);
		App.Touch("UFO");
		App.Find("GameManager").SendMessage("CreateUfo");
		App.Wait(1.5f);
		App.Touch("UFO");
		// 101 taps leave every UFO tier capped at 100.
		Assert.Equal(new[] { 100, 100, 100.0 }, new[] { "UFO_30", "UFO_60", "UFO_100" }.Select(id => Kept(id)));
		// Each UFO tier pays once, 3 + 5 + 5, although the top tier is reported twice.
		Assert.Equal(3 + 5 + 5, App.Ducks());
	}

	/// <summary>
	/// GetHashCode returns 0 for every value, so Equals alone decides a match within the tolerance;
	/// such matches are not transitive, which suits only element-by-element comparisons like these.
	/// </summary>
	class Tolerance : System.Collections.Generic.IEqualityComparer<double>
	{
		readonly double by;
		public Tolerance(double by = 0.01) { this.by = by; }
		public bool Equals(double a, double b) { return System.Math.Abs(a - b) <= by; }
		public int GetHashCode(double a) { return 0; }
	}
}
