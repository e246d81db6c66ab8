// A row of the config table wow_rune_enchant.
public class wow_rune_enchant
{
	public int id;
	public int enchant_num;
}
