// Stand-in for the name word-filter plug-in: rejects names holding a word of its short list.
using System;

public class DialogueFilter
{
	static readonly string[] rudeWords = { "badword", "idiot", "stupid" };

	static DialogueFilter _instance;
	public static DialogueFilter Instance { get { return _instance ?? (_instance = new DialogueFilter()); } set { _instance = value; } }

	// True (rejected) when the name holds one of the words, in any case.
	public bool FilterName(string name)
	{
		if (string.IsNullOrEmpty(name))
			return false;
		foreach (string word in rudeWords)
		{
			if (name.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
				return true;
		}
		return false;
	}
}
