/*
 * Checks the team-selection panel against the preference keys it reads: bits of specialPenguin and
 * specialPenguin2 decide which teams are open, OwnPenguinTeam gives the count and
 * selectPenguinTeam the current team. Each test seeds preferences through Open, then reads labels,
 * sprites, lock markers and logs. The last test writes the same keys through PenguinsData and
 * ObjectPool and reloads the panel to show that both writers use the layout the panel reads.
 */
using UnityEngine;
using Xunit;

public class PenguinsTests
{
	/// <summary>
	/// Starts the scene with the given preferences and lets 0.1 s pass, so the panel has filled its
	/// list before any assertion runs.
	/// </summary>
	static void Open(params (string key, object value)[] prefs)
	{
		Play.Start("Penguins", prefs);
		App.Wait(0.1f);
	}

	/// <summary>
	/// A team is locked when its "locked" child is active.
	/// </summary>
	static bool Locked(int team) { return Play.Active("PenguinPanel/Penguin_" + team + "/locked"); }
	/// <summary>
	/// The checked team is whichever panel entry is the parent of the single "check" object.
	/// </summary>
	static string Checked() { return App.Find("check").transform.parent.name; }

	[Fact]
	public void TheListShowsNamesPicturesLocksTheCountAndTheCurrentTeam()
	{
		// Bit 19 of the first key is past its range: team 20 is bit 0 of the second key.
		Open(("AppRunCount", 1), ("specialPenguin", 5 | 1 << 19), ("specialPenguin2", 2),
			("OwnPenguinTeam", 3), ("selectPenguinTeam", 2));
		// Entry 0 is the special team and entry 32 the chicken, so the list runs 0 to 32 with 1 to
		// 31 between them.
		Assert.Equal("SPECIAL PENGUIN", Play.Text("PenguinPanel/Penguin_0/Label"));
		Assert.Equal("BASIC PENGUIN", Play.Text("PenguinPanel/Penguin_1/Label"));
		Assert.Equal("CHICKEN", Play.Text("PenguinPanel/Penguin_32/Label"));
		Assert.Equal("Penguin_3_1", Play.Get<UISprite>("PenguinPanel/Penguin_3/Image").spriteName);
		// Team n (1 to 19) follows bit n-1 of specialPenguin: 5 sets bits 0 and 2, which opens
		// teams 1 and 3 and leaves team 2 locked.
		Assert.False(Locked(1));
		Assert.True(Locked(2));
		Assert.False(Locked(3));
		Assert.True(Locked(20));
		// specialPenguin2 = 2 sets bit 1, opening team 21; team n from 20 up follows bit n-20 of
		// that key.
		Assert.False(Locked(21));
		Assert.True(Locked(22));
		// The count reads OwnPenguinTeam (3) as stored, not a tally of the set bits.
		Assert.Equal("3 / 32", Play.Text("CountLabel"));
		// The stored selection is one less than the entry index, so 2 checks Penguin_3.
		Assert.Equal("Penguin_3", Checked());
		Assert.True(Play.Logged("[ui] centred on Penguin_3"));
		Assert.Equal("LONG PENGUIN", Play.Text("TeamName"));
		Assert.Equal(0, StandIn.ErrorCount);
	}

	[Theory]
	[InlineData(-1, "Penguin_0", "Penguin_0", "SPECIAL PENGUIN")]
	[InlineData(31, "Penguin_32", "Penguin_31", "CHICKEN")]
	public void TheRandomTeamAndTheLastTeamAreCheckedAndCentred(int stored, string check, string centred, string name)
	{
		Open(("AppRunCount", 1), ("selectPenguinTeam", stored));
		// The last team's entry is checked but the view is expected to centre on Penguin_31.
		Assert.Equal(check, Checked());
		Assert.True(Play.Logged("[ui] centred on " + centred));
		Assert.Equal(name, Play.Text("TeamName"));
	}

