using UnityEngine;

/// <summary>
/// A lineup position; in the rune screen a click selects its hero.
/// </summary>
public class HeroUpItem : BaseMonoBehaviour
{
	public RuneSetPanel runeSetPanel;
	public UILabel nameTxt;
	public GameObject selectSp;
	public GameObject tipSign;
	private HeroInfo _info;
	private bool _isRune;

	void Awake ()
	{
		UIEventListener.Get (gameObject).onClick = onClick;
	}

	// Empties the position; positions past the lineup's size are not shown.
	public void show (int pos)
	{
		gameObject.SetActive (pos <= Data.role.fight_max);
		_info = null;
		nameTxt.text = string.Empty;
		selectSp.SetActive (false);
		tipSign.SetActive (false);
	}

	public void show (HeroInfo info, bool isRune)
	{
		_info = info;
		_isRune = isRune;
		nameTxt.text = info == null ? Manager.Language.GetString ("HeroUpItem.empty") : HeroConstants.getHeroName (info.name, info.quality);
	}

	public void hideTip ()
	{
		tipSign.SetActive (false);
	}

	public void checkRuneTip ()
	{
		tipSign.SetActive (_info != null && Data.worldwarrune.runeTipList.ContainsKey (_info.pid));
	}

	public void hideSelect ()
	{
		selectSp.SetActive (false);
	}

	void onClick (GameObject go)
	{
		if (_info == null || !_isRune) {
			return;
		}
		SoundUtils.PlaySFX (SoundUtils.effect.click);
		runeSetPanel.hideSelect ();
		selectSp.SetActive (true);
		runeSetPanel.showSelectInfo (_info);
	}
}
