// Stand-in for the Unity engine (UnityEngine): everything here is the stand-in's own, not Unity's.
// The host and the tests drive frames, scenes, input and the outside services through it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class StandIn
	{
		internal static int frame, fixedStep;
		internal static bool inEndOfFrame;
		static float fixedAccumulator;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static AsyncOperation pendingOperation;

		/// <summary>Every line that Debug wrote, in order; errors are counted apart.</summary>
		public static readonly List<string> Log = new List<string>();
		public static int ErrorCount;
		/// <summary>Where each log line goes as it is written (the host prints them).</summary>
		public static Action<string> LogSink;

		// ---- outside services: what a test may set ----
		/// <summary>Whether the sign-in service's local user authenticates.</summary>
		public static bool SignInSucceeds = true;
		/// <summary>Whether a rewarded ad reports "incentivized_result_complete" (else "incentivized_result_incomplete").</summary>
		public static bool RewardedAdCompletes = true;
		/// <summary>The billing stand-in answers unpaid unless a test sets this.</summary>
		public static bool PurchasesSucceed;
		/// <summary>The achievement progress that the sign-in service keeps, by id.</summary>
		public static IReadOnlyDictionary<string, double> Achievements { get { return Social.progress; } }
		/// <summary>Calls made through AndroidJavaClass/AndroidJavaObject, one line each.</summary>
		public static readonly List<string> AndroidCalls = new List<string>();

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Forgets the whole world: objects, time, input, logs and services; PlayerPrefs are read again.</summary>
		public static void Reset()
		{
			World.building = false;
			World.Clear();
			frame = fixedStep = 0;
			fixedAccumulator = 0;
			pendingScene = null; pendingOperation = null; Requested = null; FirstFrameDue = false;
			Log.Clear(); ErrorCount = 0;
			AndroidCalls.Clear();
			SignInSucceeds = true; RewardedAdCompletes = true; PurchasesSucceed = false;
			Time.Reset();
			Application.Reset();
			Screen.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Resources.cache.Clear();
			Physics.Reset();
			Animator.pending.Clear();
			Social.Reset();
			Random.source = new System.Random();
			laterActions.Clear();
			Heyzap.AdKind.ResetAll();
		}

		public static void SetSeed(int seed) { Random.source = new System.Random(seed); }

		/// <summary>Builds a scene at once: the old scene is destroyed, the builder runs, then Awake and OnEnable.</summary>
		public static void LoadScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingScene = null;
			World.Clear();
			Physics.Reset();
			Animator.pending.Clear();
			Application.loadedLevelName = name;
			Log.Add("[scene] " + name);
			if (LogSink != null) LogSink("[scene] " + name);
			World.building = true;
			try { builder(); }
			finally { World.building = false; }
			World.ActivateAll();
			FirstFrameDue = true;
		}

		internal static AsyncOperation RequestScene(string name)
		{
			pendingScene = Requested = name;
			pendingOperation = new AsyncOperation { loadProgress = 0.9f };
			return pendingOperation;
		}

		/// <summary>The scene that LoadLevel last asked for.</summary>
		public static string Requested { get; private set; }

		/// <summary>A scene was loaded and its first frame has not run yet.</summary>
		public static bool FirstFrameDue { get; private set; }


		/// <summary>Runs an action in the next frame, after that frame's first Start calls, so a scene loaded
		/// meanwhile has started (the outside services answer this way).</summary>
		public static void Later(Action action) { laterActions.Add(action); }
		static readonly List<Action> laterActions = new List<Action>();

		/// <summary>One frame, in Unity's order.</summary>
		public static void Step()
		{
			frame++;
			FirstFrameDue = false;
			float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();

			Action[] now = laterActions.ToArray();
			laterActions.Clear();
			CallStarts();
			foreach (Action a in now) Guard(a);
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime, frameTime = Time.time;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				// As in Unity, Time.time in the fixed step is Time.fixedTime.
				Time.time = Time.fixedTime += Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				fixedStep++;
				Coroutines.ResumeFixed();
				Time.deltaTime = frameDelta;
			}
			Time.time = frameTime;
			CallStarts();
			Each("Update");
			Coroutines.ResumeFrame();
			Animator.Fire();
			Each("LateUpdate");
			inEndOfFrame = true;
			Coroutines.ResumeEndOfFrame();
			inEndOfFrame = false;
			World.FlushDestroyed();
			if (pendingScene != null)
			{
				string name = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				LoadScene(name);
				op.done = true;
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames for that many seconds of frame time.</summary>
		public static void Run(float seconds)
		{
			float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			int frames = Math.Max(1, (int)Math.Round(seconds / dt));
			for (int i = 0; i < frames; i++) Step();
		}

		static void CallStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (Behaviour b in World.behaviours.ToArray())
				{
					MonoBehaviour mb = b as MonoBehaviour;
					if (mb == null || mb.started || mb.destroyed || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
					mb.started = true;
					any = true;
					World.Call(mb, "Start");
				}
				if (!any) break;
			}
		}

		static void Each(string message)
		{
			foreach (Behaviour b in World.behaviours.ToArray())
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb == null || !mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				World.Call(mb, message);
			}
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>The app gains or loses focus: OnApplicationFocus goes to every active behaviour.</summary>
		public static void Focus(bool hasFocus)
		{
			foreach (Behaviour b in World.behaviours.ToArray())
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) World.Call(mb, "OnApplicationFocus", hasFocus, true);
			}
		}

		// ---- input for the coming frame ----
		public static void Touch(Vector2 position, TouchPhase phase) { Input.queued.Add(new Touch { position = position, phase = phase }); }
		public static void Key(KeyCode key) { Input.queuedKeys.Add(key); }
		public static void Tilt(float x) { Input.acceleration = new Vector3(x, Input.acceleration.y, Input.acceleration.z); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }

		// ---- animator events ----
		/// <summary>
		/// An event that an animation clip would send: the method is sent to the animator's object after
		/// the delay, when the animator is enabled (trigger null) or when that trigger is set.
		/// </summary>
		public static void AnimatorEvent(Animator animator, string trigger, float delay, string method)
		{
			animator.events.Add(new Animator.ClipEvent { trigger = trigger, delay = delay, method = method });
		}
		public static IList<string> Triggers(Animator animator) { return animator.triggers; }

		internal static void Write(string line, bool error)
		{
			Log.Add(line);
			if (error) ErrorCount++;
			if (LogSink != null) LogSink(line);
		}
	}
}
