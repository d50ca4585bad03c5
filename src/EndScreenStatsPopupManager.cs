using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a leader stage's win one of the beaten leader's minions asks to join: its stats popup shows,
/// the troop waits (saved) for the new-troops screen to recruit or sell it, and the win screen
/// follows.
/// </summary>
public class EndScreenStatsPopupManager : MonoBehaviour
{
	// Uids of the troops won and not yet recruited or sold (uid -> model name). The troops
	// themselves are saved as CharacterData under their uid.
	public const string NEW_TROOPS_KEY = "newTroops";

	public static EndScreenStatsPopupManager instance { get; private set; }

	public GameObject statsPopup;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel attackLabel;
	public UILabel defenceLabel;
	public UILabel healthLabel;
	public UILabel staminaLabel;

	private CharacterData troop;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Picks the troop: a minion of this stage, when the stage is a leader stage.
	/// </summary>
	public bool WillRecruitNewTroop()
	{
		troop = null;
		if (StageListingData.instance.GetCurrentStage().isLeader) {
			List<CAIEnemy> minions = CBattleManager.GetInstance().enemies.FindAll(e => !e.isLeader);
			if (minions.Count > 0) {
				troop = minions[Random.Range(0, minions.Count)].cdata;
			}
		}
		return troop != null;
	}

	public void StartStatsPopupAnimation()
	{
		troop.autoSave = true;
		troop.Save();
		Dictionary<string, string> newTroops = SaveData.instance.HasKey(NEW_TROOPS_KEY) ? SaveData.instance.GetDictionary<string>(NEW_TROOPS_KEY) : new Dictionary<string, string>();
		newTroops[troop.uid] = troop.modelName;
		SaveData.instance.SetDictionary<string>(NEW_TROOPS_KEY, newTroops);

		nameLabel.text = troop.userName;
		levelLabel.text = Localization.Get("Level") + " " + troop.level;
		attackLabel.text = Localization.Get("Attack") + " " + Mathf.RoundToInt(troop.GetTotalComputedStat(CharacterData.StatType.Attack, troop.level));
		defenceLabel.text = Localization.Get("Defence") + " " + Mathf.RoundToInt(troop.GetTotalComputedStat(CharacterData.StatType.Defence, troop.level));
		healthLabel.text = Localization.Get("Health") + " " + Mathf.RoundToInt(troop.GetTotalComputedStat(CharacterData.StatType.Health, troop.level));
		staminaLabel.text = Localization.Get("Stamina") + " " + Mathf.RoundToInt(troop.GetTotalComputedStat(CharacterData.StatType.Stamina, troop.level));
		statsPopup.SetActive(true);
	}

	/// <summary>
	/// Closing the popup goes on to the win screen.
	/// </summary>
	public void OnClickOk()
	{
		statsPopup.SetActive(false);
		EndScreenManager.instance.StartWinCoroutine();
	}
}
