using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Lazily created singleton reading RandomCharacterStatListing: for each CharacterStatType, the
/// share of level growth each stat gets (1 = 100%).
/// </summary>
public class RandomCharacterStatListingData
{
	private const string RANDOM_CHARACTER_STAT_LISTING_PATH = "TextAssets/RandomCharacterStatListing"; // Inside Resources

	private Dictionary<CharacterStatType, Dictionary<CharacterData.StatType, float>> percentages = new Dictionary<CharacterStatType, Dictionary<CharacterData.StatType, float>> ();

	private RandomCharacterStatListingData ()
	{
		Initialize ();
	}

	private static RandomCharacterStatListingData _instance = null;
	public static RandomCharacterStatListingData instance {
		get { return _instance ?? (_instance = new RandomCharacterStatListingData ()); }
		// Assigning null makes the next get read the listing again.
		set { _instance = value; }
	}

	private void Initialize ()
	{
		// Header: characterStatType, then one column per CharacterData.StatType name.
		string[] lines = (Resources.Load (RANDOM_CHARACTER_STAT_LISTING_PATH) as TextAsset).text.Split ('\n');
		string[] header = lines [0].Split (',');
		for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++) {
			if (string.IsNullOrEmpty (lines [lineIndex])) continue;

			string[] cells = lines [lineIndex].Split (',');
			Dictionary<CharacterData.StatType, float> row = new Dictionary<CharacterData.StatType, float> ();
			for (int i = 1; i < header.Length; i++) {
				row.Add ((CharacterData.StatType)Enum.Parse (typeof(CharacterData.StatType), header [i]), float.Parse (cells [i], CultureInfo.InvariantCulture));
			}
			percentages.Add ((CharacterStatType)Enum.Parse (typeof(CharacterStatType), cells [0]), row);
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException when the listing has no value for that pair.
	/// </summary>
	public float GetCharacterStatInfoPercentage (CharacterStatType characterStatType, CharacterData.StatType type)
	{
		return percentages [characterStatType] [type];
	}
}
