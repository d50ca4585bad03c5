using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Key/value store of the player's data. PlayerPrefs is the store: nothing is cached here, so every
/// read sees the last write, and a new run sees what the previous one saved. Dictionaries are kept
/// as JSON text.
/// </summary>
public class SaveData
{
	private static SaveData _instance;
	public static SaveData instance {
		get { return _instance ?? (_instance = new SaveData ()); }
	}

	public int GetInt (string key)
	{
		return PlayerPrefs.GetInt (key);
	}

	public int GetInt (string key, int defaultValue)
	{
		return PlayerPrefs.GetInt (key, defaultValue);
	}

	public void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
	}

	public float GetFloat (string key)
	{
		return PlayerPrefs.GetFloat (key);
	}

	public float GetFloat (string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat (key, defaultValue);
	}

	public void SetFloat (string key, float value)
	{
		PlayerPrefs.SetFloat (key, value);
	}

	/// <summary>
	/// A missing key gives an empty string, as PlayerPrefs does.
	/// </summary>
	public string GetString (string key)
	{
		return PlayerPrefs.GetString (key);
	}

	public string GetString (string key, string defaultValue)
	{
		return PlayerPrefs.GetString (key, defaultValue);
	}

	public void SetString (string key, string value)
	{
		PlayerPrefs.SetString (key, value);
	}

	/// <summary>
	/// A missing or empty key gives a new empty dictionary: CharacterData.Load relies on it (an
	/// empty item map then falls back to its "Default" slots).
	/// </summary>
	public Dictionary<string, T> GetDictionary<T> (string key)
	{
		string json = PlayerPrefs.GetString (key);
		if (string.IsNullOrEmpty (json)) {
			return new Dictionary<string, T> ();
		}
		return JsonMapper.ToObject<Dictionary<string, T>> (json);
	}

	public void SetDictionary<T> (string key, Dictionary<string, T> value)
	{
		PlayerPrefs.SetString (key, JsonMapper.ToJson (value));
	}

	public bool HasKey (string key)
	{
		return PlayerPrefs.HasKey (key);
	}

	public void Delete (string key)
	{
		PlayerPrefs.DeleteKey (key);
	}
}
