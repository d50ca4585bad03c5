/*
 * Runs the main menu end to end on top of MainMenuTest, which gives each test a new gang and a way
 * through the opening chain. OpenMainMenu loads the scene, waits up to 30 s for the daily reward's
 * OK, clicks it and waits for canSetFocus, so every test starts with the menu idle and the day's
 * cash already paid. Run takes script commands such as scene, click, tap, key, pinch, wait, quit
 * and dump, and Restart begins a new run from the saved data, which is how the tests check what
 * persists. Label reads a UILabel's text by path after asserting the object exists.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu: its start and opening chain, taps on members and unlockables,
// settings, quit, delete data, prestige, the scene changes, the stat upgrades and the upgrade panel,
// the store, the customize and pet panels and the upgrade screen; then the rules they rest on (the
// daily reward, the promotion timer, the ninja scene, the UI tap, the animation listing).
// A new player's gang (the leader "Tester" and three minions) who has seen the free gift and put the
// new-feature panel away, with the promotion timer just restarted: the main menu's opening chain then
// shows only the day's reward.
public abstract class MainMenuTest : GameTest
{
	protected const string DAILY_REWARD_OK = "DailyRewardManager/DailyRewardPopup/OK";

	/// <summary>
	/// Reads the singleton on every use, so it always gives the current instance.
	/// </summary>
	protected static PlayerDataController pdata { get { return PlayerDataController.instance; } }

	protected MainMenuTest()
	{
		// Every test starts with gang 0; the ninja test wipes prefs, restarts and calls NewGang
		// again with its own index.
		NewGang(0);
	}

	protected static void NewGang(int gangIndex)
	{
		pdata.gangIndex = gangIndex;
		pdata.AddMemberDefaultGang("Tester");
		pdata.didReceiveMechaBugmanSet = true;
		SaveData.instance.SetInt("NewFeatureCanShowAgain", 0);
		PromotionManager.instance.ResetTimer();
	}

	// Loads the main menu, takes the daily reward and plays the opening chain to its end.
	protected static MainMenuManager OpenMainMenu()
	{
		Run("scene mainmenu");
		// The 30 s bound makes a missing popup fail the assert instead of hanging the run.
		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find(DAILY_REWARD_OK) != null, 30f));
		Run("click " + DAILY_REWARD_OK);
		MainMenuManager menu = MainMenuManager.instance;
		Assert.True(PlayerLoop.RunUntil(() => menu.canSetFocus, 30f));
		return menu;
	}

	protected static string Label(string path)
	{
		GameObject go = GameObject.Find(path);
		// Asserting first gives a clear failure on a missing path instead of a
		// NullReferenceException on GetComponent.
		Assert.NotNull(go);
		return go.GetComponent<UILabel>().text;
	}
}

public class MainMenuTests : MainMenuTest
{
	const string FOOTER = "MainMenu/Footer/";
	const string HEADER = "MainMenu/Header/";
	const string FRAME = "MainMenu/StatsFrame/";
	const string UPGRADES = "UpgradesPopup/";

	/// <summary>
	/// GameObject.Find returns only active objects, so this checks that the path is active in the
	/// hierarchy.
	/// </summary>
	static bool IsActive(string path)
	{
		return GameObject.Find(path) != null;
	}

	static MainMenuManager.UnlockableCharacterData Unlockable(string name)
	{
		return MainMenuManager.instance.unlockableCharacterDataMap[name];
	}

	// A member whose name leads a tap to it (minions may share a name).
	static MainMenuManager.MainMenuCharacter TappableMember(MainMenuManager menu)
	{
		// Skips the first entry and takes the first member whose name, looked up with Find, gives
		// back that very object, so a tap by that name reaches it; First throws if none qualifies.
		return menu.mainMenuCharacters.Skip(1).First(c => GameObject.Find(c.gameObject.name) == c.gameObject);
	}

	// ---- The menu ----

	[Fact]
	public void StartLoadsTheGangSceneMembersAndUnlockablesThenEnablesTheMenu()
	{
		MainMenuManager menu = OpenMainMenu();

		// Gang 0 loads the Scene_Alex prefab with ten positions, and the prefab's own directional
		// light is off while a separate SceneDirectionalLight is spawned.
		Assert.Equal("Scene_Alex(Clone)", menu.scenePrefab.name);
		Assert.Equal(10, menu.playerPositions.Length);
		Assert.False(menu.scenePrefab.transform.Find("Directional Light").GetComponent<Light>().enabled);
		Assert.NotNull(GameObject.Find("SceneDirectionalLight(Clone)"));
		Assert.False(menu.greyScenes[0].activeSelf);
		// The unlockables stand on their points; the four members on free ones, playing the listing's
		// animation for that point.
		Assert.Equal(menu.playerPositions[0].position, GameObject.Find("Jukebox").transform.position);
		Assert.Equal(menu.playerPositions[9].position, GameObject.Find("Bartender").transform.position);
		Assert.Equal(4, menu.mainMenuCharacters.Count);
		foreach (MainMenuManager.MainMenuCharacter member in menu.mainMenuCharacters)
		{
			// Each member's point is found by matching positions; -1 (no match) and the unlockable
			// points 0, 8 and 9 are ruled out, and the animation must be the listing's entry for
			// Alex at that point.
			int point = Array.FindIndex(menu.playerPositions, p => p.position == member.gameObject.transform.position);
			Assert.DoesNotContain(point, new[] { -1, 0, 8, 9 });
			Assert.Equal(MainMenuCharacterAnimationListingData.instance.GetCharacterAnimationType("Alex", point), member.animationType);
		}
		// Four distinct positions mean no two members share a point.
		Assert.Equal(4, menu.mainMenuCharacters.Select(c => c.gameObject.transform.position).Distinct().Count());
		// The leader's stats are shown; the footer and header buttons are enabled.
		Assert.Equal("Tester", Label(FRAME + "Name"));
		// Health shows the computed base stat rounded to the nearest integer.
		Assert.Equal(Mathf.RoundToInt(pdata.GetMainMember.GetComputedBaseStatFromUserLevelWithGachaAndItems(CharacterData.StatType.Health)).ToString(), Label(FRAME + "Health/Number"));
		Assert.True(menu.fightButton.isEnabled && menu.upgradeButton.isEnabled && menu.settingsButton.isEnabled);
		Assert.True(menu.header.headerButtons.All(b => b.isEnabled));
		Assert.Equal(pdata.cash.ToString("N0"), Label(HEADER + "Cash/Amount"));
	}

	[Fact]
	public void TappingAMemberShowsItsStats()
	{
		MainMenuManager menu = OpenMainMenu();
		MainMenuManager.MainMenuCharacter member = TappableMember(menu);

		// The tap selects the member's cdata, and the frame then shows its name and its rounded
		// stamina.
		Run("tap " + member.gameObject.name, "wait 0.5");

		Assert.Same(member.cdata, menu.mainMenuSelectedMember);
		Assert.Equal(member.cdata.userName, Label(FRAME + "Name"));
		Assert.Equal(Mathf.RoundToInt(member.cdata.GetComputedBaseStatFromUserLevelWithGachaAndItems(CharacterData.StatType.Stamina)).ToString(), Label(FRAME + "Stamina/Number"));
	}

	[Fact]
	public void YesOnALockedUnlockableBuysItWithCash()
	{
		OpenMainMenu();
		int cash = pdata.cash;

		// The Jukebox costs 500; Yes takes that from cash, unlocks it and refreshes the header's
		// N0-formatted amount.
		Run("tap Jukebox", "wait 0.5");
		Assert.Equal(Localization.Get("HQUnlockable"), Label("GenericPopup/Title"));
		Assert.Equal(Localization.Get("HQUnlockableConfirm") + 500.ToString("c0"), Label("GenericPopup/Message"));
		Run("click GenericPopup/Yes");

		Assert.Equal(cash - 500, pdata.cash);
		Assert.True(Unlockable("Jukebox").isUnlocked);
		Assert.Equal((cash - 500).ToString("N0"), Label(HEADER + "Cash/Amount"));
		// The unlock is still in mainmenuUnlockableCharacterMap after Restart.
		Restart();
		Assert.True(pdata.mainmenuUnlockableCharacterMap["Jukebox"]);
	}

	[Fact]
	public void YesOnAnUnlockableDearerThanTheCashOpensTheBucksStore()
	{
		MainMenuManager menu = OpenMainMenu();
		int cash = pdata.cash;

		// The Bartender costs more than the new gang's cash, so Yes leaves cash and lock alone and
		// opens the store on its bucks panel.
		Run("tap Bartender", "wait 0.5", "click GenericPopup/Yes", "wait 0.5");

		Assert.Equal(cash, pdata.cash);
		Assert.False(Unlockable("Bartender").isUnlocked);
		Assert.False(pdata.mainmenuUnlockableCharacterMap["Bartender"]);
		Assert.True(menu.storePopUp.activeSelf && menu.bucksPanel.activeSelf);
		Assert.False(menu.goldPanel.activeSelf);
	}

	[Fact]
	public void TapOnTheUnlockedJukeboxPlaysATrack()
	{
		pdata.SetUnlockMainMenuUnlockable("Jukebox", true);
		OpenMainMenu();
		AudioSource music = AudioManager.instance.GetComponent<AudioSource>();
		// The clip is cleared first, so the assert sees one the tap set, and it must be one of
		// three tracks.
		music.clip = null;

		Run("tap Jukebox", "wait 0.5");

		Assert.False(GenericPopupManager.instance.isActive);
		Assert.Contains(music.clip.name, new[] { "Gangster6", "Gangster7", "Gangster8" });
	}

	[Fact]
	public void SettingsOpenSwitchSoundAndCloseSaved()
	{
		MainMenuManager menu = OpenMainMenu();

		Run("click " + FOOTER + "SettingsButton", "wait 0.5");
		Assert.True(IsActive("SettingsPopUp/SFXOn") && IsActive("SettingsPopUp/BGMOn"));
		Assert.False(menu.fightButton.isEnabled);
		// Each click swaps the On button for its Off twin, so the Off paths then resolve.
		Run("click SettingsPopUp/SFXOn", "click SettingsPopUp/BGMOn");
		Assert.True(IsActive("SettingsPopUp/SFXOff") && IsActive("SettingsPopUp/BGMOff"));
		Run("click SettingsPopUp/Close", "wait 0.5");

		Assert.False(menu.settingsPopUp.activeSelf);
		Assert.True(menu.fightButton.isEnabled && menu.canSetFocus);
		Restart();
		// The saved settings are read after Restart with a default of 1, so a 0 proves both
		// switches were written.
		Assert.Equal(0, SaveData.instance.GetInt("SFXOn", 1));
		Assert.Equal(0, SaveData.instance.GetInt("BGMOn", 1));
	}

	/// <summary>
	/// Unity sends OnApplicationQuit to active MonoBehaviours when the application quits, so the
	/// flag shows whether Yes ended it.
	/// </summary>
	class QuitRecorder : MonoBehaviour
	{
		public bool quit;
		void OnApplicationQuit() { quit = true; }
	}

	[Fact]
	public void EscapeAsksToQuitAndYesQuits()
	{
		OpenMainMenu();
		QuitRecorder recorder = new GameObject("QuitRecorder").AddComponent<QuitRecorder>();

		Run("key Escape");
		Assert.Equal("ARE YOU SURE YOU WANT TO QUIT?", Label("GenericPopup/Message"));
		Assert.False(recorder.quit);
		Run("click GenericPopup/Yes");

		Assert.True(recorder.quit);
	}

	[Fact]
	public void PinchingMovesTheMainCameraBothWaysWithinTheZoomClamp()
	{
		OpenMainMenu();

		// Pinching out brings the camera to z -2.5 and pinching in takes it to z -5.5, with x and
		// y held at 0 and 1.2.
		Run("pinch out");
		Assert.Equal(new Vector3(0f, 1.2f, -2.5f), Camera.main.transform.position);
		Run("pinch in");
		Assert.Equal(new Vector3(0f, 1.2f, -5.5f), Camera.main.transform.position);
	}

	[Fact]
	public void DeleteDataAsksThenWipesTheDataAndGoesToTheOpeningScreen()
	{
		OpenMainMenu();

		// Sound switched off first: the delete switches it back on, as the popup then shows.
		Run("click " + FOOTER + "SettingsButton", "wait 0.5", "click SettingsPopUp/SFXOn", "click SettingsPopUp/DeleteData");
		Assert.Equal(Localization.Get("DeleteDataConfirm"), Label("GenericPopup/Message"));
		// Yes wipes the save (gang index -1, no team members, no daily reward date) and loads
		// OpeningScreen within 1.5 s.
		Run("click GenericPopup/Yes", "wait 1.5");

		Assert.Equal("OpeningScreen", Application.loadedLevelName);
		Assert.Equal(-1, pdata.gangIndex);
		Assert.Empty(pdata.kTeamMembers);
		Assert.False(SaveData.instance.HasKey("DailyRewardDate"));
		AudioManager.instance.play_sfx("Audio/SFX/Beep", Vector3.zero, 1f);
		Assert.Contains(AudioManager.instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Beep");
	}

	[Fact]
	public void PrestigeAsksThenRaisesThePrestigeLevelAndGoesToTheOpeningScreen()
	{
		OpenMainMenu();
		// Stage 12 is set after the menu opens; prestige raises prestigeLevel to 1 and puts
		// stageLevel back to 0.
		pdata.stageLevel = 12;

		Run("click " + FOOTER + "SettingsButton", "wait 0.5", "click SettingsPopUp/Prestige");
		Assert.Equal(Localization.Get("PrestigeMode"), Label("GenericPopup/Title"));
		Run("click GenericPopup/Yes", "wait 1.5");

		Assert.Equal(1, pdata.prestigeLevel);
		Assert.Equal(0, pdata.stageLevel);
		Assert.Equal("OpeningScreen", Application.loadedLevelName);
	}

	[Theory]
	// The stage-select screen is not among the game's scripts: the host goes on to the current stage.
	[InlineData("FightButton", "BattleDistrict1")]
	[InlineData("FightClubButton", "fightclub")]
	public void FooterButtonsGoToTheirScenes(string button, string scene)
	{
		OpenMainMenu();

		Run("click " + FOOTER + button);

		// The scene change takes several frames, so it is awaited for up to 10 s.
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == scene, 10f));
	}

	[Fact]
	public void ArenaFightsABattleWhoseWinGivesNoStageRewardsThenTheMenuEndsTheMatch()
	{
		OpenMainMenu();
		int cash = pdata.cash;

		// The arena screen is not among the game's scripts: the host sends the player's own team as the opponent.
		Run("click " + FOOTER + "ArenaButton");
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "BattleDistrict1", 10f));
		Assert.True(MultiplayerManager.isMultiplayer);
		// The opponent's first member is the player's own leader.
		Assert.Equal("Tester", MultiplayerManager.instance.selectedOpponent.team[0].userName);
		Assert.Null(GameObject.Find("DialogPopup"));
		// Attacks until WinPopup appears, within 90 s.
		AttackUntil(() => GameObject.Find("WinPopup") != null, 90f);

		// An arena win shows an empty cash label and leaves cash and stage level unchanged;
		// Continue then clears isMultiplayer and returns to MainMenu.
		Assert.Equal("", Label("UI Root/EndScreen/WinPopup/Cash"));
		Assert.Equal(cash, pdata.cash);
		Assert.Equal(0, pdata.stageLevel);
		Run("click Continue");
		Assert.True(PlayerLoop.RunUntil(() => !MultiplayerManager.isMultiplayer, 10f));
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	// ---- Upgrades and the store ----

	static StatsUpgradeController OpenUpgrades()
	{
		Run("click " + FOOTER + "UpgradeButton", "wait 0.5");
		StatsUpgradeController controller = StatsUpgradeController.instance;
		// The panel must be active and its glitch sprites loaded before a test reads the
		// controller.
		Assert.True(controller.gameObject.activeSelf);
		Assert.False(controller.isLoadingGlitchSprites);
		return controller;
	}

	[Fact]
	public void AttackUpPaysTheRoundedPriceAndAddsOnePoint()
	{
		OpenMainMenu();
		StatsUpgradeController controller = OpenUpgrades();
		CharacterData leader = controller.currentCharacter;
		int cash = pdata.cash;
		// The shown price is the partition price rounded to the nearest integer, and exactly that
		// is taken from cash.
		int price = Mathf.RoundToInt(leader.GetStatUpgradePricePartition(CharacterData.StatType.Attack));
		Assert.Equal(price.ToString(), Label(UPGRADES + "Attack/UpgradeButton/Price"));
		Assert.Equal("0", Label(UPGRADES + "Attack/CurrentPartition"));
		UISliderController slider = controller.GetStatsUpgradeElement(CharacterData.StatType.Attack).slider;

		Run("click " + UPGRADES + "Attack/UpgradeButton");

		Assert.Equal(cash - price, pdata.cash);
		Assert.Equal(1f, leader.GetStatUpgrade(CharacterData.StatType.Attack));
		Assert.Equal("1", Label(UPGRADES + "Attack/CurrentPartition"));
		Assert.Equal((cash - price).ToString("N0"), Label(HEADER + "Cash/Amount"));
		// The slider moves to 1/5 over 0.3 s.
		Assert.InRange(slider.GetValue(), 0.001f, 0.199f);
		Run("wait 0.35");
		// Compared to three decimals, since the tween ends at 0.2 up to float rounding.
		Assert.Equal(0.2f, slider.GetValue(), 3);
	}

	[Fact]
	public void AnUpgradeShortOfCashOffersTheStore()
	{
		MainMenuManager menu = OpenMainMenu();
		StatsUpgradeController controller = OpenUpgrades();
		// Cash is zeroed after the panel opens, so the click comes up short; the message starts
		// with YouNeed and offers OK and Store.
		pdata.cash = 0;

		Run("click " + UPGRADES + "Defence/UpgradeButton");
		Assert.StartsWith(Localization.Get("YouNeed") + " ", Label("GenericPopup/Message"));
		Assert.True(IsActive("GenericPopup/OK") && IsActive("GenericPopup/Store"));
		Run("click GenericPopup/Store", "wait 0.5");

		// Store closes the upgrades panel and opens the bucks panel without buying the stat.
		Assert.Equal(0f, controller.currentCharacter.GetStatUpgrade(CharacterData.StatType.Defence));
		Assert.False(menu.upgradesPanel.activeSelf);
		Assert.True(menu.storePopUp.activeSelf && menu.bucksPanel.activeSelf);
	}

	[Fact]
	public void OKOnTheShortOfCashPopupOnlyClosesIt()
	{
		MainMenuManager menu = OpenMainMenu();
		OpenUpgrades();
		pdata.cash = 0;

		Run("click " + UPGRADES + "Health/UpgradeButton", "click GenericPopup/OK", "wait 0.5");

		Assert.False(GenericPopupManager.instance.isActive);
		Assert.True(menu.upgradesPanel.activeSelf);
		Assert.False(menu.storePopUp.activeSelf);
	}

	[Fact]
	public void AnUpgradeAtTheLevelsCapShowsUpgradeMaxed()
	{
		OpenMainMenu();
		StatsUpgradeController controller = OpenUpgrades();
		CharacterData leader = controller.currentCharacter;
		// With Loyalty already at the cap for the current level, the click shows UpgradeMaxed and
		// leaves cash and the stat as they were.
		leader.SetStatUpgrade(CharacterData.StatType.Loyalty, leader.GetMaxStatUpgradeFromCurrentLevel());
		int cash = pdata.cash;

		Run("click " + UPGRADES + "Loyalty/UpgradeButton");

		Assert.Equal(Localization.Get("UpgradeMaxed"), Label("GenericPopup/Title"));
		Assert.Equal(cash, pdata.cash);
		Assert.Equal(leader.GetMaxStatUpgradeFromCurrentLevel(), leader.GetStatUpgrade(CharacterData.StatType.Loyalty));
	}

	[Fact]
	public void UpgradePanelShowsTheMemberAndItsArrowsStepThroughTheTeam()
	{
		MainMenuManager menu = OpenMainMenu();
		StatsUpgradeController controller = OpenUpgrades();

		Assert.Equal("Tester", Label(UPGRADES + "Name"));
		Assert.Equal(Localization.Get("Level") + " 1", Label(UPGRADES + "Level"));
		foreach (string stat in new[] { "Attack", "Defence", "Health", "Stamina", "Loyalty", "Bravery" })
		{
			Assert.Equal("0", Label(UPGRADES + stat + "/CurrentPartition"));
			// A new member shows 0 of 5 partitions for every stat.
			Assert.Equal("/5", Label(UPGRADES + stat + "/MaxPartition"));
			Assert.NotEmpty(Label(UPGRADES + stat + "/CurrentStats"));
			Assert.NotEmpty(Label(UPGRADES + stat + "/UpgradeButton/Price"));
		}
		// The half-body sprites came from the loader, one per request, in request order.
		Assert.Equal(new[] { "halfbody_alex", "halfbody_tyler", "halfbody_joey", "halfbody_jiro", "halfbody_allie", "halfbody_zodiac", "halfbody_joe",
			"halfbody_jose", "halfbody_oscar", "halfbody_jollie", "halfbody_patrick", "halfbody_mother", "halfbody_cat", "halfbody_ninja" },
			controller.glitchSprites.Select(s => s.name));
		// Minion silhouettes come numbered 1 to 12, in order.
		Assert.Equal(Enumerable.Range(1, 12).Select(i => "Minions_Silhouette" + i), controller.glitchSpritesMinion.Select(s => s.name));
		// The first glitch sprite shows the leader's half body.
		Assert.Equal("halfbody_alex", controller.glitch.sprite1.sprite2D.name);
		Assert.False(controller.leftArrow.activeSelf);

		// Three steps right from index 0 reach member 3, the last of four, where the right arrow
		// hides; one step left returns to member 2 and shows it again.
		Run("click " + UPGRADES + "RightArrow", "click " + UPGRADES + "RightArrow", "click " + UPGRADES + "RightArrow", "wait 0.1");
		Assert.Same(pdata.GetMember(3), controller.currentCharacter);
		Assert.Equal(pdata.GetMember(3).userName, Label(UPGRADES + "Name"));
		Assert.False(controller.rightArrow.activeSelf);
		Assert.True(controller.leftArrow.activeSelf);
		Run("click " + UPGRADES + "LeftArrow");
		Assert.Same(pdata.GetMember(2), controller.currentCharacter);
		Assert.True(controller.rightArrow.activeSelf);

		Run("click " + UPGRADES + "Close", "wait 0.5");
		Assert.False(menu.upgradesPanel.activeSelf);
		Assert.True(menu.fightButton.isEnabled && menu.statsFrame.activeSelf);
	}

	[Fact]
	public void GoldOpensTheGoldStoreItemsFadeUpAndBuyGoldAddsGoldOnlyOnceThePurchaseCompletes()
	{
		MainMenuManager menu = OpenMainMenu();
		int gold = pdata.gold;

		Run("click " + HEADER + "Gold", "wait 0.1");
		Assert.True(menu.goldPanel.activeSelf);
		Assert.False(menu.bucksPanel.activeSelf);
		// A tenth of a second in, the first gold item is still fading up and the header buttons
		// are disabled; after 3 s every item is opaque and at its item position.
		Assert.InRange(menu.goldItems[0].GetComponent<UI2DSprite>().alpha, 0.25f, 0.5f);
		Assert.DoesNotContain(menu.header.headerButtons, b => b.isEnabled);
		Run("wait 3");
		Assert.True(menu.goldItems.All(item => item.GetComponent<UI2DSprite>().alpha > 0.99f));
		Assert.Equal(menu.itemPositions[1], menu.goldItems[1].transform.position);

		// The store answers unpaid: the purchase is asked for and no gold comes.
		Run("click StorePopUp/GoldPanel/Gold1", "wait 0.5");
		// gold_100 is requested, but gold arrives only with CompletePurchase, which adds the
		// product's amount.
		Assert.Equal("gold_100", UnityStoreKit.Instance.lastRequestedProductId);
		Assert.Equal(gold, pdata.gold);
		// Once the purchase completes, the product's amount of gold comes.
		UnityStoreKit.Instance.CompletePurchase(new Product { productAmount = 100 });
		Assert.Equal(gold + 100, pdata.gold);

		Run("click StorePopUp/Close");
		Assert.False(menu.storePopUp.activeSelf);
		Assert.True(menu.fightButton.isEnabled && menu.header.headerButtons.All(b => b.isEnabled));
	}

	[Fact]
	public void CashOpensTheBucksStoreAndBuyBucksTradesGoldForCash()
	{
		MainMenuManager menu = OpenMainMenu();
		int cash = pdata.cash;
		// With 15 gold, Bucks1 trades 10 gold for 1000 cash, leaving 5; a second try with 5
		// changes nothing.
		pdata.gold = 15;

		Run("click " + HEADER + "Cash", "wait 0.5");
		Assert.True(menu.bucksPanel.activeSelf);
		Assert.False(menu.goldPanel.activeSelf);
		Assert.Equal("10 GOLD", Label("StorePopUp/BucksPanel/Bucks1/10"));
		Run("click StorePopUp/BucksPanel/Bucks1");
		Assert.Equal(5, pdata.gold);
		Assert.Equal(cash + 1000, pdata.cash);

		// Too little gold: nothing changes.
		Run("click StorePopUp/BucksPanel/Bucks1");
		Assert.Equal(5, pdata.gold);
		Assert.Equal(cash + 1000, pdata.cash);

		Run("click StorePopUp/Close");
		Assert.Equal((cash + 1000).ToString("N0"), Label(HEADER + "Cash/Amount"));
		// The header refreshes on close, with cash in N0 and gold as a plain number.
		Assert.Equal("5", Label(HEADER + "Gold/Amount"));
	}

	[Fact]
	public void ClosingTheStoreWhileAPromotionIsCurrentAsksFirst()
	{
		MainMenuManager menu = OpenMainMenu();
		// A non-null currentPromotion counts as current: the gold items show Sale and closing asks
		// ConfirmPromotionExit, and Yes closes the store, ends the promotion and hides the Sale
		// badge.
		PromotionManager.currentPromotion = new Promotion();

		Run("click " + HEADER + "Gold", "wait 0.5");
		Assert.True(IsActive("StorePopUp/GoldPanel/Gold1/Sale"));
		Run("click StorePopUp/Close");
		Assert.Equal(Localization.Get("ConfirmPromotionExit"), Label("GenericPopup/Message"));
		Assert.True(menu.storePopUp.activeSelf);
		Run("click GenericPopup/Yes");

		Assert.False(menu.storePopUp.activeSelf);
		Assert.False(PromotionManager.instance.CheckPromoIfAvailable());
		Assert.False(menu.goldItems[0].transform.Find("Sale").gameObject.activeSelf);
	}

	[Fact]
	public void CustomizeOpensAndClosingItReloadsTheModels()
	{
		MainMenuManager menu = OpenMainMenu();
		StatsUpgradeController controller = OpenUpgrades();
		Run("click " + UPGRADES + "RightArrow");
		// The models are kept before customizing; after the panel closes each one compares equal
		// to null, Unity's sign of a destroyed object, while four new ones stand in the menu.
		GameObject[] models = menu.mainMenuCharacters.Select(c => c.gameObject).ToArray();

		// What the panel's Customize button (StatsUpgradeController.OnClickCustomize) does.
		menu.ShowCharacterCustomizationPopup();
		Run("wait 0.5");
		CharacterCustomizationManager customization = CharacterCustomizationManager.instance;
		Assert.True(menu.customizePanel.activeSelf);
		Assert.False(menu.upgradesPanel.activeSelf);
		// The one step right made member 1 current, and customization edits that same member.
		Assert.Same(pdata.GetMember(1), customization.currentCharacterData);
		Assert.False(customization.isLoading);
		Assert.True(customization.characterCustomizationViewCamera.gameObject.activeSelf);

		Run("click CustomizePopup/Close", "wait 1");
		Assert.False(menu.customizePanel.activeSelf);
		Assert.True(menu.upgradesPanel.activeSelf);
		Assert.Same(pdata.GetMember(1), controller.currentCharacter);
		Assert.False(customization.characterCustomizationViewCamera.gameObject.activeSelf);
		Assert.Equal(4, menu.mainMenuCharacters.Count);
		Assert.True(models.All(m => m == null));
	}

	[Fact]
	public void PetStoreOpensAndCloses()
	{
		MainMenuManager menu = OpenMainMenu();
		OpenUpgrades();

		Run("click " + UPGRADES + "PetStore");
		Assert.True(IsActive("PetStorePopup"));
		Assert.False(menu.fightButton.isEnabled);
		Run("click PetStorePopup/Close");

		Assert.False(IsActive("PetStorePopup"));
		Assert.True(menu.fightButton.isEnabled);
	}

	[Fact]
	public void TheUpgradeScreenMovesInAndOut()
	{
		MainMenuManager menu = OpenMainMenu();

		Run("click " + FRAME + "UpgradeScreenButton", "wait 1");
		// One second in, the menu has slid to x -4 and the camera to x 12; Back undoes both within
		// 2 s and shows the scene again.
		Assert.Equal(-4f, menu.mainMenu.transform.position.x, 3);
		Assert.Equal(12f, Camera.main.transform.position.x, 3);
		Assert.False(menu.scenePrefab.activeSelf);
		Assert.True(menu.upgradesPanel.activeSelf);
		Assert.Equal(Vector3.one, GameObject.Find(UPGRADES + "Categories").transform.localScale);

		Run("click " + UPGRADES + "Categories/Back", "wait 2");
		Assert.False(menu.upgradesPanel.activeSelf);
		Assert.True(menu.scenePrefab.activeSelf);
		Assert.Equal(0f, menu.mainMenu.transform.position.x, 3);
		Assert.Equal(0f, Camera.main.transform.position.x, 3);
	}

	// ---- The rules they rest on ----

	[Fact]
	public void TheDailyRewardShowsOnceADay()
	{
		// The first open of a new gang pays the day's 100.
		int cash = pdata.cash;
		OpenMainMenu();
		Assert.Equal(cash + 100, pdata.cash);

		// Later the same day (the saved day): no popup, no reward.
		Restart();
		// The timer is reset after Restart so no promotion joins the chain and only the daily
		// reward is under test.
		PromotionManager.instance.ResetTimer();
		cash = pdata.cash;
		Run("scene mainmenu");
		// With no reward popup, OpenMainMenu would wait in vain, so the scene is loaded directly
		// and only canSetFocus is awaited.
		Assert.True(PlayerLoop.RunUntil(() => MainMenuManager.instance != null && MainMenuManager.instance.canSetFocus, 30f));
		Assert.Equal(cash, pdata.cash);

		// Another day saved: it shows again.
		SaveData.instance.SetString("DailyRewardDate", "2000-01-01");
		Run("scene mainmenu");
		Assert.True(PlayerLoop.RunUntil(() => IsActive(DAILY_REWARD_OK), 30f));
		Assert.Equal("Your daily cash: 100", Label("DailyRewardManager/DailyRewardPopup/Message"));
		Assert.Equal(cash + 100, pdata.cash);
	}

	[Fact]
	public void APromotionIsOfferedWhenTheDaysRewardIsTakenAndAgainOnlyAfterItsTimer()
	{
		OpenMainMenu();
		// A later start the same day, past the timer: the promotion is offered.
		Restart();
		Run("scene mainmenu");
		Assert.True(PlayerLoop.RunUntil(() => GenericPopupManager.instance.isShown, 30f));
		Assert.Equal(Localization.Get("Promotion"), Label("GenericPopup/Title"));
		Assert.True(PromotionManager.instance.CheckPromoIfAvailable());
		Run("click GenericPopup/OK");
		Assert.True(PlayerLoop.RunUntil(() => MainMenuManager.instance.canSetFocus, 30f));

		// Used, then restarted: not again before the timer runs out.
		PromotionManager.currentPromotion = null;
		PromotionManager.instance.ResetTimer();
		// After a reset the popup is not due at 170 s but is due by 180 s.
		Run("wait 170");
		Assert.False(PromotionManager.instance.WillShowPromotionPopup());
		Run("wait 10");
		Assert.True(PromotionManager.instance.WillShowPromotionPopup());
		// Not while one is current.
		PromotionManager.instance.ResetTimer();
		Run("wait 181");
		Assert.False(PromotionManager.instance.WillShowPromotionPopup());
	}

	[Fact]
	public void TheNinjaGangLoadsARandomGangsSceneAndUsesItsKeys()
	{
		// The wipe and Restart remove gang 0 from the constructor before gang 13 is set up, and
		// the seed fixes which gang's scene is picked.
		PlayerPrefs.DeleteAll();
		Restart();
		UnityEngine.Random.InitState(1);
		NewGang(13);

		MainMenuManager menu = OpenMainMenu();

		// The key is the prefab name without (Clone) and the Scene_ prefix (Scene_Alex(Clone)
		// gives Alex), and it must be the first word of some character's name; the PunchingBag
		// stands on the point that key gives.
		string sceneName = menu.scenePrefab.name.Replace("(Clone)", "");
		string key = sceneName.Substring("Scene_".Length);
		Assert.Contains(key, CharacterListingData.instance.characterMap.Values.Select(c => c.characterName.Split(' ')[0]));
		Assert.Equal(menu.playerPositions[Unlockable("PunchingBag").GetPoint(key)].position, GameObject.Find("PunchingBag").transform.position);
		Assert.Equal(4, menu.mainMenuCharacters.Count);
	}

	[Fact]
	public void ATapOnTheUILayerIsNotATapOnAMember()
	{
		MainMenuManager menu = OpenMainMenu();
		MainMenuManager.MainMenuCharacter member = TappableMember(menu);
		// An NGUI widget's collider on the PlayerSensor layer in front of the UI camera.
		GameObject widget = new GameObject("Widget");
		// A 100 by 100 collider at z 5 on PlayerSensor; with it in the way, the tap leaves the
		// main member selected and isClickingNGUI false afterwards.
		widget.layer = LayerMask.NameToLayer("PlayerSensor");
		widget.transform.position = new Vector3(0f, 0f, 5f);
		widget.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);

		Run("tap " + member.gameObject.name, "wait 0.5");

		Assert.Same(pdata.GetMainMember, menu.mainMenuSelectedMember);
		Assert.False(menu.isClickingNGUI);
	}

	[Fact]
	public void AnUnknownSceneOrPointAnimatesIdle()
	{
		MainMenuCharacterAnimationListingData listing = MainMenuCharacterAnimationListingData.instance;

		// Alex at point 1 kneels; an unknown scene name, or point 10, past Alex's ten positions,
		// falls back to Idle.
		Assert.Equal(MainMenuManager.CharacterAnimationType.Kneel, listing.GetCharacterAnimationType("Alex", 1));
		Assert.Equal(MainMenuManager.CharacterAnimationType.Idle, listing.GetCharacterAnimationType("Nobody", 1));
		Assert.Equal(MainMenuManager.CharacterAnimationType.Idle, listing.GetCharacterAnimationType("Alex", 10));
	}
}
