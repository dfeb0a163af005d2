// Stand-in for the Unity engine (UnityEngine): time, application, screen, input, logging, PlayerPrefs and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Always 0.02 and read-only in this stub, while in Unity 0.02 is only the default and
		/// scripts can set Time.fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float timeScale = 1f;
		internal static void Reset() { deltaTime = time = fixedTime = 0; timeScale = 1f; }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Russian, Spanish, Unknown }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate;
		/// <summary>The platform the host chose (Android unless told otherwise).</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string bundleIdentifier = "com.example.penguins";
		public static SystemLanguage systemLanguage { get { return LanguageOf(CultureInfo.CurrentUICulture); } }

		internal static SystemLanguage LanguageOf(CultureInfo culture)
		{
			SystemLanguage lang;
			// Only languages named in this short SystemLanguage enum parse, so a UI culture such
			// as Italian gives Unknown here, where Unity has its own value for it.
			string english = culture.TwoLetterISOLanguageName == "iv" ? "English" : new CultureInfo(culture.TwoLetterISOLanguageName).EnglishName;
			return Enum.TryParse(english, out lang) ? lang : SystemLanguage.Unknown;
		}

		/// <summary>The folder of the stand-in's saved data: STANDIN_DATA, else a folder under the temp path.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("STANDIN_DATA");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "standin-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(string name) { StandIn.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return StandIn.RequestScene(name); }
		/// <summary>
		/// Only logs in this stub; Unity closes the running player.
		/// </summary>
		public static void Quit() { Debug.Log("[app] Quit"); }
		/// <summary>
		/// Only logs the address; Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[app] OpenURL " + url); }
		internal static void Reset() { loadedLevelName = null; targetFrameRate = 0; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static float dpi = 326f;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		/// <summary>
		/// The fullscreen argument is ignored and only the stored size changes.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w; height = h;
			Debug.Log("[screen] " + w + "x" + h);
		}
		internal static void Reset() { width = 1080; height = 1920; orientation = ScreenOrientation.Portrait; }
	}

	public static class SystemInfo
	{
		public static string deviceName = "Stand-in phone";
		public static string deviceModel = "Stand-in model";
	}

	public static class Handheld
	{
		/// <summary>
		/// Only writes a log line; Unity makes the device vibrate.
		/// </summary>
		public static void Vibrate() { Debug.Log("[device] Vibrate"); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Escape, Space, Return, LeftArrow, RightArrow, UpArrow, DownArrow }

	public static class Input
	{
		internal static readonly List<Touch> queued = new List<Touch>();
		internal static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] current = new Touch[0];
		static KeyCode[] down = new KeyCode[0];

		public static Vector3 acceleration;
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// An axis name that was never set gives 0 here, unlike Unity, which throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

		internal static void BeginFrame()
		{
			current = queued.ToArray();
			queued.Clear();
			down = queuedKeys.ToArray();
			queuedKeys.Clear();
		}
		internal static void EndFrame() { current = new Touch[0]; down = new KeyCode[0]; }
		internal static void Reset() { queued.Clear(); queuedKeys.Clear(); axes.Clear(); acceleration = Vector3.zero; EndFrame(); }
	}

	public static class Debug
	{
		public static void Log(object message) { StandIn.Write(message == null ? "Null" : message.ToString(), false); }
		public static void LogError(object message) { StandIn.Write("[error] " + message, true); }
		public static void LogException(Exception e) { StandIn.Write("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, true); }
	}

	/// <summary>Saved in "PlayerPrefs.txt" under Application.persistentDataPath, one "type key value" line each.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values { get { if (values == null) Reload(); return values; } }
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Uri.UnescapeDataString(p[1]), text = Uri.UnescapeDataString(p[2]);
				if (p[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else values[key] = text;
			}
		}

		static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(text)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		/// <summary>
		/// Each setter rewrites the whole file at once, unlike Unity, which keeps changes in memory
		/// until PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }
	public class Font : Object { }

	/// <summary>Loads files under the project's Resources folder; art is a blank placeholder named after its file.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string root;

		static string Root
		{
			get
			{
				if (root != null) return root;
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources", "999_Database")))
						return root = Path.Combine(d.FullName, "Resources");
				return root = Path.Combine(AppContext.BaseDirectory, "Resources");
			}
		}

		static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string stem = Path.GetFileName(path);
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type type)
		{
			string file = FindFile(path);
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (type == null)
				type = ext == ".json" || ext == ".txt" || ext == ".bytes" ? typeof(TextAsset)
					: ext == ".ttf" || ext == ".otf" ? typeof(Font)
					: ext == ".png" || ext == ".jpg" ? typeof(Sprite)
					: ext == ".wav" || ext == ".mp3" || ext == ".ogg" ? typeof(AudioClip)
					: typeof(GameObject);
			string key = path + "|" + type.Name;
			Object cached;
			if (cache.TryGetValue(key, out cached)) return cached;
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			if (type == typeof(TextAsset)) asset = new TextAsset { text = File.ReadAllText(file) };
			else if (type == typeof(GameObject))
			{
				// A prefab placeholder may name the components it carries, one per line (an atlas: "UIAtlas").
				GameObject go = new GameObject(name, true);
				foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0))
				{
					Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line)).FirstOrDefault(x => x != null);
					if (t != null) go.AddComponent(t);
				}
				asset = go;
			}
			else if (type == typeof(AudioClip)) asset = AudioClip.Create(name, 44100, 1, 44100, false);
			else asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			cache[key] = asset;
			return asset;
		}

		/// <summary>
		/// Returns an operation that is already done and frees nothing, unlike Unity, which unloads
		/// assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

		/// <summary>Every object of the scene, inactive ones too.</summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return World.objects.Where(o => !o.destroyed).SelectMany(o => o.components.Cast<Object>().Prepend(o)).OfType<T>().Distinct().ToArray();
		}
	}
}
