using UnityEngine;

/// <summary>
/// The Gotcha scene: the prize draw's three boxes, the result panel with its buttons, an exit button, the duck
/// counter and the achievement callback.
/// </summary>
public static class GotchaScene
{
	public static void Create()
	{
		Build.Camera("UICamera", null, true);
		Gotcha_shot shot = Build.Add<Gotcha_shot>("Gotcha");
		Transform root = shot.transform;
		shot.BGMSound = Build.Add<AudioSource>("BGM", root);
		shot.DrumSound = Build.Add<AudioSource>("Drum", root);
		shot.context = Build.Label("Title", root).transform;
		// The duck counter, as the game scene's, and its "+N" for the ducks an achievement pays.
		shot.DuckUI = Build.Obj("DuckUI", root).transform;
		Build.Label("DuckCount", shot.DuckUI, "0").gameObject.AddComponent<duckLabelControl>();
		// Where achievement results arrive: a draw can complete the team or location collection.
		Build.Add<AchivmentCallBack>("AchivmentChecker").addDuck = Build.Label("AddDuck", shot.DuckUI, "", false).gameObject.AddComponent<addPenguinCount>();

		shot.GotCha_select_panel = Build.Obj("GotCha_select_panel", root);
		shot.box_1 = Box("box_1", shot.GotCha_select_panel.transform);
		shot.box_2 = Box("box_2", shot.GotCha_select_panel.transform);
		shot.box_3 = Box("box_3", shot.GotCha_select_panel.transform);

		// The result panel shows after a draw; its buttons' Start runs then.
		shot.Pangpare = Build.Obj("Pangpare", root, false);
		Transform result = shot.Pangpare.transform;
		shot.Get_item_name = Build.Label("ItemName", result);
		shot.image_penguin = Build.Sprite("image_penguin", result);
		shot.image_skin = Build.Sprite("image_skin", result);
		Gotcha_button buttons = shot.Pangpare.AddComponent<Gotcha_button>();
		buttons.apply_button = ResultButton("Apply", result);
		buttons.share_button = ResultButton("Share", result);
		buttons.share_button.AddComponent<TestScreenShot>();
		buttons.retry_button = ResultButton("Retry", result);
		buttons.exit_button = ResultButton("Exit", result);
		buttons.ispenguin = shot.image_penguin.gameObject;

		GameObject exit = Build.Obj("Gotcha_exit", root);
		exit.AddComponent<BoxCollider>();
		exit.AddComponent<Gotcha_exit>();
	}

	static GameObject Box(string name, Transform parent)
	{
		GameObject box = Build.Obj(name, parent);
		box.AddComponent<BoxCollider>();
		Build.Label("Label", Build.Obj("prizeduck", box.transform).transform);
		return box;
	}

	static GameObject ResultButton(string name, Transform parent)
	{
		GameObject button = Build.Button(name, parent);
		Build.Label("Label", button.transform);
		return button;
	}
}
