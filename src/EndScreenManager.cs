using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The end of a stage. A win gives the stage's XP to every member of the team and its cash to the
/// player, raises the user level to the leader's, moves the player on to the next stage (stage 0 is
/// then behind him) and shows who levelled up; a loss offers a retry.
/// </summary>
public class EndScreenManager : MonoBehaviour
{
	// The scene holding GameSceneLoader, which loads the current stage.
	public const string LOADING_SCENE = "gamescene";

	public static EndScreenManager instance { get; private set; }

	public FixCameraFollow fixCameraFollow;

	public GameObject winPopup;
	public UILabel winTitleLabel;
	public UILabel xpLabel;
	public UILabel cashLabel;
	// One entry per member row, in team order; rows past the team stay hidden.
	public List<GameObject> memberEntries = new List<GameObject>();
	public List<UILabel> memberNameLabels = new List<UILabel>();
	public List<UILabel> memberLevelLabels = new List<UILabel>();
	public List<UILabel> memberLevelUpLabels = new List<UILabel>();

	public GameObject losePopup;
	public UILabel loseTitleLabel;

	public bool didWin { get; set; }

	void Awake()
	{
		instance = this;
	}

	public void StartWinCoroutine()
	{
		ShowWin(true);
	}

	public void StartArenaWinCoroutine()
	{
		// An arena match is not a stage: no stage rewards and no progress.
		ShowWin(false);
	}

	public void StartLoseCoroutine()
	{
		ShowLose();
	}

	public void StartArenaLoseCoroutine()
	{
		ShowLose();
	}

	private void ShowWin(bool isStage)
	{
		PlayerDataController playerDataController = PlayerDataController.instance;
		Stage stage = StageListingData.instance.GetCurrentStage();

		winTitleLabel.text = Localization.Get("StageClear");
		xpLabel.text = isStage ? Localization.Get("EarnedXP") + " +" + stage.xp : string.Empty;
		cashLabel.text = isStage ? Localization.Get("EarnedCash") + " +" + stage.cash : string.Empty;

		for (int i = 0; i < memberEntries.Count; i++) {
			bool hasMember = i < playerDataController.GetActiveMembersCount;
			memberEntries[i].SetActive(hasMember);
			if (!hasMember) {
				continue;
			}
			CharacterData cdata = playerDataController.GetActiveMember(i);
			bool didLevelUp = isStage && cdata.AddXP(stage.xp);
			memberNameLabels[i].text = cdata.userName;
			memberLevelLabels[i].text = Localization.Get("Level") + " " + cdata.level;
			memberLevelUpLabels[i].text = didLevelUp ? Localization.Get("LevelUp") + " " + cdata.prevLevel + " > " + cdata.level : string.Empty;
		}

		if (isStage) {
			playerDataController.cash += stage.cash;
			playerDataController.isStage0 = false;
			// The user level follows the gang leader's level.
			playerDataController.userLevel = Mathf.Max(playerDataController.userLevel, playerDataController.GetMainMember.level);
			if (playerDataController.stageLevel < StageListingData.instance.stageCount - 1) {
				playerDataController.stageLevel++;
			}
		}

		winPopup.SetActive(true);
	}

	private void ShowLose()
	{
		loseTitleLabel.text = Localization.Get("StageFailed");
		losePopup.SetActive(true);
	}

	public void OnClickContinue()
	{
		TransitionManager.instance.TransitionTo("mainmenu");
	}

	/// <summary>
	/// The same stage again; SpawnManager skips its dialogue and versus intro on a retry.
	/// </summary>
	public void OnClickRetry()
	{
		PlayerDataController.instance.didRetryGameScene = true;
		TransitionManager.instance.TransitionTo(LOADING_SCENE);
	}

	public void OnClickExit()
	{
		TransitionManager.instance.TransitionTo("mainmenu");
	}
}
