using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The player's data: wallet, progress, gang members, inventory and flags. Everything that outlives
/// a run is kept through SaveData under the plain keys below, so a new instance (after instance =
/// null or a restart) sees what was saved. Amounts when nothing is saved: cash 1000, gold 10,
/// userLevel 1, stageLevel 0, prestigeLevel 0, no gang (gangIndex -1).
/// </summary>
public class PlayerDataController
{
	public enum MatchType
	{
		MainTarget
	}

	private const int DEFAULT_CASH = 1000;
	private const int DEFAULT_GOLD = 10;
	private const int DEFAULT_USER_LEVEL = 1;
	private const int DEFAULT_STAGE_LEVEL = 0;
	private const int NO_GANG = -1;

	// Values of CharacterData's empty item slot and empty pet slot.
	private const string EMPTY_ITEM = "Default";
	private const string NO_PET = "NE";

	private const string UNLOCKABLE_LISTING_PATH = "TextAssets/UnlockableCharactersListing"; // Inside Resources

	private const string NAME_KEY = "name";
	private const string GANG_INDEX_KEY = "gangIndex";
	private const string CASH_KEY = "cash";
	private const string GOLD_KEY = "gold";
	private const string USER_LEVEL_KEY = "userLevel";
	private const string STAGE_LEVEL_KEY = "stageLevel";
	private const string PRESTIGE_LEVEL_KEY = "prestigeLevel";
	private const string LATEST_MAP_POINT_INDEX_KEY = "latestMapPointIndex";
	private const string IS_STAGE0_KEY = "isStage0";
	private const string HAS_SEEN_EXTORT_TUTORIAL_KEY = "hasSeenExtortTutorial";
	private const string DID_RECEIVE_MECHA_BUGMAN_SET_KEY = "didReceiveMechaBugmanSet";
	private const string TEAM_MEMBERS_KEY = "kTeamMembers";
	private const string EXTORT_COOLDOWNS_KEY = "extortCooldowns";
	private const string INVENTORY_KEY = "inventory";
	private const string OWNED_PETS_KEY = "ownedPets";
	private const string GACHA_STATS_KEY = "gachaStats";
	private const string EVENT_REWARDS_KEY = "receivedEventRewards";
	private const string UNLOCKABLES_KEY = "mainmenuUnlockableCharacterMap";

	private static readonly string[] KEYS = {
		NAME_KEY, GANG_INDEX_KEY, CASH_KEY, GOLD_KEY, USER_LEVEL_KEY, STAGE_LEVEL_KEY, PRESTIGE_LEVEL_KEY,
		LATEST_MAP_POINT_INDEX_KEY, IS_STAGE0_KEY, HAS_SEEN_EXTORT_TUTORIAL_KEY, DID_RECEIVE_MECHA_BUGMAN_SET_KEY,
		TEAM_MEMBERS_KEY, EXTORT_COOLDOWNS_KEY, INVENTORY_KEY, OWNED_PETS_KEY, GACHA_STATS_KEY, EVENT_REWARDS_KEY,
		UNLOCKABLES_KEY
	};

	private static PlayerDataController _instance = null;
	public static PlayerDataController instance {
		get { return _instance ?? (_instance = new PlayerDataController ()); }
		// Assigning null makes the next get read everything again from SaveData.
		set { _instance = value; }
	}

	protected SaveData saveData {
		get { return SaveData.instance; }
	}

	#region Session state (not saved)
	public MatchType matchType { get; set; }

	public bool isGDAPMode { get; set; }

	public bool isTutorial { get; set; }

	public bool didRetryGameScene { get; set; }

	public bool isXmasEvent { get; set; }

	public bool isHalloweenEvent { get; set; }

	float _adsStatBonusMultiplier = 1f;
	public float adsStatBonusMultiplier {
		get { return _adsStatBonusMultiplier; }
		set { _adsStatBonusMultiplier = value; }
	}
	#endregion

	#region Saved values
	public string name {
		get { return saveData.GetString (NAME_KEY); }
		set { saveData.SetString (NAME_KEY, value); }
	}

	/// <summary>
	/// The chosen gang: the index of its leader in CharacterListingData; -1 until one is chosen.
	/// </summary>
	public int gangIndex {
		get { return saveData.GetInt (GANG_INDEX_KEY, NO_GANG); }
		set { saveData.SetInt (GANG_INDEX_KEY, value); }
	}

