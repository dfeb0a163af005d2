/*
 * Builds the whole game hierarchy in code; Phone and Pad differ only in the flag they pass to
 * Create, which chooses the layout. Create makes the world objects in an order that later steps
 * depend on and stores them in public fields of GameManager, PlayerControl, BearControl and the
 * others, so these components reach each other through those fields. It then passes the managers
 * and both cameras to UI, which builds the HUD, menu, option, pause and test panels under the UI
 * root and points the same managers at them. BigUFO and Toggle are small builders used along the
 * way.
 */
using UnityEngine;

/// <summary>
/// The game scene: the floe, the flock, the sea and its road, the spawners and hazards, the object pool,
/// the cameras and the UI (menu, HUD, options, pause, pop-ups). In Game the game's objects sit under a
/// "GameManager" child of the scene's root; in Game_pad the GameManager is the root itself.
/// </summary>
public static class GameScene
{
	public static void Phone() { Create(false); }
	public static void Pad() { Create(true); }

	static void Create(bool pad)
	{
		Transform root = pad ? null : Build.Obj("Game").transform;
		GameObject managerObject = Build.Obj("GameManager", root);
		Transform world = managerObject.transform;
		// scene receives the cameras, the UI root and the achievement checker: on a pad it is the
		// GameManager itself, so they become its children beside the world objects, while on a
		// phone they are its siblings under Game.
		Transform scene = pad ? world : root;

		// The background comes first: its Awake sets the location that the pool's fish and the floe read.
		BGControl background = Build.Add<BGControl>("Background", world, new Vector3(0, 0, 30));
		background.bg_renderer = Build.Add<SpriteRenderer>("BgSprite", background.transform);
		Build.Obj("BackGroundImg", background.transform);

		SoundChecker soundChecker = GamePrefabs.GameCamera(scene);
		// The game camera is the Camera on the SoundChecker's own object; UI passes it to
		// TouchControl as thisCamera.
		Camera gameCamera = soundChecker.GetComponent<Camera>();
		Camera uiCamera = Build.Camera("UICamera", scene, false);
		// Placed at x 1000, the same position as the UI root below; false leaves it without the
		// MainCamera tag.
		uiCamera.transform.localPosition = new Vector3(1000, 0, 0);
		uiCamera.orthographicSize = 1;

		// Inactive and at the top level, outside the game's hierarchy, so templates built under it
		// get no Awake or Start.
		Transform prefabs = Build.Obj("Prefabs", null, false).transform;
		ObjectPool pool = Build.Add<ObjectPool>("ObjectPool");
		// These three components share the GameManager object, which UI later gives to UIManager
		// as gameManager.
		GameManager gm = managerObject.AddComponent<GameManager>();
		MissionControl mission = managerObject.AddComponent<MissionControl>();
		TouchControl touch = managerObject.AddComponent<TouchControl>();
		// The UI root comes before the flock, so a run started by a reload (UIManager.Start) reaches
		// PlayerControl before its own Start builds the flock and starts it; the skill is given once.
		// The UI lies where the UI camera looks, away from the game's world, so its colliders stop no tap.
		UIManager uiManager = Build.Add<UIManager>("UIRoot", scene, new Vector3(1000, 0, 0));

		// The sea, the road and the flock.
		Transform left, right;
		WaterRoad road = GamePrefabs.Sea(world, out left, out right);
		Build.Obj("CenterPosition", world, new Vector3(0, 1, 10));
		// Made inactive, so its components get no Awake until it is activated; the position,
		// createCount and the fields set here and in UI are already in place by then.
		PlayerControl player = Build.Add<PlayerControl>("Player", world, false);
		player.transform.localPosition = new Vector3(0, 2.5f, 10);
		player.createCount = 5;
		// Bundles the sea's road, the two edge transforms from Sea and the player, which is why
		// Fill has to wait until the player exists.
		GamePrefabs.Road floating = new GamePrefabs.Road { road = road, left = left, right = right, player = player };

		Transform leftPosition, rightPosition;
		gm.Boat = GamePrefabs.Boat(world, out leftPosition, out rightPosition);
		gm.LeftPosition = leftPosition;
		gm.RightPosition = rightPosition;
		// Depends on Boat having made a child named iceCollection that carries an IceControl; if
		// that name changes, Find gives null and this line throws.
		gm.IceManager = gm.Boat.transform.Find("iceCollection").GetComponent<IceControl>();
		gm.player = player;

		GamePrefabs.Fill(pool, prefabs, floating);

		// Spawners.
		gm.fishCreate = Build.Obj("Fish", world, new Vector3(6, 0, -2));
		gm.fishCreate.AddComponent<CreateFishControl>();
		gm.mineCreate = Build.Obj("Mine", world);
		// The mine spawner uses the same CreateFishControl as the fish spawner and differs only in
		// its object, its place at the world origin and the GameManager field that holds it.
		gm.mineCreate.AddComponent<CreateFishControl>();
		gm.UfoCreate = Build.Obj("UfoCreate", world, new Vector3(0, 0, 22.2f));

		// Hazards.
		gm.shark = GamePrefabs.Shark(world, prefabs);
		// A scene value: the push of a strike before 30 s, when StartSharkAttack sets 13 and more.
		gm.Attack_Power = 12;
		BearControl bear = Build.Add<BearControl>("Bear", world, new Vector3(0, 2, 10));
		// All three bear states start inactive, stored in bearObj in the order sleep, wake,
		// attack.
		bear.bearObj = new[] { Build.Obj("BearSleep", bear.transform, false), Build.Obj("BearWake", bear.transform, false), Build.Obj("BearAttack", bear.transform, false) };
		// An empty array rather than null, so there are no panda objects and a loop over them does
		// nothing.
		bear.pandaObj = new GameObject[0];
		bear.leftBearAttack = Build.Obj("LeftBearAttack", bear.transform, new Vector3(-5, 0, 0)).transform;
		// The attack points sit 5 units to either side of the bear, which itself stands at (0, 2,
		// 10).
		bear.rightBearAttack = Build.Obj("RightBearAttack", bear.transform, new Vector3(5, 0, 0)).transform;
		bear.player = player;
		gm.bear = bear;
		gm.MagNetUFO = BigUFO("MagnetUFO", world, player, true);
		gm.FlowUFO = BigUFO("FlowUFO", world, player, false);

		// Weather, wind, animations and sound.
		gm.Snow = Build.Obj("Snow", world, false);
		gm.Rain = Build.Obj("Rain", world, false);
		gm.Storm = Build.Obj("Storm", world, false);
		gm.bg_weather_Dark = Build.Add<SpriteRenderer>("WeatherDark", world);
		// Alpha 0 makes the dark weather overlay fully transparent at the start.
		gm.bg_weather_Dark.color = new Color(1, 1, 1, 0);
		gm.BoatMoveAnimator = Build.Add<Animator>("BoatMove", world);
		gm.water_animator = Build.Add<Animator>("WaterWave", world);
		gm.water_curtain_animator = Build.Add<Animator>("WaterCurtain", world);
		player.flag = Build.Add<flagControl>("Flag", world);
		player.flag.gameObject.AddComponent<Animator>();
		player.windPos = Build.Obj("WindEffect", world);
		player.windPos.AddComponent<Animator>();
		player.windSound = Build.Obj("WindSoundEffect", world, false);
		player.windSound.AddComponent<AudioSource>();
		GameObject sound = Build.Obj("GameSound", world);
		// The three sources are inactive, so none plays on awake, and they exist before
		// GameSoundControl is added.
		foreach (string part in new[] { "BGM", "WindSound", "MoveSound" }) Build.Add<AudioSource>(part, sound.transform, false);
		// On an active object Unity runs Awake inside AddComponent, so anything GameSoundControl's
		// Awake looks for under GameSound already exists.
		sound.AddComponent<GameSoundControl>();
		gm.SoundObj = sound;
		soundChecker.soundObj = sound;
		CloudControl clouds = Build.Add<CloudControl>("Clouds", world, new Vector3(-60, 15, 20));
		clouds.cloud_group1 = Build.Obj("CloudGroup1", clouds.transform);
		clouds.cloud_group2 = Build.Obj("CloudGroup2", clouds.transform);

		// The UI.
		UI(uiManager, scene, gm, mission, touch, player, soundChecker, uiCamera, gameCamera);
	}

