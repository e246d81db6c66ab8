/*
 * Each call reads the whole file for its key afresh, and SetString rewrites that file, so no
 * values are held in memory between calls.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Settings kept between runs. A key "FILE?tag=TAG" is kept as TAG in the file FILE under the
/// data folder, one "TAG=value" a line.
/// </summary>
public static class PlayerPrefsUtility
{
	public static bool HasKey (string key)
	{
		string tag;
		// A missing file reads as empty, so HasKey is false and GetString gives an empty string.
		return Read (key, out tag).ContainsKey (tag);
	}

	public static string GetString (string key)
	{
		string tag, value;
		return Read (key, out tag).TryGetValue (tag, out value) ? value : string.Empty;
	}

	public static void SetString (string key, string value)
	{
		string tag;
		Dictionary<string, string> values = Read (key, out tag);
		// Other tags in the same file are kept and written back along with the new value.
		values [tag] = value;
		List<string> lines = new List<string> ();
		foreach (KeyValuePair<string, string> pair in values) {
			lines.Add (pair.Key + "=" + pair.Value);
		}
		Directory.CreateDirectory (Application.persistentDataPath);
		File.WriteAllLines (FilePath (key), lines);
	}

	private static string FilePath (string key)
	{
		return Path.Combine (Application.persistentDataPath, StringUtil.Split (key, "?tag=") [0]);
	}

	private static Dictionary<string, string> Read (string key, out string tag)
	{
		// For "settings?tag=music", the file is settings and the tag is music.
		tag = StringUtil.Split (key, "?tag=") [1];
		Dictionary<string, string> values = new Dictionary<string, string> ();
		if (File.Exists (FilePath (key))) {
			foreach (string line in File.ReadAllLines (FilePath (key))) {
				int index = line.IndexOf ('=');
				// Lines split at their first '=', so values may contain '='. Lines with no '=' or
				// an empty name are skipped, and a repeated name keeps its last value.
				if (index > 0) {
					values [line.Substring (0, index)] = line.Substring (index + 1);
				}
			}
		}
		return values;
	}
}
