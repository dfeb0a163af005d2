/*
 * Runs the Game scene and triggers its hazards directly, through SendMessage, StartCoroutine or
 * the test buttons: mines, UFOs, the predator, the bear, gusts, weather and the breaking island.
 * Time moves through App.Wait and StandIn.Step, and Until steps until a condition holds.
 * StandIn.SetSeed fixes random waits and rolls so that a chosen case follows. Several tests set
 * shared TempstaticMemory values, such as phaseStage and currentTime, before starting a coroutine
 * that reads them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{

	static Rigidbody[] Flock(GameManager gm) { return gm.player.GetComponentsInChildren<Rigidbody>(); }
	static float Friction(Component penguin) { return penguin.GetComponent<SphereCollider>().material.dynamicFriction; }

	static void Until(Func<bool> done, float seconds)
	{
		// Counts 30 steps to the simulated second, so 5 s allows up to 150 steps. The loop ends
		// early once done holds, and the final assert fails the test on a timeout.
		for (int i = 0; i < seconds * 30 && !done(); i++) StandIn.Step();
		Assert.True(done());
	}

	// The tutorial's first-mine gap stands in for the 10 to 15 s of the time table.
	static MineMove FirstMine(GameManager gm)
	{
		// isTutorial must be set before phase 3 starts. The mine read back is the first child of
		// mineCreate.
		gm.mineCreate.GetComponent<CreateFishControl>().isTutorial = true;
		gm.SendMessage("PhaseState", 3);
		App.Wait(0.8f);
		return gm.mineCreate.transform.GetChild(0).GetComponent<MineMove>();
	}

	[Fact]
	public void AMineRisesToTheRoadBlinksFastAndBreaksAPieceOffTheFloe()
	{
		GameManager gm = Play.Run();
		MineMove mine = FirstMine(gm);
		Until(() => mine.isBuoyancy, 5);
		// Recorded when the mine reaches the road at about y 0.2, to check that the floe breaks
		// 2.3 to 3.3 s later.
		float hooked = Time.time;
		Assert.Equal(0.2f, mine.transform.position.y, 1);
		Until(() => Play.Logged("Ice Stage : 1"), 3.5f);
		Assert.InRange(Time.time - hooked, 2.3f, 3.3f);
		Assert.True(Play.Logged("[device] Vibrate"));
		Transform chunk = App.Find("ice_01_piece_01").transform.GetChild(0);
		// The broken piece is moved from the island to a child of GameManager before it falls more
		// than a unit in 1.3 s.
		Assert.Equal("GameManager", chunk.parent.parent.name);
		float y = chunk.position.y;
		App.Wait(1.3f);
		Assert.True(chunk.position.y < y - 1);
		Assert.Equal("MineSpace", mine.transform.parent.name);
	}

	[Fact]
	public void ATappedMineFallsDoesNoHarmAndIsPooledAfterFiveSeconds()
	{
		GameManager gm = Play.Run();
		MineMove mine = FirstMine(gm);
		Until(() => mine.transform.position.y > -12, 4);
		App.Touch("Mine");
		Assert.True(mine.isfalldown);
		float y = mine.transform.position.y;
		App.Wait(2);
		Assert.True(mine.transform.position.y < y);
		App.Wait(2.9f);
		// 4.9 s after the tap the mine is still active, and by 5.1 s it is back in the pool, so
		// the five seconds count from the tap.
		Assert.True(mine.gameObject.activeSelf);
		App.Wait(0.2f);
		Assert.False(mine.gameObject.activeSelf);
		Assert.False(Play.Logged("Ice Stage") || Play.Logged("[device] Vibrate"));
	}

	[Fact]
	public void AUfoAppearsOnASideStartsItsBeamLiftsThePenguinsUnderItAndLeaves()
	{
		GameManager gm = Play.Run();
		gm.SendMessage("CreateUfo");
		Transform ufo = gm.UfoCreate.transform.GetChild(0);
		float x = ufo.localPosition.x;
		// localScale.x 1 marks the right side, with x between 9 and 21. Any other scale means the
		// left side, between -38 and -22.9.
		Assert.True(ufo.localScale.x == 1 ? x >= 9 && x <= 21 : x >= -38 && x <= -22.9f);
		Assert.Equal(new Vector3(x, 10, 10), ufo.position);
		// Its clip would fly it in; here it comes over the flock.
		ufo.position = new Vector3(0, 10, 10);
		App.Wait(1.6f);
		// penguinCount drops below five but not to zero, so the beam lifts part of the flock.
		Assert.InRange(TempstaticMemory.penguinCount, 1, 4);
		AudioSource beam = ufo.GetChild(0).GetComponent<AudioSource>();
		Assert.True(beam.enabled && beam.loop);
		Assert.Equal("beam", beam.clip.name);
		App.Wait(5.5f);
		// Unity's overloaded == treats a destroyed object as null, so this checks that the UFO has
		// been destroyed.
		Assert.True(ufo == null);
	}

	[Fact]
	public void ATappedUfoLetsItsPenguinsGoBreaksAndIsPooled()
	{
		GameManager gm = Play.Run();
		gm.SendMessage("CreateUfo");
		Transform ufo = gm.UfoCreate.transform.GetChild(0), ship = ufo.GetChild(0);
		ufo.position = new Vector3(40, 10, 10);
		// At x 40 the UFO is off screen and ignores the touch, so its broken model stays hidden.
		Assert.Equal("UFO: off screen", App.Touch("UFO"));
		Assert.False(ship.Find("UFO_Broken").gameObject.activeSelf);
		ufo.position = new Vector3(0, 10, 10);
		App.Wait(0.2f);
		Assert.NotEmpty(ship.GetComponentsInChildren<CharacterMove>());
		App.Touch("UFO");
		Assert.Empty(ship.GetComponentsInChildren<CharacterMove>());
		Assert.True(ship.Find("UFO_Broken").gameObject.activeSelf);
		App.Wait(1);
		Assert.Equal(5, TempstaticMemory.penguinCount);
		App.Wait(1.4f);
		Assert.True(ufo == null);
	}

	[Fact]
	public void TheMagnetUfoPullsThenLetsGoAndTheFlowUfoFloatsTheFlock()
	{
		GameManager gm = Play.Run();
		gm.MagNetUFO.transform.position = new Vector3(4, 12, 10);
		// As StartBigUFOAttack shows them (nothing starts it).
		gm.MagNetUFO.SetActive(true);
		gm.FlowUFO.SetActive(true);
		App.Wait(1.6f);
		Assert.All(Flock(gm), p => Assert.False(p.useGravity));
		App.Wait(2.1f);
		float[] released = Flock(gm).Select(p => p.transform.position.x).ToArray();
		// After the pull, every penguin sits right of the magnet's x 4. Comparing by index below
		// assumes GetComponentsInChildren keeps the same order between calls.
		Assert.All(released, px => Assert.True(px > 4));
		App.Wait(1.5f);
		Assert.All(Flock(gm).Select((p, i) => p.transform.position.x - released[i]), dx => Assert.True(dx > -0.3f));
		App.Wait(1.9f);
		Assert.All(Flock(gm), p => Assert.True(p.useGravity));
		App.Wait(1);
		Assert.False(gm.MagNetUFO.activeSelf || gm.FlowUFO.activeSelf);
	}

	[Fact]
	public void AFloatedFlockComesBackToRestOnTheFloe()
	{
		GameManager gm = Play.Run();
		App.Wait(1);
		App.Click("ClickButton2");
		App.Wait(4.6f);
		// Thrown up under the floating flock just before gravity comes back, as a strike throws it.
		gm.Boat.GetComponent<Rigidbody>().AddForce(Vector3.up * 12, ForceMode.VelocityChange);
		App.Wait(2.5f);
		float floe = gm.Boat.transform.position.y;
		Assert.All(Flock(gm), p => Assert.True(p.useGravity && p.transform.position.y > floe + 1.5f));
		Assert.Equal(5, Flock(gm).Length);
	}

	[Fact]
	public void ThePredatorCirclesThenStrikesOneSideAndTheFloeIsPushedOnThatSide()
	{
		GameManager gm = Play.Run(("vibrate", 0));
		gm.SendMessage("PhaseState", 1);
		App.Wait(0.5f);
		Transform model = gm.shark.transform.GetChild(0), idle = model.Find("idle"), attack = model.Find("attack");
		float radius = Vector3.Distance(idle.position, gm.shark.rotatePos.position);
		Vector3 was = idle.position;
		App.Wait(0.5f);
		Assert.NotEqual(was, idle.position);
		// The idle model moves but keeps its distance to rotatePos within two decimals, so it
		// circles that point.
		Assert.Equal(radius, Vector3.Distance(idle.position, gm.shark.rotatePos.position), 2);
		// What StartSharkAttack starts after its wait.
		gm.shark.StartCoroutine("SharkAttack");
		App.Wait(4.1f);
		Assert.True(attack.gameObject.activeSelf && !idle.gameObject.activeSelf);
		// The sign of the attack model's x picks the side. localEulerAngles wraps to 0 to 360, so
		// a left strike tilts to 3 to 90 degrees and a right one to 270 to 357.
		bool left = attack.localPosition.x < 0;
		App.Wait(1.4f);
		GameObject effect = (left ? gm.LeftPosition : gm.RightPosition).Find("iceEffect").gameObject;
		Assert.True(effect.activeSelf);
		float angle = gm.Boat.transform.localEulerAngles.x;
		Assert.True(left ? angle > 3 && angle < 90 : angle > 270 && angle < 357);
		Assert.False(Play.Logged("[device] Vibrate"));
		App.Wait(2);
		Assert.False(effect.activeSelf);
	}

	[Fact]
	public void TheBearWakesAndItsFlagStartsOneAttackThatThrowsTheFlock()
	{
		GameManager gm = Play.Run();
		GameObject[] bear = gm.bear.bearObj;
		Assert.True(bear[0].activeSelf && !bear[1].activeSelf);
		App.Wait(2.2f);
		Assert.True(!bear[0].activeSelf && bear[1].activeSelf);
		gm.bear.BearAttack = true;
		App.Wait(0.1f);
		// The flag is read and cleared within 0.1 s, so one setting starts one attack.
		Assert.False(gm.bear.BearAttack);
		Assert.True(bear[2].activeSelf && !bear[1].activeSelf);
		Until(() => !bear[2].activeSelf, 3);
		// One extra step after the attack model hides lets the throw's velocity show on every
		// penguin.
		StandIn.Step();
		Assert.All(Flock(gm), p => Assert.True(p.velocity.y > 0.3f));
		Assert.True(bear[0].activeSelf);
	}

	[Fact]
	public void GustsComeWithFlagSoundAndForceAndTheWindStepsWithTime()
	{
		GameManager gm = Play.Run();
		Animator flag = gm.player.flag.GetComponent<Animator>(), effect = gm.player.windPos.GetComponent<Animator>();
		CharacterMove penguin = Flock(gm)[0].GetComponent<CharacterMove>();
		App.Wait(4.6f);
		Assert.Equal("start", StandIn.Triggers(flag)[0]);
		// The flag animator gets start, then left or right, while the wind effect gets Left or
		// Right. The gust's side sets the sign of the velocity check.
		bool left = StandIn.Triggers(flag)[1] == "left";
		Assert.Equal(new[] { left ? "Left" : "Right" }, StandIn.Triggers(effect));
		Assert.True(gm.player.windSound.activeSelf);
		Assert.Equal(4000, penguin.windPower);
		App.Wait(2.5f);
		Assert.All(Flock(gm), p => Assert.True(p.velocity.x * (left ? -1 : 1) > 1));
		App.Wait(2.6f);
		// windPower is 4000 during the gust at 4.6 s and 3000 at 9.7 s, and the gust has ended by
		// 10.1 s.
		Assert.Equal(3000, penguin.windPower);
		App.Wait(0.4f);
		Assert.Equal("end", StandIn.Triggers(flag).Last());
		Assert.Equal("Exit", StandIn.Triggers(effect).Last());
		Assert.False(gm.player.windSound.activeSelf);
	}

	[Fact]
	public void AGustEndingAsAStormBeginsLeavesTheStormItsSevenSecondsAndItsSound()
	{
		GameManager gm = Play.Game();
		Animator flag = gm.player.flag.GetComponent<Animator>();
		gm.player.StartCoroutine("WindAttack", 'l');
		App.Wait(4.5f);
		gm.player.SendMessage("weatherEffect", 3);
		App.Wait(2.5f);
		Assert.True(gm.player.windSound.activeSelf);
		App.Wait(4);
		// The gust's end fires once, yet windSound stays on, held by the weatherEffect 3 sent at
		// 4.5 s. It goes off by 14.5 s.
		Assert.Equal(1, StandIn.Triggers(flag).Count(t => t == "end"));
		Assert.True(gm.player.windSound.activeSelf);
		App.Wait(3.5f);
		Assert.False(gm.player.windSound.activeSelf);
	}

	[Fact]
	public void WeatherSnowsRainsAndStormsOnTheFlockAndClearsAgain()
	{
		GameManager gm = Play.Game();
		Rigidbody penguin = Flock(gm)[0];
		TempstaticMemory.phaseStage = 2;
		float ice = Friction(penguin);
		StandIn.SetSeed(102); // waits 3.08 s, picks snow and rolls 6, under its 10 %
		gm.StartCoroutine("StartWeatherStart");
		App.Wait(3.2f);
		Assert.True(gm.Snow.activeSelf);
		// Snow multiplies friction by seven and ClearWeahter restores it. The has no receiver
		// check catches a SendMessage that no component answers.
		Assert.Equal(ice * 7, Friction(penguin), 3);
		gm.SendMessage("ClearWeahter");
		Assert.False(gm.Snow.activeSelf);
		Assert.Equal(ice, Friction(penguin), 3);
		Assert.False(Play.Logged("has no receiver"));

		gm.StartCoroutine("ChangeToRain");
		App.Wait(1);
		// Rain darkens the background to an alpha of 0.2 to 0.3 after a second, shows Rain by 2.1
		// s and sets friction to 0.
		Assert.InRange(gm.bg_weather_Dark.color.a, 0.2f, 0.3f);
		App.Wait(1.1f);
		Assert.True(gm.Rain.activeSelf);
		Assert.Equal(0, Friction(penguin));
		gm.SendMessage("ClearWeahter");

		gm.StartCoroutine("ChangeToStorm");
		App.Wait(2.1f);
		Assert.True(gm.Storm.activeSelf && gm.bg_weather_Dark.color.a > 1);
		Assert.Equal(1f, gm.IceManager._time);
		Assert.True(gm.player.windSound.activeSelf);
	}

	[Fact]
	public void TheTestPanelShowsAUfoFloatsTheFlockAndStartsEachWeather()
	{
		GameManager gm = Play.Run();
		App.Click("ClickButton1");
		Assert.True(gm.MagNetUFO.activeSelf);
		App.Click("ClickButton2");
		Assert.All(Flock(gm), p => Assert.False(p.useGravity));
		App.Click("ClickButton3");
		// The buttons show the effect objects without setting gm.snow, gm.rain or gm.storm. Rain
		// and storm appear 2.1 s after their clicks.
		Assert.True(gm.Snow.activeSelf && !gm.snow);
		App.Click("ClickButton4");
		App.Click("ClickButton5");
		Assert.False(gm.rain || gm.storm);
		App.Wait(2.1f);
		Assert.True(gm.Rain.activeSelf && gm.Storm.activeSelf);
	}

	[Fact]
	public void EachIslandLosesItsTwoNumberedPiecesAndThenItsFinalSlab()
	{
		foreach ((int skin, string island) in new[] { (1, "ice_01"), (21, "ice_04"), (7, "ice_06") })
		{
			GameManager gm = Play.Run(("skinNumber", skin));
			Transform ice = gm.IceManager.transform, land = ice.Find(island);
			Assert.Equal(new[] { island }, Enumerable.Range(0, ice.childCount).Select(ice.GetChild).Where(t => t.gameObject.activeSelf && t.name != "dive_effect").Select(t => t.name));
			for (int i = 1; i <= 2; i++)
			{
				gm.SendMessage("IslandSmall", true);
				// Piece names are built from the island, so ice_04 gives ice_04_piece_01 and then
				// ice_04_piece_02.
				Transform chunk = App.Find(island + "_piece_0" + i).transform.GetChild(0);
				Assert.Equal("GameManager", chunk.parent.parent.name);
				Assert.True(chunk.GetComponent<Collider>().isTrigger && chunk.GetComponent<Rigidbody>() != null);
			}
			Transform slab = land.Find(island + "_final");
			Assert.Null(slab.GetComponent<Rigidbody>());
			gm.SendMessage("IslandSmall", true);
			// The final slab gets a Rigidbody only on the third call, then sinks more than 0.5
			// within a second.
			Assert.NotNull(slab.GetComponent<Rigidbody>());
			float y = slab.position.y;
			App.Wait(1);
			Assert.True(slab.position.y < y - 0.5f);
		}
	}

	[Fact]
	public void ThePredatorIsASharkACrocodileOrAWhaleByLocation()
	{
		foreach ((int skin, string model) in new[] { (1, "SharkModel"), (8, "CrocodileModel"), (23, "WhaleModel") })
		{
			GameManager gm = Play.Game(("skinNumber", skin));
			gm.SendMessage("PhaseState", 1);
			App.Wait(0.1f);
			Assert.Equal(model + "(Clone)", gm.shark.transform.GetChild(0).name);
		}
	}

	[Fact]
	public void PastFiftyFiveSecondsThePredatorGrowsSpeedsUpAndStrikesSooner()
	{
		GameManager gm = Play.Game();
		gm.shark.gameObject.SetActive(true);
		App.Wait(0.1f);
		Transform model = gm.shark.transform.GetChild(0), idle = model.Find("idle"), attack = model.Find("attack");
		// currentTime 56 is past 55 s. After one full attack the idle model is scaled to 70. The
		// next attack moves it 23 to 27 units in 0.5 s and strikes within 2.1 s, sooner than the
		// 4.1 s waited in the earlier predator test.
		TempstaticMemory.currentTime = 56;
		gm.shark.StartCoroutine("SharkAttack");
		App.Wait(6.4f);
		Assert.Equal(new Vector3(70, 70, 70), idle.localScale);
		gm.shark.StartCoroutine("SharkAttack");
		Vector3 from = idle.position;
		App.Wait(0.5f);
		Assert.InRange(Vector3.Distance(from, idle.position), 23f, 27f);
		Assert.False(attack.gameObject.activeSelf);
		App.Wait(1.6f);
		Assert.True(attack.gameObject.activeSelf);
	}

	[Fact]
	public void AStormBlowsOnlyAsOftenAsItsTimeTableSays()
	{
		GameManager gm = Play.Game();
		TempstaticMemory.phaseStage = 4;
		TempstaticMemory.currentTime = 20;
		StandIn.SetSeed(35); // waits 3.07 s and rolls 8: no storm before 25 s
		gm.StartCoroutine("StartWeatherStart");
		App.Wait(3.3f);
		Assert.Equal(0, gm.bg_weather_Dark.color.a);
		gm.StopCoroutine("StartWeatherStart");
		TempstaticMemory.currentTime = 60;
		StandIn.SetSeed(192); // waits 3.19 s and rolls 15: under the 30 % after 55 s
		gm.StartCoroutine("StartWeatherStart");
		App.Wait(3.4f);
		Assert.True(gm.bg_weather_Dark.color.a > 0);
	}

	static float[] MineSlots(string scene)
	{
		Play.Start(scene, ("AppRunCount", 1));
		App.Wait(0.1f);
		GameManager gm = Play.Get<GameManager>("GameManager");
		ObjectPool pool = ObjectPool.getInstance();
		// Thirty at once: the pool runs out of its three and copies more.
		float[] xs = Enumerable.Range(0, 30).Select(i => (float)Math.Round(pool.GetObjectWithType("Mine", gm.mineCreate.transform).transform.position.x, 3)).ToArray();
		Assert.Equal(0, StandIn.ErrorCount);
		return xs.Distinct().OrderBy(x => x).ToArray();
	}

	[Fact]
	public void MinesRiseAtFivePhoneSlotsAndSixPadSlots()
	{
		// The pad slots keep a step of about 7.937, from -28.817 to 10.87. The phone's last slot
		// sits only 5.556 past 2.932, at 8.488.
		Assert.Equal(new[] { -20.88f, -12.943f, -5.005f, 2.932f, 8.488f }, MineSlots("Game"));
		string device = SystemInfo.deviceName;
		try
		{
			SystemInfo.deviceName = "iPad";
			Assert.Equal(new[] { -28.817f, -20.88f, -12.943f, -5.005f, 2.932f, 10.87f }, MineSlots("Game_pad"));
		}
		finally { SystemInfo.deviceName = device; }
	}
}
