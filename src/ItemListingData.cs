using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Lazily created singleton reading ItemListing: the equipment items, keyed by id.
/// </summary>
public class ItemListingData
{
	private const string ITEM_LISTING_PATH = "TextAssets/ItemListing"; // Inside Resources

	private const string NO_SET = "NA";

	private Dictionary<string, Item> items = new Dictionary<string, Item> ();

	private ItemListingData ()
	{
		Initialize ();
	}

	private static ItemListingData _instance = null;
	public static ItemListingData instance {
		get { return _instance ?? (_instance = new ItemListingData ()); }
		set { _instance = value; }
	}

	private void Initialize ()
	{
		// Rows: id,name,type,attack,health,critical,specialEffect,setID,setName,shopSpriteName.
		string[] lines = (Resources.Load (ITEM_LISTING_PATH) as TextAsset).text.Split ('\n');
		for (int lineIndex = 1; lineIndex < lines.Length; lineIndex++) {
			if (string.IsNullOrEmpty (lines [lineIndex])) continue;

			string[] cells = lines [lineIndex].Split (',');
			items.Add (cells [0], new Item (cells [0], cells [1], (ItemType)Enum.Parse (typeof(ItemType), cells [2]),
				ParseFloat (cells [3]), ParseFloat (cells [4]), ParseFloat (cells [5]), cells [6], cells [7], cells [8], cells [9]));
		}
	}

	private static float ParseFloat (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Null for an unknown id (also for null and "Default", the empty slot).
	/// </summary>
	public Item GetSpecificItem (string itemId)
	{
		Item item;
		return itemId != null && items.TryGetValue (itemId, out item) ? item : null;
	}

	/// <summary>
	/// True when the given set ids are all the same listed set (the ids of worn pieces, one per
	/// slot). An item outside any set ("NA") never completes one.
	/// </summary>
	public bool CheckSet (string[] setIds)
	{
		if (setIds == null || setIds.Length == 0 || setIds [0] == NO_SET) {
			return false;
		}
		for (int i = 1; i < setIds.Length; i++) {
			if (setIds [i] != setIds [0]) {
				return false;
			}
		}
		foreach (Item item in items.Values) {
			if (item.setID == setIds [0]) {
				return true;
			}
		}
		return false;
	}
}
