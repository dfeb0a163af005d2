/*
 * Drives the Location scene through the Play and App helpers and checks its layout on phone and
 * pad, the list of location items, buying and applying a location, which background atlas each one
 * draws from, and the prize draw. Each test starts the scene afresh with its own stored prefs and
 * waits a frame or so for Start to run. It then clicks objects by name and reads back labels,
 * sprites, active flags and PlayerPrefs. The Owned string is the stored per-location state several
 * tests share: the digit at index n-1 belongs to Skin_n, with '2' owned, '1' buyable and '0' not
 * yet.
 */
using UnityEngine;
using Xunit;

public class LocationTests
{
	// Skin_01 owned, Skin_02 buyable, Skin_03 owned, Skin_04 not yet, Skin_05 owned, the rest buyable.
	const string Owned = "21202111111111111111111111111111111111111111111";

	/// <summary>
	/// Each item under the skins list is found by its object name; Name and Lock reach its "Name"
	/// label and its "lock" child, which the tests also use as the mark of the applied location.
	/// </summary>
	static GameObject Item(string name) { return App.Find("UI Root/Skins/" + name); }
	static UILabel Name(string item) { return Item(item).transform.Find("Name").GetComponent<UILabel>(); }
	static GameObject Lock(string item) { return Item(item).transform.Find("lock").gameObject; }

	[Fact]
	public void TheScreenShowsTitlesAndDucksClearsTheBadgeOpensThePopupAndStartsTheGame()
	{
		// Opened with 42 ducks and the skinAlram badge pref set to 1, so the checks below can see
		// the badge being cleared to 0 on opening.
		Play.Open("Location", 42, ("skinAlram", 1));
		Assert.Equal("CHOOSE", Play.Text("context1"));
		Assert.Equal("YOUR LOCATION", Play.Text("context2"));
		Assert.Equal("42", Play.Text("duckCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("skinAlram"));
		// These are the phone positions; the pad test checks a different set for the same three
		// objects.
		Assert.Equal(new Vector3(-255, 600, 0), App.Find("DuckUI").transform.localPosition);
		Assert.Equal(new Vector3(313, 600, 0), App.Find("Popup").transform.localPosition);
		Assert.Equal(Vector3.zero, App.Find("context").transform.localPosition);
		Assert.False(Play.Active("PopupPanel"));
		App.Click("Popup");
		Assert.True(Play.Active("PopupPanel"));
		App.Click("okButton");
		Assert.Equal("Game", StandIn.Requested);
	}

	[Fact]
	public void OnAPadTheScreenUsesThePadLayoutAndStartsThePadGame()
	{
		// The device name is saved and put back in finally, so later tests see the real device
		// even if an assertion fails.
		string device = SystemInfo.deviceName;
		try
		{
			SystemInfo.deviceName = "iPad";
			Play.Start("Location", ("AppRunCount", 1));
			App.Wait(0.1f);
			Assert.Equal(2048, Screen.height);
			Assert.Equal(new Vector3(-333, 546, 0), App.Find("DuckUI").transform.localPosition);
			Assert.Equal(new Vector3(335, 552, 0), App.Find("Popup").transform.localPosition);
			Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), App.Find("Popup").transform.localScale);
			Assert.Equal(new Vector3(0, -65, 0), App.Find("context").transform.localPosition);
			App.Click("okButton");
			// On a pad the ok button requests the pad game scene instead of "Game".
			Assert.Equal("Game_pad", StandIn.Requested);
		}
		finally { SystemInfo.deviceName = device; }
	}

	[Fact]
	public void TheListNamesCountsAndOpensWhatEachLocationsStateCallsFor()
	{
		Play.Start("Location", ("AppRunCount", 1), ("ownSkin", Owned));
		App.Wait(0.1f);
		Assert.Equal("SKY", Name("Skin_00").text);
		Assert.Equal("LOCATION 28", Name("Skin_28").text);
		// Owned has '2' only at Skin_01, Skin_03 and Skin_05, and only its first 28 digits count,
		// giving "3 / 28".
		Assert.Equal("3 / 28", Play.Text("skin_count"));
		// Skin_20 shows the achievement lock although its digit is '1', like the buyable ones,
		// while the '0' at Skin_04 gives the item lock.
		Assert.Equal("acv_lock", Lock("Skin_20").GetComponent<UISprite>().spriteName);
		Assert.Equal("item_lock", Lock("Skin_04").GetComponent<UISprite>().spriteName);

		// A location not yet available opens the alert with its background and name, not the buy
		// popup.
		App.Click("Skin_04");
		Assert.True(Play.Active("AlertPopup"));
		Assert.False(Play.Active("BuyPopup"));
		Assert.Equal("skin04", Play.Get<UISprite>("bgSprite").spriteName);
		Assert.Equal("LOCATION 4", Play.Text("stageName"));

		App.Click("Skin_02");
		Assert.True(Play.Active("BuyPopup"));
		Assert.Equal("LOCATION 2", Play.Text("skinName"));
		Assert.Equal("location_items_02", Play.Get<UISprite>("skinSprite").spriteName);
		App.Click("cancelButton");
		Assert.False(Play.Active("BuyPopup"));
		// Cancelling the purchase leaves the stored string exactly as it was.
		Assert.Equal(Owned, PlayerPrefs.GetString("ownSkin"));
	}

