using UnityEngine;

/// <summary>
/// The tutorial on first install: the floe, the flock, the sea and its road, the pool, the mine spawner,
/// the shark, the camera, the HUD and the tutorial's UI (descriptions, OK button, finger pointers, the fade
/// and the present pop-up). TutorialManager, TurorialTouch and MissionControl sit on the scene's root object,
/// which the mines, the shark and the flock look up.
/// </summary>
public static class TutorialScene
{
	public static void Create()
	{
		GameObject rootObject = Build.Obj("Tutorial");
		Transform root = rootObject.transform;

		SoundChecker soundChecker = GamePrefabs.GameCamera(root);
		GameObject sound = Build.Obj("Sound", root);
		foreach (string part in new[] { "BGM", "WindSound", "MoveSound" }) Build.Add<AudioSource>(part, sound.transform);
		soundChecker.soundObj = sound;

		Transform prefabs = Build.Obj("Prefabs", null, false).transform;
		ObjectPool pool = Build.Add<ObjectPool>("ObjectPool");
		TutorialManager manager = rootObject.AddComponent<TutorialManager>();
		TurorialTouch touch = rootObject.AddComponent<TurorialTouch>();
		rootObject.AddComponent<MissionControl>();

		// The sea, the road and the flock.
		Transform left, right;
		WaterRoad road = GamePrefabs.Sea(root, out left, out right);
		Build.Obj("CenterPosition", root, new Vector3(0, 1, 10));
		PlayerControl player = Build.Add<PlayerControl>("Player", root, new Vector3(0, 2.5f, 10));
		player.createCount = 5;
		// No wind blows in the tutorial; the flock only reads the wind effect's animator.
		player.windPos = Build.Obj("WindEffect", root);
		player.windPos.AddComponent<Animator>();
		manager.player = player;
		touch.player = player;
		touch.thisCamera = soundChecker.GetComponent<Camera>();

		// The floe: no manager frees it when the run starts, so it floats from the first frame.
		Transform leftPosition, rightPosition;
		GameObject boat = GamePrefabs.Boat(root, out leftPosition, out rightPosition);
		manager.Boat_rigid = boat.GetComponent<Rigidbody>();
		manager.Boat_rigid.isKinematic = false;
		manager.LeftPosition = leftPosition;
		manager.RightPosition = rightPosition;
		manager.ice = boat.transform.Find("iceCollection").GetComponent<IceControl>();

		GamePrefabs.Fill(pool, prefabs, new GamePrefabs.Road { road = road, left = left, right = right, player = player });

		// The mine spawner, where the UFOs appear, and the shark.
		manager.mineCreate = Build.Add<CreateFishControl>("Mine", root);
		manager.UFOCreate = Build.Obj("UfoCreate", root, new Vector3(0, 0, 22.2f)).transform;
		manager.shark = GamePrefabs.Shark(root, prefabs);

		// The UI.
		// As in the game scene: the floe lies behind the road, the UI away from the world.
		Transform ui = Build.Obj("UIRoot", root, new Vector3(1000, 0, 0)).transform;
		TutorialUIManager tutorialUI = ui.gameObject.AddComponent<TutorialUIManager>();
		manager.Tutorial_UI = tutorialUI;
		tutorialUI.Tutorial_GM = manager;
		// The HUD: its clock gives the play time the spawners read; the time label stays hidden here.
		ScoreDisplay hud = GamePrefabs.Hud(ui);
		touch.addCountLabel = hud.addCount_penguin.gameObject.AddComponent<addPenguinCount>();
		player.addCountLabel = touch.addCountLabel;
		player.plus_icon = Build.Obj("PlusIcon", hud.transform, false);

		tutorialUI.TutoDescription = Build.Obj("TutoDescription", ui, false);
		foreach (string part in new[] { "1", "2", "bg" }) Build.Sprite(part, tutorialUI.TutoDescription.transform, "", false);
		tutorialUI.Tuto_Ok_Button = Build.Button("Tuto_Ok_Button", tutorialUI.TutoDescription.transform);
		tutorialUI.TouchFinger = Build.Obj("TouchFinger", ui, false).transform;
		Build.Sprite("Left", tutorialUI.TouchFinger);
		Build.Sprite("Right", tutorialUI.TouchFinger);
		tutorialUI.BGSprite = Build.Sprite("BGSprite", ui);
		tutorialUI.BGSprite.alpha = 0;

		tutorialUI.Tutorial_Present_PopUP = GamePrefabs.Present(ui);
	}
}
