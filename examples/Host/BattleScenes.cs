/*
 * Builds in code the battle flow's scenes and one prefab, each builder picked out by its Scene or
 * Prefab attribute. The stage-select and arena builders set up what they need and load the loading
 * scene at once. That scene gets only a GameSceneLoader, and every BattleDistrict scene runs the
 * one shared BuildBattle. BuildBattle creates the ground, spawn points, camera rig, HUD and
 * cinematic background first. It adds the managers last, on an object kept inactive until all
 * their references are assigned. The HUD helpers return the components that CBattleManager and the
 * end screen are wired to.
 */
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using static Scenes;

// The battle: the loading scene "gamescene" (GameSceneLoader loads the current stage's scene from
// it) and the battle scenes the stage listing names (BattleDistrict1..8, one per district, all
// alike), with the camera animation prefab SpawnManager plays in the intros.
public static class BattleScenes
{
	// The end screen's member rows: the active team is the leader and up to 3 minions.
	const int MEMBER_ROWS = 4;
	// LifeDisplay's enemy entries.
	const int ENEMY_ENTRIES = 4;

	// The stage-select screen is not among the game's scripts: stand in for it by going on to the
	// loading scene, which loads the current stage.
	[Scene("stageselect")]
	static void BuildStageSelect()
	{
		Debug.Log("host: the stage-select screen is not among the game's scripts; going on to " + EndScreenManager.LOADING_SCENE);
		Application.LoadLevel(EndScreenManager.LOADING_SCENE);
	}

	// The arena screen (matchmaking over the network) is not among the game's scripts either: stand in for
	// it by marking the match multiplayer against an opponent whose team is the player's own active
	// team, each member sent through Photon's encoding as it would travel, then go on to the current
	// stage through the loading scene.
	[Scene("Arena")]
	static void BuildArena()
	{
		Debug.Log("host: the arena screen is not among the game's scripts; the opponent is the player's own active team, sent through Photon's encoding; going on to " + EndScreenManager.LOADING_SCENE);
		// MultiplayerManager.isMultiplayer is a static field, so it keeps its value across the
		// scene load below.
		MultiplayerManager.isMultiplayer = true;
		Opponent opponent = new Opponent();
		PlayerDataController playerDataController = PlayerDataController.instance;
		// Each active member, from index 0 to GetActiveMembersCount - 1, becomes one opponent
		// member; with no active members the opponent's team stays empty. The cast throws if the
		// Photon round trip yields an object of another type.
		for (int i = 0; i < playerDataController.GetActiveMembersCount; i++)
			opponent.team.Add((CharacterData)Protocol.Deserialize(Protocol.Serialize(playerDataController.GetActiveMember(i))));
		// The opponent is assigned before the load, so it is already set when the next scene
		// starts.
		MultiplayerManager.instance.selectedOpponent = opponent;
		Application.LoadLevel(EndScreenManager.LOADING_SCENE);
	}

	/// <summary>
	/// The loading scene holds nothing but a GameSceneLoader; passing the type to the GameObject
	/// constructor adds the component as the object is created.
	/// </summary>
	[Scene("gamescene")]
	static void BuildLoading()
	{
		new GameObject("GameSceneLoader", typeof(GameSceneLoader));
	}

	/// <summary>
	/// All eight districts get the identical layout; only the scene name in the attribute differs.
	/// </summary>
	[Scene("BattleDistrict1")] static void BuildDistrict1() { BuildBattle(); }
	[Scene("BattleDistrict2")] static void BuildDistrict2() { BuildBattle(); }
	[Scene("BattleDistrict3")] static void BuildDistrict3() { BuildBattle(); }
	[Scene("BattleDistrict4")] static void BuildDistrict4() { BuildBattle(); }
	[Scene("BattleDistrict5")] static void BuildDistrict5() { BuildBattle(); }
	[Scene("BattleDistrict6")] static void BuildDistrict6() { BuildBattle(); }
	[Scene("BattleDistrict7")] static void BuildDistrict7() { BuildBattle(); }
	[Scene("BattleDistrict8")] static void BuildDistrict8() { BuildBattle(); }

