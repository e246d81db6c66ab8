using System.Collections;
using LitJson;

/// <summary>
/// The player's heroes by pid, and the lineup by position 1 to fight_max.
/// </summary>
public class HeroData
{
	public Hashtable heroHash = new Hashtable ();
	public Hashtable fightList = new Hashtable ();

	public void init (JsonData heroes, JsonData lineup)
	{
		heroHash.Clear ();
		fightList.Clear ();
		for (int i = 0; i < heroes.Count; i++) {
			HeroInfo info = Data.role.json2info<HeroInfo> (heroes [i]);
			heroHash [info.pid] = info;
		}
		foreach (string pos in lineup.Keys) {
			fightList [int.Parse (pos)] = heroHash [(int)lineup [pos]];
		}
	}
}
