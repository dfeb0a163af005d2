// Stand-in for the Heyzap ad SDK: Start or Fetch makes an ad available; Show reports "show", the result and
// "hide" to the listener on a later frame, never inside Show. Nothing is shown; each step is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		/// <summary>
		/// The publisher id and options are ignored, where the real SDK uses them to start its
		/// networks; here an ad needs only a Fetch.
		/// </summary>
		public static void Start(string publisherId, int options) { Debug.Log("[ads] Heyzap started"); }
		public static void ShowMediationTestSuite() { Debug.Log("[ads] mediation test suite"); }
	}

	/// <summary>One kind of ad: available after a fetch, used up by a show.</summary>
	internal class AdKind
	{
		static readonly List<AdKind> kinds = new List<AdKind>();
		internal static void ResetAll() { foreach (AdKind k in kinds) { k.available = false; k.listener = null; } }

		readonly string kind;
		bool available;
		public Action<string, string> listener;
		public AdKind(string kind) { this.kind = kind; kinds.Add(this); }

		public void Fetch() { available = true; }
		public bool IsAvailable() { return available; }

		public void Show(string tag, params string[] results)
		{
			if (!available) { Report("failed", tag); return; }
			available = false;
			Debug.Log("[ads] show " + kind);
			StandIn.Later(() =>
			{
				Report("show", tag);
				foreach (string r in results) Report(r, tag);
				Report("hide", tag);
			});
		}

		void Report(string state, string tag)
		{
			Debug.Log("[ads] " + kind + " " + state);
			if (listener != null) listener(state, tag);
		}
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		internal static readonly AdKind ad = new AdKind("interstitial");
		internal static readonly AdKind chartboost = new AdKind("chartboost");

		public static void SetDisplayListener(AdDisplayListener listener) { ad.listener = listener == null ? null : new Action<string, string>(listener); }
		public static void Fetch() { ad.Fetch(); }
		public static bool IsAvailable() { return ad.IsAvailable(); }
		public static void Show() { ad.Show("default"); }
		/// <summary>
		/// The location is ignored: all Chartboost locations share one flag, so fetching any of
		/// them makes every one available, whereas the real SDK keeps locations apart.
		/// </summary>
		public static void ChartboostFetchForLocation(string location) { chartboost.Fetch(); }
		public static bool ChartboostIsAvailableForLocation(string location) { return chartboost.IsAvailable(); }
		public static void ChartboostShowForLocation(string location) { chartboost.Show(location); }
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		internal static readonly AdKind ad = new AdKind("rewarded");

		public static void SetDisplayListener(AdDisplayListener listener) { ad.listener = listener == null ? null : new Action<string, string>(listener); }
		public static void Fetch() { ad.Fetch(); }
		public static bool IsAvailable() { return ad.IsAvailable(); }
		public static void Show()
		{
			ad.Show("default", StandIn.RewardedAdCompletes ? "incentivized_result_complete" : "incentivized_result_incomplete");
		}
	}

	public static class HZVideoAd
	{
		internal static readonly AdKind ad = new AdKind("video");
		public static void Fetch() { ad.Fetch(); }
	}

	public class HZBannerShowOptions
	{
		public string Position = "top";
	}

	public static class HZBannerAd
	{
		public static void ShowWithOptions(HZBannerShowOptions options) { Debug.Log("[ads] banner shown at " + options.Position); }
		public static void Hide() { Debug.Log("[ads] banner hidden"); }
	}
}