	public int cash {
		get { return saveData.GetInt (CASH_KEY, DEFAULT_CASH); }
		set { saveData.SetInt (CASH_KEY, value); }
	}

	public int gold {
		get { return saveData.GetInt (GOLD_KEY, DEFAULT_GOLD); }
		set { saveData.SetInt (GOLD_KEY, value); }
	}

	public int userLevel {
		get { return saveData.GetInt (USER_LEVEL_KEY, DEFAULT_USER_LEVEL); }
		set { saveData.SetInt (USER_LEVEL_KEY, value); }
	}

	public int stageLevel {
		get { return saveData.GetInt (STAGE_LEVEL_KEY, DEFAULT_STAGE_LEVEL); }
		set { saveData.SetInt (STAGE_LEVEL_KEY, value); }
	}

	public int prestigeLevel {
		get { return saveData.GetInt (PRESTIGE_LEVEL_KEY, 0); }
		private set { saveData.SetInt (PRESTIGE_LEVEL_KEY, value); }
	}

	public int latestMapPointIndex {
		get { return saveData.GetInt (LATEST_MAP_POINT_INDEX_KEY, -1); }
		set { saveData.SetInt (LATEST_MAP_POINT_INDEX_KEY, value); }
	}

	/// <summary>
	/// True until the first stage (stage 0) is behind the player.
	/// </summary>
	public bool isStage0 {
		get { return GetFlag (IS_STAGE0_KEY, true); }
		set { SetFlag (IS_STAGE0_KEY, value); }
	}

	public bool hasSeenExtortTutorial {
		get { return GetFlag (HAS_SEEN_EXTORT_TUTORIAL_KEY, false); }
		set { SetFlag (HAS_SEEN_EXTORT_TUTORIAL_KEY, value); }
	}

	public bool didReceiveMechaBugmanSet {
		get { return GetFlag (DID_RECEIVE_MECHA_BUGMAN_SET_KEY, false); }
		set { SetFlag (DID_RECEIVE_MECHA_BUGMAN_SET_KEY, value); }
	}

	bool GetFlag (string key, bool defaultValue)
	{
		return saveData.GetInt (key, defaultValue ? 1 : 0) == 1;
	}

	void SetFlag (string key, bool value)
	{
		saveData.SetInt (key, value ? 1 : 0);
	}

	List<string> _extortCooldowns;
	/// <summary>
	/// District cooldown end times (DateTime text), in district order. Saved when assigned.
	/// </summary>
	public List<string> extortCooldowns {
		get { return _extortCooldowns ?? (_extortCooldowns = LoadList (EXTORT_COOLDOWNS_KEY)); }
		set {
			_extortCooldowns = value;
			SaveList (EXTORT_COOLDOWNS_KEY, value);
		}
	}

	List<string> LoadList (string key)
	{
		string json = saveData.GetString (key);
		return string.IsNullOrEmpty (json) ? new List<string> () : JsonMapper.ToObject<List<string>> (json);
	}

	void SaveList (string key, List<string> list)
	{
		saveData.SetString (key, JsonMapper.ToJson (list));
	}
	#endregion

	#region Members
	List<string> _kTeamMembers;
	/// <summary>
	/// The uids of the gang's members in team order (the leader first). The first
	/// GetActiveMembersCount of them are the active team.
	/// </summary>
	public List<string> kTeamMembers {
		get { return _kTeamMembers ?? (_kTeamMembers = LoadList (TEAM_MEMBERS_KEY)); }
	}

	// Loaded once, so changes made through a member stay on it for the rest of the run.
	List<CharacterData> _members;
	List<CharacterData> members {
		get {
			if (_members == null) {
				_members = new List<CharacterData> ();
				for (int i = 0; i < kTeamMembers.Count; i++) {
					_members.Add (new CharacterData (kTeamMembers [i]));
				}
			}
			return _members;
		}
	}

	/// <summary>
	/// The leader and up to CharacterListingData.defaultMinionCount more members fight and show on
	/// the main menu.
	/// </summary>
	public int GetActiveMembersCount {
		get { return Mathf.Min (members.Count, CharacterListingData.instance.defaultMinionCount + 1); }
	}

