using UnityEngine;

/// <summary>
/// The things the game and tutorial scenes pool or copy: penguins, fish, mines, gifts, ducks, UFOs, the
/// click effect and the predators. Each is made under its parent with the children its scripts look up.
/// </summary>
public static class GamePrefabs
{
	public static PhysicMaterial Ice()
	{
		return new PhysicMaterial("Ice") { dynamicFriction = 0.03f, staticFriction = 0.03f };
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	/// <summary>One penguin: a body that falls and slides, its sprite under child 0, its effects.</summary>
	public static GameObject Penguin(string name, Transform parent)
	{
		GameObject go = Build.Obj(name, parent);
		Rigidbody body = go.AddComponent<Rigidbody>();
		// The body carries the penguin's mass before CharacterMove's Start sets it (a push may come first).
		body.mass = 490f;
		body.drag = 2f;
		body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		go.AddComponent<SphereCollider>().sharedMaterial = Ice();
		GameObject sprite = Build.Obj("Body", go.transform);
		sprite.AddComponent<Animator>();
		// The team's own art: the sprite is named after the penguin.
		Build.Add<SpriteRenderer>("penguin", sprite.transform).sprite = new Sprite { name = name };
		Build.Obj("SweatLeft", go.transform);
		Build.Obj("SweatRight", go.transform);
		go.AddComponent<SweatControl>();
		GameObject effects = Build.Obj("Effects", go.transform);
		Build.Obj("jump_water", effects.transform, false);
		CharacterMove move = go.AddComponent<CharacterMove>();
		move.mass = 490f;
		move.water_detect_effect = Build.Obj("water_effect", effects.transform, false);
		go.AddComponent<BoidFlocking>();
		return go;
	}

	/// <summary>The teams: one child per team, each with three penguins to pick from.</summary>
	public static GameObject Teams(Transform parent)
	{
		GameObject teams = Build.Obj("Penguins", parent);
		for (int t = 1; t <= 32; t++)
		{
			GameObject team = Build.Obj("Team_" + t, teams.transform);
			for (int v = 1; v <= 3; v++) Penguin("Penguin_" + t + "_" + v, team.transform);
		}
		return teams;
	}

	public static GameObject Fishes(Transform parent)
	{
		GameObject fishes = Build.Obj("Fishs", parent);
		for (int i = 1; i <= 44; i++)
		{
			GameObject fish = Build.Obj("Fish_" + i, fishes.transform);
			fish.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
			fish.AddComponent<AudioSource>().clip = Clip("fish", 0.5f);
			Effect("touchEffect", fish.transform);
			Build.Add<SpriteRenderer>("fish", fish.transform).sprite = new Sprite { name = fish.name };
		}
		return fishes;
	}

	public static GameObject Mine(Transform parent, bool active = true)
	{
		GameObject mine = Build.Obj("Mine", parent, active);
		mine.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		mine.AddComponent<SphereCollider>().radius = 1f;
		mine.AddComponent<AudioSource>().enabled = false;
		GameObject normal = Build.Obj("mine_normal", mine.transform);
		normal.AddComponent<MeshRenderer>();
		Build.Obj("mine_warning", normal.transform).AddComponent<MeshRenderer>().enabled = false;
		Build.Obj("mine_blink", normal.transform).AddComponent<MeshRenderer>().enabled = false;
		Build.Obj("mineEffect", mine.transform, false).AddComponent<AudioSource>();
		Build.Obj("mine_touch_effect", mine.transform, false);
		Effect("touchEffect", mine.transform);
		Build.Obj("TutoObj", Build.Obj("Tuto", mine.transform, false).transform);
		return mine;
	}

	/// <summary>The road the gifts and ducks float along, and the two places they start from.</summary>
	public struct Road { public WaterRoad road; public Transform left, right; public PlayerControl player; }

	/// <summary>A gift raft (carries penguins) or a rubber duck, floating along the road.</summary>
	public static GameObject Floater(string name, Transform parent, Road road, bool active = true)
	{
		GameObject go = Build.Obj(name, parent, active);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// A raft is shown at scale 1.2 and a duck at 75 (GiftControl.OnEnable); either floats about 3 wide.
		box.size = new Vector3(3, 1.5f, 3) / (name == "Gift" ? 1.2f : 75f);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		go.AddComponent<AudioSource>().clip = Clip(name == "Gift" ? "gift" : "duck", 0.6f);
		Effect("touchEffect", go.transform);
		Build.Obj("TutoObj", Build.Obj("Tuto", go.transform, false).transform);
		if (name == "Gift")
		{
			Build.Obj("Penguins", go.transform);
			Build.Obj("dec_raft", go.transform);
		}
		else Build.Obj("dec_rubberduck", go.transform);
		Build.Add<SpriteRenderer>("DuckAddSprite", go.transform);
		GiftControl gift = go.AddComponent<GiftControl>();
		gift.player = road.player;
		gift.road = road.road;
		gift.LeftRoadStarter = road.left;
		gift.RightRoadStarter = road.right;
		return go;
	}

	/// <summary>A UFO under its parent mover; its clips would start the beam and end the leaving.</summary>
	public static GameObject UFO(Transform parent, bool active = true)
	{
		GameObject holder = Build.Obj("UFOParent", parent, active);
		holder.AddComponent<UFOParentControl>();
		GameObject ufo = Build.Obj("UFO", holder.transform);
		Rigidbody body = ufo.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezeRotation;
		ufo.AddComponent<MeshRenderer>();
		ufo.AddComponent<AudioSource>();
		ufo.AddComponent<BoxCollider>().size = new Vector3(3, 1, 3);
		BoxCollider eater = ufo.AddComponent<BoxCollider>();
		eater.isTrigger = true;
		eater.center = new Vector3(0, -6, 0);
		eater.size = new Vector3(2, 10, 6);
		ufo.AddComponent<SphereCollider>().radius = 1.5f;
		Build.Obj("beam", ufo.transform, false);
		Effect("touchEffect", ufo.transform);
		Build.Obj("UFO_Broken", ufo.transform, false);
		Build.Obj("TutoObj", Build.Obj("Tuto", ufo.transform, false).transform);
		UFOControl control = ufo.AddComponent<UFOControl>();
		control.eater = eater;
		control.ufoIOAudio = Clip("ufo_io", 1f);
		control.beamAudio = Clip("beam", 1f);
		control.downAudio = Clip("down", 1f);
		control.clickAudio = Clip("click", 0.3f);
		Animator animator = ufo.AddComponent<Animator>();
		StandIn.AnimatorEvent(animator, null, 1f, "CatchPrepare");
		StandIn.AnimatorEvent(animator, null, 1f, "StartDelayUFO");
		StandIn.AnimatorEvent(animator, "Touch", 0f, "OutSound");
		StandIn.AnimatorEvent(animator, "Touch", 1.5f, "forcedPool");
		return holder;
	}

	public static GameObject ClickEffect(Transform parent)
	{
		GameObject effect = Build.Obj("Click_Effect", parent, false);
		Effect("duck", effect.transform);
		Effect("fish", effect.transform);
		return effect;
	}

	/// <summary>A touch effect: its clip hides it (OnEndTouch) half a second after it shows.</summary>
	static void Effect(string name, Transform parent)
	{
		GameObject effect = Build.Obj(name, parent, false);
		StandIn.AnimatorEvent(effect.AddComponent<Animator>(), null, 0.5f, "OnEndTouch");
		effect.AddComponent<touchAnimation>();
	}

	/// <summary>
	/// What the pool copies, each original inactive so that a copy wakes only when it is handed out, and
	/// where the pool keeps them, with three gifts, ducks and mines to start with.
	/// </summary>
	public static void Fill(ObjectPool pool, Transform prefabs, Road floating)
	{
		pool.Penguins = Teams(prefabs);
		pool.Fishs = Fishes(prefabs);
		pool.eachObjects_Mine = new[] { Mine(prefabs, false) };
		pool.eachObjects_UFO = new[] { UFO(prefabs, false) };
		pool.eachObjects_Gift = new[] { Floater("Gift", prefabs, floating, false) };
		pool.eachObjects_Duck = new[] { Floater("Duck", prefabs, floating, false) };
		pool.eachObjects_Duck_Click = ClickEffect(prefabs);
		pool.ObjectBuffer = new[] { 10, 10, 2, 0, 2, 2, 4 };
		pool.penguinSpace = Build.Obj("PenguinSpace", pool.transform);
		pool.fishSpace = Build.Obj("FishSpace", pool.transform);
		pool.mineSpace = Build.Obj("MineSpace", pool.transform);
		pool.UFOSpace = Build.Obj("UFOSpace", pool.transform);
		pool.GiftSpace = Build.Obj("GiftSpace", pool.transform);
		pool.DuckSpace = Build.Obj("DuckSpace", pool.transform);
		pool.DuckClickSpace = Build.Obj("DuckClickSpace", pool.transform);
		for (int i = 0; i < 3; i++)
		{
			Floater("Gift", pool.GiftSpace.transform, floating, false);
			Floater("Duck", pool.DuckSpace.transform, floating, false);
			Mine(pool.mineSpace.transform, false);
		}
	}

	/// <summary>
	/// The game camera; SoundChecker switches its listener. It shows x -39 to 25 on the phone's portrait
	/// screen, all that the scripts put up to be tapped: UFOs stop at x 9 to 21 or -22.9 to -38, mines rise
	/// at -28.8 to 10.9, rafts and ducks float along the road, fish swim at -24 to 24.
	/// </summary>
	public static SoundChecker GameCamera(Transform parent)
	{
		Camera camera = Build.Camera("GAMECamera", parent, true);
		camera.transform.localPosition = new Vector3(-7, 2, -50);
		camera.orthographicSize = 57;
		camera.gameObject.AddComponent<AudioListener>();
		return camera.gameObject.AddComponent<SoundChecker>();
	}

	/// <summary>The predator, inactive until it appears, with its three models and the places it swims by.</summary>
	public static SharkControl Shark(Transform parent, Transform prefabs)
	{
		SharkControl shark = Build.Add<SharkControl>("Shark", parent, false);
		shark.shark = Predator("SharkModel", prefabs);
		shark.crocodile = Predator("CrocodileModel", prefabs);
		shark.whale = Predator("WhaleModel", prefabs);
		shark.rotatePos = Build.Obj("RotatePos", parent, new Vector3(0, -13, 30)).transform;
		shark.startPos = Build.Obj("StartPos", parent, new Vector3(-3.8f, -13, 44.5f)).transform;
		return shark;
	}

	/// <summary>The HUD: time, penguins, fish and ducks, and the "+N" labels.</summary>
	public static ScoreDisplay Hud(Transform ui)
	{
		ScoreDisplay hud = Build.Add<ScoreDisplay>("HUD", ui);
		hud.timeLable = Build.Label("Time", hud.transform, "0");
		hud.penGuinLabel = Build.Label("PenguinCount", hud.transform, "0");
		hud.fishLabel = Build.Label("FishCount", hud.transform, "0");
		hud.duckLabel = Build.Label("DuckCount", hud.transform, "0");
		hud.addCount_duck = Build.Label("AddDuck", hud.transform, "", false);
		hud.addCount_penguin = Build.Label("AddPenguin", hud.transform, "", false);
		return hud;
	}

	/// <summary>The present pop-up, hidden until a gift is shown.</summary>
	public static PresentController Present(Transform ui)
	{
		PresentController present = Build.Add<PresentController>("Present", ui, false);
		present.gameObject.AddComponent<AudioSource>();
		present.applyButton = Build.Button("PresentOk", present.transform);
		present.exitButton = Build.Button("PresentExit", present.transform);
		present.backLight = Build.Sprite("BackLight", present.transform);
		present.title = Build.Sprite("PresentTitle", present.transform);
		present.item_name = Build.Label("ItemName", present.transform);
		present.item_value = Build.Label("ItemValue", present.transform);
		present.presentSprite = Build.Sprite("PresentSprite", present.transform);
		return present;
	}

	/// <summary>A predator model: the circling "idle" and the lunging "attack".</summary>
	public static GameObject Predator(string name, Transform parent)
	{
		GameObject model = Build.Obj(name, parent);
		Build.Obj("idle", model.transform);
		Build.Obj("attack", model.transform);
		return model;
	}

	/// <summary>
	/// The floe: a body that floats once the game starts, its three islands (two numbered pieces and the
	/// final slab each), and the two places the predator strikes. It is turned a quarter round, so its
	/// local z runs along the screen and a tilt shows in its local x angle, which GameManager reads; the ice
	/// lies 10 units back (world z 7 to 13), behind the road where gifts, ducks and mines float.
	/// </summary>
	public static GameObject Boat(Transform parent, out Transform leftPosition, out Transform rightPosition)
	{
		GameObject boat = Build.Obj("Boat", parent, new Vector3(0, -1, 0));
		boat.transform.localRotation = Quaternion.Euler(0, 90, 0);
		Rigidbody body = boat.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.mass = 1000f;
		body.drag = 2f;
		body.angularDrag = 2f;
		body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		boat.AddComponent<BuoyancyForce>();
		GameObject ice = Build.Obj("iceCollection", boat.transform);
		IceControl control = ice.AddComponent<IceControl>();
		control.dive_effect = Build.Obj("dive_effect", ice.transform, false);
		foreach (string island in new[] { "ice_01", "ice_04", "ice_06" })
		{
			GameObject land = Build.Obj(island, ice.transform, false);
			string[] parts = { island + "_piece_01", island + "_final", island + "_piece_02" };
			for (int i = 0; i < 3; i++)
			{
				GameObject piece = Build.Obj(parts[i], land.transform, new Vector3(0, 0, -6 + 6 * i));
				GameObject chunk = Build.Obj("chunk", piece.transform, new Vector3(-10, 1.5f, 0));
				MeshCollider mesh = chunk.AddComponent<MeshCollider>();
				mesh.sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(6, 1, 6)) };
				mesh.sharedMaterial = Ice();
			}
		}
		// The part under the floe: out of the water (the floe thrown up) it keeps its rotation.
		BoxCollider sub = Build.Obj("BoatSub", boat.transform, new Vector3(0, -1.5f, 0)).AddComponent<BoxCollider>();
		sub.isTrigger = true;
		sub.size = new Vector3(4, 1, 4);
		sub.gameObject.AddComponent<BoatSubControl>();
		leftPosition = Side("LeftPosition", boat.transform, -8);
		rightPosition = Side("RightPosition", boat.transform, 8);
		boat.AddComponent<BoatSelection>();
		return boat;
	}

	static Transform Side(string name, Transform boat, float x)
	{
		GameObject side = Build.Obj(name, boat, new Vector3(0, 0, x));
		Build.Obj("iceEffect", side.transform, false);
		Build.Obj("iceBrown", side.transform, false);
		return side.transform;
	}

	/// <summary>
	/// The sea: a trigger volume (the water surface at y 0) whose bottom lies below where a falling
	/// penguin is lost, the road of joints along its surface, and the lines at the sides.
	/// </summary>
	public static WaterRoad Sea(Transform parent, out Transform left, out Transform right)
	{
		GameObject water = Build.Obj("Water", parent);
		water.layer = 2;
		water.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-40, 0, -10), new Vector3(40, 0, -10), new Vector3(-40, 0, 10), new Vector3(40, 0, 10) } };
		BoxCollider volume = water.AddComponent<BoxCollider>();
		volume.isTrigger = true;
		volume.center = new Vector3(0, -25, 0);
		volume.size = new Vector3(120, 50, 40);
		water.AddComponent<Ocean>();
		GameObject road = Build.Obj("WaterRoad", parent);
		// Joints 12 to 22 lie left to right along the surface, where the mines rise (phone and pad slots).
		float[] xs = { -28.81741f, -20.88002f, -16.9f, -12.94264f, -9f, -5.00526f, -1f, 2.932124f, 6f, 8.488289f, 10.8695f };
		for (int i = 0; i < xs.Length; i++)
		{
			GameObject joint = Build.Obj("joint" + (12 + i), road.transform, new Vector3(xs[i], 0, 5.9f));
			joint.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 1);
		}
		// The end of the road for what floats rightward. A gift raft (3.6 wide) starts clear of the joint
		// at either end, so its first joint is one on its way.
		Build.Obj("joint24", parent, new Vector3(14, 0, 5.9f)).AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 1);
		left = Build.Obj("LeftRoadStarter", parent, new Vector3(11.5f, 0, 5.9f)).transform;
		right = Build.Obj("RightRoadStarter", parent, new Vector3(-26.5f, 0, 5.9f)).transform;
		foreach (float x in new[] { -30f, 30f })
		{
			BoxCollider line = Build.Obj("DieCharacterLine", parent, new Vector3(x, 0, 0)).AddComponent<BoxCollider>();
			line.isTrigger = true;
			line.size = new Vector3(1, 80, 40);
			line.gameObject.layer = 2;
		}
		return road.AddComponent<WaterRoad>();
	}
}
