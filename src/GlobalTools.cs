using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's global settings and the steps between stages.
/// </summary>
public static class GlobalTools
{
	public static bool isBanshu = false;
	public static bool GameDebug = false;
	public static string Channel_heima = "com.game.heima";
	public static string LogoName = "logo";
	public static string LoadName = "load";
	public static string LoadingName = "loading";
	public static string GameUrl = "";
	public static bool VIP = false;
	public static string newoldserver = "new";
	public static long ClientTime;
	public static int ClientVer;
	public static int CacheVer;
	public static string CacheUrl = "";
	public static bool HasShare = true;

	/// <summary>
	/// Makes sure the global objects exist: the manager with its language, and the socket on an
	/// object kept across scenes. At the start of a run it reads the version of the kept config.
	/// </summary>
	public static bool GotoInitDate ()
	{
		if (Data.Manager == null) {
			Data.Manager = new GameManager ();
			int.TryParse (PlayerPrefsUtility.GetString (Res.cacheVerKey), out CacheVer);
		}
		if (GameSocket.Instance == null) {
			GameObject go = new GameObject ("GameSocket");
			go.AddComponent<GameSocket> ();
			Object.DontDestroyOnLoad (go);
		}
		return Data.Manager != null && GameSocket.Instance != null;
	}

	public static void GotoStage (string name)
	{
		SceneManager.LoadScene (name);
	}
}
