// A row of the config table wow_rune_suit.
public class wow_rune_suit
{
	public int id;
	public string name;
	public string icon;
	public string effect_1;
	public string rate_1;
	public string effect_2;
	public string rate_2;
}
