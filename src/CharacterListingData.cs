using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class CharacterListingData
{
	public static CharacterListingData instance { get; set; }
	public int maxLevel { get; set; }
	public int defaultMinionCount { get; set; }
	public Dictionary<string, CharacterData> characterMap { get; set; }
	public Dictionary<CharacterData.StatType, StatDefaults> statDefaultsMap { get; set; }
	public CharacterData GetCharacterByModelName(string modelName) { throw new NotImplementedException(); }
	public CharacterData GetCharacterByIndex(int index) { throw new NotImplementedException(); }
	public string GetCharacterModelName(CharacterData cdata) { throw new NotImplementedException(); }
	public GameObject InstantiateMainMenuUMACharacter(CharacterData cdata) { throw new NotImplementedException(); }
	public IEnumerator SetupMainMenuUMACharacter(GameObject go, CharacterData cdata) { throw new NotImplementedException(); }
	public CharacterData CreateRandomEnemyCharacter(string modelName, int level) { throw new NotImplementedException(); }
	public CharacterData CreateRandomEnemyCharacter(string modelName, int level, int index, DBGender gender) { throw new NotImplementedException(); }
	public void SetCharacterRandomBaseStatUpgrade(CharacterData cdata) { throw new NotImplementedException(); }
}
