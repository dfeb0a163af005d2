using UnityEngine;
using System;

/// <summary>
/// Wrapper over the sign-in service. A report that completes an achievement not yet rewarded sends
/// "TRUE/Success/ID" as ReportResult to the callback object, which hands out the reward.
/// </summary>
public static class GameCenterManager {

	public static bool authenticated {
		get { return Social.localUser.authenticated; }
	}

	public static void Login(Action<bool> callback) {
		Social.localUser.Authenticate(callback);
	}

	public static void ReportProgress(string id, float percent) {
		Report(TempstaticMemory.AchieveCallBackID, id, percent);
	}

	public static void ReportProgress(string callbackObject, string group, int index, float percent) {
		Report(callbackObject, TempstaticMemory.SocialID.getExternID(group, index), percent);
	}

	static void Report(string callbackObject, string id, float percent) {
		Social.ReportProgress(id, percent, success => {
			// PlayerPrefs marks an id as rewarded once AchivmentCallBack has paid it.
			if (percent < 100f || PlayerPrefs.GetInt(id, 0) == 1)
				return;
			GameObject receiver = GameObject.Find(callbackObject);
			if (receiver != null)
				receiver.SendMessage("ReportResult", "TRUE/" + (success ? "Success" : "Failure") + "/" + id, SendMessageOptions.DontRequireReceiver);
		});
	}

	public static void ShowLeaderboardUI() {
		Social.ShowLeaderboardUI();
	}

	public static void ShowAchievementsUI() {
		Social.ShowAchievementsUI();
	}
}
