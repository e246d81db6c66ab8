// A row of the config table wow_rune_info.
public class wow_rune_info
{
	/// <summary>
	/// CacheData fills these fields through JSON, so each field must share its column's name. id is
	/// the int key of WowRuneInfoList.
	/// </summary>
	public int id;
	public string name;
	public int quality;
	public int cpi;
	public string icon_1;
	public string icon_2;
	public int shape;
	public int suit_id;
	public string main_property;
	public string affiliated_property_1;
	public string affiliated_property_2;
	public string affiliated_property_3;
	public string affiliated_property_4;
	public string affiliated_property_5;
	public string suit_des;
	public string des;
}
