/// <summary>
/// Hero helpers: a name formatted by ItemConstants for its quality, and a hero_info row looked up
/// in CacheData by its int id.
/// </summary>
public static class HeroConstants
{
	public static string getHeroName (string name, int quality)
	{
		return ItemConstants.getColorNameByQuality (name, quality);
	}

	public static hero_info getHeroInfo (int sysid)
	{
		return (hero_info)CacheData.Instance.HeroInfoList [sysid];
	}
}
