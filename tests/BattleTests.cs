using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The battle: loading a stage, the stage's run to a win or a loss, the controls and the HUD, then
// the wave split and the leader wave they rest on.
public class BattleTests : GameTest
{
	// Stage levels of the stage listing used here.
	const int FIRST_STAGE = 0;     // Stage 1-1: 3 enemies, no leader, XP 30, cash 100
	const int LEADER_STAGE = 4;    // Stage 1-5: 7 enemies, the last the leader
	const int TEN_ENEMY_STAGE = 23; // Stage 5-4: 10 enemies, no leader
	const int HARD_STAGE = 30;     // Stage 7-1: level-31 enemies

	// A new gang of four: the leader "Hero" and three minions, at the given stage.
	static PlayerDataController NewGang(int stageLevel)
	{
		PlayerDataController pdata = PlayerDataController.instance;
		pdata.gangIndex = 0;
		pdata.AddMemberDefaultGang("Hero");
		pdata.stageLevel = stageLevel;
		return pdata;
	}

	// Puts a stage listing row of that many level-1 enemies at the first stage level.
	static void SetFirstStageEnemyCount(int enemyCount)
	{
		List<Stage> stages = (List<Stage>)typeof(StageListingData).GetField("stages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StageListingData.instance);
		stages[FIRST_STAGE] = new Stage(("BattleDistrict1,District 1,Stage 1-1," + enemyCount + ",False,0,Morning,Tyler,1,30,100").Split(','));
	}

	static CBattleManager battle { get { return CBattleManager.GetInstance(); } }

	static CPController activePlayer { get { return battle.spawnManager.targetPlayerController; } }

	static List<CAIEnemy> ActiveEnemies()
	{
		return battle.enemies.Where(e => e.gameObject.activeInHierarchy).ToList();
	}

	// Loads the stage's battle scene (unless loaded) and runs until its first wave can be fought:
	// the first wave's show time has ended.
	static void StartFight()
	{
		if (battle == null)
			Run("scene " + StageListingData.instance.GetCurrentStage().sceneName);
		Assert.True(PlayerLoop.RunUntil(() => SpawnManager.isShowTime, 30f));
		Assert.True(PlayerLoop.RunUntil(() => !SpawnManager.isSomethingHappening, 30f));
	}

	[Fact]
	public void LoadingSceneLoadsTheCurrentStagesScene()
	{
		NewGang(FIRST_STAGE);

		Run("scene gamescene");

		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "BattleDistrict1", 5f));
		Assert.NotNull(CBattleManager.GetInstance());
	}

	[Fact]
	public void LoadingSceneGoesBackToTheMainMenuWithoutAStage()
	{
		NewGang(StageListingData.instance.stageCount);

		Run("scene gamescene");

		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "MainMenu", 5f));
	}

	[Fact]
	public void AttackingWinsTheStageAndTheEndScreenShowsTheRewards()
	{
		PlayerDataController pdata = NewGang(FIRST_STAGE);
		int cash = pdata.cash;
		Run("scene BattleDistrict1", "wait 0.5");
		string intro = Run("dump");
		Assert.Contains("popup: UI Root/Dialog/DialogPopup\n", intro);
		Assert.Contains("UI Root/Dialog/DialogPopup/Line: " + Localization.Get("BattleIntroDialog") + "\n", intro);
		Run("click Next", "wait 0.5");
		Assert.Contains("UI Root/VersusIntro/VersusPopup/EnemyGang: " + Localization.Get("Gang1") + "\n", Run("dump"));

		AttackUntil(() => GameObject.Find("WinPopup") != null, 90f);

		string screen = Run("dump");
		Assert.Contains("UI Root/EndScreen/WinPopup/Title: " + Localization.Get("StageClear") + "\n", screen);
		Assert.Contains("UI Root/EndScreen/WinPopup/XP: " + Localization.Get("EarnedXP") + " +30\n", screen);
		Assert.Contains("UI Root/EndScreen/WinPopup/Cash: " + Localization.Get("EarnedCash") + " +100\n", screen);
		// 30 XP takes each level-1 member past the 25 it needs.
		Assert.Contains("UI Root/EndScreen/WinPopup/Members/Member0/Name: Hero\n", screen);
		Assert.Contains("UI Root/EndScreen/WinPopup/Members/Member3/LevelUp: " + Localization.Get("LevelUp") + " 1 > 2\n", screen);
		Assert.Equal(cash + 100, pdata.cash);
		Assert.Equal(FIRST_STAGE + 1, pdata.stageLevel);
		// The user level follows the leader's.
		Assert.Equal(2, pdata.userLevel);

		// The XP stays with the members.
		Restart();
		Assert.Equal(2, PlayerDataController.instance.GetActiveMember(1).level);
		Assert.Equal(5f, PlayerDataController.instance.GetActiveMember(1).exp);
	}

	[Fact]
	public void DoingNothingLosesTheStageAndRetrySkipsTheIntro()
	{
		PlayerDataController pdata = NewGang(HARD_STAGE);
		StartFight();

		Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("LosePopup") != null, 60f));
		Assert.False(activePlayer.isAlive);
		Assert.Contains("UI Root/EndScreen/LosePopup/Title: " + Localization.Get("StageFailed") + "\n", Run("dump"));
		Assert.Equal(HARD_STAGE, pdata.stageLevel);

		// The retry brings the short intro and goes straight to the first wave.
		Run("click Retry");
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == EndScreenManager.LOADING_SCENE, 10f));
		Assert.True(PlayerLoop.RunUntil(() => Application.loadedLevelName == "BattleDistrict7", 10f));
		Run("wait 1");
		Assert.Contains("UI Root/IntroSequence/Intro2/Stage: Stage 7-1\n", Run("dump"));
		Assert.True(PlayerLoop.RunUntil(() => SpawnManager.isShowTime, 1f));
		Assert.False(pdata.didRetryGameScene);
	}

	[Fact]
	public void ButtonsDriveTheFighterAndAreRefusedDuringShowTime()
	{
		NewGang(FIRST_STAGE);
		Run("scene BattleDistrict1");
		UI2DSprite stickCenter = JoyStickController.instance.joyStick.GetComponent<UI2DSprite>();
		// Guard is refused while the dialogue runs.
		Run("wait 0.5", "click GuardButton");
		Assert.False(activePlayer.onBlock);
		// The intro takes the controls: the stick has faded, guard and attack are refused.
		Assert.True(PlayerLoop.RunUntil(() => SpawnManager.isShowTime, 20f));
		Assert.Equal(0f, stickCenter.alpha);
		Run("click GuardButton", "click AttackButton");
		Assert.False(activePlayer.onBlock);
		Assert.True(ActiveEnemies().All(e => e.currentHealthRatio == 1f));

		StartFight();
		Assert.Equal(1f, stickCenter.alpha);
		Run("click GuardButton");
		Assert.True(activePlayer.onBlock);
		Run("click GuardButton");
		Assert.False(activePlayer.onBlock);

		// Switch brings in the next member, shown on the life display.
		CPController first = activePlayer;
		Run("click SwitchButton");
		Assert.True(TeamMemberSwitchController.instance.isSwitching);
		Assert.Equal(battle.players[1], activePlayer);
		Assert.False(first.gameObject.activeSelf);
		Assert.Contains("UI Root/LifeDisplay/PlayerStats/Name: " + activePlayer.cdata.userName + "\n", Run("dump"));
		Assert.Equal(activePlayer.cdata.modelName, LifeDisplay.instance.playerIcon.sprite2D.name);
		// Nothing else while the switch runs.
		Run("click SpecialButton");
		Assert.False(activePlayer.onSpecialAttackPattern);

		// The special needs full stamina and spends it.
		Run("wait 0.6", "click SpecialButton");
		Assert.True(activePlayer.onSpecialAttackPattern);
		Assert.Equal(0f, activePlayer.currentStaminaRatio, 2);
	}

	[Fact]
	public void LifeDisplayShowsTheHitEnemyAndClearsItWhenKnockedOut()
	{
		NewGang(FIRST_STAGE);
		StartFight();
		CAIEnemy enemy = ActiveEnemies()[0];
		UISlider enemyHealth = LifeDisplay.instance.enemyHealthSliders[0].GetComponent<UISlider>();

		AttackUntil(() => enemy.currentHealthRatio < 1f, 20f);
		Run("wait 0.5");
		Assert.Contains("UI Root/LifeDisplay/Enemy0/Name: " + enemy.cdata.userName + "\n", Run("dump"));
		Assert.Equal(enemy.currentHealthRatio, enemyHealth.value, 3);
		Assert.True(enemyHealth.value < 1f);

		AttackUntil(() => !enemy.gameObject.activeSelf, 20f);
		Assert.Null(GameObject.Find("LifeDisplay/Enemy0"));
	}

	[Fact]
	public void LifeDisplayKeepsOneEnemyASlotWhenFiveAreHit()
	{
		SetFirstStageEnemyCount(17);
		NewGang(FIRST_STAGE);
		StartFight();
		List<CAIEnemy> wave = ActiveEnemies();
		Assert.Equal(5, wave.Count);

		foreach (CAIEnemy enemy in wave)
			enemy.TakeDamage(1f);
		wave[2].TakeDamage(1000f);

		Assert.Equal(new[] { wave[4], wave[3], wave[1] }, LifeDisplay.instance.enemyList);
		Assert.Null(GameObject.Find("LifeDisplay/Enemy3"));
	}

	[Fact]
	public void IntroTypesTheDistrictAndStageAtTheStageStart()
	{
		NewGang(FIRST_STAGE);
		Run("scene BattleDistrict1", "wait 2");

		string typing = Run("dump");
		Assert.Contains("UI Root/IntroSequence/Intro1/District: District", typing);
		Assert.DoesNotContain("UI Root/IntroSequence/Intro1/Stage: ", typing);

		Run("wait 2");
		string typed = Run("dump");
		Assert.Contains("UI Root/IntroSequence/Intro1/District: District 1\n", typed);
		Assert.Contains("UI Root/IntroSequence/Intro1/Stage: Stage 1-1\n", typed);
	}

	[Fact]
	public void ACriticalHitKnocksTheFighterDownUntilATap()
	{
		NewGang(FIRST_STAGE);
		StartFight();
		UILabel tapLabel = GameObject.Find("UI Root").transform.Find("TapToStandUp/Label").GetComponent<UILabel>();

		activePlayer.TakeDamage(0f, true);
		Assert.NotNull(GameObject.Find("TapToStandUp"));
		// It blinks every half second between the small and the large font, and the two fingers.
		int[] sizes = Enumerable.Range(0, 3).Select(i => { Run("wait 0.5"); return tapLabel.fontSize; }).ToArray();
		Assert.Equal(new[] { 40, 48, 40 }, sizes);
		Assert.NotNull(GameObject.Find("TapToStandUp/FingerTap1"));
		Assert.Null(GameObject.Find("TapToStandUp/FingerTap2"));
		// A tap stands the fighter up.

		Run("click AttackButton");
		Assert.Null(GameObject.Find("TapToStandUp"));
	}

	[Fact]
	public void CameraFollowsTheFighterAndGoesFirstPersonWhileGuarding()
	{
		NewGang(FIRST_STAGE);
		StartFight();
		ProtectCameraFromWallClip wallClip = GameObject.Find("CameraRig").GetComponent<ProtectCameraFromWallClip>();
		Transform camera = Camera.main.transform;

		Run("click GuardButton", "wait 2");
		Assert.True(wallClip.FPS);
		Assert.True(Vector3.Distance(camera.localPosition, new Vector3(-0.15f, 0f, -2.2f)) < 0.1f);

		Run("click GuardButton", "wait 2");
		Assert.False(wallClip.FPS);
		Assert.True(Vector3.Distance(camera.localPosition, new Vector3(0f, 0.5f, -4f)) < 0.1f);
		Assert.True(Vector3.Distance(GameObject.Find("CameraRig").transform.position, activePlayer.position) < 0.1f);
	}

	[Fact]
	public void AmbiencePlaysTheStagesSoundsAndTheCrowdCheersAKnockOut()
	{
		NewGang(FIRST_STAGE);
		Run("scene BattleDistrict1", "wait 0.5");
		AudioSource crowd = GameObject.Find("GameAmbience/source0").GetComponent<AudioSource>();
		AudioSource carHorn = GameObject.Find("GameAmbience/source1").GetComponent<AudioSource>();
		// The looping crowd plays at once, muted during the intro dialogue.
		Assert.True(crowd.isPlaying);
		Assert.Equal(0f, crowd.volume);

		StartFight();
		Assert.Equal(0.5f, crowd.volume, 3);
		CAIEnemy enemy = ActiveEnemies()[0];
		AttackUntil(() => !enemy.gameObject.activeSelf, 20f);
		Assert.Equal(2.5f, crowd.volume, 3);
		// A new relative volume ends the cheer at the crowd's normal depth.
		battle.gameAmbience.relativeVolume = 0.5f;
		Assert.Equal(0.25f, crowd.volume, 3);
		battle.gameAmbience.relativeVolume = 1f;

		// The car horn sounds about every 20 s in the morning, each time at a random depth.
		Assert.Equal(0.6f, carHorn.volume, 3);
		Assert.True(PlayerLoop.RunUntil(() => carHorn.volume < 0.6f, 30f));
	}

	[Fact]
	public void AmbienceReadsItsVolumesUnderADecimalCommaLocale()
	{
		CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.NumberDecimalSeparator = ",";
		culture.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo previous = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = culture;
		try
		{
			NewGang(FIRST_STAGE);
			Run("scene BattleDistrict1");
			Assert.Equal(0.6f, GameObject.Find("GameAmbience/source1").GetComponent<AudioSource>().volume, 3);
		}
		finally
		{
			CultureInfo.CurrentCulture = previous;
		}
	}

	[Fact]
	public void OneEnemyStageBringsItInTheFirstWave()
	{
		SetFirstStageEnemyCount(1);
		NewGang(FIRST_STAGE);
		StartFight();

		Assert.Single(ActiveEnemies());
		AttackUntil(() => GameObject.Find("WinPopup") != null, 60f);
	}

	[Fact]
	public void WavesBringThirtyThirtyAndFortyPercentOfTheEnemies()
	{
		PlayerDataController pdata = NewGang(TEN_ENEMY_STAGE);
		pdata.userLevel = 60;
		StartFight();

		List<int> waves = new List<int>();
		HashSet<CAIEnemy> seen = new HashSet<CAIEnemy>();
		for (float t = 0f; t < 120f && GameObject.Find("WinPopup") == null; t += 0.25f)
		{
			List<CAIEnemy> newcomers = ActiveEnemies().Where(e => !seen.Contains(e)).ToList();
			if (newcomers.Count > 0)
			{
				waves.Add(newcomers.Count);
				seen.UnionWith(newcomers);
			}
			Run("click AttackButton", "wait 0.25");
		}

		Assert.Equal(new[] { 3, 3, 4 }, waves);
	}

	[Fact]
	public void LeaderWaveWarnsOfTheBossBringsHimLastAndWinsATroop()
	{
		PlayerDataController pdata = NewGang(LEADER_STAGE);
		pdata.userLevel = 60;
		StartFight();
		CAIEnemy leader = battle.enemies.Last();
		Assert.True(leader.isLeader);

		bool sawWarning = false;
		List<CAIEnemy> leaderWave = null;
		for (float t = 0f; t < 120f && GameObject.Find("NewTroopPopup") == null; t += 0.25f)
		{
			if (GameObject.Find("BossWarningPopup") != null)
			{
				sawWarning = true;
				Assert.False(leader.gameObject.activeSelf);
			}
			if (leaderWave == null && leader.gameObject.activeSelf)
				leaderWave = ActiveEnemies();
			Run("click AttackButton", "wait 0.25");
		}

		Assert.True(sawWarning);
		// The last 40 % of 7 is the leader and two of his minions.
		Assert.Equal(3, leaderWave.Count);
		Assert.Equal(battle.enemies.Skip(4).ToList(), leaderWave);
		string screen = Run("dump");
		Assert.Contains("popup: UI Root/EndScreenStats/NewTroopPopup\n", screen);
		string troopUid = SaveData.instance.GetDictionary<string>(EndScreenStatsPopupManager.NEW_TROOPS_KEY).Keys.Single();
		Assert.Contains(battle.enemies.Take(6).Select(e => e.cdata.uid), uid => uid == troopUid);

		Run("click OK");
		Assert.NotNull(GameObject.Find("WinPopup"));
	}
}