	/// <summary>The magnet or flow UFO: it appears, starts (a clip event), and leaves after its "Touch".</summary>
	static GameObject BigUFO(string name, Transform parent, PlayerControl player, bool magnet)
	{
		// The holder starts inactive at (0, 12, 10) while the ship under it is active, so the ship
		// becomes active in the hierarchy each time the holder is switched on.
		GameObject holder = Build.Obj(name, parent, new Vector3(0, 12, 10), false);
		GameObject ship = Build.Obj(name + "Ship", holder.transform);
		Animator animator = ship.AddComponent<Animator>();
		// With no trigger, the event is scheduled whenever the Animator becomes active, so
		// StartDelayUFO reaches the ship 1 s after each activation of the holder.
		StandIn.AnimatorEvent(animator, null, 1f, "StartDelayUFO");
		// Both kinds of UFO leave through endMagnetUFO, which is sent to the ship 1 s after a
		// Touch trigger.
		StandIn.AnimatorEvent(animator, "Touch", 1f, "endMagnetUFO");
		if (magnet)
		{
			Build.Obj("beam", ship.transform, new Vector3(0, -8, 0));
			ship.AddComponent<MagUFOControl>().player = player;
		}
		else
		{
			// Disabled, so its play-on-awake does not fire when the holder is activated.
			ship.AddComponent<AudioSource>().enabled = false;
			ship.AddComponent<FlowUFOControl>().player = player;
		}
		return holder;
	}

