using UnityEngine;

/// <summary>
/// The main screen of the Index scene, which opens and closes the others.
/// </summary>
public class MainPanel : BaseMonoBehaviour
{
	public static MainPanel Instance;

	public GameObject runePanel;
	public GameObject workShopPanel;
	public WorldWarPanel _worldWarPanel;

	void Awake ()
	{
		Instance = this;
	}

	public void hideRunePanel ()
	{
		runePanel.SetActive (false);
	}

	public void showWorkShopPanel ()
	{
		workShopPanel.SetActive (true);
	}

	public void showWorldWarPos (int x, int y)
	{
		_worldWarPanel.showPos (x, y);
	}

	public void showWorldWarPanel ()
	{
		_worldWarPanel.gameObject.SetActive (true);
	}
}
