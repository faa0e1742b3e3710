using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's text, read from Resources/Strings: one KEY=Text a line.
/// </summary>
public class StringTable {

	Dictionary<string, string> strings = new Dictionary<string, string>();

	public StringTable() {
		TextAsset table = Resources.Load("Strings") as TextAsset;
		foreach(string line in table.text.Split('\n')) {
			int split = line.IndexOf('=');
			if(split > 0) {
				strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
			}
		}
	}

	/// <summary>
	/// The text for key, or the key itself when the table lacks it.
	/// </summary>
	public string Get(string key) {
		string text;
		return(strings.TryGetValue(key, out text) ? text : key);
	}
}