	/// <summary>
	/// The player's own character: the leader, first of the team.
	/// </summary>
	public CharacterData GetMainMember {
		get { return GetMember (0); }
	}

	/// <summary>
	/// The member whose uid is kTeamMembers[index]. Throws when out of range.
	/// </summary>
	public CharacterData GetMember (int index)
	{
		return members [index];
	}

	/// <summary>
	/// Throws when index is not below GetActiveMembersCount.
	/// </summary>
	public CharacterData GetActiveMember (int index)
	{
		if (index < 0 || index >= GetActiveMembersCount) {
			throw new ArgumentOutOfRangeException ("index", index, "Not an active member");
		}
		return members [index];
	}

	/// <summary>
	/// The listing character leading the chosen gang. Throws while no gang is chosen.
	/// </summary>
	public CharacterData GetDefaultGangLeader ()
	{
		return CharacterListingData.instance.GetCharacterByIndex (gangIndex);
	}

	/// <summary>
	/// Adds the character at the end of the team and saves the uid list; the character's own data
	/// is saved by the character. A uid already in the team is not added again.
	/// </summary>
	public void AddMember (CharacterData cdata)
	{
		if (kTeamMembers.Contains (cdata.uid)) {
			return;
		}
		members.Add (cdata);
		kTeamMembers.Add (cdata.uid);
		SaveList (TEAM_MEMBERS_KEY, kTeamMembers);
	}

	/// <summary>
	/// Swaps two members' places in the team (how a benched member takes a fighter's place) and
	/// saves the uid list. Throws when an index is out of range.
	/// </summary>
	public void SwapMembers (int indexA, int indexB)
	{
		CharacterData member = members [indexA];
		members [indexA] = members [indexB];
		members [indexB] = member;
		kTeamMembers [indexA] = members [indexA].uid;
		kTeamMembers [indexB] = members [indexB].uid;
		SaveList (TEAM_MEMBERS_KEY, kTeamMembers);
	}

	/// <summary>
	/// Starts the chosen gang: its leader, named by the player, and defaultMinionCount level-1
	/// minions, all saved.
	/// </summary>
	public void AddMemberDefaultGang (string userName)
	{
		CharacterListingData listing = CharacterListingData.instance;
		CharacterData template = GetDefaultGangLeader ();

		CharacterData leader = new CharacterData ();
		leader.uid = Guid.NewGuid ().ToString ("N");
		leader.modelName = template.modelName;
		leader.characterName = template.characterName;
		leader.gender = template.gender;
		leader.characterStatType = template.characterStatType;
		leader.index = template.index;
		leader.userName = userName;
		leader.Save ();
		AddMember (leader);

		for (int j = 0; j < listing.defaultMinionCount; j++) {
			CharacterData minion = listing.CreateRandomEnemyCharacter (template.modelName, 1, j + 1, DBGender.Male);
			minion.autoSave = true;
			minion.Save ();
			AddMember (minion);
		}
	}
	#endregion

	#region Inventory, pets and gacha
	Dictionary<string, string> _inventory;
	/// <summary>
	/// Inventory key → item id. Keys are what CharacterData's item slots hold.
	/// </summary>
	public Dictionary<string, string> inventory {
		get { return _inventory ?? (_inventory = saveData.GetDictionary<string> (INVENTORY_KEY)); }
	}

	Dictionary<string, string> _ownedPets;
	/// <summary>
	/// Pet key → pet id. Keys are what CharacterData.equippedPet holds.
	/// </summary>
	public Dictionary<string, string> ownedPets {
		get { return _ownedPets ?? (_ownedPets = saveData.GetDictionary<string> (OWNED_PETS_KEY)); }
	}

	/// <summary>
	/// Adds one copy of the item under a new inventory key. Kept by SaveInventory.
	/// </summary>
	public void AddItemToInventory (string itemId)
	{
		int n = inventory.Count;
		string key;
		do {
			key = "I" + (++n);
		} while (inventory.ContainsKey (key));
		inventory.Add (key, itemId);
	}

	public void SaveInventory ()
	{
		saveData.SetDictionary<string> (INVENTORY_KEY, inventory);
	}

