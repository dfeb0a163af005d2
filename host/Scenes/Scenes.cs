using UnityEngine;

/// <summary>The scenes of the game, each built from the objects its scripts look up or use.</summary>
public static class Scenes
{
	public static void Register()
	{
		StandIn.RegisterScene("Loading", StartScenes.Loading);
		StandIn.RegisterScene("TotalScene", StartScenes.TotalScene);
		StandIn.RegisterScene("Game", GameScene.Phone);
		StandIn.RegisterScene("Game_pad", GameScene.Pad);
		StandIn.RegisterScene("Tutorial", TutorialScene.Create);
		StandIn.RegisterScene("Penguins", PenguinsScene.Create);
		StandIn.RegisterScene("Location", LocationScene.Create);
		StandIn.RegisterScene("Gotcha", GotchaScene.Create);
		// The fish collection screen has no script.
		StandIn.RegisterScene("Fish", () => Build.Camera("UICamera", null, true));
	}
}
