using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the game, read from Resources/language ("key=value" a line).
/// </summary>
public class Language
{
	private Dictionary<string, string> strings = new Dictionary<string, string> ();
	// Error code to error_code row, from the config once it is loaded.
	public Hashtable errorList;

	public Language ()
	{
		TextAsset t = Resources.Load ("language") as TextAsset;
		foreach (string line in StringUtil.Split (t.ToString (), "\n")) {
			int index = line.IndexOf ('=');
			if (index > 0) {
				strings [line.Substring (0, index).Trim ()] = line.Substring (index + 1).TrimEnd ('\r').Replace ("\\n", "\n");
			}
		}
	}

	public string GetString (string key)
	{
		return GetString (key, key);
	}

	public string GetString (string key, string defaultValue)
	{
		string value;
		return strings.TryGetValue (key, out value) ? value : defaultValue;
	}
}
