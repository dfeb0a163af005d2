/*
 * Builds the two start scenes in code. Loading makes a main UI camera and a LoadingScript with its
 * progress bar, sprite and label. TotalScene puts a SceneManager and a TotalUIManager on one root
 * and fills their fields with the camera, the scene objects, and a TotalLoadingScript wired like
 * the Loading scene's.
 */
using UnityEngine;

/// <summary>The app's start: the Loading scene and the all-in-one TotalScene.</summary>
public static class StartScenes
{
	public static void Loading()
	{
		Build.Camera("UICamera", null, true);
		LoadingScript loading = Build.Add<LoadingScript>("Loading");
		loading.progressbar = Build.Add<UIProgressBar>("ProgressBar", loading.transform);
		loading.Display_LoadingSprite = Build.Sprite("LoadingSprite", loading.transform);
		loading.loading = Build.Label("LoadingLabel", loading.transform);
	}

	public static void TotalScene()
	{
		GameObject root = Build.Obj("TotalScene");
		SceneManager scenes = root.AddComponent<SceneManager>();
		TotalUIManager ui = root.AddComponent<TotalUIManager>();
		scenes.MainCamera = Build.Camera("MainCamera", root.transform, true);
		scenes.TotalUIManager = ui;
		scenes.OtherScene = new GameObject[0];
		// Of the two scene objects, only the loading one starts active; the game scene waits
		// inactive.
		scenes.GameScene = Build.Obj("GameScene", root.transform, false);
		scenes.LoadingScene = Build.Obj("LoadingScene", root.transform);
		TotalLoadingScript loading = scenes.LoadingScene.AddComponent<TotalLoadingScript>();
		loading.progressbar = Build.Add<UIProgressBar>("ProgressBar", loading.transform);
		loading.Display_LoadingSprite = Build.Sprite("LoadingSprite", loading.transform);
		loading.loading = Build.Label("LoadingLabel", loading.transform);
		ui.OriginUI = Build.Obj("OriginUI", root.transform);
		ui.GotchaUI = Build.Obj("GotchaUI", root.transform);
	}
}