	// SpawnManager parents the camera to CameraHolder while the intro's animation plays.
	[Prefab("Prefabs/UI/CameraAnimation")]
	static GameObject BuildCameraAnimation()
	{
		// The Animation component starts with no clips.
		GameObject cameraAnimation = new GameObject("CameraAnimation", typeof(Animation));
		// Local position, so a camera parented to CameraHolder sits 1.5 up and 3 along z from
		// wherever the animation moves the root.
		Child(cameraAnimation, "CameraHolder").transform.localPosition = new Vector3(0f, 1.5f, 3f);
		return cameraAnimation;
	}

	/// <summary>
	/// Creates everything the managers are wired to first: start point, spawn points, camera, spawn
	/// manager, ambience and HUD. Only then are the managers added, so no manager field is ever
	/// assigned a reference that does not yet exist.
	/// </summary>
	static void BuildBattle()
	{
		// The floor StabelizedPosition puts the enemies on.
		BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
		// A 100 x 1 x 100 box centred 0.5 below the origin, so its top face lies at y = 0, the
		// height every spawn point below uses.
		ground.center = new Vector3(0f, -0.5f, 0f);
		ground.size = new Vector3(100f, 1f, 100f);

		// PlayerStart stays at the origin; the same transform is MyCamera's target and
		// CBattleManager's starting position.
		Transform playerStart = new GameObject("PlayerStart").transform;

		// Enemies walk in from the transition points to the points around the spawn points.
		AddSpawnPoints("TransitionPoints", new Vector3(-6f, 0f, 10f), new Vector3(6f, 0f, 10f));
		// Two points in each group, mirrored on x: the transition points at x = ±6, z = 10, and
		// their destinations nearer, at x = ±3, z = 6.
		AddSpawnPoints("Points", new Vector3(-3f, 0f, 6f), new Vector3(3f, 0f, 6f));

		// The camera rig: MyCamera on the rig, the pivot, and the main camera aimed by FixCameraFollow.
		GameObject rig = new GameObject("CameraRig");
		rig.AddComponent<ProtectCameraFromWallClip>();
		MyCamera myCamera = rig.AddComponent<MyCamera>();
		myCamera.target = playerStart;
		GameObject pivot = Child(rig, "Pivot");
		// The pivot is 1.5 above the rig and the camera 0.5 above and 4 behind the pivot: 2 up and
		// 4 back of the rig in all.
		pivot.transform.localPosition = new Vector3(0f, 1.5f, 0f);
		GameObject mainCamera = Child(pivot, "Main Camera");
		mainCamera.AddComponent<Camera>();
		// Unity's Camera.main finds the camera by this tag.
		mainCamera.tag = "MainCamera";
		mainCamera.transform.localPosition = new Vector3(0f, 0.5f, -4f);
		// Kept for AddEndScreen, which hands it to EndScreenManager.
		FixCameraFollow cameraFollow = mainCamera.AddComponent<FixCameraFollow>();

		new GameObject("UMAKit Legacy", typeof(UMAMakerLegacy));
		GameAmbience ambience = new GameObject("GameAmbience").AddComponent<GameAmbience>();

		GameObject spawnObject = new GameObject("SpawnManager");
		SpawnManager spawnManager = spawnObject.AddComponent<SpawnManager>();
		spawnManager.info = new SpawnManager.Info();

		// The HUD.
		GameObject ui = new GameObject("UI Root");
		// tapToStandUp and introSequence are kept for CBattleManager, which is wired to them
		// below.
		TapToStandUp tapToStandUp = AddTapToStandUp(ui);
		AddLifeDisplay(ui);
		AddJoyStick(ui);
		// Kept for PauseManager.pauseButton below.
		GameObject pauseButton = Child(ui, "PauseButton");
		pauseButton.AddComponent<PauseButtonController>();
		IntroSequenceManager introSequence = AddIntroSequence(ui);
		AddDialog(ui);
		AddVersusIntro(ui);
		AddBossWarning(ui);
		AddStageEntrance(ui);
		// Needs the FixCameraFollow made with the camera rig above, which is why the rig is built
		// before the HUD.
		AddEndScreen(ui, cameraFollow);
		AddEndScreenStats(ui);

		GameObject cinematic = new GameObject("CinematicBackground");
		// Inactive while its component is added and wired, so CinematicBackground's Awake and
		// OnEnable run only on reactivation, once background is assigned, transparent and hidden.
		cinematic.SetActive(false);
		CinematicBackground cinematicBackground = cinematic.AddComponent<CinematicBackground>();
		cinematicBackground.background = Child(cinematic, "Background").AddComponent<UI2DSprite>();
		cinematicBackground.background.alpha = 0f;
		cinematicBackground.background.gameObject.SetActive(false);
		cinematic.SetActive(true);

		// The managers, last: their Starts find the rest in place.
		GameObject managers = new GameObject("BattleManager");
		// While the object is inactive, the added managers' Awake and OnEnable wait, so every
		// field below is set before they run.
		managers.SetActive(false);
		managers.AddComponent<TeamMemberSwitchController>();
		managers.AddComponent<PauseManager>().pauseButton = pauseButton;
		SpecialController special = managers.AddComponent<SpecialController>();
		// The glow is a ParticleSystem on its own child of the manager object.
		special.specialGlowEffect = Child(managers, "SpecialGlow").AddComponent<ParticleSystem>();
		CBattleManager battleManager = managers.AddComponent<CBattleManager>();
		battleManager.introSequenceManager = introSequence;
		battleManager.playerStartingPositionTrans = playerStart;
		battleManager.gameAmbience = ambience;
		battleManager.specialController = special;
		battleManager.spawnManager = spawnManager;
		battleManager.tapToStandUp = tapToStandUp;
		// Activation comes last, after every field is assigned.
		managers.SetActive(true);
	}

