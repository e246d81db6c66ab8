using UnityEngine;

/// <summary>
/// The world-war map: the place it shows, and the sign of a rune hint.
/// </summary>
public class WorldWarPanel : BaseMonoBehaviour
{
	public GameObject runeTipSign;
	public UILabel posTxt;

	public void checkRuneTips ()
	{
		runeTipSign.SetActive (Data.worldwarrune.runeTipList.Count > 0);
	}

	public void showPos (int x, int y)
	{
		posTxt.text = string.Format (Manager.Language.GetString ("WorldWarPanel.posTxt"), x, y);
	}
}
