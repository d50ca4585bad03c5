/*
 * Plays the extortion map and the hourly free cash from the main menu. An extortion runs in this
 * order: tap a district, a popup whose progress bar fills for 3 s, a random roll when the bar
 * completes, then payout or failure and a saved cooldown of about an hour. Each test fixes the
 * roll by seeding UnityEngine.Random after the tap and before the bar fills. The constructor marks
 * the opening popups as seen and sets AdManager.Instance to null, and the hourly tests set the
 * saved countdown directly in SaveData.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The extortion map and the hourly free cash of the main menu, then the rules they rest on: districts
// per stage level, failures, saved cooldowns, the ad double-up, closing the map, the saved countdown.
public class ExtortTests : MainMenuFeatureTest
{
	const string OPEN_MAP = "click MainMenu/Footer/ExtortButton";
	const string CHINATOWN = "ExtortMap/Districts/Chinatown/";
	const string POPUP = "ExtortMap/ExtortPopup/";
	// The progress bar fills over the map's animationDuration (3 s).
	const string BAR_FILLS = "wait 3.5";
	// Seeds set just before the district is tapped, giving its roll against Chinatown's 80%.
	const int SUCCESS_SEED = 1;
	const int FAILURE_SEED = 2;

	public ExtortTests()
	{
		SeenOpeningPopups();
		AdManager.Instance = null;
	}

	// The saved cooldown end of district i, as ExtortMapController reads it back.
	static DateTime SavedCooldown(int i)
	{
		// Cooldowns are stored as strings per district index and parsed with Convert.ToDateTime in
		// the current culture; index 0 is Chinatown.
		return Convert.ToDateTime(PlayerDataController.instance.extortCooldowns[i]);
	}

	[Fact]
	public void FirstOpenShowsTheTutorialThenAnExtortionPaysAndStartsTheCooldown()
	{
		OpenMainMenu();
		int cash = PlayerDataController.instance.cash;

		// The tutorial shows on the first open and sets hasSeenExtortTutorial at once; the other
		// tests set that flag themselves to skip it.
		string screen = Run(OPEN_MAP, "wait 0.5", "dump");
		Assert.Contains("GenericPopup/Message: " + Localization.Get("ExtortTut") + "\n", screen);
		Assert.True(PlayerDataController.instance.hasSeenExtortTutorial);
		Run("click GenericPopup/OK");

		// before brackets the new cooldown: it must fall one hour after the tap, give or take a
		// second around before and now.
		DateTime before = DateTime.Now;
		Run("click " + CHINATOWN + "ExtortButton", "wait 1");
		Assert.Contains(POPUP + "ExtortionText: " + Localization.Get("ExtortingFrom") + " Chinatown...\n", Run("dump"));
		// The popup stays while the bar runs.
		Run("click " + POPUP + "ClosePopupButton");
		Assert.NotNull(GameObject.Find("ExtortMap/ExtortPopup"));

		// The seed is set after the tap, so the roll made when the bar completes comes from it.
		UnityEngine.Random.InitState(SUCCESS_SEED);
		screen = Run(BAR_FILLS, "dump");
		Assert.Contains(POPUP + "CompletionLabel: SUCCESS\n", screen);
		// Chinatown pays 100, formatted as currency with no decimals in the current culture.
		Assert.Contains(POPUP + "ExtortionText: " + Localization.Get("ExtortTextSuccess") + " " + 100.ToString("c0") + " " + Localization.Get("From") + " Chinatown\n", screen);
		Assert.Equal(cash + 100, PlayerDataController.instance.cash);
		Assert.InRange(SavedCooldown(0), before.AddHours(1).AddSeconds(-1), DateTime.Now.AddHours(1).AddSeconds(1));

		Run("click " + POPUP + "ClosePopupButton");
		Assert.Null(GameObject.Find("ExtortMap/ExtortPopup"));
		// After a success the district's button is gone while its cooldown runs.
		Assert.Null(GameObject.Find(CHINATOWN + "ExtortButton"));
	}

	[Fact]
	public void AFailedExtortionPaysNothingAndStillStartsTheCooldown()
	{
		PlayerDataController.instance.hasSeenExtortTutorial = true;
		OpenMainMenu();
		int cash = PlayerDataController.instance.cash;
		Run(OPEN_MAP, "wait 0.5");

		Run("click " + CHINATOWN + "ExtortButton", "wait 1");
		UnityEngine.Random.InitState(FAILURE_SEED);
		string screen = Run(BAR_FILLS, "dump");

		Assert.Contains(POPUP + "FailureLabel: FAILED\n", screen);
		Assert.Contains(POPUP + "ExtortionText: " + Localization.Get("ExtortTextFail") + " Chinatown\n", screen);
		// A failure swaps the progress bar for the fail bar; cash is untouched, yet the cooldown
		// still runs for about an hour.
		Assert.Null(GameObject.Find(POPUP + "ProgressBar"));
		Assert.NotNull(GameObject.Find(POPUP + "FailProgressBar"));
		Assert.Equal(cash, PlayerDataController.instance.cash);
		Assert.True(SavedCooldown(0) > DateTime.Now.AddMinutes(59));
	}

	[Fact]
	public void OneDistrictOpensPerFiveStageLevels()
	{
		PlayerDataController.instance.hasSeenExtortTutorial = true;
		// Stage 12 gives 12 / 5 + 1 = 3 open districts, Chinatown, Docks and RedLightDistrict,
		// while the fourth stays hidden.
		PlayerDataController.instance.stageLevel = 12;
		OpenMainMenu();

		Run(OPEN_MAP, "wait 0.5");

		Assert.NotNull(GameObject.Find("ExtortMap/Districts/Chinatown"));
		Assert.NotNull(GameObject.Find("ExtortMap/Districts/Docks"));
		Assert.NotNull(GameObject.Find("ExtortMap/Districts/RedLightDistrict"));
		Assert.Null(GameObject.Find("ExtortMap/Districts/FinancialDistrict"));
		Assert.False(GenericPopupManager.instance.isShown);
	}

	[Fact]
	public void SavedCooldownsHideTheButtonInALaterRun()
	{
		PlayerDataController.instance.hasSeenExtortTutorial = true;
		// The last stage: every district of the map is open.
		PlayerDataController.instance.stageLevel = StageListingData.instance.stageCount - 1;
		// Index 0 ends two hours from now and index 1 is MinValue, long past; both strings are
		// written in the same current culture the reader parses with. CasinoStrip has no entry at
		// all and still shows its button.
		PlayerDataController.instance.extortCooldowns = new List<string> {
			DateTime.Now.AddHours(2).ToString(), DateTime.MinValue.ToString()
		};
		Restart();
		OpenMainMenu();

		Run(OPEN_MAP, "wait 0.5");

		Assert.Null(GameObject.Find(CHINATOWN + "ExtortButton"));
		Assert.NotNull(GameObject.Find("ExtortMap/Districts/Docks/ExtortButton"));
		Assert.NotNull(GameObject.Find("ExtortMap/Districts/CasinoStrip/ExtortButton"));
	}

	[Fact]
	public void WithAdsOnTheRewardCanBeDoubledAfterAnAd()
	{
		PlayerDataController.instance.hasSeenExtortTutorial = true;
		// With ads on, a success offers DoubleUpAds; Yes shows one ad and pays the 100 twice, so
		// cash rises by 200.
		AdManager.Instance.canShowAds = true;
		OpenMainMenu();
		int cash = PlayerDataController.instance.cash;
		Run(OPEN_MAP, "wait 0.5");

		Run("click " + CHINATOWN + "ExtortButton", "wait 1");
		UnityEngine.Random.InitState(SUCCESS_SEED);
		string screen = Run(BAR_FILLS, "dump");
		Assert.Contains("GenericPopup/Message: " + Localization.Get("DoubleUpAds") + "\n", screen);
		Run("click GenericPopup/Yes");

		Assert.Equal(cash + 200, PlayerDataController.instance.cash);
		Assert.Equal(1, AdManager.Instance.showAdsCount);
		Assert.False(GenericPopupManager.instance.isShown);
	}

	[Fact]
	public void ClosingTheMapAsksFirst()
	{
		PlayerDataController.instance.hasSeenExtortTutorial = true;
		MainMenuManager menu = OpenMainMenu();
		Run(OPEN_MAP, "wait 0.5");
		// The menu refuses focus while the map is open; No on the exit prompt keeps the map, and
		// Yes closes it and gives focus back.
		Assert.False(menu.canSetFocus);

		string screen = Run("click ExtortMap/CloseMapButton", "dump");
		Assert.Contains("GenericPopup/Message: " + Localization.Get("ExitExtort") + "\n", screen);
		Run("click GenericPopup/No");
		Assert.NotNull(GameObject.Find("ExtortMap"));

		Run("click ExtortMap/CloseMapButton", "click GenericPopup/Yes", "wait 0.5");
		Assert.Null(GameObject.Find("ExtortMap"));
		Assert.True(menu.canSetFocus);
	}

	[Fact]
	public void HourlyCashCountsDownThenCollectsForTheStageLevel()
	{
		// A minute left on the saved countdown, saved just now.
		SaveData.instance.SetFloat("ELAPSEDTIME", 3540f);
		SaveData.instance.SetString("QUITTIME", DateTime.Now.ToBinary().ToString());
		PlayerDataController.instance.stageLevel = 7;
		OpenMainMenu();
		int cash = PlayerDataController.instance.cash;

		Assert.Matches(new Regex(@"HourlyFreeCash/Time: COLLECT IN 00:[0-5]\d\n"), Run("dump"));
		// A tap before the countdown ends pays nothing.
		Run("click HourlyFreeCash/FreeCashButton");
		Assert.Equal(cash, PlayerDataController.instance.cash);

		Assert.Contains("HourlyFreeCash/Time: COLLECT NOW\n", Run("wait 60", "dump"));
		string screen = Run("click HourlyFreeCash/FreeCashButton", "wait 0.5", "dump");

		// (stage level / 5 + 1) x 100
		Assert.Equal(cash + 200, PlayerDataController.instance.cash);
		Assert.Contains("GenericPopup/Message: your clan collected $200\\nfrom the districts you control\n", screen);
		Assert.Contains("HourlyFreeCash/Time: COLLECT IN 59:", Run("wait 1", "dump"));
	}

	[Fact]
	public void HourlyCountdownGoesOnAcrossAQuitAndRestart()
	{
		// 1000 s counted, then quit ten minutes ago: 2000 s are left.
		SaveData.instance.SetFloat("ELAPSEDTIME", 1000f);
		SaveData.instance.SetString("QUITTIME", DateTime.Now.AddMinutes(-10).ToBinary().ToString());
		OpenMainMenu();
		Assert.Matches(new Regex(@"HourlyFreeCash/Time: COLLECT IN 3[23]:\d\d\n"), Run("dump"));

		// quit saves the counter: 1000 s plus the 600 s away makes 1600, and the play time since
		// keeps it under 1700.
		Run("quit");
		float saved = SaveData.instance.GetFloat("ELAPSEDTIME", 0f);
		Assert.InRange(saved, 1600f, 1700f);
		Restart();
		OpenMainMenu();

		// After Restart the countdown resumes from the saved value, and 31 is allowed for the
		// extra time spent.
		Assert.Matches(new Regex(@"HourlyFreeCash/Time: COLLECT IN 3[123]:\d\d\n"), Run("dump"));
	}
}
