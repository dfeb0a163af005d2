/*
 * Drives runs in the game scene: starting with a chosen team, steering, the floe's tilt, tapping
 * fish, rafts and ducks, floaters leaving, losing the flock, results, best time, the interstitial
 * rules and the fish collection bits. Small helpers find the flock as the "Penguin" children of
 * Player and find active, collidable objects by name, polling for ones that appear during a run.
 * Tests start with Play.Run, let game time pass with App.Wait and read TempstaticMemory,
 * PlayerPrefs, labels and logs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A run in the game scene: start, steer, collect, lose, results, next run (issue 4).</summary>
public class RunTests
{
	static GameObject[] Flock()
	{
		Transform player = App.Find("Player").transform;
		// Only children named "Penguin" count, so other objects under Player are left out of the
		// flock.
		return Enumerable.Range(0, player.childCount).Select(i => player.GetChild(i).gameObject).Where(g => g.name == "Penguin").ToArray();
	}

	static float FlockX() { return Flock().Average(p => p.transform.position.x); }

	static GameObject Active(string name)
	{
		// FindObjectsOfTypeAll also returns inactive and pooled objects; requiring an active
		// object with a Collider skips pooled copies and same-named objects that cannot be hit.
		return Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Collider>() != null);
	}

	static GameObject WaitFor(string name, float seconds)
	{
		// Polls every 0.1 s and returns null when nothing turns up in time: WaitFor("Fish", 6)
		// checks about 60 times.
		for (float t = 0; t < seconds; t += 0.1f)
		{
			GameObject go = Active(name);
			if (go != null) return go;
			App.Wait(0.1f);
		}
		return null;
	}

	[Fact]
	public void StartBeginsTheRunInPlaceWithTheTeamAndItsSkill()
	{
		Play.Run(("selectPenguinTeam", 2));
		Assert.Equal(1, PlayerPrefs.GetInt("totalGameCount"));
		Assert.True(Play.Logged("[ads] banner shown"));
		Assert.True(Play.Active("MoveSound"));
		App.Wait(1);
		Assert.Equal(5, Flock().Length);
		Assert.Equal("05", Play.Text("PenguinCount"));
		Assert.Equal("00", Play.Text("FishCount"));
		// Team 3's skill changes the push power; the comparison holds to three decimal places.
		Assert.Equal(52f, Flock()[0].GetComponent<CharacterMove>().power, 3);
		Assert.NotEqual(0f, Flock()[0].GetComponent<Rigidbody>().velocity.x);
		Assert.Equal(1, TempstaticMemory.phaseStage);
		App.Wait(5);
		// One second plus five more shows as "06" on the timer, by which time the phase has moved
		// from 1 to 2.
		Assert.Equal("06", Play.Text("Time"));
		Assert.Equal(2, TempstaticMemory.phaseStage);
	}

	/// <summary>Counts the pushes a penguin is sent.</summary>
	class PushCounter : MonoBehaviour
	{
		/// <summary>
		/// Both push messages add to one tally, so the count is the total pushes whichever way they
		/// go.
		/// </summary>
		public int pushes;
		void LeftMove() { pushes++; }
		void RightMove() { pushes++; }
	}

	[Fact]
	public void AReloadedRunPushesTheFlockAtTheSingleRateBeforeTheFirstTouch()
	{
		Play.Run();
		App.Find("GameManager").SendMessage("EndSignal");
		App.Wait(0.2f);
		// The run is reloaded from the results screen, the case where a doubled push rate would
		// show.
		App.Click("Start");
		App.Wait(0.1f);
		PushCounter counter = Flock()[0].AddComponent<PushCounter>();
		App.Wait(1);
		// One push a physics step: 50 a second.
		Assert.InRange(counter.pushes, 45, 55);
	}

	[Fact]
	public void HoldingASideSteersTheFlockThatWay()
	{
		Play.Run();
		App.Wait(0.5f);
		float before = FlockX();
		App.Side(false, 2.5f);
		// Holding a side counts as the first touch.
		Assert.True(TempstaticMemory.isFirstTouch);
		Assert.True(FlockX() > before + 0.5f);
		before = FlockX();
		App.Side(true, 2.5f);
		Assert.True(FlockX() < before - 0.5f);
	}

	[Fact]
	public void TheFloesTiltPushesTheFlockDownhillAndTheFlockKeepsTogether()
	{
		Play.Run();
		// The flock's own sway (BoidFlocking's randomness) is about as large as the tilt's push: a draw
		// where it keeps clear of the 0.1 margins.
		StandIn.SetSeed(3);
		App.Wait(0.5f);
		TempstaticMemory.isFirstTouch = true;
		Transform boat = App.Find("Boat").transform;
		// A kinematic boat keeps the set angle instead of settling back under physics.
		boat.GetComponent<Rigidbody>().isKinematic = true;
		// 8 degrees of pitch with a yaw of 90 tilts the floe so penguins slide toward +x; 352 is
		// -8 and sends them to -x.
		boat.localEulerAngles = new Vector3(8, 90, 0);
		App.Wait(1);
		Assert.True(Flock().Average(p => p.GetComponent<Rigidbody>().velocity.x) > 0.1f);
		boat.localEulerAngles = new Vector3(352, 90, 0);
		App.Wait(2);
		Assert.True(Flock().Average(p => p.GetComponent<Rigidbody>().velocity.x) < -0.1f);
		GameObject stray = Flock()[0];
		// One penguin is moved 4 units to the left; within a second the gap to the flock's mean x
		// must shrink by more than 1.
		stray.transform.position += new Vector3(-4, 0, 0);
		float gap = FlockX() - stray.transform.position.x;
		App.Wait(1);
		Assert.True(FlockX() - stray.transform.position.x < gap - 1, gap + " " + (FlockX() - stray.transform.position.x));
	}

	[Fact]
	public void ATappedFishIsCountedCollectedAndFliesToTheCounter()
	{
		Play.Run();
		GameObject fish = WaitFor("Fish", 6);
		App.Touch("Fish");
		Assert.Equal(1, TempstaticMemory.fishValue);
		Assert.Equal(1, PlayerPrefs.GetInt("OwnFishCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("fishAlram"));
		// The tap effect is either active in the scene or still the first child of Tracker.
		GameObject effect = Active("Click_Effect") ?? App.Find("Tracker").transform.GetChild(0).gameObject;
		Assert.True(effect.transform.Find("fish").gameObject.activeSelf);
		App.Wait(1.2f);
		Assert.Equal("01", Play.Text("FishCount"));
		Assert.False(fish.activeInHierarchy);
		// After its flight the effect is back under DuckClickSpace, ready for reuse.
		Assert.Equal("DuckClickSpace", effect.transform.parent.name);
	}

	[Fact]
	public void AFishSwimsInFromTheEdgeItComesInAtEachTimeItIsReused()
	{
		Play.Run();
		GameObject fish = ObjectPool.getInstance().GetObjectWithType("Fish", App.Find("Fish").transform);
		for (int i = 0; i < 8; i++)
		{
			fish.GetComponent<FishMove>().ReFreshFish();
			float x = fish.transform.localPosition.x;
			App.Wait(0.1f);
			// Each refresh puts the fish at an edge, and 0.1 s later it must be closer to the
			// centre on whichever side it started.
			Assert.True(Mathf.Abs(fish.transform.localPosition.x) < Mathf.Abs(x), i + ": " + x + " -> " + fish.transform.localPosition.x);
		}
	}

	[Fact]
	public void ATappedRaftHandsItsPenguinsToTheFlock()
	{
		Play.Run();
		GameObject gift = WaitFor("Gift", 16);
		// The rider count is read before the tap, as the raft's penguins are handed over when it
		// is touched.
		int riders = gift.GetComponent<GiftControl>().getGiftPenguin;
		App.Wait(0.5f);
		App.Touch("Gift");
		Assert.Equal(5 + riders, TempstaticMemory.penguinCount);
		Assert.Equal("+" + riders, Play.Text("AddPenguin"));
		App.Wait(1);
		Assert.Equal(5 + riders, Flock().Length);
		Assert.False(gift.activeInHierarchy);
	}

	[Fact]
	public void ATappedDuckAddsOneStoredDuck()
	{
		Play.Run();
		// Four ducks are stored encrypted, so one tap must read back five.
		EncryptIO.SetIntData("duck", 4, EncryptIO.secretKey);
		GameObject duck = ObjectPool.getInstance().GetObjectWithType("Duck");
		duck.transform.position = new Vector3(0, 0.1f, 5.9f);
		App.Touch("Duck");
		Assert.Equal(5, App.Ducks());
		Assert.Equal("+1", Play.Text("AddDuck"));
		Assert.True(Active("Click_Effect") != null || App.Find("Tracker").transform.childCount > 0);
	}

	[Fact]
	public void FloatersLeaveAtTheEndOfTheRoadForTheirWay()
	{
		Play.Run();
		bool[] seen = new bool[2];
		// Past the pool's three rafts: a reused raft carries only its new riders.
		for (int i = 0; i < 5 || !seen[0] || !seen[1]; i++)
		{
			GameObject gift = ObjectPool.getInstance().GetObjectWithType("Gift");
			Assert.Equal(gift.GetComponent<GiftControl>().getGiftPenguin, gift.transform.Find("Penguins").childCount);
			// A raft starting right of centre travels left; the loop runs at least five times and
			// until both ways have been seen.
			bool leftward = gift.transform.position.x > 0;
			seen[leftward ? 1 : 0] = true;
			// Just before the end of its way: joint12 on the left, the end marker on the right.
			gift.transform.position = new Vector3(leftward ? -26 : 11.5f, 0.1f, 5.9f);
			App.Wait(0.1f);
			Assert.True(gift.activeInHierarchy);
			App.Wait(0.5f);
			// 0.1 s after being placed near its end the raft is still out; by 0.6 s it has left.
			Assert.False(gift.activeInHierarchy);
		}
		Assert.Equal(0, StandIn.ErrorCount);
	}

	[Fact]
	public void LosingEveryPenguinEndsTheRunWithTheTimeAndTheBest()
	{
		Play.Run(("BestTime", 100f));
		App.Wait(3);
		// At x = -30 every penguin is off the floe, so the count drops to zero.
		foreach (GameObject p in Flock()) p.transform.position = new Vector3(-30, 1.5f, 0);
		App.Wait(0.5f);
		Assert.Equal(0, TempstaticMemory.penguinCount);
		Assert.False(TempstaticMemory.isGameStart);
		Assert.True(Play.Logged("[ads] banner hidden"));
		Assert.False(Play.Active("MoveSound"));
		Assert.False(Play.Active("GameManager/Fish"));
		Assert.True(Play.Active("BottomButton"));
		Assert.Equal("03", Play.Text("ResultTime"));
		Assert.Equal("BEST 100", Play.Text("BestTime"));
		// A three-second run does not beat 100, so the stored best stays.
		Assert.Equal(100f, PlayerPrefs.GetFloat("BestTime"));
		App.Click("Start");
		Assert.True(TempstaticMemory.isGameStart);
		App.Wait(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.False(Play.Active("BottomButton"));
		Assert.Equal(5, Flock().Length);
		Assert.Equal(2, PlayerPrefs.GetInt("GameCount"));
	}

	[Fact]
	public void ABeatenBestIsKept()
	{
		Play.Run(("BestTime", 1f));
		App.Wait(2);
		App.Find("GameManager").SendMessage("EndSignal");
		// Two seconds beats a best of 1, so the run's own time is stored and shown.
		Assert.Equal(TempstaticMemory.currentTime, PlayerPrefs.GetFloat("BestTime"));
		Assert.Equal("BEST 02", Play.Text("BestTime"));
	}

	[Theory]
	[InlineData(2, 2, true)]
	[InlineData(2, 3, false)]
	[InlineData(1, 5, true)]
	[InlineData(1, 4, false)]
	[InlineData(1, 3, false)]
	public void TheInterstitialFollowsTheGameCountRules(int appRuns, int games, bool shown)
	{
		Play.Run();
		PlayerPrefs.SetInt("AppRunCount", appRuns);
		PlayerPrefs.SetInt("GameCount", games);
		// An ad is fetched first, so only the game-count rules decide whether it shows.
		Heyzap.HZInterstitialAd.Fetch();
		App.Find("GameManager").SendMessage("EndSignal");
		App.Wait(0.5f);
		Assert.Equal(shown, Play.Logged("[ads] show interstitial"));
	}

	[Fact]
	public void TheFishCollectionKeepsOneBitAFishOverThreeKeysAndCountsEachOnce()
	{
		Play.Start("Game", ("AppRunCount", 1));
		FishsData data = FishsData.getInstance();
		foreach (int fish in new[] { 1, 19, 20, 39, 40, 44, 20 }) data.setFishCollection(fish);
		// Fish 1 to 19 set bit n-1 of FishStorage1, 20 to 39 bit n-20 of FishStorage2 and 40 up
		// bit n-40 of FishStorage3: 19 gives bit 18, 39 bit 19, 44 bit 4.
		Assert.Equal(1 | 1 << 18, PlayerPrefs.GetInt("FishStorage1"));
		Assert.Equal(1 | 1 << 19, PlayerPrefs.GetInt("FishStorage2"));
		Assert.Equal(1 | 1 << 4, PlayerPrefs.GetInt("FishStorage3"));
		// Fish 20 comes twice but counts once: six distinct fish.
		Assert.Equal(6, PlayerPrefs.GetInt("OwnFishCount"));
	}
}
