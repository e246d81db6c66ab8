using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's runes and which hero wears which rune in each of the four slots.
/// </summary>
public class WorldWarRuneData
{
	public class RuneInfo
	{
		public int id;
		public int sysid;
		public int upgrade;
		public int enchant;
		// The hero wearing the rune, 0 for none.
		public int heroid;
		// The enchant properties, "prop:value:quality" joined by ';', or null before any enchant.
		public string pro_ex;
		public int cpi;
		public int shape;
		// The sort key of the rune list.
		public long ccr;
	}

	public class RunePro
	{
		public string prop;
		public int value;
		public int quality;
	}

	public ArrayList runeList = new ArrayList ();
	// Hero pid to a JsonData of slot "1".."4" to rune id.
	public Hashtable heroRuneHash = new Hashtable ();
	// Hero pid to the slots (1 to 4) that have a better rune to wear.
	public Dictionary<int, ArrayList> runeTipList = new Dictionary<int, ArrayList> ();

	// The icon's place in the frame for the shapes 1 to 4.
	private static Vector3[] iconPos = { new Vector3 (0f, 4f), new Vector3 (4f, 0f), new Vector3 (0f, -4f), new Vector3 (-4f, 0f) };

	public void init (JsonData data)
	{
		runeList.Clear ();
		heroRuneHash.Clear ();
		JsonData runes = data ["runes"];
		for (int i = 0; i < runes.Count; i++) {
			runeList.Add (Data.role.json2info<RuneInfo> (runes [i]));
		}
		RefreshHeroRuneHash (data);
	}

	public RuneInfo GetRuneInfoById (int id)
	{
		foreach (RuneInfo info in runeList) {
			if (info.id == id) {
				return info;
			}
		}
		return null;
	}

	public Hashtable GetRuneProHash (string pro_ex)
	{
		Hashtable hash = new Hashtable ();
		string[] list = pro_ex.Split (new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < list.Length; i++) {
			string[] arr = list [i].Split (':');
			RunePro pro = new RunePro ();
			pro.prop = arr [0];
			pro.value = int.Parse (arr [1]);
			pro.quality = int.Parse (arr [2]);
			hash [i + 1] = pro;
		}
		return hash;
	}

	public Vector3 GetIconLocalPos (int shape)
	{
		return iconPos [(shape - 1) % iconPos.Length];
	}

	/// <summary>
	/// Takes the heroes' slots, rune power and suits from a server answer, and marks each rune with
	/// the hero now wearing it.
	/// </summary>
	public void RefreshHeroRuneHash (JsonData data)
	{
		JsonData heroes = data ["heroes"];
		for (int i = 0; i < heroes.Count; i++) {
			int pid = (int)heroes [i] ["pid"];
			heroRuneHash [pid] = heroes [i] ["runes"];
			HeroInfo hero = (HeroInfo)Data.hero.heroHash [pid];
			if (hero != null) {
				hero.rune_cpi = (int)heroes [i] ["rune_cpi"];
				hero.rune_suit = heroes [i] ["rune_suit"];
			}
		}
		foreach (RuneInfo info in runeList) {
			info.heroid = 0;
		}
		foreach (DictionaryEntry de in heroRuneHash) {
			foreach (string slot in ((JsonData)de.Value).Keys) {
				RuneInfo info = GetRuneInfoById (Convert.ToInt32 (((JsonData)de.Value) [slot].ToString ()));
				if (info != null) {
					info.heroid = (int)de.Key;
				}
			}
		}
	}

	/// <summary>
	/// A lineup hero's slot gets a hint when a rune nobody wears fits it with more power than the
	/// rune in it.
	/// </summary>
	public void CheckRuneTipList ()
	{
		runeTipList.Clear ();
		foreach (DictionaryEntry de in Data.hero.fightList) {
			HeroInfo hero = (HeroInfo)de.Value;
			JsonData slots = (JsonData)heroRuneHash [hero.pid];
			ArrayList tips = new ArrayList ();
			for (int slot = 1; slot <= 4; slot++) {
				int worn = 0;
				if (slots != null && ((IDictionary)slots).Contains (slot.ToString ())) {
					worn = GetRuneInfoById (Convert.ToInt32 (slots [slot.ToString ()].ToString ())).cpi;
				}
				foreach (RuneInfo info in runeList) {
					if (info.heroid == 0 && info.shape == slot && info.cpi > worn) {
						tips.Add (slot);
						break;
					}
				}
			}
			if (tips.Count > 0) {
				runeTipList [hero.pid] = tips;
			}
		}
	}
}
