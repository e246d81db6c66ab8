public static class ItemConstants
{
	// NGUI colours of the qualities 1 to 8: white, green, blue, purple, orange, red, gold, pink.
	private static string[] qualityColors = { "ffffff", "ffffff", "1eff00", "0070dd", "a335ee", "ff8000", "ff2020", "ffd700", "ff69b4" };

	public static string getColorNameByQuality (string text, int quality)
	{
		string color = quality >= 0 && quality < qualityColors.Length ? qualityColors [quality] : qualityColors [0];
		return "[" + color + "]" + text + "[-]";
	}
}
