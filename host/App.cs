using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does what Unity and the device would do around the scripts: a fresh app start, the scenes, and the
/// player's taps, keys and tilt. The host's commands and the tests both come through here.
/// </summary>
public static class App
{
	// The scripts' static fields as the app launched with them.
	static Dictionary<FieldInfo, object> launch;

	/// <summary>A fresh start of the app: no objects, the scripts' static state as at launch, PlayerPrefs read from DIR.</summary>
	public static void Reset(RuntimePlatform platform = RuntimePlatform.Android, string dataDir = null)
	{
		if (dataDir != null) Environment.SetEnvironmentVariable("STANDIN_DATA", dataDir);
		StandIn.Reset();
		Application.platform = platform;
		if (launch == null)
			launch = typeof(TempstaticMemory).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		foreach (KeyValuePair<FieldInfo, object> field in launch) field.Key.SetValue(null, field.Value);
		Scenes.Register();
	}

	/// <summary>
	/// Starts the app at SCENE, signed in to the sign-in service unless signedOut. Loading and TotalScene
	/// start as the app does; any other scene is reached as the player reaches it: Loading's start-up hands
	/// over to the game scene (the tutorial on a first install; Game_pad on an iPad), and from there the
	/// bottom bar's button leads to the Penguins, Fish, Location and Gotcha scenes.
	/// </summary>
	public static string Start(string scene, RuntimePlatform platform = RuntimePlatform.Android, string dataDir = null, bool signedOut = false)
	{
		Reset(platform, dataDir);
		StandIn.SignInSucceeds = !signedOut;
		return Reach(scene);
	}

	static readonly Dictionary<string, string> barButtons = new Dictionary<string, string>
		{ { "Penguins", "Penguin" }, { "Fish", "Fish" }, { "Location", "Location" }, { "Gotcha", "Prize" } };

	/// <summary>Reaches SCENE from the app's start, as Start says; what the bar's button answered when it led nowhere.</summary>
	public static string Reach(string scene)
	{
		if (scene == "Game_pad") SystemInfo.deviceName = "iPad";
		StandIn.LoadScene(scene == "TotalScene" ? scene : "Loading");
		FirstFrame();
		if (scene == "Loading" || scene == "TotalScene") return "ok";
		LeaveLoading();
		string button, answer = "ok";
		if (barButtons.TryGetValue(scene, out button) && Application.loadedLevelName.StartsWith("Game"))
		{
			answer = Click(button);
			LeaveLoading();
		}
		return answer;
	}

	/// <summary>Runs frames until the Loading scene hands over (it takes some 4 s at the most).</summary>
	static void LeaveLoading()
	{
		for (int i = 0; i < 300 && Application.loadedLevelName == "Loading"; i++) Frame();
	}

	/// <summary>A player sees a loaded scene after its first frame: that frame runs before anything else.</summary>
	static void FirstFrame()
	{
		for (int i = 0; i < 10 && StandIn.FirstFrameDue; i++) StandIn.Step();
	}

	static void Frame()
	{
		StandIn.Step();
		FirstFrame();
	}

	public static string Command(string line)
	{
		string[] p = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = p.Length > 1 ? p[1].Trim() : "";
		try
		{
			switch (p[0])
			{
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return "ok";
				case "click": return Click(arg);
				case "touch": return Touch(arg);
				case "side":
					string[] s = arg.Split(' ');
					Side(s[0] == "left", float.Parse(s[1], CultureInfo.InvariantCulture));
					return "ok";
				case "tilt": StandIn.Tilt(float.Parse(arg, CultureInfo.InvariantCulture)); return "ok";
				case "key": StandIn.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Frame(); return "ok";
				case "print": return Print(arg);
				case "prefs": return Prefs(arg);
				case "ducks": return Ducks().ToString();
				case "scene": return Application.loadedLevelName;
				case "focus": StandIn.Focus(bool.Parse(arg)); return "ok";
				default: return "unknown command: " + p[0];
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			return "bad command: " + line;
		}
	}

	public static void Wait(float seconds)
	{
		StandIn.Run(seconds);
		FirstFrame();
	}

	/// <summary>An active object by name or path; failing that, an inactive one.</summary>
	public static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		string[] path = name.Split(new[] { '/' }, 2);
		foreach (GameObject any in Resources.FindObjectsOfTypeAll<GameObject>())
		{
			if (any.name != path[0]) continue;
			Transform t = path.Length == 1 ? any.transform : any.transform.Find(path[1]);
			if (t != null) return t.gameObject;
		}
		return null;
	}

