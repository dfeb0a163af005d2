/*
 * Covers launch: the Loading scene picks the language, prepares the encryption key and duck store,
 * counts app runs and sends a first launch to the tutorial and later ones to the game. Starting in
 * another scene still runs these steps, and TotalScene shows the location and switches the game on
 * after a delay. Preferences given to Play.Start seed each launch; the last test round-trips
 * encrypted ducks.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchReadsTheLanguageSetsUpAndAsksForTheTutorial()
	{
		Play.Start("Loading");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.Equal("PENGUIN", TempstaticMemory.Penguin_Button_Name);
		Assert.Equal("Game", TempstaticMemory.sceneName);
		Assert.Equal(1920, Screen.height);
		Assert.NotNull(EncryptIO.secretKey);
		Assert.True(PlayerPrefs.HasKey("duck"));
		Assert.Equal(0, App.Ducks());
		// A first launch leaves AppRunCount at 0; only later launches add one.
		Assert.Equal(0, PlayerPrefs.GetInt("AppRunCount"));
	}

	[Fact]
	public void LaterLaunchCountsTheRunFillsTheBarAndLoadsTheGame()
	{
		Play.Start("Loading", ("AppRunCount", 1));
		UIProgressBar bar = Play.Get<UIProgressBar>("ProgressBar");
		Assert.Equal(2, PlayerPrefs.GetInt("AppRunCount"));
		App.Wait(0.4f);
		// The bar fills over time: under half at 0.4 s, and by 0.7 s the game scene is requested
		// with the bar full.
		Assert.True(bar.value < 0.5f);
		App.Wait(0.3f);
		Assert.Equal("Game", StandIn.Requested);
		Assert.True(bar.value >= 0.99f);
		Assert.False(TempstaticMemory.isFirstInstall);
	}

	[Fact]
	public void AStartAtAnotherSceneGoesThroughLoadingAndTheGameScene()
	{
		Play.Start("Game", ("AppRunCount", 1));
		Assert.True(Heyzap.HZIncentivizedAd.IsAvailable());
		// Starting at Game still counts the run, 1 becoming 2.
		Assert.Equal(2, PlayerPrefs.GetInt("AppRunCount"));
		Play.Start("Location", ("AppRunCount", 1), ("ownSkin", "2222211111111111111111111111"), ("skinNumber", 5));
		Assert.Equal("Location", Application.loadedLevelName);
		// The skin stored in skinNumber is marked by a yellow name.
		Assert.Equal(Color.yellow, App.Find("Skin_05/Name").GetComponent<UILabel>().color);
		Play.Start("Location");
		// With no AppRunCount stored the launch counts as a first one and goes to the tutorial.
		Assert.Equal("Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void TotalSceneOnALaterLaunchSwitchesTheGameOnAndShowsTheLocation()
	{
		Play.Start("TotalScene", ("AppRunCount", 1));
		App.Wait(1);
		Assert.False(Play.Active("GameScene"));
		App.Wait(2);
		Assert.True(Play.Active("GameScene"));
		// Once shown, the camera sits at x = 10 and OriginUI at the origin.
		Assert.Equal(new Vector3(10, 0, 0), Play.Get<Camera>("MainCamera").transform.localPosition);
		Assert.Equal(Vector3.zero, App.Find("OriginUI").transform.localPosition);
		Assert.Equal(1f, Play.Get<UIProgressBar>("ProgressBar").value);
		Assert.Equal(2, PlayerPrefs.GetInt("AppRunCount"));
	}

	[Fact]
	public void TotalSceneOnFirstLaunchAsksForTheTutorial()
	{
		Play.Start("TotalScene");
		Assert.Equal("Tutorial", StandIn.Requested);
		Assert.Equal(0, App.Ducks());
	}

	[Fact]
	public void AMachineLanguageWithoutALanguageFileFallsBackToEnglish()
	{
		CultureInfo before = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
			// French has no language file here, so no system language is found and the English
			// texts are used.
			Assert.Null(SmartLocalization.LanguageManager.Instance.GetSystemLanguageEnglishName());
			Play.Start("Loading", ("AppRunCount", 1));
			Assert.Equal("LOADING", Play.Text("LoadingLabel"));
			Assert.Equal("PENGUIN", TempstaticMemory.Penguin_Button_Name);
		}
		finally { CultureInfo.CurrentUICulture = before; }
	}

	[Fact]
	public void EncryptedDucksRoundTripAndAnUnreadableValueReadsZero()
	{
		Play.Start("Loading");
		EncryptIO.SetIntData("duck", 42, EncryptIO.secretKey);
		// The stored string differs from the plain number.
		Assert.NotEqual("42", PlayerPrefs.GetString("duck"));
		Assert.Equal(42, EncryptIO.GetIntData("duck", EncryptIO.secretKey));
		Assert.Equal(0, EncryptIO.GetIntData("duck", new byte[16]));
		PlayerPrefs.SetString("duck", "not encrypted");
		// A value that cannot be decrypted and a missing key both read as 0 rather than throwing.
		Assert.Equal(0, EncryptIO.GetIntData("duck", EncryptIO.secretKey));
		Assert.Equal(0, EncryptIO.GetIntData("missing", EncryptIO.secretKey));
	}
}
