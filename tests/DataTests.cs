/*
 * Checks the player and character data through xUnit facts that drive the shared
 * PlayerDataController and SaveData singletons directly. Most tests first build a gang with
 * StartGang, then change levels, stats, items or pets and assert on the values the data classes
 * compute from the listings. Tests that call Restart read everything back afterwards through the
 * same singletons, so they pass only if the data was written to SaveData and loaded again. Items,
 * pets and gacha bonuses are put straight into SaveData dictionaries instead of being bought,
 * which keeps each test to the one rule it checks.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Xunit;

// The player's and characters' data: levelling, stats and prices from the listings, saving across
// a restart, network packing; then the rules those rest on.
public class DataTests : GameTest
{
	/// <summary>
	/// This is a getter rather than a stored field, so every use after Restart asks
	/// PlayerDataController.instance again instead of keeping a reference taken before it.
	/// </summary>
	static PlayerDataController player {
		get { return PlayerDataController.instance; }
	}

	// A new player who chose gang 0 (Alex) and typed a name, as the login does.
	static CharacterData StartGang(string userName = "Kim Lee")
	{
		// gangIndex is set before AddMemberDefaultGang because that call builds the members of the
		// chosen gang, as the gang 11 test below shows.
		player.gangIndex = 0;
		player.name = userName;
		player.AddMemberDefaultGang(userName);
		return player.GetMainMember;
	}

	#region Levelling, listings, saving and packing

	[Fact]
	public void AddXPLevelsUpSeveralTimesWithCarryOverAndSaves()
	{
		CharacterData leader = StartGang();

		// Level 1 needs 25 and level 2 needs 45: 80 gives level 3 with 10 left over.
		Assert.True(leader.AddXP(80));

		Assert.Equal(3, leader.level);
		Assert.Equal(10f, leader.exp);
		// prevLevel keeps the level from before the call (1), not the level before the last step
		// (2).
		Assert.Equal(1, leader.prevLevel);
		// There is no Save call between AddXP and Restart, so the level and leftover exp read back
		// afterwards must have been stored by AddXP itself.
		Restart();
		Assert.Equal(3, player.GetMainMember.level);
		Assert.Equal(10f, player.GetMainMember.exp);
	}

	[Fact]
	public void StatsAndPricesComeFromListingsItemsPetAndGacha()
	{
		CharacterData leader = StartGang();
		// The first item added gets inventory key I1, which is the key SetItem equips below, and
		// SaveInventory stores it so the slot can be resolved.
		player.AddItemToInventory("HG0010");
		player.SaveInventory();
		leader.SetItem(ItemType.Headgear, "I1");
		// Owned pet key P1 maps to pet PT0001, and the gacha dictionary adds 3 to Attack only,
		// which is why Health below has no gacha part.
		SaveData.instance.SetDictionary<string>("ownedPets", new Dictionary<string, string> { { "P1", "PT0001" } });
		SaveData.instance.SetDictionary<float>("gachaStats", new Dictionary<string, float> { { "Attack", 3f } });
		leader.equippedPet = "P1";

		// Alex is Balanced (100%): at user level 1, attack grows (2 + 0.2) × 1; the Mecha Bugman
		// helmet adds 4, pet PT0001 adds 2 and the gacha 3.
		Assert.Equal(2.2f + 3f + 4f + 2f, leader.GetComputedBaseStatFromUserLevelWithGachaAndItems(CharacterData.StatType.Attack), 4);
		// Health has no gacha: (10 + 1) × 1 + pet 10.
		Assert.Equal(11f + 10f, leader.GetComputedBaseStatFromUserLevelWithGachaAndItems(CharacterData.StatType.Health), 4);
		// Critical: the default 10% plus the helmet's 2%.
		Assert.Equal(0.12f, leader.GetCriticalChance(), 4);
		// A point of upgrade level 0 costs 100 / 5; five points reach level 1: (100 + 50) / 5.
		Assert.Equal(20f, leader.GetStatUpgradePricePartition(CharacterData.StatType.Attack));
		leader.AddStatUpgrade(CharacterData.StatType.Attack, 5);
		Assert.Equal(30f, leader.GetStatUpgradePricePartition(CharacterData.StatType.Attack));
		// After five points, one upgrade level, the upgrade adds 2.2 attack, the same figure as
		// the Balanced level-1 growth above.
		Assert.Equal(2.2f, leader.GetComputedUpgradeStat(CharacterData.StatType.Attack), 4);
	}

	[Fact]
	public void SaveLoadAndDeleteSurviveARestart()
	{
		CharacterData leader = StartGang();
		// A new player's cash is 1000, as the 1250 asserted after the restarts shows.
		player.cash += 250;
		leader.userName = "Kim Park";
		leader.SetStat(CharacterData.StatType.Defence, 7f);
		leader.Save();
		// Both uids are read before Restart so that the same members can be checked after the
		// reload.
		string leaderUid = leader.uid;
		string minionUid = player.kTeamMembers[3];

		Restart();
		// Delete runs on a member of the reloaded team, and the second Restart checks that its
		// removal was stored.
		player.GetMember(3).Delete();

		Restart();
		// The player's name is still the one StartGang set, while the leader's userName is the
		// changed value saved later, so the two are stored separately.
		Assert.Equal("Kim Lee", player.name);
		Assert.Equal(0, player.gangIndex);
		Assert.Equal(1250, player.cash);
		Assert.Equal(4, player.kTeamMembers.Count);
		CharacterData loaded = new CharacterData(leaderUid, false);
		Assert.Equal("Kim Park", loaded.userName);
		Assert.Equal("Alex", loaded.modelName);
		Assert.Equal("Alex Carter", loaded.characterName);
		Assert.Equal(7f, loaded.GetStat(CharacterData.StatType.Defence));
		Assert.Equal(CharacterStatType.Balanced, loaded.characterStatType);
		// The key made of userName and a uid is how these tests tell whether a member's saved data
		// still exists.
		Assert.False(SaveData.instance.HasKey("userName" + minionUid));
	}

	[Fact]
	public void SerializeRoundTripsEveryFieldThroughPhotonProtocol()
	{
		StartGang();
		// Member 2 is a minion, so the round trip is checked on a member that is not the leader,
		// and its index 2 must survive.
		CharacterData minion = player.GetMember(2);
		player.AddItemToInventory("UB0010");
		player.SaveInventory();
		SaveData.instance.SetDictionary<string>("ownedPets", new Dictionary<string, string> { { "P1", "PT0002" } });
		minion.SetItem(ItemType.UpperBody, "I1");
		minion.equippedPet = "P1";
		minion.alterName = "The Fist";
		// 30 exp from level 1 passes the 25 needed for level 2 with 5 left over, so the copy must
		// report level 2.
		minion.AddXP(30);
		minion.SetStat(CharacterData.StatType.Health, 12.5f);
		minion.AddStatUpgrade(CharacterData.StatType.Stamina, 3);

		Assert.False(MultiplayerManager.isMultiplayer); // the type is registered with Photon from here
		// This is a full round trip through Photon's Protocol, and the assertions then compare the
		// copy with the original field by field.
		CharacterData copy = (CharacterData)Protocol.Deserialize(Protocol.Serialize(minion));

		Assert.Equal(minion.uid, copy.uid);
		Assert.Equal(minion.userName, copy.userName);
		Assert.Equal(minion.characterName, copy.characterName);
		Assert.Equal("The Fist", copy.alterName);
		Assert.Equal(minion.modelName, copy.modelName);
		Assert.Equal(minion.statMap, copy.statMap);
		Assert.Equal(12.5f, copy.GetStat(CharacterData.StatType.Health));
		Assert.Equal(minion.statUpgradeMap, copy.statUpgradeMap);
		Assert.Equal(3f, copy.GetStatUpgrade(CharacterData.StatType.Stamina));
		Assert.Equal(minion.characterStatType, copy.characterStatType);
		// Slots travel as item ids and the pet as its id: the receiver has no inventory keys.
		Assert.Equal("UB0010", copy.itemMap["UpperBody"]);
		Assert.Equal("Default", copy.itemMap["Headgear"]);
		// All six slots travel, and unequipped slots arrive as "Default".
		Assert.Equal(6, copy.itemMap.Count);
		Assert.Equal("PT0002", copy.equippedPet);
		Assert.Equal(2, copy.level);
		Assert.Equal(2, copy.index);
	}

	[Fact]
	public void DeserializeRefusesABadLengthPrefix()
	{
		CharacterData leader = StartGang();
		byte[] bytes = CharacterData.Serialize(leader);
		int offset = 0;
		// Photon writes the int into the first bytes of the buffer, so the length prefix now
		// claims the whole buffer's length even though fewer bytes follow it.
		Protocol.Serialize(bytes.Length, bytes, ref offset); // the uid's prefix now runs past the end

		// Deserialize has to compare the prefix with the bytes that remain and throw
		// ArgumentException instead of reading past the end.
		Assert.Throws<ArgumentException>(() => CharacterData.Deserialize(bytes));
	}

	#endregion

	#region Rules

	[Fact]
	public void AddXPStopsLevellingAt99()
	{
		CharacterData leader = StartGang();
		// Setting level directly bypasses the levelling path, so exp is still 0 before this call.
		leader.level = 98;

		// Level 98 needs (98 × 98 + 98 + 3) × 5 = 48525.
		Assert.True(leader.AddXP(48525f + 100f));
		// 48625 minus the 48525 needed leaves exactly 100 exp at level 99.
		Assert.Equal(99, leader.level);
		Assert.Equal(100f, leader.exp);

		// At 99, AddXP returns false but still adds the exp: 100 + 1000000 = 1000100.
		Assert.False(leader.AddXP(1000000f));
		Assert.Equal(99, leader.level);
		Assert.Equal(1000100f, leader.exp);

		// Levels gained in one call stop at 99 too.
		leader.level = 98;
		leader.exp = 0f;
		// It returns true because the level still rises from 98 to 99, even though the xp would
		// cover many more levels.
		Assert.True(leader.AddXP(1000000f));
		Assert.Equal(99, leader.level);
	}

	[Fact]
	public void AddXPShortOfTheRequirementKeepsTheLevel()
	{
		CharacterData leader = StartGang();

		// 24 is one short of the 25 that level 1 needs, so AddXP returns false and the level
		// stays.
		Assert.False(leader.AddXP(24));
		Assert.Equal(1, leader.level);
		// The one extra point makes exactly 25, which leaves 0 exp with nothing carried over.
		Assert.True(leader.AddXP(1));
		Assert.Equal(2, leader.level);
		Assert.Equal(0f, leader.exp);
	}

	[Fact]
	public void TheDefaultGangIsTheLeaderAndMinionsOfTheChosenGang()
	{
		// StartGang is skipped here so that a different gang index is used, and the name passed in
		// becomes the leader's userName.
		player.gangIndex = 11;
		player.AddMemberDefaultGang("Ann");

		// The team is the leader plus the listing's defaultMinionCount, and all of them are
		// active.
		Assert.Equal(1 + CharacterListingData.instance.defaultMinionCount, player.GetActiveMembersCount);
		Assert.Equal("Mother", player.GetMainMember.modelName);
		Assert.Equal("Ann", player.GetMainMember.userName);
		for (int i = 1; i < player.GetActiveMembersCount; i++)
		{
			Assert.Contains("Minion", CharacterListingData.instance.GetCharacterModelName(player.GetActiveMember(i)));
			Assert.Equal(DBGender.Male, player.GetActiveMember(i).gender);
			Assert.Equal(i, player.GetActiveMember(i).index);
			Assert.Equal(player.kTeamMembers[i], player.GetMember(i).uid);
		}
	}

	[Fact]
	public void OnlyTheFirstMembersOfTheTeamAreActive()
	{
		StartGang();
		CharacterData extra = CharacterListingData.instance.CreateRandomEnemyCharacter("Tyler", 1);
		player.AddMember(extra);
		// The same CharacterData is added twice, and the assertions fix what the team then holds:
		// five uids, four of them active, with extra at position 4.
		player.AddMember(extra);

		Assert.Equal(5, player.kTeamMembers.Count);
		Assert.Equal(4, player.GetActiveMembersCount);
		Assert.Same(extra, player.GetMember(4));
		// GetActiveMember past the active count throws ArgumentOutOfRangeException, while
		// GetMember reaches the same position.
		Assert.Throws<ArgumentOutOfRangeException>(() => player.GetActiveMember(4));
	}

	[Fact]
	public void CharacterStatTypeScalesLevelGrowth()
	{
		// A bare CharacterData with only the model name and stat type set is enough for
		// GetCharacterTypeStat.
		CharacterData tank = new CharacterData();
		tank.modelName = "Joe";
		tank.characterStatType = CharacterStatType.Tank;

		// Tank: 120% of defence growth and 80% of attack growth; at level 10 defence grows (2 + 2) × 10.
		Assert.Equal(4f * 10f * 1.2f, tank.GetCharacterTypeStat(CharacterData.StatType.Defence, 10), 3);
		// Attack at level 10 grows by the same 40 as defence, so 80% of it is 32, against 40 × 1.2
		// = 48 for defence.
		Assert.Equal(4f * 10f * 0.8f, tank.GetCharacterTypeStat(CharacterData.StatType.Attack, 10), 3);
	}

	[Fact]
	public void RandomBaseStatUpgradeAddsOneLevelStepToOneStatUnsaved()
	{
		CharacterData enemy = CharacterListingData.instance.CreateRandomEnemyCharacter("Jiro", 5);

		// Exactly one stat should change, by that stat's upgrade value at the enemy's level 5
		// taken from statDefaultsMap.
		CharacterListingData.instance.SetCharacterRandomBaseStatUpgrade(enemy);

		List<string> raised = new List<string>();
		foreach (KeyValuePair<string, float> stat in enemy.statMap)
			if (stat.Value != 0f) raised.Add(stat.Key);
		Assert.Single(raised);
		CharacterData.StatType type = (CharacterData.StatType)Enum.Parse(typeof(CharacterData.StatType), raised[0]);
		Assert.Equal(CharacterListingData.instance.statDefaultsMap[type].GetUpgradeStatValue(5), enemy.GetStat(type));
		// The enemy is never saved, so no userName key exists for its uid.
		Assert.False(SaveData.instance.HasKey("userName" + enemy.uid));
	}

	[Fact]
	public void ItemsMissingFromInventoryOrListingAddNothing()
	{
		StartGang();
		// The inventory is replaced with one key pointing at an id that no listing has, and
		// Restart makes the player load that inventory.
		SaveData.instance.SetDictionary<string>("inventory", new Dictionary<string, string> { { "I1", "XX9999" } });
		Restart();
		CharacterData leader = player.GetMainMember;
		leader.SetItem(ItemType.Headgear, "I1");
		// I7 is not in the inventory at all, so that slot reads back as "Default".
		leader.SetItem(ItemType.Footgear, "I7");

		Assert.Equal(0f, leader.GetBonusAttackFromItems());
		Assert.Null(ItemListingData.instance.GetSpecificItem("XX9999"));
		Assert.Equal("Default", player.GetItemIDFromItemCharacterMap("I7", leader.uid));
		Assert.Equal("NE", player.GetPetIDFromPetOwners("P9", leader.uid));
	}

	[Fact]
	public void CheckSetNeedsOneListedSet()
	{
		ItemListingData items = ItemListingData.instance;

		Assert.True(items.CheckSet(new[] { "PM0001", "PM0001", "PM0001", "PM0001" }));
		// Three PM0004 ids pass, so a set does not always need four, while a mixed set, four NA
		// ids or an id that is not listed fail.
		Assert.True(items.CheckSet(new[] { "PM0004", "PM0004", "PM0004" }));
		Assert.False(items.CheckSet(new[] { "PM0001", "PM0002", "PM0001", "PM0001" }));
		Assert.False(items.CheckSet(new[] { "NA", "NA", "NA", "NA" }));
		Assert.False(items.CheckSet(new[] { "PM0999", "PM0999", "PM0999", "PM0999" }));
	}

	[Fact]
	public void InventoryEventRewardsUnlockablesAndCooldownsAreSaved()
	{
		player.AddItemToInventory("HG0010");
		// Adding the same id twice gives two inventory keys, I1 and I2, and their order must also
		// survive the reload.
		player.AddItemToInventory("HG0010");
		player.SaveInventory();
		player.ReceiveEventReward("XMAS2017");
		player.extortCooldowns = new List<string> { "a", "b" };
		// The first unlockable, if any, is switched on so that the loop below can tell it from the
		// rest; with an empty map that loop checks nothing.
		string unlockable = FirstUnlockable();
		if (unlockable != null)
			player.SetUnlockMainMenuUnlockable(unlockable, true);

		Restart();
		Assert.Equal(new[] { "I1", "I2" }, new List<string>(player.inventory.Keys).ToArray());
		Assert.True(player.DidReceiveEventReward("XMAS2017"));
		Assert.False(player.DidReceiveEventReward("HALLOWEEN2017"));
		Assert.Equal(new List<string> { "a", "b" }, player.extortCooldowns);
		foreach (KeyValuePair<string, bool> u in player.mainmenuUnlockableCharacterMap)
			Assert.Equal(u.Key == unlockable, u.Value);
	}

	/// <summary>
	/// Returns the first key in the map's enumeration order, or null when the map is empty.
	/// </summary>
	static string FirstUnlockable()
	{
		foreach (string name in player.mainmenuUnlockableCharacterMap.Keys)
			return name;
		return null;
	}

	[Fact]
	public void ResetDataWipesThePlayerAndTheMembers()
	{
		CharacterData leader = StartGang();
		// Gold is set to 99 first, so the 10 after ResetData shows that the value was reset and
		// not merely left unchanged.
		player.gold = 99;

		player.ResetData();

		Assert.Equal(-1, player.gangIndex);
		Assert.Equal(10, player.gold);
		Assert.Empty(player.kTeamMembers);
		Assert.False(SaveData.instance.HasKey("userName" + leader.uid));
	}

	[Fact]
	public void PrestigeRaisesTheLevelAndRestartsProgress()
	{
		StartGang();
		player.stageLevel = 39;
		// Stage level 39 and user level 50 are set first so that the 0 and 1 afterwards show both
		// were reset, while the four team members stay.
		player.userLevel = 50;

		player.EnablePrestige();

		Assert.Equal(1, player.prestigeLevel);
		Assert.Equal(0, player.stageLevel);
		Assert.Equal(1, player.userLevel);
		Assert.Equal(4, player.kTeamMembers.Count);
	}

	#endregion
}