	/// <summary>The first active object of that name or path that has an enabled collider, else the first active one.</summary>
	static GameObject Tappable(string name)
	{
		GameObject first = GameObject.Find(name);
		if (first == null || name.Contains("/")) return first;
		foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
			if (go.name == name && go.activeInHierarchy && go.GetComponents<Collider>().Any(c => c.enabled)) return go;
		return first;
	}

	/// <summary>An NGUI click: the object must be active and have an enabled collider, as UICamera needs.</summary>
	public static string Click(string name)
	{
		GameObject go = Tappable(name);
		if (go == null) return name + ": no active object";
		Collider c = go.GetComponent<Collider>();
		if (c == null || !c.enabled) return name + ": not clickable";
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Frame();
		return "ok";
	}

	/// <summary>A tap on the object's position, seen through the main camera; none where that is off the screen.</summary>
	public static string Touch(string name)
	{
		GameObject go = Tappable(name);
		if (go == null) return name + ": no active object";
		Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position);
		if (screen.x < 0 || screen.x > Screen.width || screen.y < 0 || screen.y > Screen.height) return name + ": off screen";
		StandIn.Touch(new Vector2(screen.x, screen.y), TouchPhase.Began);
		Frame();
		return "ok";
	}

	/// <summary>Holds a finger on one side of the screen for that long.</summary>
	public static void Side(bool left, float seconds)
	{
		// High on the side, over the sky, where a held finger touches nothing.
		Vector2 at = new Vector2(Screen.width * (left ? 0.05f : 0.95f), Screen.height * 0.8f);
		int frames = Math.Max(1, (int)Math.Round(seconds * 30));
		for (int i = 0; i < frames; i++)
		{
			StandIn.Touch(at, i == 0 ? TouchPhase.Began : TouchPhase.Stationary);
			Frame();
		}
	}

	public static string Print(string name)
	{
		GameObject go = Find(name);
		if (go == null) return name + ": not found";
		string text = name + ": " + (go.activeInHierarchy ? "active" : "inactive");
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) text += ", label \"" + label.text + "\"";
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) text += ", sprite \"" + sprite.spriteName + "\"";
		SpriteRenderer art = go.GetComponent<SpriteRenderer>();
		if (art != null) text += ", art \"" + (art.sprite != null ? art.sprite.name : "") + "\"" + (art.enabled ? "" : " (hidden)");
		UIProgressBar bar = go.GetComponent<UIProgressBar>();
		if (bar != null) text += ", value " + bar.value.ToString("0.###", CultureInfo.InvariantCulture);
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null) text += ", toggle " + toggle.value;
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null) text += ", sound " + (audio.enabled ? "on" : "off");
		return text + ", position " + go.transform.position;
	}

	public static string Prefs(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return key + ": not set";
		string s = PlayerPrefs.GetString(key, null);
		if (s != null) return key + " = \"" + s + "\"";
		float f = PlayerPrefs.GetFloat(key, float.NaN);
		if (!float.IsNaN(f)) return key + " = " + f.ToString(CultureInfo.InvariantCulture);
		return key + " = " + PlayerPrefs.GetInt(key);
	}

	public static int Ducks() { return EncryptIO.GetIntData("duck", EncryptIO.secretKey); }
}
