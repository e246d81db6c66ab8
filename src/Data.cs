/*
 * Static fields hold the current role, heroes, world-war data and server lists for every screen;
 * Cache always reads through CacheData.Instance.
 */
using System.Collections;

/// <summary>
/// The game's data, shared by every screen.
/// </summary>
public static class Data
{
	public static RoleData role = new RoleData ();
	public static HeroData hero = new HeroData ();
	public static WorldWarRuneData worldwarrune = new WorldWarRuneData ();
	public static WorldWarData worldWar = new WorldWarData ();

	public static ArrayList allserverAllList = new ArrayList ();
	public static ArrayList newserverAllList = new ArrayList ();
	public static ArrayList oldserverAllList = new ArrayList ();
	public static ArrayList serverSelfList = new ArrayList ();
	public static ArrayList serverAllList = new ArrayList ();

	public static GameManager Manager;

	public static CacheData Cache {
		get { return CacheData.Instance; }
	}

	/// <summary>
	/// Replaces each object with a new one, so code that still holds the old instances keeps seeing
	/// old data. Manager and the cache are left as they are.
	/// </summary>
	public static void clearAllData ()
	{
		role = new RoleData ();
		hero = new HeroData ();
		worldwarrune = new WorldWarRuneData ();
		worldWar = new WorldWarData ();
		allserverAllList = new ArrayList ();
		newserverAllList = new ArrayList ();
		oldserverAllList = new ArrayList ();
		serverSelfList = new ArrayList ();
		serverAllList = new ArrayList ();
	}
}
