// A row of the config table weapon_type_change.
public class weapon_type_change
{
	public int id;
	public int type;
	public string name;
	public string icon;
}
