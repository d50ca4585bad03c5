using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class PlayerDataController
{
	public static PlayerDataController instance { get; set; }
	public PlayerDataController.MatchType matchType { get; set; }
	public string name { get; set; }
	public int gangIndex { get; set; }
	public int gold { get; set; }
	public int cash { get; set; }
	public int userLevel { get; set; }
	public int stageLevel { get; set; }
	public int prestigeLevel { get; set; }
	public int latestMapPointIndex { get; set; }
	public float adsStatBonusMultiplier { get; set; }
	public bool isStage0 { get; set; }
	public bool isGDAPMode { get; set; }
	public bool isTutorial { get; set; }
	public bool didRetryGameScene { get; set; }
	public bool isXmasEvent { get; set; }
	public bool isHalloweenEvent { get; set; }
	public bool hasSeenExtortTutorial { get; set; }
	public bool didReceiveMechaBugmanSet { get; set; }
	public List<string> kTeamMembers { get; set; }
	public List<string> extortCooldowns { get; set; }
	public Dictionary<string, string> inventory { get; set; }
	public Dictionary<string, string> ownedPets { get; set; }
	public Dictionary<string, bool> mainmenuUnlockableCharacterMap { get; set; }
	public int GetActiveMembersCount { get; set; }
	public CharacterData GetMainMember { get; set; }
	public CharacterData GetActiveMember(int index) { throw new NotImplementedException(); }
	public CharacterData GetMember(int index) { throw new NotImplementedException(); }
	public CharacterData GetDefaultGangLeader() { throw new NotImplementedException(); }
	public void AddMember(CharacterData cdata) { throw new NotImplementedException(); }
	public void AddMemberDefaultGang(string userName) { throw new NotImplementedException(); }
	public float GetGachaStat(CharacterData.StatType type) { throw new NotImplementedException(); }
	public string GetItemIDFromItemCharacterMap(string inventoryId, string characterUid) { throw new NotImplementedException(); }
	public string GetPetIDFromPetOwners(string petKey, string characterUid) { throw new NotImplementedException(); }
	public void AddItemToInventory(string itemId) { throw new NotImplementedException(); }
	public void SaveInventory() { throw new NotImplementedException(); }
	public bool DidReceiveEventReward(string eventId) { throw new NotImplementedException(); }
	public void ReceiveEventReward(string eventId) { throw new NotImplementedException(); }
	public void SetUnlockMainMenuUnlockable(string unlockableName, bool isUnlocked) { throw new NotImplementedException(); }
	public void ResetData() { throw new NotImplementedException(); }
	public void EnablePrestige() { throw new NotImplementedException(); }
	public enum MatchType
	{
		MainTarget,
	}
}
