// Stand-in for NGUI's Localization: English texts by key from Resources/Localization.txt.
using System;
using System.Collections.Generic;
using System.IO;

public class Localization
{
	static Dictionary<string, string> _texts;
	static Dictionary<string, string> texts { get { return _texts ?? (_texts = Load()); } }

	// The text of the key, or the key itself when it has none.
	public static string Get(string key)
	{
		string text;
		return key != null && texts.TryGetValue(key, out text) ? text : key;
	}

	// Lines `KEY,English text`: the text is everything after the first comma.
	static Dictionary<string, string> Load()
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
		if (!File.Exists(path))
			return result;
		foreach (string raw in File.ReadAllLines(path))
		{
			string line = raw.TrimEnd('\r');
			int comma = line.IndexOf(',');
			if (comma > 0)
				result[line.Substring(0, comma)] = line.Substring(comma + 1);
		}
		return result;
	}
}
