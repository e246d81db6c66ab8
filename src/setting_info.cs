// A row of the config table setting_info.
public class setting_info
{
	public string name;
	public string value;
}
