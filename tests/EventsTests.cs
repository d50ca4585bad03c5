/*
 * Plays the main menu's opening chain for the seasonal posters, the Mecha Bugman gift set and the
 * new-feature panel, and checks what each leaves behind across Restart. To put an event inside its
 * period, EventDetailsAroundToday copies the whole Resources tree into a temp folder on its first
 * call in a test and rewrites one details file with a window from yesterday to tomorrow.
 * Resources.root points at that copy until Dispose resets it and deletes the folder. The test that
 * restarts sets Resources.root again before it loads the menu.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The seasonal events, the free gift set and the new-feature panel of the main menu's opening chain,
// then the rules they rest on (the event period, the reward once per event id, "don't show again").
public class EventsTests : MainMenuFeatureTest, IDisposable
{
	const string XMAS_CLOSE = "click GameEvents/XmasEvent/EventPanel/CenterAnchor/EventPoster/Close";
	const string HALLOWEEN_CLOSE = "click GameEvents/HalloweenEvent/EventPanel/CenterAnchor/EventPoster/Close";
	const string NEW_FEATURE_CLOSE = "click NewFeatureManager/NewFeaturePopup/CenterAnchor/Close";
	const string DONT_SHOW_AGAIN = "click NewFeatureManager/NewFeaturePopup/CenterAnchor/DontShowAgain";

	string resourcesCopy;

	// Event details whose period is around today (computed), in a copy of the game's Resources.
	void EventDetailsAroundToday(string fileName, string eventId, string itemId)
	{
		// The copy is made only on the first call, so a second details file in the same test goes
		// into the same copy.
		if (resourcesCopy == null)
		{
			resourcesCopy = Path.Combine(Path.GetTempPath(), "game-tests-resources-" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(Resources.root, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(resourcesCopy, Path.GetRelativePath(Resources.root, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			Resources.root = resourcesCopy;
		}
		// Invariant culture keeps the yyyy-MM-dd text fixed on any locale, and one day either side
		// keeps today inside the period.
		string start = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		string end = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		// Each line is a comma-separated key and value (start, end, event id, then a reward item
		// id), and the file replaces the copied one of the same name.
		File.WriteAllText(Path.Combine(resourcesCopy, "TextAssets", fileName + ".txt"),
			"event_start," + start + "\nevent_end," + end + "\nevent_id," + eventId + "\nreward,item," + itemId);
	}

	/// <summary>
	/// The new keyword hides the base Dispose, but this class implements IDisposable itself, so an
	/// IDisposable call lands here; root is reset before the folder is deleted, and the base
	/// cleanup runs last.
	/// </summary>
	public new void Dispose()
	{
		Resources.root = null;
		if (resourcesCopy != null)
			Directory.Delete(resourcesCopy, true);
		base.Dispose();
	}

	// The opening chain up to the events: the gift was received, the new-feature panel put away.
	static MainMenuManager LoadMainMenuToEvents()
	{
		// With the gift received and the new-feature panel off, an event poster is the first popup
		// left in the chain.
		PlayerDataController.instance.didReceiveMechaBugmanSet = true;
		SaveData.instance.SetInt("NewFeatureCanShowAgain", 0);
		return LoadMainMenu();
	}

	[Fact]
	public void XmasPosterShowsInItsPeriodAndItsRewardIsGivenOnce()
	{
		EventDetailsAroundToday("XmasEventDetails", "XMAS-TEST", "HG0014");
		LoadMainMenuToEvents();

		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("GameEvents/XmasEvent/EventPanel/CenterAnchor/EventPoster") != null, 30f));
		Assert.True(PlayerDataController.instance.isXmasEvent);
		Assert.Contains("popup: GameEvents/XmasEvent/EventPanel/CenterAnchor/EventPoster\n", Run("dump"));
		string screen = Run(XMAS_CLOSE, "wait 1", "dump");
		Assert.Contains("GenericPopup/Title: RECEIVED GIFT\n", screen);
		// The dump shows the message's line break as a literal backslash and n, hence the escaped
		// form.
		Assert.Contains("GenericPopup/Message: CHRISTMAS EVENT\\n", screen);

		screen = Run("click GenericPopup/OK", "wait 0.5", "dump");
		Assert.Contains("GenericPopup/Title: RECEIVED ITEM\n", screen);
		Assert.Contains("GenericPopup/Message: Santa Hat\\n", screen);
		Assert.Contains("HG0014", PlayerDataController.instance.inventory.Values);
		Assert.True(PlayerDataController.instance.DidReceiveEventReward("XMAS-TEST"));
		Run("click GenericPopup/OK");

		// A later run shows the poster again, but no second reward.
		Restart();
		Resources.root = resourcesCopy;
		LoadMainMenuToEvents();
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("GameEvents/XmasEvent/EventPanel/CenterAnchor/EventPoster") != null, 30f));
		screen = Run(XMAS_CLOSE, "wait 1", "dump");
		Assert.DoesNotContain("popup: GenericPopup\n", screen);
	}

	[Fact]
	public void OutsideItsPeriodTheXmasPosterDoesNotShow()
	{
		// The shipped details: Christmas 2017.
		MainMenuManager menu = LoadMainMenuToEvents();

		Assert.True(PlayerLoop.RunUntil(() => menu.gambleButton.isEnabled && menu.footer.activeSelf, 30f));
		Assert.False(menu.xmasEvent.isActive);
		Assert.False(PlayerDataController.instance.isXmasEvent);
		Assert.False(PlayerDataController.instance.DidReceiveEventReward("XMAS2017"));
	}

	[Fact]
	public void HalloweenPosterShowsInItsPeriodAndItsRewardIsGivenOnce()
	{
		EventDetailsAroundToday("HalloweenEventDetails", "HALLOWEEN-TEST", "HG0013");
		MainMenuManager menu = LoadMainMenuToEvents();

		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("GameEvents/HalloweenEvent/EventPanel/CenterAnchor/EventPoster") != null, 30f));
		Assert.True(PlayerDataController.instance.isHalloweenEvent);
		// The gamble button stays disabled while the poster is up and is enabled again only after
		// the last OK.
		Assert.False(menu.gambleButton.isEnabled);
		string screen = Run(HALLOWEEN_CLOSE, "wait 1", "dump");
		Assert.Contains("GenericPopup/Message: HALLOWEEN EVENT\\n", screen);
		screen = Run("click GenericPopup/OK", "wait 0.5", "dump");
		Assert.Contains("GenericPopup/Message: Dracula Crown\\n", screen);
		Assert.True(PlayerDataController.instance.DidReceiveEventReward("HALLOWEEN-TEST"));
		Run("click GenericPopup/OK");
		Assert.True(PlayerLoop.RunUntil(() => menu.gambleButton.isEnabled, 30f));

		// Shown once a run: the menu opened again in the same run shows no poster.
		menu = OpenMainMenu();
		Assert.False(menu.halloweenEvent.isActive);
	}

	[Fact]
	public void TheMechaBugmanSetIsGivenOnceWithEachItemShownInTurn()
	{
		// The gift is left unreceived, so it opens as a GenericPopup headed MECHA BUGMAN SET, then
		// shows one popup per piece in the listed order; all four ids must be in the inventory
		// afterwards.
		SaveData.instance.SetInt("NewFeatureCanShowAgain", 0);
		LoadMainMenu();

		Assert.True(PlayerLoop.RunUntil(() => GenericPopupManager.instance.isShown, 30f));
		string screen = Run("dump");
		Assert.Contains("GenericPopup/Title: RECEIVED GIFT\n", screen);
		Assert.Contains("GenericPopup/Message: MECHA BUGMAN SET\\n", screen);
		foreach (string item in new[] { "Mecha Bugman Helmet", "Mecha Bugman Armor", "Mecha Bugman Greaves", "Mecha Bugman Boots" })
		{
			screen = Run("click GenericPopup/OK", "wait 0.5", "dump");
			Assert.Contains("GenericPopup/Message: " + item + "\\n", screen);
		}
		Run("click GenericPopup/OK", "wait 0.5");
		Assert.False(GenericPopupManager.instance.isActive);
		foreach (string id in new[] { "HG0010", "UB0010", "LB0010", "FG0010" })
			Assert.Contains(id, PlayerDataController.instance.inventory.Values);

		// After Restart the saved received mark keeps the gift away, so no GenericPopup is active
		// a second after the menu opens.
		Restart();
		SaveData.instance.SetInt("NewFeatureCanShowAgain", 0);
		OpenMainMenu();
		Run("wait 1");
		Assert.False(GenericPopupManager.instance.isActive);
	}

	[Fact]
	public void TheNewFeaturePanelShowsOnceARunAndNeverAfterDontShowAgain()
	{
		// Only the gift is marked received, and the panel's saved switch is left as it is, so the
		// panel follows the daily reward.
		PlayerDataController.instance.didReceiveMechaBugmanSet = true;
		LoadMainMenu();
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("NewFeatureManager/NewFeaturePopup") != null, 30f));
		Run(NEW_FEATURE_CLOSE, "wait 1");

		// Once a run: the menu opened again in the same run shows no panel.
		MainMenuManager menu = OpenMainMenu();
		Assert.False(menu.newFeatureManager.isActive);

		// A new run shows it again; ticked when closed, it never shows after.
		Restart();
		LoadMainMenu();
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("NewFeatureManager/NewFeaturePopup") != null, 30f));
		// The tick comes before Close, and the saved choice keeps the panel away after the next
		// Restart.
		Run(DONT_SHOW_AGAIN, NEW_FEATURE_CLOSE, "wait 1");
		Assert.Null(GameObject.Find("NewFeatureManager/NewFeaturePopup"));
		Restart();
		menu = OpenMainMenu();
		Assert.False(menu.newFeatureManager.isActive);
	}
}
