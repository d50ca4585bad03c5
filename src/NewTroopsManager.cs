using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The new-troops popup: one entry for each troop won in battle and not yet taken
/// (EndScreenStatsPopupManager keeps them). Recruit adds the troop to the gang; Sell lets it go
/// for cash and deletes its record.
/// </summary>
public class NewTroopsManager : MonoBehaviour
{
	// Cash paid for a sold troop, for each of its levels.
	public const int SELL_PRICE_PER_LEVEL = 100;

	public static NewTroopsManager instance { get; private set; }

	// Copied once for each troop under troopGrid; the template itself stays inactive.
	public NewTroop troopTemplate;
	public Transform troopGrid;

	private List<NewTroop> troops = new List<NewTroop>();

	private PlayerDataController _pdataController;
	protected PlayerDataController pdataController { get { return _pdataController ?? (_pdataController = PlayerDataController.instance); } }

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		ShowTroops();
	}

	public void Recruit(NewTroop troop)
	{
		pdataController.AddMember(troop.cdata);
		RemoveTroop(troop);
	}

	public void SellTroop(NewTroop troop)
	{
		pdataController.cash += SELL_PRICE_PER_LEVEL * troop.cdata.level;
		troop.cdata.Delete();
		RemoveTroop(troop);
		HeaderScript.instance.UpdateCash();
	}

	/// <summary>
	/// Uid → model name of the troops waiting; empty when none.
	/// </summary>
	Dictionary<string, string> LoadPendingTroops()
	{
		SaveData saveData = SaveData.instance;
		return saveData.HasKey(EndScreenStatsPopupManager.NEW_TROOPS_KEY) ? saveData.GetDictionary<string>(EndScreenStatsPopupManager.NEW_TROOPS_KEY) : new Dictionary<string, string>();
	}

	void RemoveTroop(NewTroop troop)
	{
		Dictionary<string, string> pending = LoadPendingTroops();
		pending.Remove(troop.cdata.uid);
		SaveData.instance.SetDictionary<string>(EndScreenStatsPopupManager.NEW_TROOPS_KEY, pending);

		troops.Remove(troop);
		troop.gameObject.SetActive(false);
		Destroy(troop.gameObject);
	}

	void ShowTroops()
	{
		for (int i = 0; i < troops.Count; i++) {
			// Off at once, so a new entry's name finds only the new entry.
			troops[i].gameObject.SetActive(false);
			Destroy(troops[i].gameObject);
		}
		troops.Clear();

		foreach (string uid in LoadPendingTroops().Keys) {
			NewTroop troop = Instantiate(troopTemplate);
			troop.gameObject.name = "Troop" + troops.Count;
			troop.transform.SetParent(troopGrid);
			troop.gameObject.SetActive(true);
			troop.cdata = new CharacterData(uid);
			troop.SetValues(troop.cdata.userName, Resources.Load<Sprite>(StatsUpgradeController.GLITCH_SPRITE_PATH_MINION));
			troops.Add(troop);
		}
	}
}
