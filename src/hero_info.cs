// A row of the config table hero_info.
public class hero_info
{
	public int id;
	public string name;
	public int appraise;
}
