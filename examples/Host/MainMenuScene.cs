using System.Collections.Generic;
using UnityEngine;
using static Scenes;

// The main menu (the hub): MainMenuManager with the objects it looks up and is wired to,
// the header, the footer, the stats frame, the settings, store, upgrade, customize, pet and daily
// reward popups, and the prefabs it loads: the gang scenes, the scene light and the hideout
// unlockables. The gamble table, the extortion map, the events, the gifts and the new-feature panel
// are added by their own scene parts, which wire their MainMenuManager fields and footer buttons.
public static class MainMenuScene
{
	// Points of a gang scene: the members and the unlockables stand on them.
	const int SCENE_POINT_COUNT = 10;

	// Stats frame and upgrade panel rows, in the order of CharacterData.StatType.
	static readonly CharacterData.StatType[] STATS = {
		CharacterData.StatType.Attack, CharacterData.StatType.Defence, CharacterData.StatType.Health,
		CharacterData.StatType.Stamina, CharacterData.StatType.Loyalty, CharacterData.StatType.Bravery
	};
	static readonly MainMenuButtonScript.Buttons[] UPGRADE_BUTTONS = {
		MainMenuButtonScript.Buttons.ATTACK_UP, MainMenuButtonScript.Buttons.DEFENSE_UP, MainMenuButtonScript.Buttons.HEALTH_UP,
		MainMenuButtonScript.Buttons.STAMINA_UP, MainMenuButtonScript.Buttons.LOYALTY_UP, MainMenuButtonScript.Buttons.BRAVERY_UP
	};

	// Store items: the child names carry what MainMenuButtonScript reads (child 0 the product id or
	// the cash amount, child 2 the gold price).
	static readonly string[][] GOLD_ITEMS = {
		new[] { "gold_100", "100 GOLD", "0.99", "$0.99" },
		new[] { "gold_550", "550 GOLD", "4.99", "$4.99" },
		new[] { "gold_1200", "1,200 GOLD", "9.99", "$9.99" },
	};
	static readonly string[][] BUCKS_ITEMS = {
		new[] { "1000", "$1,000", "10", "10 GOLD" },
		new[] { "6000", "$6,000", "50", "50 GOLD" },
		new[] { "15000", "$15,000", "100", "100 GOLD" },
	};

