using LitJson;

public class HeroInfo
{
	public int pid;
	public string name;
	public int quality;
	public string mod;
	public int rune_cpi;
	// Suit id to the tier the worn runes reach (1 or 2).
	public JsonData rune_suit;
}
