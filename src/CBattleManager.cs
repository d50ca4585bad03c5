using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The battle scene's manager. On Start it builds the player's fighters (the active members) and
/// the stage's enemies (the leader last), starts the stage intro, then hands the enemies to
/// SpawnManager and runs it. One fighter of the team fights at a time.
/// </summary>
public class CBattleManager : MonoBehaviour
{
	private static CBattleManager _instance = null;
	public static CBattleManager GetInstance()
	{
		return _instance;
	}

	public IntroSequenceManager introSequenceManager;
	public Transform playerStartingPositionTrans;
	public GameAmbience gameAmbience;
	public SpecialController specialController;
	public SpawnManager spawnManager;
	// Shown while the fighting member is knocked down.
	public TapToStandUp tapToStandUp;

	// The team in active-member order, and the stage's enemies in spawn order (leader last).
	public List<CPController> players = new List<CPController>();
	public List<CAIEnemy> enemies = new List<CAIEnemy>();

	public float timeScale {
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		if (_instance == this) {
			_instance = null;
		}
	}

	IEnumerator Start()
	{
		PlayerDataController playerDataController = PlayerDataController.instance;
		Stage stage = StageListingData.instance.GetCurrentStage();
		if (stage == null) {
			Debug.LogError("No stage at stage level " + playerDataController.stageLevel);
			yield break;
		}

		// A retry (its flag is cleared by SpawnManager.Run) gets the short title instead of the
		// typed one.
		if (playerDataController.didRetryGameScene) {
			introSequenceManager.StartIntro2(stage.districtName, stage.stageName);
		} else {
			introSequenceManager.StartIntro1(stage.districtName, stage.stageName);
		}

		for (int i = 0; i < playerDataController.GetActiveMembersCount; i++) {
			CharacterData cdata = playerDataController.GetActiveMember(i);
			CPController player = CreateFighter(cdata, "Player" + i).AddComponent<CPController>();
			player.Initialize(cdata);
			players.Add(player);
		}

		int genderCount = Enum.GetValues(typeof(DBGender)).Length;
		for (int i = 0; i < stage.enemyCount; i++) {
			bool isLeader = stage.isLeader && i == stage.enemyCount - 1;
			CharacterData cdata;
			if (isLeader) {
				cdata = CharacterListingData.instance.CreateRandomEnemyCharacter(stage.gangModelName, stage.enemyLevel);
				// A leader is shown by his own name, his minions by theirs.
				cdata.alterName = cdata.characterName;
			} else {
				cdata = CharacterListingData.instance.CreateRandomEnemyCharacter(stage.gangModelName, stage.enemyLevel, i + 1, (DBGender)Random.Range(0, genderCount));
			}
			CAIEnemy enemy = CreateFighter(cdata, "Enemy" + i).AddComponent<CAIEnemy>();
			enemy.Initialize(cdata, isLeader);
			enemies.Add(enemy);
		}

		// UMACharacterGameScene sets each body up (its tag last) at the end of its first frame; a
		// character made inactive before then would never get its colliders.
		while (players.Exists(p => !p.CompareTag("Player")) || enemies.Exists(e => !e.CompareTag("Enemy"))) {
			yield return null;
		}

		for (int i = 1; i < players.Count; i++) {
			players[i].gameObject.SetActive(false);
		}
		SetActivePlayer(players[0]);

		spawnManager.Initialize(enemies);
		spawnManager.Run();
	}

	private GameObject CreateFighter(CharacterData cdata, string name)
	{
		// The name decides the side: UMACharacterGameScene treats any name with "enemy" as an enemy.
		GameObject go = UMAMakerLegacy.instance.CreateCharacter(cdata);
		go.name = name;
		go.transform.position = playerStartingPositionTrans.position;
		go.transform.rotation = playerStartingPositionTrans.rotation;
		UMAMakerLegacy.instance.DressCharacter(go.AddComponent<UMACharacterGameScene>(), cdata);
		return go;
	}

	/// <summary>
	/// Makes this fighter the one the enemies, the controls, the life display and the camera follow.
	/// </summary>
	public void SetActivePlayer(CPController player)
	{
		spawnManager.ChangeActivePlayer(player);
		JoyStickController.instance.SetPlayerController(player);
		LifeDisplay.instance.SetActivePlayer(player, Resources.Load<Sprite>("Sprites/CharacterIcons/" + player.cdata.modelName));
		MyCamera.instance.target = player.transform;
		MyCamera.instance.playerController = player;
		EndScreenManager.instance.fixCameraFollow.target = player.playerTransformLink;
	}
}