	[Scene("MainMenu")]
	static void BuildMainMenu()
	{
		Scenes.AddGenericPopup();

		new GameObject("AssetBundleLoader").AddComponent<SCAssetBundleLoader>();
		new GameObject("UMAKit Legacy").AddComponent<UMAMakerLegacy>();
		new GameObject("UICamera").AddComponent<Camera>();

		// The 3D camera looks at the gang scene's points from the front; it hangs from a pivot.
		GameObject pivot = new GameObject("CameraPivot");
		GameObject mainCamera = Child(pivot, "Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<GrayscaleEffect>().enabled = false;
		mainCamera.transform.position = new Vector3(0f, 1.2f, -4f);

		// MainMenuManager's parent carries the grayscale effect and the loading indicator.
		GameObject managerObject = Child(mainCamera, "MainMenuManager");
		Child(mainCamera, "BottomLeftLoadingIndicator").SetActive(false);
		MainMenuManager menu = managerObject.AddComponent<MainMenuManager>();

		menu.greyScenes = new List<GameObject> { new GameObject("GreyScene") };
		menu.fbLikesEvent = new GameObject("FBLikesEvent").AddComponent<FBLikesEvent>();

		GameObject grandCollider = new GameObject("GrandCollider");
		grandCollider.AddComponent<BoxCollider>();
		grandCollider.SetActive(false);
		menu.grandCollider = grandCollider;

		GameObject dailyRewardObject = new GameObject("DailyRewardManager");
		DailyRewardManager dailyReward = dailyRewardObject.AddComponent<DailyRewardManager>();
		dailyReward.popup = Child(dailyRewardObject, "DailyRewardPopup");
		dailyReward.popup.SetActive(false);
		Label(dailyReward.popup, "Title", Localization.Get("DailyReward"));
		dailyReward.messageLabel = Label(dailyReward.popup, "Message", null);
		Button(dailyReward.popup, "OK", dailyReward.OnClickOK);

		menu.mainMenu = new GameObject("MainMenu");
		BuildHeader(menu);
		BuildFooter(menu);
		BuildStatsFrame(menu);
		BuildSettings(menu);
		BuildStore(menu);
		BuildUpgrades(menu);
		BuildCustomize(menu);
		BuildPetStore(menu);

		// Stand-ins for the edit-team and new-troops popups, which the edit-team scene part replaces:
		// the menu's tap handling reads whether they are open.
		menu.editTeamPopUp = Popup("EditTeamPopUp");
		menu.newTroopsPopup = Popup("NewTroopsPopup");
	}

	static void BuildHeader(MainMenuManager menu)
	{
		GameObject headerObject = Child(menu.mainMenu, "Header");
		HeaderScript header = headerObject.AddComponent<HeaderScript>();
		UIButton cash = MenuButton(headerObject, "Cash", MainMenuButtonScript.Buttons.CASH);
		header.cashLabel = Label(cash.gameObject, "Amount", null);
		UIButton gold = MenuButton(headerObject, "Gold", MainMenuButtonScript.Buttons.GOLD);
		header.goldLabel = Label(gold.gameObject, "Amount", null);
		header.levelLabel = Label(headerObject, "Level", null);
		header.headerItems = new[] { cash.gameObject, gold.gameObject, header.levelLabel.gameObject };
		header.headerButtons = new[] { cash, gold };
		menu.header = header;
	}

	// The footer shows once the opening sequence has revealed the scene.
	static void BuildFooter(MainMenuManager menu)
	{
		GameObject footer = Child(menu.mainMenu, "Footer");
		footer.SetActive(false);
		menu.fightButton = MenuButton(footer, "FightButton", MainMenuButtonScript.Buttons.FIGHT);
		menu.upgradeButton = MenuButton(footer, "UpgradeButton", MainMenuButtonScript.Buttons.UPGRADE);
		menu.settingsButton = MenuButton(footer, "SettingsButton", MainMenuButtonScript.Buttons.SETTINGS);
		Button(footer, "FightClubButton", menu.ShowFightClubCoroutine);
		Button(footer, "ArenaButton", menu.GoToArena);
		menu.footer = footer;
	}

	// The selected member's name, and each stat's number, upgrade bonus and slider.
	static void BuildStatsFrame(MainMenuManager menu)
	{
		GameObject frame = Child(menu.mainMenu, "StatsFrame");
		frame.SetActive(false);
		menu.nameLabel = Label(frame, "Name", null);
		UILabel[] numbers = new UILabel[STATS.Length];
		UILabel[] upgrades = new UILabel[STATS.Length];
		UISliderController[] sliders = new UISliderController[STATS.Length];
		for (int i = 0; i < STATS.Length; i++)
		{
			GameObject row = Child(frame, STATS[i].ToString());
			numbers[i] = Label(row, "Number", null);
			upgrades[i] = Label(row, "Upgrade", null);
			sliders[i] = Slider(row, "Slider");
		}
		menu.attackNumber = numbers[0]; menu.defenseNumber = numbers[1]; menu.healthNumber = numbers[2];
		menu.staminaNumber = numbers[3]; menu.loyaltyNumber = numbers[4]; menu.braveryNumber = numbers[5];
		menu.attackUpgrade = upgrades[0]; menu.defenseUpgrade = upgrades[1]; menu.healthUpgrade = upgrades[2];
		menu.staminaUpgrade = upgrades[3]; menu.loyaltyUpgrade = upgrades[4]; menu.braveryUpgrade = upgrades[5];
		menu.attackSlider = sliders[0]; menu.defenseSlider = sliders[1]; menu.healthSlider = sliders[2];
		menu.staminaSlider = sliders[3]; menu.loyaltySlider = sliders[4]; menu.braverySlider = sliders[5];
		// The upgrade screen (the menu slides away and the upgrade panel opens in its place).
		Button(frame, "UpgradeScreenButton", menu.ShowUpgradeScreenCoroutine);
		menu.statsFrame = frame;
	}

	// Sound and music switches (the button shown says the current state; tapping it switches),
	// close, delete data and prestige.
	static void BuildSettings(MainMenuManager menu)
	{
		GameObject popup = Popup("SettingsPopUp");
		SettingsController settings = popup.AddComponent<SettingsController>();
		settings.sfxOn = Switch(popup, "SFXOn", "SFX: ON", MainMenuButtonScript.Buttons.SFX_OFF, settings.SwitchSFX);
		settings.sfxOff = Switch(popup, "SFXOff", "SFX: OFF", MainMenuButtonScript.Buttons.SFX_ON, settings.SwitchSFX);
		settings.bgmOn = Switch(popup, "BGMOn", "BGM: ON", MainMenuButtonScript.Buttons.BGM_OFF, settings.SwitchBGM);
		settings.bgmOff = Switch(popup, "BGMOff", "BGM: OFF", MainMenuButtonScript.Buttons.BGM_ON, settings.SwitchBGM);
		MenuButton(popup, "Close", MainMenuButtonScript.Buttons.CLOSE_SETTINGS);
		MenuButton(popup, "DeleteData", MainMenuButtonScript.Buttons.DELETE_DATA);
		MenuButton(popup, "Prestige", MainMenuButtonScript.Buttons.PRESTIGE);
		menu.settingsPopUp = popup;
		menu.sfxOn = settings.sfxOn; menu.sfxOff = settings.sfxOff;
		menu.bgmOn = settings.bgmOn; menu.bgmOff = settings.bgmOff;
	}

	static GameObject Switch(GameObject parent, string name, string text, MainMenuButtonScript.Buttons buttonID, EventDelegate.Callback onSwitched)
	{
		// The button's script switches the sound first, then the popup shows the other button.
		UIButton button = MenuButton(parent, name, buttonID);
		button.onClick.Add(new EventDelegate(onSwitched));
		button.gameObject.AddComponent<UILabel>().text = text;
		return button.gameObject;
	}

	// The gold panel (gold bought with money) and the bucks panel (cash bought with gold).
	static void BuildStore(MainMenuManager menu)
	{
		GameObject popup = new GameObject("StorePopUp");
		popup.SetActive(false);
		StorePopupController store = popup.AddComponent<StorePopupController>();
		menu.goldPanel = Child(popup, "GoldPanel");
		menu.goldPanel.SetActive(false);
		menu.bucksPanel = Child(popup, "BucksPanel");
		menu.bucksPanel.SetActive(false);
		menu.goldItems = new List<GameObject>();
		menu.bucksItems = new List<GameObject>();
		List<GameObject> sales = new List<GameObject>();
		for (int i = 0; i < GOLD_ITEMS.Length; i++)
		{
			GameObject item = StoreItem(menu.goldPanel, "Gold" + (i + 1), GOLD_ITEMS[i], MainMenuButtonScript.Buttons.BUY_GOLD, i);
			GameObject sale = Label(item, "Sale", "SALE").gameObject;
			sale.SetActive(false);
			sales.Add(sale);
			menu.goldItems.Add(item);
		}
		for (int i = 0; i < BUCKS_ITEMS.Length; i++)
			menu.bucksItems.Add(StoreItem(menu.bucksPanel, "Bucks" + (i + 1), BUCKS_ITEMS[i], MainMenuButtonScript.Buttons.BUY_BUCKS, i));
		store.goldSaleItems = sales.ToArray();
		MenuButton(popup, "Close", MainMenuButtonScript.Buttons.CLOSE_STORE);
		menu.storePopUp = popup;
	}

	static GameObject StoreItem(GameObject panel, string name, string[] values, MainMenuButtonScript.Buttons buttonID, int row)
	{
		GameObject item = MenuButton(panel, name, buttonID).gameObject;
		item.AddComponent<UI2DSprite>();
		item.transform.position = new Vector3(0f, 0.5f - row * 0.5f, 0f);
		Label(item, values[0], values[1]);
		Child(item, "Icon").AddComponent<UI2DSprite>();
		Label(item, values[2], values[3]);
		return item;
	}

	// The upgrade panel: the selected member's name, level and half-body sprite, the six stat rows
	// with their upgrade buttons, the arrows through the team, and the buttons to the customize
	// panel and the pet store. Its category panel shows when it opens as the upgrade screen.
	static void BuildUpgrades(MainMenuManager menu)
	{
		GameObject popup = Popup("UpgradesPopup");
		UILabel nameLabel = Label(popup, "Name", null);
		UILabel levelLabel = Label(popup, "Level", null);
		List<StatsUpgradeElement> elements = new List<StatsUpgradeElement>();
		for (int i = 0; i < STATS.Length; i++)
		{
			GameObject row = Child(popup, STATS[i].ToString());
			Slider(row, "StatSlider");
			GameObject indicator = Child(row, "Indicator");
			indicator.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UI/StatIndicator");
			indicator.AddComponent<FilledSpriteControllerLeftAlign>();
			Label(row, "CurrentStats", null);
			Label(row, "CurrentPartition", null);
			Label(row, "MaxPartition", null);
			Label(row, "StatsAdded", null);
			UIButton upgrade = MenuButton(row, "UpgradeButton", UPGRADE_BUTTONS[i]);
			Label(upgrade.gameObject, "Price", null);
			StatsUpgradeElement element = row.AddComponent<StatsUpgradeElement>();
			element.type = STATS[i];
			elements.Add(element);
		}
		GameObject glitchObject = Child(popup, "Glitch");
		GlitchPrefabScript glitch = glitchObject.AddComponent<GlitchPrefabScript>();
		glitch.sprite1 = Child(glitchObject, "Sprite1").AddComponent<UI2DSprite>();
		glitch.sprite2 = Child(glitchObject, "Sprite2").AddComponent<UI2DSprite>();
		GameObject leftArrow = MenuButton(popup, "LeftArrow", MainMenuButtonScript.Buttons.UPGRADE_ARROW_LEFT).gameObject;
		GameObject rightArrow = MenuButton(popup, "RightArrow", MainMenuButtonScript.Buttons.UPGRADE_ARROW_RIGHT).gameObject;
		GameObject spinner = Child(popup, "LoadingSpinner");
		spinner.SetActive(false);
		MenuButton(popup, "Close", MainMenuButtonScript.Buttons.CLOSE_UPGRADE);

		StatsUpgradeController controller = popup.AddComponent<StatsUpgradeController>();
		controller.name = nameLabel;
		controller.level = levelLabel;
		controller.statsUpgradeElements = elements.ToArray();
		controller.glitch = glitch;
		controller.leftArrow = leftArrow;
		controller.rightArrow = rightArrow;
		controller.loadingSpinner = spinner;
		Button(popup, "Customize", controller.OnClickCustomize);
		Button(popup, "PetStore", menu.ShowPetStorePopup);

		UpgradesScreenManager screen = popup.AddComponent<UpgradesScreenManager>();
		screen.categories = Child(popup, "Categories");
		screen.categories.SetActive(false);
		Button(screen.categories, "Back", menu.ShowMainMenuCoroutine);

		menu.upgradesPanel = popup;
		menu.statsUpgradeController = controller;
	}

	// The customize panel with its view camera and the spot where the member's preview stands.
	static void BuildCustomize(MainMenuManager menu)
	{
		GameObject popup = Popup("CustomizePopup");
		CharacterCustomizationManager customization = popup.AddComponent<CharacterCustomizationManager>();
		GameObject viewCamera = new GameObject("CustomizationViewCamera");
		viewCamera.transform.position = new Vector3(100f, 1.2f, -3f);
		customization.characterCustomizationViewCamera = viewCamera.AddComponent<Camera>();
		viewCamera.SetActive(false);
		GameObject holder = new GameObject("CustomizationCharacterHolder");
		holder.transform.position = new Vector3(100f, 0f, 0f);
		holder.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		customization.characterHolder = holder.transform;
		Button(popup, "Close", menu.HideCharacterCustomizationPopup);
		menu.customizePanel = popup;
	}

	static void BuildPetStore(MainMenuManager menu)
	{
		GameObject managerObject = new GameObject("PetManager");
		PetManager pets = managerObject.AddComponent<PetManager>();
		pets.petPanel = Child(managerObject, "PetStorePopup");
		pets.petPanel.SetActive(false);
		Button(pets.petPanel, "Close", menu.HidePetStorePopup);
		menu.petPanel = pets.petPanel;
	}

	// A gang's hideout: the points 1..N where members and unlockables stand, in a row facing the
	// menu camera, and the scene's own directional light (the menu switches it off for its own).
	[Prefab("Scene_Alex", "Scene_Tyler", "Scene_Joey", "Scene_Jiro", "Scene_Allie", "Scene_Zodiac", "Scene_Joe",
		"Scene_Jose", "Scene_Oscar", "Scene_Jollie", "Scene_Patrick", "Scene_Mother", "Scene_Cat", "Scene_Ninja")]
	static GameObject BuildGangScene(string path)
	{
		GameObject scene = new GameObject(path);
		GameObject points = Child(scene, "Points");
		for (int i = 0; i < SCENE_POINT_COUNT; i++)
		{
			GameObject point = Child(points, (i + 1).ToString());
			point.transform.position = new Vector3(-4.5f + i, 0f, 0f);
			point.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		}
		Child(scene, "Directional Light").AddComponent<Light>().type = LightType.Directional;
		return scene;
	}

	[Prefab("Prefabs/MainMenuElements/SceneDirectionalLight")]
	static GameObject BuildSceneDirectionalLight()
	{
		GameObject light = new GameObject("SceneDirectionalLight");
		light.AddComponent<Light>().type = LightType.Directional;
		return light;
	}

	// A hideout unlockable: tappable through the menu camera (collider on layer 16, its tag), with an
	// animator the menu pauses during its intro.
	[Prefab("Prefabs/MainMenuElements/Jukebox", "Prefabs/MainMenuElements/PunchingBag", "Prefabs/MainMenuElements/Bartender")]
	static GameObject BuildUnlockable(string path)
	{
		GameObject unlockable = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		unlockable.tag = "MainMenuUnlockable";
		unlockable.layer = 16;
		BoxCollider box = unlockable.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.75f, 0f);
		box.size = new Vector3(0.6f, 1.5f, 0.6f);
		unlockable.AddComponent<Animator>();
		unlockable.AddComponent<MainMenuUnlockable>();
		return unlockable;
	}

	static UISliderController Slider(GameObject parent, string name)
	{
		GameObject slider = Child(parent, name);
		slider.AddComponent<UISlider>();
		return slider.AddComponent<UISliderController>();
	}

	// An NGUI button handled by MainMenuButtonScript (its buttonID).
	internal static UIButton MenuButton(GameObject parent, string name, MainMenuButtonScript.Buttons buttonID)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		button.AddComponent<MainMenuButtonScript>().buttonID = buttonID;
		return button.AddComponent<UIButton>();
	}
}
