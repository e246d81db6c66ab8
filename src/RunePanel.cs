using UnityEngine;

/// <summary>
/// The rune screens; its enchant (1) and upgrade (2) views work on one rune.
/// </summary>
public class RunePanel : BaseMonoBehaviour
{
	public GameObject ecmView;
	public GameObject devView;

	public void show (int type, WorldWarRuneData.RuneInfo rune)
	{
		gameObject.SetActive (true);
		ecmView.SetActive (type == 1);
		devView.SetActive (type == 2);
		GameObject view = type == 1 ? ecmView : devView;
		wow_rune_info info = (wow_rune_info)Cache.WowRuneInfoList [rune.sysid];
		view.transform.Find ("runeNameTxt").GetComponent<UILabel> ().text = ItemConstants.getColorNameByQuality (info.name, info.quality) + "+" + rune.upgrade;
	}
}