	/// <summary>
	/// The item id behind an inventory key worn by a character, or "Default" (the empty slot) when
	/// the key is "Default" or not in the inventory. Inventory entries belong to the player, so the
	/// character does not change the answer.
	/// </summary>
	public string GetItemIDFromItemCharacterMap (string inventoryId, string characterUid)
	{
		string itemId;
		return inventoryId != null && inventory.TryGetValue (inventoryId, out itemId) ? itemId : EMPTY_ITEM;
	}

	/// <summary>
	/// The pet id behind a pet key, or "NE" (no pet) when the key is not an owned pet.
	/// </summary>
	public string GetPetIDFromPetOwners (string petKey, string characterUid)
	{
		string petId;
		return petKey != null && ownedPets.TryGetValue (petKey, out petId) ? petId : NO_PET;
	}

	/// <summary>
	/// Stat bonus the whole gang has won (saved per stat name); 0 for a stat without one.
	/// </summary>
	public float GetGachaStat (CharacterData.StatType type)
	{
		float value;
		return saveData.GetDictionary<float> (GACHA_STATS_KEY).TryGetValue (type.ToString (), out value) ? value : 0f;
	}
	#endregion

	#region Event rewards and unlockables
	List<string> _receivedEventRewards;
	List<string> receivedEventRewards {
		get { return _receivedEventRewards ?? (_receivedEventRewards = LoadList (EVENT_REWARDS_KEY)); }
	}

	public bool DidReceiveEventReward (string eventId)
	{
		return receivedEventRewards.Contains (eventId);
	}

	public void ReceiveEventReward (string eventId)
	{
		if (!receivedEventRewards.Contains (eventId)) {
			receivedEventRewards.Add (eventId);
			SaveList (EVENT_REWARDS_KEY, receivedEventRewards);
		}
	}

	Dictionary<string, bool> _mainmenuUnlockableCharacterMap;
	/// <summary>
	/// Unlock state of each main menu unlockable named in UnlockableCharactersListing; an unlockable
	/// never bought is locked (false).
	/// </summary>
	public Dictionary<string, bool> mainmenuUnlockableCharacterMap {
		get {
			if (_mainmenuUnlockableCharacterMap == null) {
				Dictionary<string, bool> saved = saveData.GetDictionary<bool> (UNLOCKABLES_KEY);
				_mainmenuUnlockableCharacterMap = new Dictionary<string, bool> ();
				TextAsset listing = Resources.Load (UNLOCKABLE_LISTING_PATH) as TextAsset;
				string[] rows = listing == null ? new string[0] : listing.text.Split ('\n');
				// Row 0 is the header; column 0 of each later row is the unlockable's name.
				for (int i = 1; i < rows.Length; i++) {
					if (string.IsNullOrEmpty (rows [i])) continue;
					string unlockableName = rows [i].Split (',') [0];
					bool isUnlocked;
					_mainmenuUnlockableCharacterMap [unlockableName] = saved.TryGetValue (unlockableName, out isUnlocked) && isUnlocked;
				}
			}
			return _mainmenuUnlockableCharacterMap;
		}
	}

	public void SetUnlockMainMenuUnlockable (string unlockableName, bool isUnlocked)
	{
		mainmenuUnlockableCharacterMap [unlockableName] = isUnlocked;
		saveData.SetDictionary<bool> (UNLOCKABLES_KEY, mainmenuUnlockableCharacterMap);
	}
	#endregion

	#region Reset and prestige
	/// <summary>
	/// Deletes the player's saved data and every member's record; this instance then reads as a new
	/// player's.
	/// </summary>
	public void ResetData ()
	{
		for (int i = 0; i < members.Count; i++) {
			members [i].Delete ();
		}
		for (int i = 0; i < KEYS.Length; i++) {
			saveData.Delete (KEYS [i]);
		}
		_kTeamMembers = null;
		_members = null;
		_extortCooldowns = null;
		_inventory = null;
		_ownedPets = null;
		_receivedEventRewards = null;
		_mainmenuUnlockableCharacterMap = null;
	}

	/// <summary>
	/// Starts the game over one prestige level higher (enemies grow stronger with it): stage
	/// progress and user level go back to the start; the gang, wallet and items stay.
	/// </summary>
	public void EnablePrestige ()
	{
		prestigeLevel = prestigeLevel + 1;
		stageLevel = DEFAULT_STAGE_LEVEL;
		userLevel = DEFAULT_USER_LEVEL;
		latestMapPointIndex = -1;
	}
	#endregion
}
