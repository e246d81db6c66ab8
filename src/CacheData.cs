/*
 * Instance reads the cache file the first time it is asked for while Res.hasCache holds, and keeps
 * the result until Instance is assigned again. The constructor parses the whole file once and uses
 * load to turn each named table into a Hashtable of typed rows.
 */
using System.Collections;
using System.IO;
using LitJson;

/// <summary>
/// The game's config tables, read from the downloaded config file: each table a list of rows,
/// kept by the row's id.
/// </summary>
public class CacheData
{
	private static CacheData instance;

	public Hashtable WeaponTypeInfoList;
	public Hashtable WeaponTypeChangeList;
	public Hashtable SettingInfo;
	public Hashtable WowRuneInfoList;
	public Hashtable WowRuneEvolutionList;
	public Hashtable WowRuneEnchantList;
	public Hashtable WowRuneSuitList;
	public Hashtable WowAllianceBuildingInfoList;
	public Hashtable WowPersonalBuildingInfoList;
	public Hashtable HeroInfoList;
	public Hashtable ErrorCodeList;

	// Read from the cache file on first use; null while there is none.
	public static CacheData Instance {
		get {
			// While there is no cache file this returns null, and every later call checks again
			// until one appears.
			if (instance == null && Res.hasCache) {
				instance = new CacheData (File.ReadAllText (Res.cachePath));
			}
			return instance;
		}
		// Assigning null makes the next get read the file again.
		set { instance = value; }
	}

	public CacheData (string text)
	{
		JsonData tables = JsonMapper.ToObject (text);
		WeaponTypeInfoList = load<weapon_type_info> (tables, "weapon_type_info", "id");
		WeaponTypeChangeList = load<weapon_type_change> (tables, "weapon_type_change", "id");
		SettingInfo = load<setting_info> (tables, "setting_info", "name");
		WowRuneInfoList = load<wow_rune_info> (tables, "wow_rune_info", "id");
		WowRuneEvolutionList = load<wow_rune_evolution> (tables, "wow_rune_evolution", "id");
		WowRuneEnchantList = load<wow_rune_enchant> (tables, "wow_rune_enchant", "id");
		WowRuneSuitList = load<wow_rune_suit> (tables, "wow_rune_suit", "id");
		WowAllianceBuildingInfoList = load<wow_alliance_building_info> (tables, "wow_alliance_building_info", "id");
		WowPersonalBuildingInfoList = load<wow_personal_building_info> (tables, "wow_personal_building_info", "id");
		HeroInfoList = load<hero_info> (tables, "hero_info", "id");
		ErrorCodeList = load<error_code> (tables, "error_code", "id");
	}

	private Hashtable load<T> (JsonData tables, string table, string key)
	{
		Hashtable hash = new Hashtable ();
		// Each table is an array of rows, and each row's key column gives its Hashtable key.
		JsonData rows = tables [table];
		for (int i = 0; i < rows.Count; i++) {
			JsonData id = rows [i] [key];
			// Integer keys are stored as boxed ints and all others as strings, so a row with id 5
			// is found with 5, not "5"; when a key repeats, the last row is kept. Each row passes
			// through JSON text, so T's fields are filled by name.
			hash [id.IsInt ? (object)(int)id : id.ToString ()] = JsonMapper.ToObject<T> (rows [i].ToJson ());
		}
		return hash;
	}
}
