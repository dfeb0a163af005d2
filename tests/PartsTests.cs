/*
 * Exercises single behaviours one at a time: the game scene's clouds, sea mesh, floe, boid
 * watcher, fish touch effect, labels, sweat and drifting islands, a team sound in the penguin
 * list, and parts built alone in an empty scene after App.Reset. Run starts the game scene, clicks
 * Start and waits for the given time. Near compares vectors to within 0.01, and Same compares
 * rotations by where they send the forward and up axes, so q and -q count as equal. The tests read
 * state straight off transforms, components and TempstaticMemory.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests
{
	static void Run(float seconds)
	{
		Play.Start("Game", ("AppRunCount", 1));
		App.Wait(0.5f);
		App.Click("Start");
		App.Wait(seconds);
	}

	/// <summary>
	/// The message shows both vectors when they differ.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

	static void Same(Quaternion expected, Quaternion actual) { Near(expected * Vector3.forward, actual * Vector3.forward); Near(expected * Vector3.up, actual * Vector3.up); }

	// An object of the test's own, built at once (Awake and OnEnable run as it is made).
	static GameObject Obj(string name, Vector3 at, Transform parent = null)
	{
		GameObject go = Build.Obj(name, parent);
		go.transform.position = at;
		return go;
	}

	/// <summary>
	/// Records the last of the two messages the viewer sends to what enters or leaves it.
	/// </summary>
	class Heard : MonoBehaviour
	{
		public string last;
		void OnViewerNearby() { last = "nearby"; }
		void OnViewerFarAway() { last = "far away"; }
	}

	// ---- the game scene ----

	[Fact]
	public void CloudGroupsLeapfrogAndPublishTheirPlaces()
	{
		Play.Start("Game", ("AppRunCount", 1));
		Transform one = App.Find("CloudGroup1").transform, two = App.Find("CloudGroup2").transform;
		Vector3 start = one.localPosition;
		App.Wait(1);
		// In one second group 1 moves 1.8 along x while group 2 waits at zero.
		Near(start + new Vector3(1.8f, 0, 0), one.localPosition);
		Assert.Equal(Vector3.zero, two.localPosition);
		(Transform group, float x, float one, float two)[] steps =
		{
			(one, 79.99f, 80.05f, 0.06f),	// group 2 sets off
			(one, 110.05f, 0, 0.12f),		// group 1 goes back and waits
			(two, 94.99f, 0, 95.05f),		// group 1 sets off again
			(two, 119.99f, 0.06f, 0),		// group 2 goes back and waits
		};
		// Each step places a group just short of or past a turning point and runs one frame at 30
		// fps; a group moves 0.06 a frame (1.8/30), so 79.99 becomes 80.05 and group 2 sets off at
		// 0.06.
		foreach (var s in steps)
		{
			s.group.localPosition = new Vector3(s.x, 0, 0);
			App.Wait(1 / 30f);
			Near(new Vector3(s.one, 0, 0), one.localPosition);
			Near(new Vector3(s.two, 0, 0), two.localPosition);
			// Both positions are published to TempstaticMemory every frame.
			Assert.Equal(one.localPosition, TempstaticMemory.cloud1Group1);
			Assert.Equal(two.localPosition, TempstaticMemory.cloud1Group2);
		}
	}

	[Fact]
	public void TheSeaMeshFollowsItsWavesTheFloeFloatsAndItsUnderPartHoldsItsTurnOutOfTheWater()
	{
		Run(1);
		Transform water = App.Find("Water").transform;
		foreach (Vector3 v in water.GetComponent<MeshFilter>().mesh.vertices)
			Assert.Equal(Mathf.Sin(v.x * 0.5f + Time.fixedTime) * 0.8f + Mathf.Sin(v.z * 0.5f + Time.fixedTime) * 0.2f, v.y, 4);
		Transform boat = App.Find("Boat").transform, sub = App.Find("BoatSub").transform;
		Assert.InRange(boat.position.y, -2f, 0f);

		Quaternion turned = Quaternion.Euler(0, 0, 30);
		// Lifted 5 out of the water, the under part keeps its held turn even when it is set to 30
		// degrees; back in the water it takes the set turn.
		boat.position += new Vector3(0, 5, 0);
		App.Wait(0.04f);
		Quaternion held = sub.localRotation;
		sub.localRotation = turned;
		App.Wait(0.04f);
		Same(held, sub.localRotation);
		boat.position -= new Vector3(0, 5, 0);
		App.Wait(0.04f);
		sub.localRotation = turned;
		App.Wait(0.1f);
		Same(turned, sub.localRotation);
	}

	[Fact]
	public void TheWatcherLooksAtTheFlockCentre()
	{
		Run(0.5f);
		PlayerControl player = Play.Get<PlayerControl>("Player");
		Transform watcher = Obj("Watcher", new Vector3(0, 10, -30)).transform;
		watcher.gameObject.AddComponent<BoidWatcher>().boidController = player.transform;
		App.Wait(0.5f);
		// The watcher faces the flock centre offset by the player's position.
		Near((player.flockCenter + player.transform.position - watcher.position).normalized, watcher.forward);
	}

	[Fact]
	public void ATappedFishShowsItsEffectUntilItsClipEnds()
	{
		Run(2.5f);
		App.Touch("Fish");
		// The active effect is searched among all objects, including inactive ones; after the 0.6
		// s clip only the effect goes off, not its fish.
		GameObject effect = Resources.FindObjectsOfTypeAll<GameObject>().First(go => go.name == "touchEffect" && go.activeInHierarchy);
		Assert.Equal("Fish", effect.transform.parent.name);
		App.Wait(0.6f);
		Assert.False(effect.activeSelf);
		Assert.True(effect.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void LabelsTakeTheFontAndUpperCaseTheDebugLabelsTellSignInSizesAndDeviceAndTheDuckButtonLogs()
	{
		Play.Start("Game", ("AppRunCount", 1));
		// The scene again, the label filled before its Start.
		StandIn.LoadScene("Game");
		Play.Get<UILabel>("FishCount").text = "fish";
		App.Wait(0.1f);
		Assert.Equal("FISH", Play.Text("FishCount"));
		Assert.NotNull(TempstaticMemory.Font_Name);
		Assert.Equal(TempstaticMemory.Font_Name, Play.Get<UILabel>("Google").trueTypeFont);
		Assert.Equal("True", Play.Text("Google"));
		// The size label shows two lines, each of the form width/height.
		Assert.Equal("1080/1920\n1080/1920", Play.Text("Size"));
		Assert.Equal(SystemInfo.deviceModel, Play.Text("DeviceName"));
		App.Click("DuckButton");
		Assert.True(Play.Logged("Button Add Duck Click On"));
	}

	[Fact]
	public void SweatShowsOnTheSideAwayFromTheWind()
	{
		Play.Start("Game", ("AppRunCount", 1));
		App.Wait(0.1f);
		SweatControl penguin = App.Find("Player").GetComponentsInChildren<SweatControl>()[0];
		GameObject left = penguin.transform.Find("SweatLeft").gameObject, right = penguin.transform.Find("SweatRight").gameObject;
		// Without wind no sweat shows for either argument.
		penguin.SendMessage("AnimationStart", true);
		Assert.False(left.activeSelf || right.activeSelf);
		penguin.WindSetting(true, 'r');
		penguin.SendMessage("AnimationStart", false);
		Assert.False(left.activeSelf || right.activeSelf);
		penguin.SendMessage("AnimationStart", true);
		// With the wind set to 'r', sweat shows only for true and only on the right; with 'l' it
		// shows for false, on the left.
		Assert.True(right.activeSelf && !left.activeSelf);
		penguin.SendMessage("AnimationEnd");
		penguin.WindSetting(true, 'l');
		penguin.SendMessage("AnimationStart", false);
		Assert.True(left.activeSelf && !right.activeSelf);
	}

	[Fact]
	public void AnIslandDriftsInBumpsTheIceSinksWhenTouchedAndFloatsAgainOncePutAway()
	{
		Play.Start("Game", ("AppRunCount", 1));
		IceControl ice = Play.Get<IceControl>("iceCollection");
		// Two ice triggers at -35 and 40 for the island to bump into.
		foreach (float x in new[] { -35f, 40f }) Obj("ice", new Vector3(x, 0, 0)).AddComponent<BoxCollider>().isTrigger = true;
		// Built inactive so the ice manager and speed are set before it is enabled; enabling
		// places it at -40 or 45.
		GameObject island = Build.Obj("Island", App.Find("GameManager").transform, false);
		island.AddComponent<Rigidbody>();
		island.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
		BuoyancyForce buoyancy = island.AddComponent<BuoyancyForce>();
		IslandMove move = island.AddComponent<IslandMove>();
		move.iceManager = ice;
		move.speed = 10;
		island.SetActive(true);
		float start = island.transform.localPosition.x;
		Assert.Contains((int)System.Math.Round(start), new[] { -40, 45 });
		App.Wait(0.5f);
		// In half a second the island gets at least 4 closer to the middle.
		Assert.True(Mathf.Abs(island.transform.localPosition.x) < Mathf.Abs(start) - 4);
		// The bump sets the ice's _time to 0.875.
		Assert.Equal(0.875f, ice._time);
		// "Island" is no name that ObjectPool.PoolObject knows: the island stays where it is.
		Assert.True(island.activeSelf);
		island.SendMessage("Touched");
		App.Wait(1);
		// A touch sinks the island below -5 within a second.
		Assert.True(island.transform.position.y < -5);
		island.SetActive(false);
		island.SetActive(true);
		// Enabling it again resets the weight factor to 1 and the speed to 2, and within two
		// seconds it rises above 0.
		Assert.Equal((1f, 2f), (buoyancy.WeightFactor, move.speed));
		float top = -100;
		for (int i = 0; i < 20; i++, App.Wait(0.1f)) top = Mathf.Max(top, island.transform.position.y);
		Assert.True(top > 0);
	}

	// ---- the penguin list ----

	[Fact]
	public void ATeamScrolledIntoTheMiddlePlaysItsSoundWhenSoundIsOn()
	{
		foreach (int sound in new[] { 1, 0 })
		{
			Play.Start("Penguins", ("AppRunCount", 1), ("sound", sound));
			App.Wait(0.1f);
			// Moving the panel to -1000 brings Penguin_5 to the middle; it plays only with sound
			// 1, and Penguin_4 stays silent either way.
			App.Find("PenguinPanel").transform.localPosition = new Vector3(-1000, 0, 0);
			App.Wait(0.1f);
			Assert.Equal(sound == 1, Play.Get<AudioSource>("Penguin_5").isPlaying);
			Assert.False(Play.Get<AudioSource>("Penguin_4").isPlaying);
		}
	}

	// ---- parts of no scene of this game, with the objects they need ----

	[Fact]
	public void ABodyFloatsAsDeepAsItsWeightFactorSays()
	{
		App.Reset();
		GameObject sea = Obj("Sea", Vector3.zero);
		BoxCollider volume = sea.AddComponent<BoxCollider>();
		volume.isTrigger = true;
		// The sea's trigger box spans y from -20 to 0, so its surface is at 0.
		volume.center = new Vector3(0, -10, 0);
		volume.size = new Vector3(40, 20, 40);
		sea.AddComponent<FluidVolume>();
		Rigidbody[] rafts = new[] { 2f, 0.5f }.Select((factor, i) =>
		{
			GameObject raft = Obj("Raft", new Vector3(i * 10, 0, 0));
			raft.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
			Rigidbody body = raft.AddComponent<Rigidbody>();
			body.drag = 4;
			raft.AddComponent<BuoyancyForce>().WeightFactor = factor;
			return body;
		}).ToArray();
		App.Wait(5);
		// Factor 2 settles at -0.5 and factor 0.5 at -2: the smaller the factor, the deeper the
		// body sits, with drag 4 letting both settle within 5 s.
		Assert.Equal(-0.5f, rafts[0].transform.position.y, 2);
		Assert.Equal(-2f, rafts[1].transform.position.y, 2);
	}

	[Fact]
	public void TheCameraTurnsByTheAxesWithItsPitchHeldWithin80Degrees()
	{
		App.Reset();
		Transform camera = Obj("Camera", Vector3.zero).transform;
		camera.gameObject.AddComponent<CameraMovement>();
		StandIn.Axis("Horizontal", 1);
		StandIn.Axis("Vertical", 30);
		App.Wait(0.1f);
		// The pitch is clamped at 80 although the vertical axis would take it further, and the yaw
		// moves -1 a frame, -3 after three frames.
		Same(Quaternion.Euler(80, -3, 0), camera.rotation);
		StandIn.Axis("Vertical", -30);
		App.Wait(1 / 30f);
		// One frame at -30 brings the pitch from 80 to 50 and the yaw to -4.
		Same(Quaternion.Euler(50, -4, 0), camera.rotation);
	}

	[Fact]
	public void TheCreatorLaysATenByTenGridTwentyApart()
	{
		App.Reset();
		GameObject block = Obj("Block", Vector3.zero);
		// Built inactive, so objectToInstantiate is set before the creator runs.
		GameObject creator = Build.Obj("Creator", null, false);
		creator.AddComponent<ObjectCreator>().objectToInstantiate = block;
		creator.SetActive(true);
		Vector3[] copies = Resources.FindObjectsOfTypeAll<GameObject>().Where(go => go.name == "Block(Clone)").Select(go => go.transform.position).ToArray();
		// Ten lines at -90, -70, up to 90 on each axis give 100 copies, each with a height between
		// 0 and 5.
		float[] lines = Enumerable.Range(0, 10).Select(i => i * 20f - 90).ToArray();
		Assert.Equal(lines.SelectMany(x => lines.Select(z => (x, z))).OrderBy(p => p), copies.Select(p => (p.x, p.z)).OrderBy(p => p));
		Assert.All(copies, p => Assert.InRange(p.y, 0f, 5f));
	}

	[Fact]
	public void TheViewerTellsWhatComesNearAndWhatLeaves()
	{
		App.Reset();
		GameObject viewer = Obj("Viewer", Vector3.zero);
		viewer.AddComponent<SphereCollider>().isTrigger = true;
		// A kinematic rigidbody makes the viewer's trigger receive enter and exit events.
		viewer.AddComponent<Rigidbody>().isKinematic = true;
		viewer.AddComponent<Viewer>();
		GameObject ship = Obj("Ship", new Vector3(20, 0, 0));
		Heard heard = ship.AddComponent<Heard>();
		// The hull is the child collider that actually enters the viewer's sphere.
		Obj("Hull", new Vector3(20, 0, 0), ship.transform).AddComponent<BoxCollider>();
		App.Wait(0.1f);
		// No message is sent while the ship stays out of reach.
		Assert.Null(heard.last);
		ship.transform.position = Vector3.zero;
		App.Wait(0.1f);
		Assert.Equal("nearby", heard.last);
		ship.transform.position = new Vector3(20, 0, 0);
		App.Wait(0.1f);
		Assert.Equal("far away", heard.last);
	}

	[Fact]
	public void EscapeQuits()
	{
		App.Reset();
		Obj("Quit", Vector3.zero).AddComponent<QuitManager>();
		App.Wait(0.1f);
		Assert.False(Play.Logged("[app] Quit"));
		App.Command("key Escape");
		// Only the Escape key makes it quit.
		Assert.True(Play.Logged("[app] Quit"));
	}

	[Fact]
	public void ASpriteAnimationThatStopsDestroysItsObject()
	{
		App.Reset();
		GameObject effect = Obj("effect", Vector3.zero, Obj("TouchPanel", Vector3.zero).transform);
		UISpriteAnimation animation = effect.AddComponent<UISpriteAnimation>();
		effect.AddComponent<touchAnimation>();
		App.Wait(0.1f);
		Assert.True(effect);
		// Pausing the sprite animation destroys its object by the next frame, and the destroyed
		// object then tests false.
		animation.Pause();
		App.Wait(1 / 30f);
		Assert.False(effect);
	}
}
