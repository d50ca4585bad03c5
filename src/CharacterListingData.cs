using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Lazily created singleton holding the playable characters (CharacterListing: the 14 gang
/// leaders, then the minions) and the stat defaults (StatDefaultsListing). Listing characters are
/// templates: they are never saved.
/// </summary>
public partial class CharacterListingData
{
	private const string CHARACTER_LISTING_PATH = "TextAssets/CharacterListing"; // Inside Resources
	private const string STAT_DEFAULTS_LISTING_PATH = "TextAssets/StatDefaultsListing";

	private const string MINION_MODEL = "Minion";

	private List<CharacterData> characters = new List<CharacterData> ();

	private CharacterListingData ()
	{
		Initialize ();
	}

	private static CharacterListingData _instance = null;
	public static CharacterListingData instance {
		get { return _instance ?? (_instance = new CharacterListingData ()); }
		// Assigning null makes the next get read the listings again.
		set { _instance = value; }
	}

	/// <summary>
	/// Highest character level; AddXP stops levelling at 99 as well.
	/// </summary>
	public int maxLevel {
		get { return 99; }
	}

	/// <summary>
	/// Minions that join a new gang with its leader.
	/// </summary>
	public int defaultMinionCount {
		get { return 3; }
	}

	Dictionary<string, CharacterData> _characterMap;
	public Dictionary<string, CharacterData> characterMap {
		get { return _characterMap ?? (_characterMap = new Dictionary<string, CharacterData> ()); }
	}

	Dictionary<CharacterData.StatType, StatDefaults> _statDefaultsMap;
	public Dictionary<CharacterData.StatType, StatDefaults> statDefaultsMap {
		get { return _statDefaultsMap ?? (_statDefaultsMap = new Dictionary<CharacterData.StatType, StatDefaults> ()); }
	}

	private void Initialize ()
	{
		// CharacterListing rows: modelName,characterName ("First Last"),gender,characterStatType.
		// Row 0 is the header; a row's place in the file is its index.
		string[] lines = (Resources.Load (CHARACTER_LISTING_PATH) as TextAsset).text.Split ('\n');
		for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++) {
			if (string.IsNullOrEmpty (lines [lineIndex])) continue;

			string[] cells = lines [lineIndex].Split (',');
			CharacterData cdata = new CharacterData ();
			cdata.autoSave = false;
			cdata.modelName = cells [0];
			cdata.characterName = cells [1];
			cdata.userName = cells [1];
			cdata.gender = (DBGender)Enum.Parse (typeof(DBGender), cells [2]);
			cdata.characterStatType = (CharacterStatType)Enum.Parse (typeof(CharacterStatType), cells [3]);
			cdata.index = characters.Count;
			characters.Add (cdata);
			characterMap.Add (cdata.modelName, cdata);
		}

		// StatDefaultsListing rows: statType,upgradeBase,upgradeGrowth,costBase,costGrowth.
		lines = (Resources.Load (STAT_DEFAULTS_LISTING_PATH) as TextAsset).text.Split ('\n');
		for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++) {
			if (string.IsNullOrEmpty (lines [lineIndex])) continue;

			string[] cells = lines [lineIndex].Split (',');
			CharacterData.StatType type = (CharacterData.StatType)Enum.Parse (typeof(CharacterData.StatType), cells [0]);
			statDefaultsMap.Add (type, new StatDefaults (ParseFloat (cells [1]), ParseFloat (cells [2]), ParseFloat (cells [3]), ParseFloat (cells [4])));
		}
	}

	private static float ParseFloat (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The listing character of that model, or null if there is none.
	/// </summary>
	public CharacterData GetCharacterByModelName (string modelName)
	{
		CharacterData cdata;
		return modelName != null && characterMap.TryGetValue (modelName, out cdata) ? cdata : null;
	}

	/// <summary>
	/// Index 0..13 are the gang leaders in gang order, then come the minions. Throws when out of
	/// range.
	/// </summary>
	public CharacterData GetCharacterByIndex (int index)
	{
		return characters [index];
	}

	/// <summary>
	/// The listing model a character is made from. Minion models contain "Minion". Null when the
	/// character's model is not in the listing.
	/// </summary>
	public string GetCharacterModelName (CharacterData cdata)
	{
		CharacterData listed = GetCharacterByModelName (cdata.modelName);
		return listed == null ? null : listed.modelName;
	}

	/// <summary>
	/// A new level-`level` character of that model with a fresh uid and a random stat type. It is
	/// not saved: autoSave is off until the caller turns it on.
	/// </summary>
	public CharacterData CreateRandomEnemyCharacter (string modelName, int level)
	{
		CharacterData listed = GetCharacterByModelName (modelName);
		if (listed == null) {
			throw new ArgumentException ("No character with model name " + modelName);
		}
		return CreateCharacter (listed, level, listed.index);
	}

	/// <summary>
	/// A new minion for the gang whose leader has model `modelName`: one of the listing's minions of
	/// that gender, chosen at random, numbered `index` (minion silhouettes are picked by it). Not
	/// saved, like the other form.
	/// </summary>
	public CharacterData CreateRandomEnemyCharacter (string modelName, int level, int index, DBGender gender)
	{
		List<CharacterData> minions = new List<CharacterData> ();
		for (int i = 0; i < characters.Count; i++) {
			if (characters [i].modelName.Contains (MINION_MODEL) && characters [i].gender == gender) {
				minions.Add (characters [i]);
			}
		}
		if (minions.Count == 0) {
			throw new ArgumentException ("No " + gender + " minion in the character listing");
		}
		return CreateCharacter (minions [Random.Range (0, minions.Count)], level, index);
	}

	private CharacterData CreateCharacter (CharacterData listed, int level, int index)
	{
		CharacterData cdata = new CharacterData ();
		cdata.autoSave = false;
		cdata.uid = Guid.NewGuid ().ToString ("N");
		cdata.modelName = listed.modelName;
		cdata.characterName = listed.characterName;
		cdata.userName = listed.characterName;
		cdata.gender = listed.gender;
		cdata.level = level;
		cdata.index = index;
		Array types = Enum.GetValues (typeof(CharacterStatType));
		cdata.characterStatType = (CharacterStatType)types.GetValue (Random.Range (0, types.Length));
		return cdata;
	}

	/// <summary>
	/// Raises one stat, chosen at random, by one upgrade step of the character's level (the stat
	/// default's value at that level). Not saved here.
	/// </summary>
	public void SetCharacterRandomBaseStatUpgrade (CharacterData cdata)
	{
		CharacterData.StatType type = (CharacterData.StatType)Random.Range (0, Enum.GetNames (typeof(CharacterData.StatType)).Length);
		cdata.AddStat (type, statDefaultsMap [type].GetUpgradeStatValue (cdata.level));
	}
}