	/// <summary>
	/// Children are named 1, 2, ... in the order given and placed by world position, so the group's
	/// own position does not matter. With no positions the group is left empty.
	/// </summary>
	static void AddSpawnPoints(string name, params Vector3[] positions)
	{
		GameObject group = new GameObject(name);
		for (int i = 0; i < positions.Length; i++)
		{
			GameObject point = Child(group, (i + 1).ToString());
			point.transform.position = positions[i];
			point.AddComponent<SpawnPoint>();
		}
	}

	/// <summary>
	/// Hidden from the start. The label's text is the localized TapToStandUp string, with a 40 to
	/// 48 font size range and a 0.5 interval.
	/// </summary>
	static TapToStandUp AddTapToStandUp(GameObject ui)
	{
		GameObject tap = Child(ui, "TapToStandUp");
		tap.SetActive(false);
		TapToStandUp tapToStandUp = tap.AddComponent<TapToStandUp>();
		tapToStandUp.tapLabel = Label(tap, "Label", Localization.Get("TapToStandUp"));
		tapToStandUp.tapLabelFontSizeRange = new Vector2(40f, 48f);
		tapToStandUp.fingerTap1 = Child(tap, "FingerTap1");
		tapToStandUp.fingerTap2 = Child(tap, "FingerTap2");
		tapToStandUp.interval = 0.5f;
		return tapToStandUp;
	}

	/// <summary>
	/// The three enemy lists are appended in step, so index i of enemyStatsList, enemyNames and
	/// enemyHealthSliders all belong to entry Enemy i. The four entries start hidden, while
	/// PlayerStats stays shown.
	/// </summary>
	static void AddLifeDisplay(GameObject ui)
	{
		GameObject life = Child(ui, "LifeDisplay");
		LifeDisplay lifeDisplay = life.AddComponent<LifeDisplay>();
		lifeDisplay.playerStats = Child(life, "PlayerStats");
		lifeDisplay.playerName = Label(lifeDisplay.playerStats, "Name", "");
		lifeDisplay.playerIcon = Child(lifeDisplay.playerStats, "Icon").AddComponent<UI2DSprite>();
		lifeDisplay.playerHealthSlider = Slider(lifeDisplay.playerStats, "Health");
		lifeDisplay.playerStaminaSlider = Slider(lifeDisplay.playerStats, "Stamina");
		for (int i = 0; i < ENEMY_ENTRIES; i++)
		{
			GameObject entry = Child(life, "Enemy" + i);
			entry.AddComponent<UI2DSprite>();
			lifeDisplay.enemyStatsList.Add(entry);
			lifeDisplay.enemyNames.Add(Label(entry, "Name", ""));
			lifeDisplay.enemyHealthSliders.Add(Slider(entry, "Health"));
			entry.SetActive(false);
		}
	}

