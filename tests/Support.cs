using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the tests share: a fresh data folder and a start of the app through the host.</summary>
public static class Play
{
	public static string NewData(params (string key, object value)[] prefs)
	{
		string dir = Path.Combine(Path.GetTempPath(), "penguin-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), prefs.Select(p =>
			(p.value is int ? "i" : p.value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.value, System.Globalization.CultureInfo.InvariantCulture))));
		return dir;
	}

	/// <summary>Starts the app with a data folder that has these prefs and reaches that scene as the player does.</summary>
	public static void Start(string scene, params (string key, object value)[] prefs)
	{
		App.Reset(RuntimePlatform.Android, NewData(prefs));
		StandIn.SetSeed(7);
		App.Reach(scene);
	}

	/// <summary>The game scene on a later launch (AppRunCount 1), its menu ready.</summary>
	public static GameManager Game(params (string key, object value)[] prefs)
	{
		Start("Game", prefs.Append(("AppRunCount", 1)).ToArray());
		App.Wait(0.5f);
		return Get<GameManager>("GameManager");
	}

	/// <summary>The game scene on a later launch with these ducks, then that button of its bottom bar.</summary>
	public static void Open(string button, int ducks, params (string key, object value)[] prefs)
	{
		Game(prefs);
		EncryptIO.SetIntData("duck", ducks, EncryptIO.secretKey);
		App.Wait(0.3f);
		App.Click(button);
		App.Wait(1);
	}

	/// <summary>The game scene on a later launch with the first run begun from the menu's Start.</summary>
	public static GameManager Run(params (string key, object value)[] prefs)
	{
		GameManager gm = Game(prefs);
		App.Click("Start");
		return gm;
	}

	public static T Get<T>(string name) where T : Component { return App.Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UILabel>(name).text; }
	public static bool Active(string name) { GameObject go = App.Find(name); return go != null && go.activeInHierarchy; }
	public static bool Logged(string text) { return StandIn.Log.Any(l => l.Contains(text)); }
}
