// A row of the config table wow_alliance_building_info.
public class wow_alliance_building_info
{
	public int id;
	public string name;
	public int level;
}