	[Fact]
	public void ClickingAnOwnedLocationAppliesItAndUnmarksThePreviousOne()
	{
		Play.Start("Location", ("AppRunCount", 1), ("ownSkin", Owned));
		App.Wait(0.1f);
		// On start the current location's name is yellow and its lock child is shown.
		Assert.Equal(Color.yellow, Name("Skin_01").color);
		Assert.True(Lock("Skin_01").activeSelf);
		Assert.False(Lock("Skin_05").activeSelf);

		App.Click("Skin_05");
		UISprite back = Play.Get<UISprite>("changeSkinBack");
		Assert.Equal(5, PlayerPrefs.GetInt("skinNumber"));
		Assert.Equal("bg_05", back.spriteName);
		// Skin_05's background comes from the first location atlas at width 1012; the sky in the
		// next test uses another atlas at width 1700.
		Assert.Equal("location_bg_01", back.atlas.name);
		Assert.Equal(1012, back.width);
		Assert.Equal(Color.yellow, Name("Skin_05").color);
		Assert.True(Lock("Skin_05").activeSelf);
		Assert.Equal(Color.white, Name("Skin_01").color);
		Assert.False(Lock("Skin_01").activeSelf);
	}

	[Fact]
	public void Skin00IsTheSkyAndStaysChosenWhenTheScreenComesBack()
	{
		Play.Start("Location", ("AppRunCount", 1));
		App.Wait(0.1f);
		App.Click("Skin_00");
		UISprite back = Play.Get<UISprite>("changeSkinBack");
		Assert.Equal(0, PlayerPrefs.GetInt("skinNumber"));
		Assert.Equal("bg_sky", back.spriteName);
		Assert.Equal("bg_Atlas_2", back.atlas.name);
		Assert.Equal(1700, back.width);
		Assert.Equal(Color.white, Name("Skin_01").color);

		// Reloading the scene shows that skinNumber 0 is read back and the sky stays marked and
		// shown.
		StandIn.LoadScene("Location");
		App.Wait(0.1f);
		Assert.Equal(Color.yellow, Name("Skin_00").color);
		Assert.Equal("items_apply", Lock("Skin_00").GetComponent<UISprite>().spriteName);
		Assert.True(Lock("Skin_00").activeSelf);
		Assert.Equal("bg_sky", Play.Get<UISprite>("changeSkinBack").spriteName);
	}

	[Fact]
	public void BuyingOwnsAndAppliesTheLocationRebuildsTheListAndKeepsTheDucks()
	{
		Play.Open("Location", 30, ("ownSkin", Owned));
		App.Click("Skin_02");
		App.Click("buyButton");
		Assert.False(Play.Active("BuyPopup"));
		// Buying flips Skin_02's digit from '1' to '2', applies it as skinNumber 2 and raises the
		// count from 3 to 4.
		Assert.Equal("22202111111111111111111111111111111111111111111", PlayerPrefs.GetString("ownSkin"));
		Assert.Equal(2, PlayerPrefs.GetInt("skinNumber"));
		Assert.Equal("bg_02", Play.Get<UISprite>("changeSkinBack").spriteName);
		Assert.Equal("4 / 28", Play.Text("skin_count"));
		// No price is set anywhere, so a buy costs nothing.
		Assert.Equal(30, App.Ducks());
		Assert.Equal("30", Play.Text("duckCount"));

		// Now owned, Skin_02 is applied on a click without a popup; applying Skin_03 then takes
		// the mark off it.
		App.Click("Skin_02");
		Assert.False(Play.Active("BuyPopup"));
		App.Click("Skin_03");
		Assert.Equal(3, PlayerPrefs.GetInt("skinNumber"));
		Assert.False(Lock("Skin_02").activeSelf);
	}

	[Fact]
	public void BackgroundsComeNinePerAtlas()
	{
		// All 28 digits are '2', so every click applies its location.
		Play.Start("Location", ("AppRunCount", 1), ("ownSkin", new string('2', 28)));
		App.Wait(0.1f);
		UISprite back = Play.Get<UISprite>("changeSkinBack");
		// Each pair sits at an atlas edge: locations 1 to 9 use the first atlas, 10 to 18 the
		// second, 19 to 27 the third and 28 the fourth.
		foreach ((string item, string atlas) in new[] { ("Skin_09", "location_bg_01"), ("Skin_10", "location_bg_02"),
			("Skin_18", "location_bg_02"), ("Skin_19", "location_bg_03"), ("Skin_27", "location_bg_03"), ("Skin_28", "location_bg_04") })
		{
			App.Click(item);
			Assert.Equal(atlas, back.atlas.name);
			// The sprite name is "bg_" plus the two digits after "Skin_", such as "bg_19".
			Assert.Equal("bg_" + item.Substring(5), back.spriteName);
		}
		Assert.Equal(0, StandIn.ErrorCount);
	}

	[Fact]
	public void ThePrizeDrawNeverGivesTheTwoAchievementLocations()
	{
		Play.Start("Location", ("AppRunCount", 1));
		// One slot per location index, 0 to 28.
		bool[] seen = new bool[29];
		for (int i = 0; i < 3000; i++) seen[MapsData.getInstance().random_map_gotcha()] = true;
		// Across 3000 draws, indexes 0, 1, 20 and 26 never come up.
		Assert.False(seen[0] || seen[1] || seen[20] || seen[26]);
		// Other locations do appear, from both ends of the range.
		Assert.True(seen[2] && seen[19] && seen[21] && seen[25] && seen[27] && seen[28]);
	}
}