	[Fact]
	public void ClickingAnOpenTeamChoosesItAndALockedOneDoesNothing()
	{
		// Only teams 1 and 3 are open and no selection is stored, so Penguin_1 starts checked.
		Open(("AppRunCount", 1), ("specialPenguin", 5));
		Assert.Equal("Penguin_1", Checked());
		App.Click("Penguin_3");
		Assert.Equal(2, PlayerPrefs.GetInt("selectPenguinTeam"));
		Assert.Equal("Penguin_3", Checked());
		Assert.Equal("LONG PENGUIN", Play.Text("TeamName"));
		Assert.Equal("SPEED +30%", Play.Text("SkillName"));
		Assert.Equal("Note_Long.png", Play.Get<UISprite>("Picture").spriteName);
		App.Click("Penguin_4");
		// Team 4 is locked, so the click leaves the stored value and the check unchanged.
		Assert.Equal(2, PlayerPrefs.GetInt("selectPenguinTeam"));
		Assert.Equal("Penguin_3", Checked());
		App.Click("Penguin_0");
		Assert.Equal(-1, PlayerPrefs.GetInt("selectPenguinTeam"));
		Assert.Equal("SPECIAL PENGUIN", Play.Text("TeamName"));
	}

	[Fact]
	public void AchievementTeamsOpenTheAchievementViewOnlyWhileLocked()
	{
		// Bits 0 and 17 open teams 1 and 18; teams 2, 24 and 29 stay locked.
		Open(("AppRunCount", 1), ("specialPenguin", 1 | 1 << 17));
		foreach (int team in new[] { 2, 24, 29 })
		{
			StandIn.Log.Clear();
			Assert.Equal("acv_lock", Play.Get<UISprite>("PenguinPanel/Penguin_" + team + "/locked").spriteName);
			Assert.Equal("acv_lock", Play.Get<UIButton>("Penguin_" + team).normalSprite);
			App.Click("Penguin_" + team);
			Assert.True(Play.Logged("[social] Achievements"));
		}
		// A click on a locked achievement team never writes a selection.
		Assert.False(PlayerPrefs.HasKey("selectPenguinTeam"));
		StandIn.Log.Clear();
		App.Click("Penguin_18");
		Assert.False(Play.Logged("[social] Achievements"));
		Assert.Equal(17, PlayerPrefs.GetInt("selectPenguinTeam"));
	}

	[Fact]
	public void BothWritersSetTheBitsThePanelReadsAndCountEachTeamOnce()
	{
		Open(("AppRunCount", 1));
		PenguinsData data = PenguinsData.getInstance();
		// The second call with 2 leaves both the bit and the count unchanged.
		data.setSpecialPenguin(2);
		data.setSpecialPenguin(2);
		data.setSpecialPenguin(0);
		data.setSpecialPenguin(19);
		Assert.Equal(3, PlayerPrefs.GetInt("OwnPenguinTeam"));
		// Arguments 0 and 2 set bits 0 and 2 (5), and 19 sets bit 0 of specialPenguin2, which is
		// team 20.
		Assert.Equal(5, PlayerPrefs.GetInt("specialPenguin"));
		Assert.Equal(1, PlayerPrefs.GetInt("specialPenguin2"));

		GameObject holder = Build.Obj("ObjectPool", null, false);
		ObjectPool pool = holder.AddComponent<ObjectPool>();
		pool.setSpecialPenguin(18);
		pool.setSpecialPenguin(21);
		// ObjectPool maps the same way: 18 sets bit 18 of the first key (team 19), 21 sets bit 2
		// of the second (team 22).
		Assert.Equal(5 | 1 << 18, PlayerPrefs.GetInt("specialPenguin"));
		Assert.Equal(5, PlayerPrefs.GetInt("specialPenguin2"));

		StandIn.LoadScene("Penguins");
		App.Wait(0.1f);
		foreach (int team in new[] { 1, 3, 19, 20, 22 }) Assert.False(Locked(team));
		foreach (int team in new[] { 2, 18, 21, 23 }) Assert.True(Locked(team));
		// The count still reads 3 after ObjectPool's two writes.
		Assert.Equal("3 / 32", Play.Text("CountLabel"));
	}
}
