// Stand-in for the Unity engine's sign-in service (UnityEngine.Social): a local user that authenticates
// (unless StandIn.SignInSucceeds is false) and keeps the achievement progress it is told; it answers a report
// on the next frame (StandIn.Later), never inside the call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool signedIn;
			public bool authenticated { get { return signedIn; } }
			public void Authenticate(Action<bool> callback)
			{
				signedIn = StandIn.SignInSucceeds;
				Debug.Log("[social] Authenticate " + (signedIn ? "succeeded" : "failed"));
				if (callback != null) callback(signedIn);
			}
		}

		static LocalUser user = new LocalUser();
		internal static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			bool ok = user.signedIn && !string.IsNullOrEmpty(achievementID);
			if (ok)
			{
				double old;
				progress[achievementID] = progress.TryGetValue(achievementID, out old) ? Math.Max(old, value) : value;
			}
			if (callback != null) StandIn.Later(() => callback(ok));
		}

		public static void ShowLeaderboardUI() { Debug.Log("[social] Leaderboard"); }

		public static void ShowAchievementsUI()
		{
			Debug.Log("[social] Achievements: " + string.Join(", ", progress.Select(p => p.Key + " " + p.Value.ToString("0.#"))));
		}

		internal static void Reset() { user = new LocalUser(); progress.Clear(); }
	}
}
