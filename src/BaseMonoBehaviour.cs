using UnityEngine;

/// <summary>
/// The base of every screen: the shared parts of the game by short names.
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
	public GameManager Manager {
		get { return Data.Manager; }
	}

	// Setting null drops the loaded config, so it is read again from the cache file.
	public CacheData Cache {
		get { return CacheData.Instance; }
		set { CacheData.Instance = value; }
	}

	public GameSocket Socket {
		get { return GameSocket.Instance; }
	}

	public MainPanel main {
		get { return MainPanel.Instance; }
	}
}
