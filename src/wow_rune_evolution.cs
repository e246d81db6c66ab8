// A row of the config table wow_rune_evolution.
public class wow_rune_evolution
{
	public int id;
	public int effect;
}
