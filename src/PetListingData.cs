using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Lazily created singleton reading PetListing: the pets, keyed by id.
/// </summary>
public class PetListingData
{
	private const string PET_LISTING_PATH = "TextAssets/PetListing"; // Inside Resources

	private Dictionary<string, Companion> pets = new Dictionary<string, Companion> ();

	private PetListingData ()
	{
		Initialize ();
	}

	private static PetListingData _instance = null;
	public static PetListingData instance {
		get { return _instance ?? (_instance = new PetListingData ()); }
		set { _instance = value; }
	}

	private void Initialize ()
	{
		// Rows: id,attack,defence,health,stamina,loyalty,bravery.
		string[] lines = (Resources.Load (PET_LISTING_PATH) as TextAsset).text.Split ('\n');
		for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++) {
			if (string.IsNullOrEmpty (lines [lineIndex])) continue;

			string[] c = lines [lineIndex].Split (',');
			pets.Add (c [0], new Companion (ParseFloat (c [1]), ParseFloat (c [2]), ParseFloat (c [3]), ParseFloat (c [4]), ParseFloat (c [5]), ParseFloat (c [6])));
		}
	}

	private static float ParseFloat (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Null for an unknown id (also for null and "NE", no pet).
	/// </summary>
	public Companion GetPetByID (string petId)
	{
		Companion pet;
		return petId != null && pets.TryGetValue (petId, out pet) ? pet : null;
	}
}
