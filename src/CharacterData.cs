/*
 * Holds one character's identity, level and experience, flat base stats, stat upgrade points and
 * equipped items and pet, and derives the numbers shown or used in play from them. A computed stat
 * is a layered sum: a level-scaled part from CharacterListingData's per-stat tables weighted by
 * the character's stat type, plus the flat statMap value, plus value from upgrade points, and in
 * some variants gacha stats from PlayerDataController and item or pet bonuses. Persistence goes
 * through SaveData with one key per field, each suffixed with uid, so uid must be set before Save,
 * Load or Delete. Serialize and Deserialize turn the character into a length-prefixed byte block
 * with Photon's Protocol and must keep the same field order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ExitGames.Client.Photon;

[Serializable]
public class CharacterData
{
	/// <summary>
	/// Stat names are used as string keys in statMap and statUpgradeMap through ToString, so
	/// renaming a member changes saved and serialized keys; the maps are filled by casting 0 up to
	/// the member count, which relies on the values staying consecutive from 0.
	/// </summary>
	public enum StatType
	{
		Attack = 0,

		Defence,

		Health,

		Stamina,

		Bravery,

		Loyalty
	}

	/// <summary>
	/// Number of upgrade points per upgrade level and per character level; it is the divisor and
	/// multiplier for every upgrade calculation below.
	/// </summary>
	public const float DEFAULT_MPARTITION = 5f;

	/// <summary>
	/// Base critical chance as a fraction (0.1), to which item critical bonuses are added after
	/// being scaled from percent.
	/// </summary>
	public const float DEFAULT_CRITICAL_CHANCE = 10f / 100f;

	CharacterListingData _characterListingData;
	PlayerDataController _playerDataController;
	
	public string uid;

	public string modelName; //identifier
	public string characterName;
	string _characterFirstName;
	string _characterLastName;

	public string alterName;

	public string userName; //controller name

	public int level = 1;
	public float exp;

	public int index;

	public CharacterStatType characterStatType;

	public DBGender gender;

	Dictionary<string, float> _statMap;

	Dictionary<string, float> _statUpgradeMap;

	public bool autoSave = true;

	private bool _didLevelUp;

	private int _prevLevel = 1;

	private Dictionary<string, string> _itemMap;

	private string _equippedPet = string.Empty;

	/// <summary>
	/// -1 means not yet read; maxLevel and maxPartition fill these on first access and then keep
	/// the value.
	/// </summary>
	private int _maxLevel = -1;

	private int _maxPartition = -1;

	/// <summary>
	/// Leaves all fields at their defaults without touching SaveData; Deserialize uses this to
	/// build a fresh instance.
	/// </summary>
	public CharacterData ()
	{
	}

	/// <summary>
	/// Loads any saved record for this uid and, when autoSave is on, writes it straight back, which
	/// also creates the record for a new uid.
	/// </summary>
	public CharacterData (string uid, bool autoSave = true)
	{
		this.autoSave = autoSave;
		UpdateUniqueID (uid); //load character
	}

	/// <summary>
	/// Copies the other character's fields (see UpdateCharacterData) without copying its uid, so
	/// this instance keeps a null uid until one is assigned.
	/// </summary>
	public CharacterData (CharacterData character, bool autoSave = true)
	{
		this.autoSave = autoSave;
		UpdateCharacterData (character); //update data
	}

	public CharacterListingData characterListingData {
		get {
			// Looks the singleton up once and caches it in the field, so later calls reuse the
			// same reference.
			return _characterListingData = _characterListingData ?? CharacterListingData.instance;
		}
	}

	public PlayerDataController playerDataController {
		get {
			return _playerDataController = _playerDataController ?? PlayerDataController.instance;
		}
	}

	public int maxLevel {
		get {
			// Read once from the listing data and cached; later changes to the listing's maxLevel
			// are not picked up by this instance.
			if (_maxLevel == -1) {
				_maxLevel = characterListingData.maxLevel;
			}
			return _maxLevel;
		}
	}

	public int maxPartition {
		get {
			if (_maxPartition == -1) {
				// Total upgrade points a character can hold at max level, e.g. a maxLevel of 20
				// gives 20 * 5 = 100.
				_maxPartition = maxLevel * (int)DEFAULT_MPARTITION;
			}
			return _maxPartition;
		}
	}

	public string characterFirstName {
		get {
			// characterName must be set before the first read, and the result stays cached, so
			// reassigning characterName later does not change it.
			if (_characterFirstName == null) { //load if not already loaded
				string[] splitName = characterName.Split (' ');
				// A name with two or more words yields the first word, e.g. "Ana Maria Lopez"
				// gives "Ana"; a single word gives the whole name.
				_characterFirstName = splitName.Length >= 2 ? splitName [0] : characterName;
			}
			return _characterFirstName;
		}
	}

	public string characterLastName {
		get {
			if (_characterLastName == null) { //load if not already loaded
				string[] splitName = characterName.Split (' ');
				// Takes only the second word, so "Ana Maria Lopez" gives "Maria", and a one-word
				// name gives an empty string; cached like the first name.
				_characterLastName = splitName.Length >= 2 ? splitName [1] : string.Empty;
			}
			return _characterLastName;
		}
	}

	public string characterNoSpaceName {
		get {
			return characterName.Replace (" ", string.Empty);
		}
	}

	public string firstName {
		get {
			// Not cached, unlike the character name parts; userName must not be null.
			return userName.Split (' ') [0];
		}
	}

	public string lastName {
		get {
			string[] splitName = userName.Split (' ');
			return splitName.Length >= 2 ? splitName [1] : string.Empty;
		}
	}

	public string noSpaceName {
		get {
			return userName.Replace (" ", string.Empty);
		}
	}

	/// <summary>
	/// Looks up the listing entry for modelName and returns its gender without storing it in the
	/// gender field.
	/// </summary>
	public DBGender GetGenderFromModelName ()
	{
		return characterListingData.GetCharacterByModelName (modelName).gender;
	}

	#region StatType
	public Dictionary<string, float> statMap {
		get {
			// Built lazily with one entry per StatType name, all zero, so GetStat works before any
			// stat is set; a dictionary assigned through the setter replaces this and must contain
			// every name GetStat is asked for.
			if (_statMap == null) {
				_statMap = new Dictionary<string, float> ();
				for (int i = 0; i < Enum.GetNames (typeof(StatType)).Length; i++) {
					_statMap.Add (((StatType)i).ToString (), 0);
				}
			}
			return _statMap;
		}
		set {
			_statMap = value;
		}
	}

	/// <summary>
	/// Overwrites the flat stat value; unlike the upgrade setters, this does not save.
	/// </summary>
	public void SetStat (StatType type, float val)
	{
		if (!statMap.ContainsKey (type.ToString ())) {
			statMap.Add (type.ToString (), val);
		} else {
			statMap [type.ToString ()] = val;
		}
	}

	/// <summary>
	/// Adds to the flat stat, creating the entry if the map lacks it; nothing is saved here.
	/// </summary>
	public void AddStat (StatType type, float val)
	{
		if (!statMap.ContainsKey (type.ToString ())) {
			statMap.Add (type.ToString (), val);
		} else {
			statMap [type.ToString ()] += val;
		}
	}

	public float GetStat (StatType type)
	{
		// Throws KeyNotFoundException if the map has no entry for this stat, which can happen
		// after statMap is replaced by loaded or received data.
		return statMap [type.ToString ()];
	}

	public float GetCriticalChance ()
	{
		// Example: equipped items with critical 5 and 10 give 0.1 + 15 / 100 = 0.25.
		return DEFAULT_CRITICAL_CHANCE + GetBonusCriticalChanceFromItems ();
	}
	#endregion
	
	#region GetTotalStat Return Final & Average
	//Gacha added
	public float GetTotalComputedStatFromUserLevelWithItem (StatType type, int userLevel)
	{
		float total = 0f;

		// Each of the six stats takes the base-plus-upgrade total at the given level plus that
		// stat's item and pet bonus; no gacha stat is added in these cases. The default branch is
		// reached only by values outside the six members and falls back to the gacha total at the
		// player's level.
		switch (type) {
		case StatType.Attack:
			total = GetTotalComputedStat (type, userLevel) + GetBonusAttackFromItems ();
			break;
		case StatType.Defence:
			total = GetTotalComputedStat (type, userLevel) + GetBonusDefenceFromItems ();
			break;
		case StatType.Health:
			total = GetTotalComputedStat (type, userLevel) + GetBonusHealthFromItems ();
			break;
		case StatType.Stamina:
			total = GetTotalComputedStat (type, userLevel) + GetBonusStaminaFromItems ();
			break;
		case StatType.Loyalty:
			total = GetTotalComputedStat (type, userLevel) + GetBonusLoyaltyFromItems ();
			break;
		case StatType.Bravery:
			total = GetTotalComputedStat (type, userLevel) + GetBonusBraveryFromItems ();
			break;
		default:
			total = GetTotalComputedStatFromUserLevelWithGacha (type);
			break;
		}

		return total;
	}

	public float GetTotalComputedStat (StatType type, int tLevel)
	{
		// Level-scaled and flat base part at tLevel plus the part bought with upgrade points,
		// which does not depend on tLevel.
		return GetComputedBaseStat (type, tLevel) + GetComputedUpgradeStat (type);
	}

	public float GetTotalComputedStatFromUserLevel (StatType type)
	{
		// Uses the player's level from PlayerDataController rather than this character's own level
		// field.
		return GetTotalComputedStat (type, playerDataController.userLevel);
	}

	public float GetTotalComputedStatFromUserLevelWithGacha (StatType type)
	{
		return GetTotalComputedStatFromUserLevel (type) + playerDataController.GetGachaStat (type); 
	}

	//Gacha added
	public float GetTotalComputedStatFromUserLevelWithGachaAndItem (StatType type)
	{
		float total = 0f;

		// Same per-stat split as GetTotalComputedStatFromUserLevelWithItem, but every case starts
		// from the player's level and includes the gacha stat.
		switch (type) {
		case StatType.Attack:
			total = GetTotalComputedStatFromUserLevelWithGacha (type) + GetBonusAttackFromItems ();
			break;
		case StatType.Defence:
			total = GetTotalComputedStatFromUserLevelWithGacha (type) + GetBonusDefenceFromItems ();
			break;
		case StatType.Health:
			total = GetTotalComputedStatFromUserLevelWithGacha (type) + GetBonusHealthFromItems ();
			break;
		case StatType.Stamina:
			total = GetTotalComputedStatFromUserLevelWithGacha (type) + GetBonusStaminaFromItems ();
			break;
		case StatType.Loyalty:
			total = GetTotalComputedStatFromUserLevelWithGacha (type) + GetBonusLoyaltyFromItems ();
			break;
		case StatType.Bravery:
			total = GetTotalComputedStatFromUserLevelWithGacha (type) + GetBonusBraveryFromItems ();
			break;
		default:
			total = GetTotalComputedStatFromUserLevelWithGacha (type);
			break;
		}

		return total;
	}

	public float GetComputedBaseStat (StatType type, int tLevel)
	{
		// Level-scaled part for this character's stat type plus the flat value from statMap.
		return GetCharacterTypeStat (type, tLevel) + GetStat (type);
	}

	public float GetComputedBaseStatFromUserLevel (StatType type)
	{
		return GetComputedBaseStat (type, playerDataController.userLevel); 
	}

	//Gacha
	public float GetComputedBaseStatFromUserLevelWithGacha (StatType type)
	{
		return GetComputedBaseStatFromUserLevel (type) + playerDataController.GetGachaStat (type); 
	}

	public float GetComputedBaseStatFromUserLevelWithGachaAndItems (StatType type)
	{
		float total = 0f;

		// Base stat at the player's level plus gacha stat plus item and pet bonus, leaving out the
		// upgrade-point part.
		switch (type) {
		case StatType.Attack:
			total = GetComputedBaseStatFromUserLevelWithGacha (type) + GetBonusAttackFromItems ();
			break;
		case StatType.Defence:
			total = GetComputedBaseStatFromUserLevelWithGacha (type) + GetBonusDefenceFromItems ();
			break;
		case StatType.Health:
			total = GetComputedBaseStatFromUserLevelWithGacha (type) + GetBonusHealthFromItems ();
			break;
		case StatType.Stamina:
			total = GetComputedBaseStatFromUserLevelWithGacha (type) + GetBonusStaminaFromItems ();
			break;
		case StatType.Loyalty:
			total = GetComputedBaseStatFromUserLevelWithGacha (type) + GetBonusLoyaltyFromItems ();
			break;
		case StatType.Bravery:
			total = GetComputedBaseStatFromUserLevelWithGacha (type) + GetBonusBraveryFromItems ();
			break;
		default:
			total = GetComputedBaseStatFromUserLevelWithGacha (type);
			break;
		}

		return total;
	}

	public float GetComputedUpgradeStat (StatType type)
	{
		// Example: 12 upgrade points give percUpgrade 12 / 5 = 2.4 and upgrade level floor(12 / 5)
		// = 2, so the result is 2.4 times the table's upgrade value at level 2.
		float statUpgrade = GetStatUpgrade (type);
		float percUpgrade = statUpgrade / DEFAULT_MPARTITION;

		// Throws if statDefaultsMap has no entry for the stat; the same lookup is used by every
		// method that reads the per-stat table.
		float upgradeStat = characterListingData.statDefaultsMap [type].GetUpgradeStatValue (Mathf.FloorToInt (GetStatUpgradeLevel (type)));
		float result = upgradeStat * percUpgrade;

		return result;
	}

	public float GetCharacterTypeStat (StatType type, int tLevel)
	{
		RandomCharacterStatListingData rcListingData = RandomCharacterStatListingData.instance;
		float upgradeStat = characterListingData.statDefaultsMap [type].GetUpgradeStatValue (tLevel);
		// The table value at tLevel times tLevel, weighted by the percentage
		// RandomCharacterStatListingData gives for this characterStatType and stat.
		return upgradeStat * tLevel * rcListingData.GetCharacterStatInfoPercentage (characterStatType, type);
	}

	public float GetCharacterTypeStatFromUserLevel (StatType type)
	{
		return GetCharacterTypeStat (type, playerDataController.userLevel);
	}

	public float GetCharacterTypeStat (StatType type)
	{
		return GetCharacterTypeStat (type, level);
	}

	public float GetComputedMaxStat (StatType type, int tLevel)
	{
		float upgradeStat = characterListingData.statDefaultsMap [type].GetUpgradeStatValue (tLevel);
		// Unlike GetCharacterTypeStat, no stat-type percentage is applied here, so this is the
		// unweighted level-scaled value plus the flat stat.
		return GetStat (type) + upgradeStat * tLevel;
	}

	public float GetComputedMaxStatFromUserLevel (StatType type)
	{
		return GetComputedMaxStat (type, playerDataController.userLevel);
	}

	public float GetComputedMaxStat (StatType type)
	{
		return GetComputedMaxStat (type, level);
	}

	public float GetStatRatio (StatType type)
	{
		// Uses this character's own level for both parts; a zero maximum gives an infinite or NaN
		// float instead of an exception.
		return GetTotalComputedStat (type, level) / GetComputedMaxStat (type);
	}
	#endregion
	
	#region StatTypeUpgrade
	public Dictionary<string, float> statUpgradeMap {
		get {
			// Built lazily with a zero entry per StatType name, mirroring statMap; GetStatUpgrade
			// needs every requested name to exist.
			if (_statUpgradeMap == null) {
				_statUpgradeMap = new Dictionary<string, float> ();
				for (int i = 0; i < Enum.GetNames (typeof(StatType)).Length; i++) {
					_statUpgradeMap.Add (((StatType)i).ToString (), 0f);
				}
			}
			return _statUpgradeMap;
		}
		set {
			_statUpgradeMap = value;
		}
	}

	//tLevel = used when max level is not reached yet by the character
	public float GetMaxStatUpgrade (int tlevel)
	{
		// Five upgrade points per level, e.g. level 3 allows 3 * 5 = 15.
		return tlevel * DEFAULT_MPARTITION;
	}

	//The max stat upgrade available if the current level is reached (max stat upgrades is 5 per level)
	public float GetMaxStatUpgradeFromCurrentLevel ()
	{
		return GetMaxStatUpgrade (level);
	}

	public float GetMaxStatUpgradeFromMaxLevel ()
	{
		return GetMaxStatUpgrade (maxLevel);
	}

	/// <summary>
	/// Replaces the point count and saves the upgrade map right away, whether or not autoSave is
	/// on.
	/// </summary>
	public void SetStatUpgrade (StatType type, float val)
	{
		if (!statUpgradeMap.ContainsKey (type.ToString ())) {
			statUpgradeMap.Add (type.ToString (), val);
		} else {
			statUpgradeMap [type.ToString ()] = val;
		}

		SaveStatsUpgrade ();
	}

	/// <summary>
	/// Adds points and saves immediately; no cap is checked here, so callers use
	/// IsStatUpgradeAvailable first.
	/// </summary>
	public void AddStatUpgrade (StatType type, float val)
	{
		if (!statUpgradeMap.ContainsKey (type.ToString ())) {
			statUpgradeMap.Add (type.ToString (), val);
		} else {
			statUpgradeMap [type.ToString ()] += val;
		}

		SaveStatsUpgrade ();
	}

	public float GetStatUpgrade (StatType type)
	{
		return statUpgradeMap [type.ToString ()];
	}
	#endregion

	#region UpgradeStatType
	//doesnt exceed beyond max upgrade point (5) per level
	public bool IsStatUpgradeAvailable (StatType type)
	{
		// True while the stat holds fewer points than its current level allows, e.g. 14 points at
		// level 3 (cap 15) is available, 15 is not.
		return GetStatUpgrade (type) < GetMaxStatUpgradeFromCurrentLevel ();
	}

	public float GetStatUpgradeLevel (StatType type)
	{
		// Each full five points is one upgrade level, e.g. 14 points give floor(2.8) = 2.
		return Mathf.Floor (GetStatUpgrade (type) / DEFAULT_MPARTITION);
	}
	#endregion

	#region GetLevelStatType Return Sum & PricePartition
	public float GetStatUpgradePartition (StatType type)
	{
		// Clamps the point count to the current level's cap: at level 2 (cap 10), 7 points give 7
		// and 12 points give 10.
		return IsStatUpgradeAvailable (type) ? GetStatUpgrade (type) : GetMaxStatUpgradeFromCurrentLevel ();
	}

			//Return sum of stat in the stat upgrade partition 
	public float GetCurrentLevelStatPartition (StatType type)
	{
		// Value of one upgrade point at the current upgrade level times the clamped point count.
		return GetStatPerStatUpgradePartition (type) * GetStatUpgradePartition (type); 
	}

			//Gets Stat in Stat Upgrade Partition
	public float GetStatPerStatUpgradePartition (StatType type)
	{
		// The upgrade level's whole value spread over 5 points. GetStatUpgradePricePartition splits
		// costs the same way.
		return characterListingData.statDefaultsMap [type].GetUpgradeStatValue (Mathf.FloorToInt (GetStatUpgradeLevel (type))) / DEFAULT_MPARTITION;
	}

			//Gets Price in Stat Upgrade Partition
	public float GetStatUpgradePricePartition (StatType type)
	{
		// Cost of the current upgrade level divided into five equal per-point prices.
		return characterListingData.statDefaultsMap [type].GetCostValue (Mathf.FloorToInt (GetStatUpgradeLevel (type))) / DEFAULT_MPARTITION;
	}

	public float GetCurrentLevelToMaxLevelStatRatio (StatType type)
	{
		// Fraction of all points reachable at max level, e.g. 30 points with maxLevel 20 give 30 /
		// 100 = 0.3.
		return GetStatUpgrade (type) / GetMaxStatUpgradeFromMaxLevel ();
	}

	//returns the stat upgrade % for the current level
	public float GetCurrentLevelStatRatio (StatType type)
	{
		// Fraction of the current level's cap, which can exceed 1 when points are above the cap,
		// as after a level change downward.
		return GetStatUpgrade (type) / GetMaxStatUpgradeFromCurrentLevel ();
	}
	#endregion

	#region LevelStatType
	public float currentLevelRequiredExp {
		get {			
			// Grows with the square of the level: level 1 needs (1 + 1 + 3) * 5 = 25, level 2
			// needs 45 and level 3 needs 75.
			return (level * level + level + 3) * 5;
		}
	}
	#endregion

	#region Experience & Level
	public float currentExpRatio {
		get {
			// Progress toward the next level as a fraction of the requirement at the current
			// level.
			return exp / currentLevelRequiredExp;
		}
	}

	/// <summary>
	/// Reflects only the most recent AddXP call.
	/// </summary>
	public bool didLevelUp {
		get {
			return _didLevelUp;
		}
	}

	public int prevLevel {
		get {
			return _prevLevel;
		}
	}

	public bool AddXP (float amount)
	{
		// Level 99 is a fixed cap here, independent of maxLevel; at 99 the experience still
		// accumulates but no level is gained.
		if (Mathf.Min (exp += amount, currentLevelRequiredExp) >= currentLevelRequiredExp && level < 99) { //adding in ifLoop stops character level from fluctuating when character does not have enough xp
			// Stored before leveling so callers can show the jump, e.g. from 1 to 3 in a single
			// call.
			_prevLevel = level;

			LevelUp (exp); //levels up multiple times in one call
			_didLevelUp = true;
		} else {
			_didLevelUp = false;
		}

		if (autoSave) {
			Save ();
		}

		return _didLevelUp;
	}

	/// <summary>
	/// Example: level 1 with 80 exp pays 25 to reach level 2 (55 left), then 45 to reach level 3
	/// (10 left), and stops because level 3 needs 75.
	/// </summary>
	private void LevelUp (float charExp)
	{
		if (charExp >= currentLevelRequiredExp && level < 99) {
			exp -= currentLevelRequiredExp; //leaves left over XP
			level++; //increments level
			LevelUp (exp); //recursive call to level up
		} else {
			return;
		}
	}
	#endregion
	
	#region itemType
	public Dictionary<string, string> itemMap { //ItemType, ItemUID
		get {
			// Also rebuilt when empty, so an empty loaded or assigned map reads back as six
			// "Default" slots; "Default" marks a slot with nothing equipped.
			if (_itemMap == null || _itemMap.Count == 0) {
				_itemMap = new Dictionary<string, string> ();
				// Six slots, filled from ItemType values 0 through 5.
				for (int i = 0; i < 6; i++) {
					_itemMap.Add (((ItemType)i).ToString (), "Default");
				}
			}
			return _itemMap;
		}
		set {
			_itemMap = value;
		}
	}

	/// <summary>
	/// The value stored is an inventory key, which the bonus methods resolve through
	/// playerDataController.inventory; nothing is saved here.
	/// </summary>
	public void SetItem (ItemType type, string inventoryId)
	{
		if (!itemMap.ContainsKey (type.ToString ())) {
			itemMap.Add (type.ToString (), inventoryId);
		} else {
			itemMap [type.ToString ()] = inventoryId;
		}
	}

	public string GetItem (ItemType type)
	{
		// Throws KeyNotFoundException when the slot's name is not a key in the map.
		return itemMap [type.ToString ()];
	}

	public void UnequipAllItems ()
	{
		UnityEngine.Debug.LogError ("Unequipping All");
		// Resets all six slots and the pet to their empty markers and saves both, whether or not
		// autoSave is on.
		for (int i = 0; i < 6; i++) {
			itemMap [((ItemType)i).ToString ()] = "Default";
		}
		SaveItems ();
		equippedPet = "NE";
		SavePet ();
	}

	public float GetBonusAttackFromItems ()
	{
		float result = 0;

		// Each slot value is an inventory key; the inventory maps it to an item id, which is
		// looked up in ItemListingData. Empty slots, keys missing from the inventory and unknown
		// items all add nothing.
		foreach (KeyValuePair <string, string> mapInfo in itemMap) {
			if (mapInfo.Value != "Default" && playerDataController.inventory.ContainsKey (mapInfo.Value)) {
				string itemId = playerDataController.inventory [mapInfo.Value];
				Item item = ItemListingData.instance.GetSpecificItem (itemId);
				result += item == null ? 0 : item.attack;
			}
		}

		// "NE" is the no-pet marker; an equipped pet key is resolved through ownedPets to a pet
		// id, and an unknown pet adds nothing.
		if (equippedPet != "NE" && playerDataController.ownedPets.ContainsKey (equippedPet)) {
			string petId = playerDataController.ownedPets [equippedPet];
			Companion pet = PetListingData.instance.GetPetByID (petId);
			result += pet == null ? 0 : pet.attack;
		}

		return result;
	}

	public float GetBonusDefenceFromItems ()
	{
		// Only the pet contributes to defence; item slots are not read, unlike attack and health.
		float result = 0;

		if (equippedPet != "NE" && playerDataController.ownedPets.ContainsKey (equippedPet)) {
			string petId = playerDataController.ownedPets [equippedPet];
			Companion pet = PetListingData.instance.GetPetByID (petId);
			result += pet == null ? 0 : pet.defence;
		}

		return result;
	}

	public float GetBonusHealthFromItems ()
	{
		float result = 0;

		// Same slot resolution as GetBonusAttackFromItems, summing the items' health.
		foreach (KeyValuePair <string, string> mapInfo in itemMap) {
			if (mapInfo.Value != "Default" && playerDataController.inventory.ContainsKey (mapInfo.Value)) {
				string itemId = playerDataController.inventory [mapInfo.Value];

				Item item = ItemListingData.instance.GetSpecificItem (itemId);
				result += item == null ? 0 : item.health;
			}
		}

		if (equippedPet != "NE" && playerDataController.ownedPets.ContainsKey (equippedPet)) {
			string petId = playerDataController.ownedPets [equippedPet];
			Companion pet = PetListingData.instance.GetPetByID (petId);
			result += pet == null ? 0 : pet.health;
		}

		return result;
	}

	public float GetBonusStaminaFromItems ()
	{
		// Pet only, like defence, loyalty and bravery.
		float result = 0;

		if (equippedPet != "NE" && playerDataController.ownedPets.ContainsKey (equippedPet)) {
			string petId = playerDataController.ownedPets [equippedPet];
			Companion pet = PetListingData.instance.GetPetByID (petId);
			result += pet == null ? 0 : pet.stamina;
		}

		return result;
	}

	public float GetBonusLoyaltyFromItems ()
	{
		float result = 0;

		if (equippedPet != "NE" && playerDataController.ownedPets.ContainsKey (equippedPet)) {
			string petId = playerDataController.ownedPets [equippedPet];
			Companion pet = PetListingData.instance.GetPetByID (petId);
			result += pet == null ? 0 : pet.loyalty;
		}

		return result;
	}

	public float GetBonusBraveryFromItems ()
	{
		float result = 0;

		if (equippedPet != "NE" && playerDataController.ownedPets.ContainsKey (equippedPet)) {
			string petId = playerDataController.ownedPets [equippedPet];
			Companion pet = PetListingData.instance.GetPetByID (petId);
			result += pet == null ? 0 : pet.bravery;
		}

		return result;
	}

	public float GetBonusCriticalChanceFromItems ()
	{
		float result = 0;

		// Items only: the pet does not contribute to critical chance.
		foreach (KeyValuePair <string, string> mapInfo in itemMap) {
			if (mapInfo.Value != "Default" && playerDataController.inventory.ContainsKey (mapInfo.Value)) {
				string itemId = playerDataController.inventory [mapInfo.Value];
				Item item = ItemListingData.instance.GetSpecificItem (itemId);
				result += item == null ? 0 : item.critical;
			}
		}

		// Item critical values are percentages, so the sum is turned into a fraction to match
		// DEFAULT_CRITICAL_CHANCE.
		return result / 100f;
	}
	#endregion

	#region petType
	public string equippedPet {
		get {
			// An empty string means not yet read, so the first read fills it from SaveData with
			// "NE" as the fallback.
			if (_equippedPet == string.Empty) {
				_equippedPet = SaveData.instance.GetString ("equippedPet", "NE");
			}
			return _equippedPet;
		}
		set {
			_equippedPet = value;
		}
	}
	#endregion

	public UMACharacterSlotRecipe GetDefaultOnSlot (int slotNumber)
	{
		return UMACharacterRecipeListingData.instance.GetDefaultSlotRecipe (modelName, slotNumber);
	}

	#region STATUS
	/// <summary>
	/// Load is skipped when no record exists for this uid, and the following Save then writes the
	/// current field values under it.
	/// </summary>
	public void UpdateUniqueID (string uid)
	{
		this.uid = uid;
		Load ();
		if (autoSave) {
			Save ();
		}
	}

	public void UpdateCharacterDefaultStats (Dictionary<string, float> statMap)
	{
		// Keeps the passed dictionary itself, so later changes made by the caller to it also
		// change this character.
		_statMap = statMap;

		if (autoSave) {
			Save ();
		}
	}

	public void UpdateCharacterData (CharacterData character)
	{
		// Only these fields are copied; uid, alterName, gender and equippedPet are left as they
		// were.
		userName = character.userName;
		characterName = character.characterName;
		modelName = character.modelName;

		level = character.level;
		exp = character.exp;

		// The dictionaries are shared, not duplicated, so stat, upgrade or item changes on either
		// character show up on both.
		_statMap = character.statMap;
		_statUpgradeMap = character.statUpgradeMap;

		characterStatType = character.characterStatType;

		_itemMap = character.itemMap;
		index = character.index;

		if (autoSave) {
			Save ();
		}
	}
	#endregion
	
	#region SAVE&LOAD CHARACTER	
	public void SaveStatsUpgrade ()
	{
		SaveData sDataInstance = SaveData.instance;
		// Keys are the field name followed by uid, e.g. "statUpgradeMap" + uid, which is how
		// several characters share one SaveData store.
		sDataInstance.SetDictionary <float> ("statUpgradeMap" + uid, statUpgradeMap);
	}

	public void SaveItems ()
	{
		SaveData sDataInstance = SaveData.instance;
		sDataInstance.SetDictionary <string> ("itemMap" + uid, itemMap);
	}

	public void LoadItems ()
	{
		SaveData sDataInstance = SaveData.instance;
		// May yield an empty or missing map; the itemMap getter then rebuilds the six "Default"
		// slots.
		_itemMap = sDataInstance.GetDictionary <string> ("itemMap" + uid);
	}

	public void SavePet ()
	{
		SaveData sDataInstance = SaveData.instance;
		sDataInstance.SetString ("equippedPet" + uid, equippedPet);
	}

	public void LoadPet ()
	{
		SaveData sDataInstance = SaveData.instance;
		_equippedPet = sDataInstance.GetString ("equippedPet" + uid, "NE");
	}

	/// <summary>
	/// Writes the same eleven keys that Delete removes; reading statMap and itemMap here forces
	/// their defaults into existence first.
	/// </summary>
	public void Save ()
	{
		SaveData sDataInstance = SaveData.instance;
		sDataInstance.SetString ("characterName" + uid, string.Format ("{0}", characterName));
		sDataInstance.SetString ("userName" + uid, string.Format ("{0}", userName));
		sDataInstance.SetString ("modelName" + uid, string.Format ("{0}", modelName));
		sDataInstance.SetInt ("level" + uid, level);
		sDataInstance.SetFloat ("exp" + uid, exp);
		sDataInstance.SetInt ("index" + uid, index);
		sDataInstance.SetDictionary <float> ("statMap" + uid, statMap);
		sDataInstance.SetString ("characterStatType" + uid, characterStatType.ToString ());
		SaveStatsUpgrade (); //save upgrades
		SaveItems ();
		SavePet ();
	}

	public void Load ()
	{
		SaveData sDataInstance = SaveData.instance;
		// The userName key serves as the marker that a record exists; without it every field keeps
		// its current value.
		if (!sDataInstance.HasKey ("userName" + uid)) {
			return; //if this character doesnt exist yet don't load
		}
		characterName = sDataInstance.GetString ("characterName" + uid);
		userName = sDataInstance.GetString ("userName" + uid);
		modelName = sDataInstance.GetString ("modelName" + uid);
		level = sDataInstance.GetInt ("level" + uid);
		exp = sDataInstance.GetFloat ("exp" + uid);
		// Uses the current index as the fallback when the key is missing, unlike the other reads.
		index = sDataInstance.GetInt ("index" + uid, index);
		_statMap = sDataInstance.GetDictionary <float> ("statMap" + uid);
		_statUpgradeMap = sDataInstance.GetDictionary <float> ("statUpgradeMap" + uid);
		// Enum.Parse throws if the saved string is missing or not a CharacterStatType name.
		characterStatType = (CharacterStatType)Enum.Parse (typeof(CharacterStatType), sDataInstance.GetString ("characterStatType" + uid));
		LoadItems ();
		LoadPet ();
	}

	public void Delete ()
	{
		// Removes the stored keys only; the in-memory fields of this instance are left unchanged.
		SaveData sDataInstance = SaveData.instance;
		sDataInstance.Delete ("characterName" + uid);
		sDataInstance.Delete ("userName" + uid);
		sDataInstance.Delete ("modelName" + uid);
		sDataInstance.Delete ("level" + uid);
		sDataInstance.Delete ("exp" + uid);
		sDataInstance.Delete ("index" + uid);
		sDataInstance.Delete ("statMap" + uid);
		sDataInstance.Delete ("characterStatType" + uid);
		sDataInstance.Delete ("statUpgradeMap" + uid);
		sDataInstance.Delete ("itemMap" + uid);
		sDataInstance.Delete ("equippedPet" + uid);
	}
	#endregion

	public static byte[] Serialize (object customObject)
	{
		CharacterData tSource = (CharacterData)customObject;
		int index = 0;
		byte[] bytes;

		//serialize item map properly
		Dictionary<string, string> map = new Dictionary<string, string> ();
		map.Clear ();
		foreach (KeyValuePair<string, string> kvp in tSource.itemMap) {
			map.Add (kvp.Key, PlayerDataController.instance.GetItemIDFromItemCharacterMap (kvp.Value, tSource.uid));
		}

		//proper pet serialization
		string petID = PlayerDataController.instance.GetPetIDFromPetOwners (tSource.equippedPet, tSource.uid);

		byte[] bytesUID = Protocol.Serialize (tSource.uid);
		byte[] bytesUName = Protocol.Serialize (tSource.userName);
		byte[] bytesCName = Protocol.Serialize (tSource.characterName);
		byte[] bytesAName = Protocol.Serialize (tSource.alterName);
		byte[] bytesModelName = Protocol.Serialize (tSource.modelName);
		byte[] bytesStat = Protocol.Serialize (tSource.statMap);
		byte[] bytesStatUpgrade = Protocol.Serialize (tSource.statUpgradeMap);
		byte[] bytesStatType = Protocol.Serialize (tSource.characterStatType.ToString ());
		byte[] bytesItemMap = Protocol.Serialize (map);
		byte[] bytesPet = Protocol.Serialize (petID);

		// Each Protocol-serialized block gets a 4-byte int length in front, ten blocks in all, and
		// level and index follow as plain 4-byte ints with no prefix.
		int length = bytesUID.Length + bytesUName.Length + bytesCName.Length + bytesAName.Length + bytesModelName.Length
		             + bytesStat.Length + bytesStatUpgrade.Length + bytesStatType.Length + bytesItemMap.Length + bytesPet.Length
		             + 4 * 10 //length prefixes
		             + 4 //level
		             + 4; //index

		bytes = new byte[length];
		// Fields are written in a fixed order of uid, user name, character name, alter name, model
		// name, stat map, upgrade map, stat type, item map and pet, and Deserialize reads them
		// back in exactly this order.
		Protocol.Serialize (bytesUID.Length, bytes, ref index);
		Array.Copy (bytesUID, 0, bytes, index, bytesUID.Length);
		index += bytesUID.Length;
		Protocol.Serialize (bytesUName.Length, bytes, ref index);
		Array.Copy (bytesUName, 0, bytes, index, bytesUName.Length);
		index += bytesUName.Length;
		Protocol.Serialize (bytesCName.Length, bytes, ref index);
		Array.Copy (bytesCName, 0, bytes, index, bytesCName.Length);
		index += bytesCName.Length;
		Protocol.Serialize (bytesAName.Length, bytes, ref index);
		Array.Copy (bytesAName, 0, bytes, index, bytesAName.Length);
		index += bytesAName.Length;
		Protocol.Serialize (bytesModelName.Length, bytes, ref index);
		Array.Copy (bytesModelName, 0, bytes, index, bytesModelName.Length);
		index += bytesModelName.Length;
		Protocol.Serialize (bytesStat.Length, bytes, ref index);
		Array.Copy (bytesStat, 0, bytes, index, bytesStat.Length);
		index += bytesStat.Length;
		Protocol.Serialize (bytesStatUpgrade.Length, bytes, ref index);
		Array.Copy (bytesStatUpgrade, 0, bytes, index, bytesStatUpgrade.Length);
		index += bytesStatUpgrade.Length;
		Protocol.Serialize (bytesStatType.Length, bytes, ref index);
		Array.Copy (bytesStatType, 0, bytes, index, bytesStatType.Length);
		index += bytesStatType.Length;
		Protocol.Serialize (bytesItemMap.Length, bytes, ref index);
		Array.Copy (bytesItemMap, 0, bytes, index, bytesItemMap.Length);
		index += bytesItemMap.Length;
		Protocol.Serialize (bytesPet.Length, bytes, ref index);
		Array.Copy (bytesPet, 0, bytes, index, bytesPet.Length);
		index += bytesPet.Length;
		// level and index go last, after all prefixed blocks.
		Protocol.Serialize (tSource.level, bytes, ref index);
		Protocol.Serialize (tSource.index, bytes, ref index);
		return bytes;
	}

	public static object Deserialize (byte[] data)
	{
		// Built with the parameterless constructor, so nothing is loaded from or written to
		// SaveData.
		CharacterData tRetrieved = new CharacterData ();
		int index = 0;
		int lengthUID;
		Protocol.Deserialize (out lengthUID, data, ref index);
		// Each prefix is checked against the bytes left before the block is copied, so a malformed
		// payload fails with ArgumentException here instead of during the copy.
		CheckLength (lengthUID, data, index);
		byte[] bytesUID = new byte [lengthUID];
		Array.Copy (data, index, bytesUID, 0, lengthUID);
		tRetrieved.uid = (string)Protocol.Deserialize (bytesUID);
		index += bytesUID.Length;
		int lengthUname;
		Protocol.Deserialize (out lengthUname, data, ref index);
		CheckLength (lengthUname, data, index);
		byte[] bytesUName = new byte [lengthUname];
		Array.Copy (data, index, bytesUName, 0, lengthUname);
		tRetrieved.userName = (string)Protocol.Deserialize (bytesUName);
		index += bytesUName.Length;
		int lengthCName;
		Protocol.Deserialize (out lengthCName, data, ref index);
		CheckLength (lengthCName, data, index);
		byte[] bytesCName = new byte [lengthCName];
		Array.Copy (data, index, bytesCName, 0, lengthCName);
		tRetrieved.characterName = (string)Protocol.Deserialize (bytesCName);
		index += bytesCName.Length;
		int lengthAName;
		Protocol.Deserialize (out lengthAName, data, ref index);
		CheckLength (lengthAName, data, index);
		byte[] bytesAName = new byte [lengthAName];
		Array.Copy (data, index, bytesAName, 0, lengthAName);
		tRetrieved.alterName = (string)Protocol.Deserialize (bytesAName);
		index += bytesAName.Length;
		int lengthModelName;
		Protocol.Deserialize (out lengthModelName, data, ref index);
		CheckLength (lengthModelName, data, index);
		byte[] bytesModelName = new byte [lengthModelName];
		Array.Copy (data, index, bytesModelName, 0, lengthModelName);
		tRetrieved.modelName = (string)Protocol.Deserialize (bytesModelName);
		index += bytesModelName.Length;
		int lengthStat;
		Protocol.Deserialize (out lengthStat, data, ref index);
		CheckLength (lengthStat, data, index);
		byte[] bytesStat = new byte [lengthStat];
		Array.Copy (data, index, bytesStat, 0, lengthStat);
		tRetrieved.statMap = (Dictionary<string, float>)Protocol.Deserialize (bytesStat);
		index += bytesStat.Length;
		int lengthStatUpgrade;
		Protocol.Deserialize (out lengthStatUpgrade, data, ref index);
		CheckLength (lengthStatUpgrade, data, index);
		byte[] bytesStatUpgrade = new byte [lengthStatUpgrade];
		Array.Copy (data, index, bytesStatUpgrade, 0, lengthStatUpgrade);
		tRetrieved.statUpgradeMap = (Dictionary<string, float>)Protocol.Deserialize (bytesStatUpgrade);
		index += bytesStatUpgrade.Length;
		int lengthStatType;
		Protocol.Deserialize (out lengthStatType, data, ref index);
		CheckLength (lengthStatType, data, index);
		byte[] bytesStatType = new byte [lengthStatType];
		Array.Copy (data, index, bytesStatType, 0, lengthStatType);
		string statTypeName = (string)Protocol.Deserialize (bytesStatType);
		// Enum.Parse throws if the received name is not a CharacterStatType member.
		tRetrieved.characterStatType = (CharacterStatType)Enum.Parse (typeof(CharacterStatType), statTypeName);
		index += bytesStatType.Length;
		int lengthItemMap;
		Protocol.Deserialize (out lengthItemMap, data, ref index);
		CheckLength (lengthItemMap, data, index);
		byte[] bytesItemMap = new byte [lengthItemMap];
		Array.Copy (data, index, bytesItemMap, 0, lengthItemMap);
		// The getter first builds the default six-slot map, which is cleared and then replaced by
		// the received map of item ids.
		tRetrieved.itemMap.Clear ();
		tRetrieved.itemMap = (Dictionary<string, string>)Protocol.Deserialize (bytesItemMap);
		index += bytesItemMap.Length;
		int lengthPet;
		Protocol.Deserialize (out lengthPet, data, ref index);
		CheckLength (lengthPet, data, index);
		byte[] bytesPet = new byte [lengthPet];
		Array.Copy (data, index, bytesPet, 0, lengthPet);
		// Receives the pet id written by Serialize and stores it directly, skipping the lazy
		// SaveData read in the getter.
		tRetrieved.equippedPet = (string)Protocol.Deserialize (bytesPet);
		index += bytesPet.Length;
		// The two trailing ints are read without a CheckLength call.
		Protocol.Deserialize (out tRetrieved.level, data, ref index);
		Protocol.Deserialize (out tRetrieved.index, data, ref index);

		return tRetrieved;
	}

	private static void CheckLength (int length, byte[] data, int index)
	{
		// Example: with 100 bytes of data and index at 10, a prefix of 95 is rejected because only
		// 90 bytes remain.
		if (length < 0 || length > data.Length - index) {
			throw new ArgumentException ("Invalid length prefix in CharacterData payload.");
		}
	}

	public override string ToString ()
	{
		// Reading characterFirstName and characterLastName here fills their caches, and a null
		// characterName throws.
		return string.Format ("[CharacterData: uid={0}, modelName = {1}, name firstName={2}, lastName={3}, noSpaceName={4}, ]", uid, modelName, characterFirstName, characterLastName, characterNoSpaceName);
	}
}
