/*
 * Shows the world-war rune screen for the heroes in the current formation and lets the player pick
 * one hero and fill that hero's four rune slots. OnEnable binds the formation items and subscribes
 * to the set-rune server reply, and OnDisable unsubscribes. show picks the first fielded hero, and
 * showSelectInfo then calls OnrefreshDown, which rebuilds the slot icons, the totals of the two
 * stat tables, and the suit badges from Data.worldwarrune. When the server confirms a rune change,
 * OnSetRune refreshes the shared rune data, redraws the tips and the selected hero, and closes the
 * rune list.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

public class RuneSetPanel : BaseMonoBehaviour
{
    /// <summary>
    /// One entry per rune slot, in slot order; each needs children named RuneImg (with a Sprite
    /// child), AddImg, FuMo/FuMoValue and JinHuaValue, which OnrefreshDown looks up by path.
    /// </summary>
    public GameObject[] heroRuneMsg;
    /// <summary>
    /// Red-dot markers indexed by slot number minus one; OnrefreshDown turns on the markers whose
    /// slot appears in the selected hero's tip list.
    /// </summary>
    public GameObject[] tipSigns;

    public GameObject addRune1;
    public GameObject addRune2;
    public GameObject addRune3;
    public GameObject addRune4;

    public UILabel fightAdd;

    public Transform runeGroup1;
    public Transform runeGroup2;

    public Transform proAddTran;

    public RuneListPanel runeListPanel;

    public BaseAvatar avatar;

    /// <summary>
    /// The hero whose runes are shown; OnrefreshDown swaps it for the matching instance in
    /// Data.hero.fightList so values changed by the server are picked up.
    /// </summary>
    private HeroInfo _selectInfo;
    private int runeShape;

    /// <summary>
    /// Per-stat totals from rune main and affiliated properties, scaled by evolution; keyed by the
    /// eight stat names that the proAddTran rows use.
    /// </summary>
    private Hashtable upValueHash;
    /// <summary>
    /// Per-stat totals from the pro_ex enchant properties; only keys seeded in Start are ever
    /// summed, so an unknown stat name is dropped.
    /// </summary>
    private Hashtable ecmValueHash;

    public UILabel heroNameTxt;
    public UILabel AddTxt;
    public UILabel ZuheTxt;

    private void Start()
    {
        // All four slot buttons share one handler, which tells them apart by comparing the clicked
        // object.
        UIEventListener.Get(addRune1).onClick = OnClicked;
        UIEventListener.Get(addRune2).onClick = OnClicked;
        UIEventListener.Get(addRune3).onClick = OnClicked;
        UIEventListener.Get(addRune4).onClick = OnClicked;
        AddTxt.text = Manager.Language.GetString("RuneSetPanel.AddTxt");
        ZuheTxt.text = Manager.Language.GetString("RuneSetPanel.ZuheTxt");
        fightAdd.transform.parent.GetComponent<UILabel>().text = Manager.Language.GetString("RunePanel.addGradeTxt");

        heroNameTxt.gameObject.SetActive(false);

        // Both tables must hold every stat key before OnrefreshDown runs, because its Contains
        // checks skip any stat that is not already present.
        upValueHash = new Hashtable();
        upValueHash.Add("hp", 0);
        upValueHash.Add("atk", 0);
        upValueHash.Add("def", 0);
        upValueHash.Add("speed", 0);
        upValueHash.Add("hit", 0);
        upValueHash.Add("dodge", 0);
        upValueHash.Add("crit", 0);
        upValueHash.Add("tenacity", 0);

        ecmValueHash = new Hashtable();
        ecmValueHash.Add("hp", 0);
        ecmValueHash.Add("atk", 0);
        ecmValueHash.Add("def", 0);
        ecmValueHash.Add("speed", 0);
        ecmValueHash.Add("hit", 0);
        ecmValueHash.Add("dodge", 0);
        ecmValueHash.Add("crit", 0);
        ecmValueHash.Add("tenacity", 0);
    }

    private void OnClicked(GameObject go)
    {
        // With no runes owned at all, a dialog is shown instead of the list; confirming it closes
        // the rune panel and opens the workshop.
        if (Data.worldwarrune.runeList.Count == 0)
        {
            Dialog.show(Manager.Language.GetString("DialogDefaultTitle"), Manager.Language.GetString("RuneSetPanel.noRune"), (yes) =>
            {
                if (yes)
                {
                    main.hideRunePanel();
                    main.showWorkShopPanel();
                }
            }, 0, Manager.Language.GetString("BtnGoto"));
            return;
        }
        // The slot number 1 to 4 and the selected hero go to runeListPanel, which shows the runes
        // that can go into that slot.
        if (addRune1 == go)
        {
            runeShape = 1;
            runeListPanel.show(1, _selectInfo);
        }
        else if (addRune2 == go)
        {
            runeShape = 2;
            runeListPanel.show(2, _selectInfo);
        }
        else if (addRune3 == go)
        {
            runeShape = 3;
            runeListPanel.show(3, _selectInfo);
        }
        else if (addRune4 == go)
        {
            runeShape = 4;
            runeListPanel.show(4, _selectInfo);
        }
    }
    private void OnEnable()
    {
        // The first 15 formation items are always bound, so each one knows this panel and its own
        // index, even when fight_max is smaller.
        for (int i = 1; i <= 15; i++)
		{
			GameObject item = gameObject.transform.Find("bg/FormationItem" + i).gameObject;
			HeroUpItem heroItem = item.GetComponent<HeroUpItem>();
            heroItem.runeSetPanel = this;
            heroItem.show(i);
		}
        // Subscribing here and removing the callback in OnDisable keeps OnSetRune from running
        // while the panel is hidden.
        if (Socket)
        {
            Socket.addCallBack(CMD.WorldWar_setRune, OnSetRune);
        }
    }

    private void OnDisable()
    {
        if (Socket)
        {
            Socket.removeCallBack(CMD.WorldWar_setRune, OnSetRune);
        }
    }
    /// <summary>
    /// The order matters: the hero rune table and tip list must be rebuilt from the reply before
    /// refreshTip and OnrefreshDown read them.
    /// </summary>
    private void OnSetRune(JsonData msg)
    {
        Data.worldwarrune.RefreshHeroRuneHash(msg["data"]);
        Data.worldwarrune.CheckRuneTipList();
        refreshTip();
        main._worldWarPanel.checkRuneTips();
        OnrefreshDown();

        int id = (int)msg["data"]["id"];
        // oldid stays 0 when the reply has no oldid key, which runeListPanel gets whenever no
        // previous rune is reported.
        int oldid = 0;
        if (((IDictionary)msg["data"]).Contains("oldid"))
        {
            oldid = (int)msg["data"]["oldid"];
        }
        runeListPanel.refreshRuneInfo(id, oldid);
        runeListPanel.gameObject.SetActive(false);
      
    }
    private void refreshTip()
    {
        Debug.Log("count......................."+Data.worldwarrune.runeTipList.Count);
        // Walks all 15 items so each one re-checks its own tip marker against the freshly computed
        // tip list.
        for (int i = 1; i <= 15; i++)
        {
            GameObject item = gameObject.transform.Find("bg/FormationItem" + i).gameObject;
            HeroUpItem heroItem = item.GetComponent<HeroUpItem>();
            heroItem.checkRuneTip();
        }

    }

    public void show()
    {
        // Recomputing the tip list first lets refreshTip at the end show current markers after
        // each item's tip is hidden.
        Data.worldwarrune.CheckRuneTipList();
        int max = Data.role.fight_max;
        Hashtable heroFightList = Data.hero.fightList;
        // With no fielded heroes this returns before any item is touched, so the selection and the
        // tips keep their previous state.
        if (heroFightList == null || heroFightList.Count == 0) return;
        bool isFrist = true;
        // Indices run from 1 to fight_max; an empty position gets a null hero. The first occupied
        // position becomes the selection, for example position 3 when positions 1 and 2 are empty.
        for (int i = 1; i <= max; i++)
        {
            GameObject item = gameObject.transform.Find("bg/FormationItem"+i).gameObject;
            HeroUpItem heroItem = item.GetComponent<HeroUpItem>();
            HeroInfo h = null;
            if (heroFightList[i] != null)
            {
                h = (HeroInfo)heroFightList[i];
                if (isFrist)
                {
                    isFrist = false;
                    showSelectInfo(h);
                }
            }
            heroItem.show(h, true);
            heroItem.hideTip();
        }
        refreshTip();
    }


    public void hideSelect()
    {
        // Clears the highlight on each formation item up to fight_max.
        int max = Data.role.fight_max;
        for (int i = 1; i <= max; i++)
        {
            GameObject item = gameObject.transform.Find("bg/FormationItem" + i).gameObject;
            HeroUpItem heroItem = item.GetComponent<HeroUpItem>();
            heroItem.hideSelect();
        }
    }
    public void showSelectInfo(HeroInfo info)
    {
        _selectInfo = info;
        if (GlobalTools.isBanshu)
        {
            heroNameTxt.text = HeroConstants.getHeroName(info.name, info.quality);

        }
        else
        {
            heroNameTxt.text = HeroConstants.getHeroName(info.name, info.quality);
        }

        avatar.show(_selectInfo.mod);

        // The combat-power gain is written here and again at the end of OnrefreshDown once
        // _selectInfo has been re-fetched.
        fightAdd.text = _selectInfo.rune_cpi.ToString();
        OnrefreshDown();
    }


    private void OnrefreshDown()
    {
        // Guards calls from OnSetRune that arrive before any hero has been selected.
        if (_selectInfo == null)
        {
            return;
        }
        // Matching by pid replaces the stored reference with the current entry in fightList; if no
        // position matches, the old reference is kept.
        for (int i = 1; i <= Data.role.fight_max; i++)
        {
            if (Data.hero.fightList[i] != null && _selectInfo.pid == ((HeroInfo)Data.hero.fightList[i]).pid)
            {
                _selectInfo = (HeroInfo)Data.hero.fightList[i];
                break;
            }
        }

        if (Data.worldwarrune.runeTipList.ContainsKey(_selectInfo.pid))
        {
            ArrayList tip = Data.worldwarrune.runeTipList[_selectInfo.pid];
            // Tip entries are 1-based slot numbers: a tip list of [2, 4] turns on tipSigns[1] and
            // tipSigns[3] and turns off the rest.
            for (int i = 1; i < tipSigns.Length + 1; i++)
            {
                tipSigns[i - 1].SetActive(tip.IndexOf(i) != -1);
            }
        }
        else
        {
            for (int i = 0; i < tipSigns.Length; i++)
            {
                tipSigns[i].SetActive(false);
            }
        }
        // When the rune table is empty, none of the slots, stat rows or suit badges below are
        // redrawn, so they keep what was last shown.
        if (Data.worldwarrune.heroRuneHash.Count != 0)
        {
            // jd maps slot numbers as strings "1" to "4" to rune ids; it is null when this hero
            // has no entry, and then every slot shows its add icon.
            JsonData jd = (JsonData)Data.worldwarrune.heroRuneHash[_selectInfo.pid];
            for (int i = 0; i < heroRuneMsg.Length; i++)
            {
                UISprite sprite = heroRuneMsg[i].transform.Find("RuneImg").GetComponent<UISprite>();
                UISprite kuang = sprite.transform.Find("Sprite").GetComponent<UISprite>();
                GameObject addSp = heroRuneMsg[i].transform.Find("AddImg").gameObject;
                UILabel fumoValue = heroRuneMsg[i].transform.Find("FuMo/FuMoValue").GetComponent<UILabel>();
                UILabel jinhua = heroRuneMsg[i].transform.Find("JinHuaValue").GetComponent<UILabel>();

                // A filled slot shows the rune's icon and frame, its enchant count out of the
                // maximum for its quality, and "+" followed by its upgrade level.
                if (jd != null && ((IDictionary)jd).Contains((i + 1).ToString()))
                {
                    int id = System.Convert.ToInt32(jd[(i + 1).ToString()].ToString());
                    WorldWarRuneData.RuneInfo info = Data.worldwarrune.GetRuneInfoById(id);
                    wow_rune_info runeinfo = (wow_rune_info)Cache.WowRuneInfoList[info.sysid];
                    sprite.gameObject.SetActive(true);
                    sprite.spriteName = runeinfo.icon_2.ToString();
                    kuang.spriteName = runeinfo.icon_1.ToString();
                    kuang.MakePixelPerfect();
                    addSp.SetActive(false);
                    wow_rune_enchant enchant = (wow_rune_enchant)Cache.WowRuneEnchantList[runeinfo.quality];
                    fumoValue.text = string.Format("{0}/{1}", info.enchant, enchant.enchant_num);
                    jinhua.text = "+" + info.upgrade;
                    fumoValue.transform.parent.gameObject.SetActive(true);
                    jinhua.gameObject.SetActive(true);
                }
                else
                {
                    sprite.gameObject.SetActive(false);
                    addSp.SetActive(true);
                    fumoValue.transform.parent.gameObject.SetActive(false);
                    jinhua.gameObject.SetActive(false);
                }
            }
            //基础属性相关
            upValueHash["hp"] = 0;
            upValueHash["atk"] = 0;
            upValueHash["def"] = 0;
            upValueHash["speed"] = 0;
            upValueHash["hit"] = 0;
            upValueHash["dodge"] = 0;
            upValueHash["crit"] = 0;
            upValueHash["tenacity"] = 0;
            //符魔相关组合属性
            ecmValueHash["hp"] = 0;
            ecmValueHash["atk"] = 0;
            ecmValueHash["def"] = 0;
            ecmValueHash["speed"] = 0;
            ecmValueHash["hit"] = 0;
            ecmValueHash["dodge"] = 0;
            ecmValueHash["crit"] = 0;
            ecmValueHash["tenacity"] = 0;
            // Both tables were reset above, so with jd null every stat row shows zero.
            if (jd != null)
            {
                // Exactly four slots are summed here, whatever the length of heroRuneMsg.
                for (int i = 0; i < 4; i++)
                {
                    if (((IDictionary)jd).Contains((i + 1).ToString()))
                    {
                        int id = System.Convert.ToInt32(jd[(i + 1).ToString()].ToString());
                        WorldWarRuneData.RuneInfo info = Data.worldwarrune.GetRuneInfoById(id);
                        // Each pro_ex property adds its raw value to ecmValueHash; no evolution
                        // scaling applies to it.
                        if (info.pro_ex != null)
                        {
                            Hashtable proHash = Data.worldwarrune.GetRuneProHash(info.pro_ex);
                            IDictionaryEnumerator iter = proHash.GetEnumerator();
                            while (iter.MoveNext())
                            {
                                WorldWarRuneData.RunePro pro = (WorldWarRuneData.RunePro)iter.Value;
                                if (ecmValueHash.Contains(pro.prop))
                                {
                                    int v = System.Convert.ToInt32(ecmValueHash[pro.prop].ToString());
                                    v += pro.value;
                                    ecmValueHash[pro.prop] = v;
                                }
                            }
                        }
                        //计算资质+进化加成
                        wow_rune_info wri = (wow_rune_info)Cache.WowRuneInfoList[info.sysid];
                        // The main property and the five affiliated properties are all read; an
                        // entry that does not split into exactly three parts adds nothing.
                        string[] proArry = new string[6] { 
                            wri.main_property,
                            wri.affiliated_property_1,
                            wri.affiliated_property_2,
                            wri.affiliated_property_3,
                            wri.affiliated_property_4,
                            wri.affiliated_property_5};
                        // A missing evolution row for this upgrade level leaves the multiplier at
                        // 1.
                        wow_rune_evolution evolution = (wow_rune_evolution)Cache.WowRuneEvolutionList[info.upgrade];
                        float jinhuaCal = 1f;
                        if (evolution != null)
                        {
                            // The effect is a percent: effect 20 gives 1.2.
                            jinhuaCal = jinhuaCal + (evolution.effect / 100f);
                        }
                        for (int m = 0; m < proArry.Length; m++)
                        {
                            // The parts are split on '_' and ':'; the first is the stat key and
                            // the third is the base value. For example, base 7 with an evolution
                            // effect of 50 adds CeilToInt(7 * 1.5) = 11.
                            string[] arr = proArry[m].Split('_', ':');
                            if (arr.Length != 3)
                            {
                                continue;
                            }
                            if (upValueHash.Contains(arr[0]))
                            {
                                int v = System.Convert.ToInt32(upValueHash[arr[0]].ToString());
                                v +=UnityEngine.Mathf.CeilToInt(int.Parse(arr[2])*jinhuaCal);
                                upValueHash[arr[0]] = v;
                            }
                          
                        }
                    }
                }

            }

            // Each row's second child is named after its stat key; that name drives the localized
            // label and which totals are written into the row.
            for (int i = 0; i < proAddTran.childCount; i++)
            {
                Transform t = proAddTran.GetChild(i);
                Transform tt = t.GetChild(1);
                string key = tt.name;
                t.Find("Key").GetComponent<UILabel>().text = Manager.Language.GetString(string.Format("Equip.prop.{0}", key));

                if (upValueHash.Contains(key))
                {
                    tt.Find("UpValue").GetComponent<UILabel>().text = string.Format("+{0}%", upValueHash[key]);
                }
                if (ecmValueHash.Contains(key))
                {
                    tt.Find("EcmValue").GetComponent<UILabel>().text = string.Format(Manager.Language.GetString("RuneSetPanel.proTran"), ecmValueHash[key]);
                }
            }

            // Each rune_suit entry maps a suit id to a tier; tier 1 uses effect_1/rate_1 and any
            // other tier uses effect_2/rate_2.
            if (_selectInfo.rune_suit != null)
            {
                IDictionary runesuit = _selectInfo.rune_suit;
                IDictionaryEnumerator iter = runesuit.GetEnumerator();
                int i = 0;
                while (iter.MoveNext())
                {
                    //Key是id,
                    int id = System.Convert.ToInt32(iter.Key.ToString());
                    int Value = System.Convert.ToInt32(iter.Value.ToString());
                    wow_rune_suit suit = (wow_rune_suit)Data.Cache.WowRuneSuitList[id];
                    string effect = string.Empty;
                    string rate = string.Empty;
                    if (Value == 1)
                    {
                        effect = suit.effect_1;
                        rate = suit.rate_1;
                    }
                    else
                    {
                        effect = suit.effect_2;
                        rate = suit.rate_2;
                    }
                    // effect is split as stat:value; rate is split on '_' and ':' with the third
                    // part shown as a percent. A part count that does not match leaves that
                    // tooltip line empty.
                    string[] effectArr = effect.Split(':');
                    string[] rateArr = rate.Split('_', ':');
                    string effectValue = string.Empty;
                    string rateValue = string.Empty;

                    if (effectArr.Length == 2)
                    {
                        effectValue = string.Format("{0}+{1}", Manager.Language.GetString(string.Format("Equip.prop.{0}", effectArr[0])), effectArr[1]);
                    }
                    if (rateArr.Length == 3)
                    {
                        rateValue = string.Format("{0}+{1}%", Manager.Language.GetString(string.Format("Equip.prop.{0}", rateArr[0])), rateArr[2]);
                    }
                    // The first suit fills runeGroup1 and every later one fills runeGroup2, so
                    // with more than two entries the last one enumerated wins the second badge.
                    if (i == 0)
                    {
                        runeGroup1.gameObject.SetActive(true);
                        runeGroup1.GetComponent<UISprite>().spriteName = suit.icon.ToString();
                        runeGroup1.GetComponent<UISprite>().MakePixelPerfect();
                        runeGroup1.Find("Label").GetComponent<UILabel>().text = suit.name;
                        // effectValue and rateValue are declared inside the loop, so each press
                        // handler captures its own suit's text; pressing shows the tooltip and
                        // releasing hides it.
                        UIEventListener.Get(runeGroup1.gameObject).onPress = delegate(GameObject go, bool state)
                        {
                            if (state)
                            {
                                string tooltipValue = effectValue + "\n" + rateValue;
                                UITooltip.Show(tooltipValue);
                            }
                            else
                            {
                                UITooltip.Hide();
                            }
                        };
                        
                    }
                    else
                    {
                        
                        runeGroup2.gameObject.SetActive(true);
                        runeGroup2.GetComponent<UISprite>().spriteName = suit.icon.ToString();
                        runeGroup2.GetComponent<UISprite>().MakePixelPerfect();
                        runeGroup2.Find("Label").GetComponent<UILabel>().text = suit.name;
                        UIEventListener.Get(runeGroup2.gameObject).onPress = delegate(GameObject go, bool state)
                        {
                            if (state)
                            {
                                string tooltipValue = effectValue + "\n" + rateValue;
                                UITooltip.Show(tooltipValue);
                            }
                            else
                            {
                                UITooltip.Hide();
                            }
                        };
                    }
                    i++;
                }
                // With one suit the second slot is hidden; with zero entries both are.
                if (i == 1)
                {
                    runeGroup2.gameObject.SetActive(false);
                }
                else if (i == 0)
                {
                    runeGroup1.gameObject.SetActive(false);
                    runeGroup2.gameObject.SetActive(false);
                }
            }
            else
            {
                runeGroup1.gameObject.SetActive(false);
                runeGroup2.gameObject.SetActive(false);
            }
            // Writes the combat-power gain from the re-fetched hero, so a server update shows
            // without calling showSelectInfo again.
            fightAdd.text = _selectInfo.rune_cpi.ToString();
        }
    }
}
