/*
 * Fills a detail view for one rune from its cached definition and its own upgrade and enchant
 * state, then hands off to the rune panel for further actions. show looks up the definition,
 * evolution and enchant tables, scales each main property by the upgrade effect, and lays out the
 * secondary property rows against the enchant limit. The close button only hides this view. The
 * other two buttons pass _info to runePanel.show in modes 1 and 2 and hide both this view and
 * runeListPanel.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using LitJson;


public class RuneMsgPanel : BaseMonoBehaviour
{
	/// <summary>
	/// Rune last passed to show. The two action buttons forward it to runePanel.
	/// </summary>
	public WorldWarRuneData.RuneInfo _info;

	public GameObject btnEcm;
	public GameObject btnDev;
	public GameObject btnClose;
	public GameObject runeListPanel;
	public RunePanel runePanel;

	public UISprite runeBg;
	public UISprite runeIcon;
	public UILabel runeNameTxt;
	public UILabel runeFumoValue;
	public UILabel runeUpValue;
	public UILabel runeFightNum;
	public UILabel groupDesTxt;
	public UILabel upDesTxt;
	public UILabel runeDesTxt;
	public UILabel runeEcmValueTxt;
	/// <summary>
	/// One label per property string in show. It must hold at most six labels, the number of
	/// strings read.
	/// </summary>
	public UILabel[] mainProList;
	/// <summary>
	/// Rows for secondary properties. Each child needs Key, Value and Ecm label children, found by
	/// name in show.
	/// </summary>
	public Transform secondProList;

    public UILabel titleTxt;
    public UILabel groupTitle;
    public UILabel upTitle;
    public UILabel desTitle;

	void Start()
	{
        titleTxt.text = Manager.Language.GetString("RuneMsgPanel.titleTxt");
        groupTitle.text = Manager.Language.GetString("RuneMsgPanel.groupTitle");
        upTitle.text = Manager.Language.GetString("RuneMsgPanel.upTitle");
        // The label that owns the fight number label gets the title text.
        runeFightNum.transform.parent.GetComponent<UILabel>().text = Manager.Language.GetString("RunePanel.gradeTxt");
        desTitle.text = Manager.Language.GetString("RuneMsgPanel.desTitle");

		// Caps the width of the three description labels.
		groupDesTxt.maxWidth = 300;
		upDesTxt.maxWidth = 300;
		runeDesTxt.maxWidth = 460;

		UIEventListener.Get(btnClose).onClick = OnClicked;
		UIEventListener.Get(btnEcm).onClick = OnClicked;
		UIEventListener.Get(btnDev).onClick = OnClicked;
	}

	private void OnClicked(GameObject go)
	{
		if (btnClose == go)
		{
			gameObject.SetActive(false);
		}
		else if (btnEcm == go)
		{
			runePanel.show(1, _info);
			gameObject.SetActive(false);
			runeListPanel.SetActive(false);
		}
		else if (btnDev == go)
		{
			runePanel.show(2, _info);
			gameObject.SetActive(false);
			runeListPanel.SetActive(false);
		}
	}

	public void show(WorldWarRuneData.RuneInfo info)
	{
		gameObject.SetActive(true);
		_info = info;
		wow_rune_info wowInfo = (wow_rune_info)Cache.WowRuneInfoList[info.sysid];
		runeNameTxt.text = ItemConstants.getColorNameByQuality(wowInfo.name, wowInfo.quality) + "+" + info.upgrade;
		runeFightNum.text = wowInfo.cpi.ToString();
		// Regex.Unescape turns escape sequences stored in the text, such as \n, into real
		// characters.
		groupDesTxt.text = Regex.Unescape(wowInfo.suit_des);
		runeDesTxt.text = Regex.Unescape(wowInfo.des);

		runeBg.spriteName = wowInfo.icon_2.ToString();
		runeBg.MakePixelPerfect();
		runeIcon.spriteName = wowInfo.icon_1.ToString();
		runeIcon.MakePixelPerfect();
		runeIcon.transform.localPosition = Data.worldwarrune.GetIconLocalPos(wowInfo.shape);

		string[] proList = { wowInfo.main_property, wowInfo.affiliated_property_1, wowInfo.affiliated_property_2, wowInfo.affiliated_property_3, wowInfo.affiliated_property_4, wowInfo.affiliated_property_5 };
		// Evolution entries are keyed by upgrade level and enchant entries by quality. A missing
		// evolution entry leaves ef at 1 and shows the no-effect text.
		wow_rune_evolution upwowInfo = (wow_rune_evolution)Cache.WowRuneEvolutionList[info.upgrade];
		wow_rune_enchant enchant = (wow_rune_enchant)Cache.WowRuneEnchantList[wowInfo.quality];
		var ef = 1f;
		if (upwowInfo != null)
		{
			// effect is a percentage, so an effect of 20 gives an ef of 1.2.
			ef = ef + upwowInfo.effect / 100f;
		}
		upDesTxt.text = upwowInfo != null ? string.Format(Manager.Language.GetString("RuneDevItem.allPro"), upwowInfo.effect) : Manager.Language.GetString("RuneDevItem.noEffectTxt");
		for (int i = 0; i < mainProList.Length; i++)
		{
			// A property string must split on '_' and ':' into exactly three parts. The first part
			// picks the localized name and the third is the base value, so with ef 1.2 a base of
			// 15 shows as +18%. Anything else, including an empty string, blanks the label.
			string[] current = proList[i].Split(new char[] { '_', ':' });
			if (current.Length != 3)
			{
				mainProList[i].text = string.Empty;
			}
			else
			{
				mainProList[i].text = string.Format("{0}+{1}%", Manager.Language.GetString(string.Format("Equip.prop.{0}", current[0])), Mathf.CeilToInt(int.Parse(current[2]) * ef));
			}
		}

		// Current enchant count over the limit for this quality.
		runeFumoValue.text = string.Format("{0}/{1}", info.enchant, enchant.enchant_num);
		runeEcmValueTxt.text = string.Format(Manager.Language.GetString("RunePanel.EcmTxt"), info.enchant, enchant.enchant_num);
		runeUpValue.text = "+" + info.upgrade;

		if (info.pro_ex != null)
		{
			var proHash = Data.worldwarrune.GetRuneProHash(info.pro_ex);
			for (int i = 0; i < secondProList.childCount; i++)
			{
				var proKeyTxt = secondProList.GetChild(i).Find("Key").GetComponent<UILabel>();
				var proValueTxt = secondProList.GetChild(i).Find("Value").GetComponent<UILabel>();
				var proEcmTxt = secondProList.GetChild(i).Find("Ecm").GetComponent<UILabel>();
				// proHash is keyed by 1-based slot, so row i shows slot i+1. A filled slot is
				// shown even past enchant_num. An empty slot within the limit shows the
				// can-enchant hint, and one beyond it is hidden. With enchant_num 3 and only slot
				// 1 filled, rows 0 to 2 are visible and the rest hidden.
				if (proHash.Contains(i + 1))
				{
					WorldWarRuneData.RunePro pro = (WorldWarRuneData.RunePro)proHash[i + 1];
					secondProList.GetChild(i).gameObject.SetActive(true);
					proKeyTxt.text = Manager.Language.GetString(string.Format("Equip.prop.{0}", pro.prop));
					proValueTxt.text = ItemConstants.getColorNameByQuality("+" + pro.value.ToString(), pro.quality);
					proEcmTxt.text = string.Empty;
				}
				else
				{
                    if (i + 1 > enchant.enchant_num)
					{
						secondProList.GetChild(i).gameObject.SetActive(false);
					}
					else
					{
						secondProList.GetChild(i).gameObject.SetActive(true);
						proKeyTxt.text = string.Empty;
						proValueTxt.text = string.Empty;
						proEcmTxt.text = Manager.Language.GetString("RunePanel.canEcmTxt");
					}
				}
			}
		}
		else
		{
			// Without pro_ex no slot is filled. Rows up to enchant_num show the hint, and the rest
			// are hidden.
			for (int i = 0; i < secondProList.childCount; i++)
			{
				var proKeyTxt = secondProList.GetChild(i).Find("Key").GetComponent<UILabel>();
				var proValueTxt = secondProList.GetChild(i).Find("Value").GetComponent<UILabel>();
				var proEcmTxt = secondProList.GetChild(i).Find("Ecm").GetComponent<UILabel>();
				if (i + 1 > enchant.enchant_num)
				{
					secondProList.GetChild(i).gameObject.SetActive(false);
				}
				else
				{
					secondProList.GetChild(i).gameObject.SetActive(true);
					proKeyTxt.text = string.Empty;
					proValueTxt.text = string.Empty;
					proEcmTxt.text = Manager.Language.GetString("RunePanel.canEcmTxt");
				}
			}
		}
	}
}
