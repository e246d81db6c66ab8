// A row of the config table weapon_type_info.
public class weapon_type_info
{
	public int id;
	public string intro;
}