	static void AddJoyStick(GameObject ui)
	{
		GameObject joy = Child(ui, "JoyStick");
		// The joystick is inactive while its private fields are filled, and is activated again at
		// the end.
		joy.SetActive(false);
		JoyStickController controller = joy.AddComponent<JoyStickController>();
		controller.joyStick = Child(joy, "Stick").transform;
		controller.joyStick.gameObject.AddComponent<UI2DSprite>();
		controller.joyStickMarker = Child(joy, "Marker").transform;
		// The buttons go into private serialized fields, hence the reflection helper; each field
		// gets the button's GameObject, not the UIButton.
		SetSerializedField(controller, "attackButton", Button(joy, "AttackButton", controller.AttackPress).gameObject);
		// A click on the guard button stands for the finger: it puts it down (guard) while the
		// fighter is not guarding, else lifts it (release).
		SetSerializedField(controller, "guardButton", Button(joy, "GuardButton", () => controller.SetGuard(!CBattleManager.GetInstance().spawnManager.targetPlayerController.onBlock)).gameObject);
		SetSerializedField(controller, "specialButton", Button(joy, "SpecialButton", controller.SpecialPress).gameObject);
		SetSerializedField(controller, "switchButton", Button(joy, "SwitchButton", controller.SwitchDown).gameObject);
		joy.SetActive(true);
	}

	/// <summary>
	/// Intro1 gets district, stage and time labels; Intro2 only district and stage, each also
	/// hidden on its own. Both groups start hidden, and the manager is returned for CBattleManager.
	/// </summary>
	static IntroSequenceManager AddIntroSequence(GameObject ui)
	{
		GameObject intro = Child(ui, "IntroSequence");
		IntroSequenceManager manager = intro.AddComponent<IntroSequenceManager>();
		manager.intro1Objects = Child(intro, "Intro1");
		manager.districtLabel1 = Label(manager.intro1Objects, "District", "");
		manager.stageLabel1 = Label(manager.intro1Objects, "Stage", "");
		manager.timeLabel1 = Label(manager.intro1Objects, "Time", "");
		manager.intro1Objects.SetActive(false);
		manager.intro2Objects = Child(intro, "Intro2");
		manager.districtLabel2 = Label(manager.intro2Objects, "District", "");
		manager.districtLabel2.gameObject.SetActive(false);
		manager.stageLabel2 = Label(manager.intro2Objects, "Stage", "");
		manager.stageLabel2.gameObject.SetActive(false);
		manager.intro2Objects.SetActive(false);
		return manager;
	}

	/// <summary>
	/// The DialogManager's object stays active; only its popup child starts hidden, with Next
	/// calling OnClickNext.
	/// </summary>
	static void AddDialog(GameObject ui)
	{
		GameObject dialog = Child(ui, "Dialog");
		DialogManager manager = dialog.AddComponent<DialogManager>();
		manager.root = Child(dialog, "DialogPopup");
		manager.speakerLabel = Label(manager.root, "Speaker", "");
		manager.lineLabel = Label(manager.root, "Line", "");
		Button(manager.root, "Next", manager.OnClickNext);
		manager.root.SetActive(false);
	}

	/// <summary>
	/// Same pattern as AddDialog: the component's object stays active and only the popup child
	/// starts hidden.
	/// </summary>
	static void AddVersusIntro(GameObject ui)
	{
		GameObject versus = Child(ui, "VersusIntro");
		VersusIntro intro = versus.AddComponent<VersusIntro>();
		intro.versusObjects = Child(versus, "VersusPopup");
		intro.playerGangLabel = Label(intro.versusObjects, "PlayerGang", "");
		intro.enemyGangLabel = Label(intro.versusObjects, "EnemyGang", "");
		intro.versusObjects.SetActive(false);
	}