	/// <summary>
	/// Must run after Create has made the managers and the flock, because it fills remaining fields
	/// of TouchControl, PlayerControl and MissionControl with the UI it builds.
	/// </summary>
	static void UI(UIManager manager, Transform scene, GameManager gm, MissionControl mission, TouchControl touch, PlayerControl player, SoundChecker soundChecker, Camera uiCamera, Camera gameCamera)
	{
		Transform ui = manager.transform;
		ui.gameObject.AddComponent<LabelFontChanger>();
		gm.UI = manager;
		player.UI = manager;
		mission.UI = manager;
		manager.gameManager = gm.gameObject;

		// The HUD.
		ScoreDisplay hud = GamePrefabs.Hud(ui);
		duckLabelControl duckLabel = hud.duckLabel.gameObject.AddComponent<duckLabelControl>();
		player.addCountLabel = hud.addCount_penguin.gameObject.AddComponent<addPenguinCount>();
		player.plus_icon = Build.Obj("PlusIcon", hud.transform, false);
		Build.Button("DuckButton", hud.transform).AddComponent<duckButtonControl>();
		// TouchControl and PlayerControl share one addPenguinCount, the one on the HUD's penguin
		// count label.
		touch.addCountLabel = player.addCountLabel;
		touch.addDuckLabel = hud.addCount_duck.gameObject.AddComponent<addPenguinCount>();
		touch.addTimeLabel = Build.Label("AddTime", hud.transform, "", false).gameObject.AddComponent<addPenguinCount>();
		touch.QuestTime = hud;
		touch.thisCamera = gameCamera;
		touch._UICamera = uiCamera;
		touch.player = player;
		TrackerControl tracker = Build.Add<TrackerControl>("Tracker", ui);
		tracker.track_parent = tracker.transform;
		tracker.duckCounter = hud.duckLabel.transform;
		tracker.fishCounter = hud.fishLabel.transform;
		// These positions are set after Hud made the labels, so they replace any placement Hud
		// gave them.
		hud.duckLabel.transform.localPosition = new Vector3(0, 0.9f, 0);
		hud.fishLabel.transform.localPosition = new Vector3(0.4f, 0.9f, 0);
		touch.trackAnimate = tracker;

		GameObject result = Build.Obj("ResultCount", ui, false);
		// The same inactive ResultCount object goes to UIManager here and to the bottom bar below.
		manager.ResultCount = result;
		manager.timeLabel = Build.Label("ResultTime", result.transform);
		manager.bestLabel = Build.Label("BestTime", result.transform);

		// The menu (the bottom bar with the start button and its offer).
		GameObject menu = Build.Obj("BottomButton", ui);
		manager.menu = menu;
		duckLabel.BottomButton = menu;
		BottomButtonController bar = menu.AddComponent<BottomButtonController>();
		bar.ResultCount = result;
		GameObject[] news = new GameObject[3];
		string[] labelled = { "Penguin", "Fish", "Location", "Prize" };
		// Every button gets a Label, but only the first three get a hidden new badge: i = 0, 1, 2
		// fill news for Penguin, Fish and Location, and i = 3, Prize, gets none.
		for (int i = 0; i < labelled.Length; i++)
		{
			GameObject button = Build.Button(labelled[i], menu.transform);
			Build.Label("Label", button.transform);
			if (i < 3) news[i] = Build.Obj("new", button.transform, false);
		}
		newAlramController badges = menu.AddComponent<newAlramController>();
		badges.penguin = news[0];
		badges.fish = news[1];
		badges.location = news[2];
		GameObject share = Build.Button("Share", menu.transform);
		TestScreenShot shot = share.AddComponent<TestScreenShot>();
		// The share panel is made under the UI root rather than the menu and starts hidden.
		shot.sharePanel = Build.Obj("SharePanel", ui, false);
		shot.penguins = new UISprite[3];
		for (int i = 0; i < 3; i++) shot.penguins[i] = Build.Sprite("SharePenguin" + (i + 1), shot.sharePanel.transform);
		shot.ShareBG = Build.Sprite("ShareBG", shot.sharePanel.transform);
		foreach (string name in new[] { "Rank", "Achievement", "Setting", "ADRemover", "Start", "Heyzap" }) Build.Button(name, menu.transform);
		// Find matches a direct child by name, so this string must match the names on the line
		// above.
		menu.transform.Find("ADRemover").gameObject.AddComponent<PurchaseController>();
		GameObject reward = Build.Button("Reward", menu.transform, false);
		Build.Label("count", reward.transform);
		Build.Obj("First", menu.transform, false);
		StartButton start = menu.AddComponent<StartButton>();
		// Start comes from the six buttons made above; the reward sprite is the Background that
		// Build.Button gives every button.
		start._StartButton = menu.transform.Find("Start");
		start._RewardButton = reward.transform;
		start.rewardButtonSprite = reward.transform.Find("Background").GetComponent<UISprite>();

		// The present pop-up.
		bar.presentManager = GamePrefabs.Present(ui);

		// The options panel.
		OptionControl options = Build.Add<OptionControl>("OptionPanel", ui, false);
		Build.Label("Context", options.transform);
		options.Okbutton = Build.Button("okButton", options.transform);
		options.soundToggle = Toggle("Sound", options.transform);
		options.vibrateToggle = Toggle("Vibrate", options.transform);
		options.controlToggle = Toggle("Control", options.transform);
		options.CreditButton = Build.Button("Credit", options.transform);
		options.CreditPanel = Build.Obj("CreditPanel", options.transform, false);
		options.Credit_Back = Build.Button("Back", options.CreditPanel.transform);
		options.Credit_Close = Build.Button("Close", options.CreditPanel.transform);
		options.Credit_Website_Bulky = Build.Button("Bulky", options.CreditPanel.transform);
		options.Credit_Website_Ixnono = Build.Button("Ixnono", options.CreditPanel.transform);
		options.Credit_Email = Build.Button("Email", options.CreditPanel.transform);
		options.soundControl = soundChecker;
		options.touchControl = touch;

		// Pause and the option button during a run.
		GameObject controls = Build.Obj("Controls", ui);
		Build.Button("Pause", controls.transform, false);
		Build.Button("Option", controls.transform);
		OptionController pause = controls.AddComponent<OptionController>();
		pause.OptionPanel = options.gameObject;
		// The pause panel sits under the UI root and starts hidden, holding a hidden Count label
		// and a Resume button.
		pause.pausePanel = Build.Obj("PausePanel", ui, false);
		Build.Label("Count", pause.pausePanel.transform, "", false);
		pause.resumeButton = Build.Button("Resume", pause.pausePanel.transform);
		// The back-key handler gets the options panel and the same OptionController that the pause
		// controls use.
		AndButtonController back = Build.Add<AndButtonController>("BackKey", ui);
		back.optionButton = options.gameObject;
		back.option = pause;

		// The test panel.
		ButtonTest test = Build.Add<ButtonTest>("TestPanel", ui);
		test.buttons = new GameObject[5];
		for (int i = 0; i < 5; i++) test.buttons[i] = Build.Button("ClickButton" + (i + 1), test.transform);
		test.gm = gm;
		test.player = player;
		test.testUFO = gm.MagNetUFO;
		foreach (string name in new[] { "Google", "Size", "DeviceName" }) Build.Label(name, test.transform).gameObject.AddComponent<LabelTest>();

		// Where achievement results arrive.
		AchivmentCallBack achievements = Build.Add<AchivmentCallBack>("AchivmentChecker", scene);
		achievements.addDuck = touch.addDuckLabel;
	}

	/// <summary>
	/// A toggle is a full Build.Button, with its collider, UIButton and Background sprite, plus a
	/// UIToggle on the same object.
	/// </summary>
	static UIToggle Toggle(string name, Transform parent)
	{
		GameObject go = Build.Button(name, parent);
		return go.AddComponent<UIToggle>();
	}
}