	static void AddBossWarning(GameObject ui)
	{
		GameObject warning = Child(ui, "BossWarning");
		BossWarning bossWarning = warning.AddComponent<BossWarning>();
		bossWarning.warningObjects = Child(warning, "BossWarningPopup");
		bossWarning.warningLabel = Label(bossWarning.warningObjects, "Warning", "");
		bossWarning.bossLabel = Label(bossWarning.warningObjects, "Boss", "");
		bossWarning.warningObjects.SetActive(false);
	}

	static void AddStageEntrance(GameObject ui)
	{
		GameObject entrance = Child(ui, "StageEntrance");
		StageEntrance stageEntrance = entrance.AddComponent<StageEntrance>();
		stageEntrance.entranceObjects = Child(entrance, "Entrance");
		stageEntrance.fightLabel = Label(stageEntrance.entranceObjects, "Fight", "");
		stageEntrance.entranceObjects.SetActive(false);
	}

	/// <summary>
	/// fixCameraFollow is the FixCameraFollow on the battle's main camera. The win popup holds
	/// labels, member rows and Continue; the lose popup holds Retry and Exit. Both start hidden.
	/// </summary>
	static void AddEndScreen(GameObject ui, FixCameraFollow cameraFollow)
	{
		GameObject end = Child(ui, "EndScreen");
		EndScreenManager manager = end.AddComponent<EndScreenManager>();
		manager.fixCameraFollow = cameraFollow;

		manager.winPopup = Child(end, "WinPopup");
		manager.winTitleLabel = Label(manager.winPopup, "Title", "");
		manager.xpLabel = Label(manager.winPopup, "XP", "");
		manager.cashLabel = Label(manager.winPopup, "Cash", "");
		GameObject members = Child(manager.winPopup, "Members");
		// Each row appends one entry to each of the four lists, so index i in all of them is row
		// Member i.
		for (int i = 0; i < MEMBER_ROWS; i++)
		{
			GameObject row = Child(members, "Member" + i);
			manager.memberEntries.Add(row);
			manager.memberNameLabels.Add(Label(row, "Name", ""));
			manager.memberLevelLabels.Add(Label(row, "Level", ""));
			manager.memberLevelUpLabels.Add(Label(row, "LevelUp", ""));
		}
		Button(manager.winPopup, "Continue", manager.OnClickContinue);
		manager.winPopup.SetActive(false);

		manager.losePopup = Child(end, "LosePopup");
		manager.loseTitleLabel = Label(manager.losePopup, "Title", "");
		Button(manager.losePopup, "Retry", manager.OnClickRetry);
		Button(manager.losePopup, "Exit", manager.OnClickExit);
		manager.losePopup.SetActive(false);
	}

	/// <summary>
	/// The popup starts hidden; OK calls OnClickOk.
	/// </summary>
	static void AddEndScreenStats(GameObject ui)
	{
		GameObject stats = Child(ui, "EndScreenStats");
		EndScreenStatsPopupManager manager = stats.AddComponent<EndScreenStatsPopupManager>();
		manager.statsPopup = Child(stats, "NewTroopPopup");
		manager.nameLabel = Label(manager.statsPopup, "Name", "");
		manager.levelLabel = Label(manager.statsPopup, "Level", "");
		manager.attackLabel = Label(manager.statsPopup, "Attack", "");
		manager.defenceLabel = Label(manager.statsPopup, "Defence", "");
		manager.healthLabel = Label(manager.statsPopup, "Health", "");
		manager.staminaLabel = Label(manager.statsPopup, "Stamina", "");
		Button(manager.statsPopup, "OK", manager.OnClickOk);
		manager.statsPopup.SetActive(false);
	}

	// A life bar: the NGUI slider and the CUISlider driving it.
	static CUISlider Slider(GameObject parent, string name)
	{
		// UISlider is added first, so it is already on the object when CUISlider is added.
		GameObject slider = Child(parent, name);
		slider.AddComponent<UISlider>();
		return slider.AddComponent<CUISlider>();
	}

	// Unity fills a [SerializeField] private field from the scene file; the host does it by name.
	static void SetSerializedField(object component, string field, object value)
	{
		// The field is looked up by exact name on the runtime type, as an instance, non-public
		// field. GetField returns null for a misspelt name or a private field declared on a base
		// class, and SetValue then throws NullReferenceException. SetValue throws
		// ArgumentException if the value's type does not match the field.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
	}
}
