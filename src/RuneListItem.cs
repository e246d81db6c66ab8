/*
 * Renders one rune as a list row for a chosen hero slot and turns row or button clicks into rune
 * set requests over the socket. show() must run first: it wires the click handlers and stores the
 * rune, slot index and hero that OnClicked() and refresh() later read. show() fills the name,
 * icon, main stats scaled by upgrade level, enchant rows and which button appears. OnClicked()
 * builds a JSON message with type, hero id, slot and rune id, and asks for confirmation before
 * taking a rune from another hero. refresh() re-reads the rune by id and updates only the wearer
 * label and buttons.
 */
using LitJson;
using UnityEngine;

public class RuneListItem : BaseMonoBehaviour
{
    public WorldWarRuneData.RuneInfo _info;

    public GameObject btnCha;

    public GameObject btnEqu;

    public UISprite runeBg;

    public UISprite runeIcon;
    public UISprite btnImg;

    public UILabel runeNameTxt;

    public UILabel runeHeroNameTxt;

    public UILabel runeFumoValue;
    public UILabel runeUpValue;
    public UILabel runeFightNum;
    public UILabel btnNameTxt;

    public UILabel difShapeTxt;

    public UILabel runeEcmValueTxt;

    /// <summary>
    /// Slot index passed to show(); it is compared with the rune's shape and sent as "pos".
    /// </summary>
    private int _slot;

    /// <summary>
    /// Hero the list is shown for; its pid is sent as "heroid" and marks a rune as worn by this
    /// hero.
    /// </summary>
    private HeroInfo _hinfo;

    public UILabel[] mainProList;

    public Transform secondProList;

    public RuneMsgPanel runeMsgPanel;

    /// <summary>
    /// Runs on every show(); the handlers are assigned rather than added, so repeated calls leave
    /// one handler per object.
    /// </summary>
    private void initPanel()
    {
        UIEventListener.Get(gameObject).onClick = OnClicked;
        UIEventListener.Get(btnCha).onClick = OnClicked;
        UIEventListener.Get(btnEqu).onClick = OnClicked;
        btnCha.transform.Find("Label").GetComponent<UILabel>().text = Meldevio.Manager.Language.GetString("RuneListItem.changeTxt");
        btnEqu.transform.Find("Label").GetComponent<UILabel>().text = Meldevio.Manager.Language.GetString("RuneListItem.equTxt");
        runeFightNum.transform.parent.GetComponent<UILabel>().text = Meldevio.Manager.Language.GetString("RunePanel.gradeTxt");
    }

    /// <summary>
    /// One handler serves the row itself, which opens the details panel, and both buttons.
    /// </summary>
    private void OnClicked(GameObject go)
    {
        if (gameObject == go)
        {
            runeMsgPanel.show(_info);
        }
        else if (btnCha == go)
        {
            var msg = new JsonData();
            // The action is read back from the button label set by show() or refresh(): a take-off
            // label sends type 2, anything else type 1.
            msg["type"] = (go.transform.Find("Label").GetComponent<UILabel>().text == Meldevio.Manager.Language.GetString("RuneListItem.takeoffTxt")) ? 2 : 1;
            msg["heroid"] = _hinfo.pid;
            msg["pos"] = _slot;
            msg["id"] = _info.id;
            if (go.transform.Find("Label").GetComponent<UILabel>().text == Meldevio.Manager.Language.GetString("RuneListItem.takeoffTxt"))
            {
                Socket.Send(CMD.WorldWar_setRune, msg);
            }
            else
            {
                // A heroid of 0 means no hero wears the rune, so it is sent without asking.
                if (_info.heroid == 0)
                {
                    Socket.Send(CMD.WorldWar_setRune, msg);
                }
                else
                {
                    // The rune is on some hero, possibly a different one, so the player confirms
                    // before the request is sent from the dialog callback.
                    var heroInfo = (HeroInfo) Data.hero.heroHash[_info.heroid];
                    Dialog.show(Meldevio.Manager.Language.GetString("DialogDefaultTitle"), string.Format(Meldevio.Manager.Language.GetString("RuneListItem.changeDialog"), HeroConstants.getHeroName(heroInfo.name, heroInfo.quality)),
                        (yes) =>
                        {
                            if (yes)
                            {
                                Socket.Send(CMD.WorldWar_setRune, msg);
                            }
                        }, 0);
                }
            }
        }
        else if (btnEqu == go)
        {
            var msg = new JsonData();
            // The equip button always sends type 1.
            msg["type"] = 1;
            msg["heroid"] = _hinfo.pid;
            msg["pos"] = _slot;
            msg["id"] = _info.id;
            if (_info.heroid == 0)
            {
                Socket.Send(CMD.WorldWar_setRune, msg);
            }
            else
            {
                var heroInfo = (HeroInfo) Data.hero.heroHash[_info.heroid];
                Dialog.show(Meldevio.Manager.Language.GetString("DialogDefaultTitle"), string.Format(Meldevio.Manager.Language.GetString("RuneListItem.equipDialog"), HeroConstants.getHeroName(heroInfo.name, heroInfo.quality)),
                    (yes) =>
                    {
                        if (yes)
                        {
                            Socket.Send(CMD.WorldWar_setRune, msg);
                        }
                    }, 0);
            }
        }
    }

    /// <summary>
    /// isEmpty tells whether the slot currently holds a rune; it chooses between the equip and
    /// change buttons when the shape matches.
    /// </summary>
    public void show(WorldWarRuneData.RuneInfo info, int slot, HeroInfo hinfo, bool isEmpty)
    {
        gameObject.SetActive(true);
        initPanel();
        _slot = slot;
        _info = info;
        _hinfo = hinfo;
        // Static rune data is found by the rune's sysid; name, quality, icons, shape, properties
        // and power all come from it.
        wow_rune_info winfo = (wow_rune_info) Cache.WowRuneInfoList[info.sysid];
        runeNameTxt.text = ItemConstants.getColorNameByQuality(winfo.name, winfo.quality) + "+" + info.upgrade;
        runeFightNum.text = winfo.cpi.ToString();
        runeBg.spriteName = winfo.icon_2.ToString();
        runeBg.MakePixelPerfect();
        runeIcon.spriteName = winfo.icon_1.ToString();
        runeIcon.MakePixelPerfect();
        runeIcon.transform.localPosition = Data.worldwarrune.GetIconLocalPos(winfo.shape);
        // A rune fits only the slot whose index equals its shape; otherwise both buttons hide and
        // a notice replaces them.
        if (slot != winfo.shape)
        {
            btnEqu.SetActive(false);
            btnCha.SetActive(false);
            difShapeTxt.text = Meldevio.Manager.Language.GetString("RuneListItem.difShape");
            difShapeTxt.gameObject.SetActive(true);
        }
        else
        {
            if (isEmpty)
            {
                btnEqu.SetActive(true);
                btnCha.SetActive(false);
                btnEqu.transform.Find("Label").GetComponent<UILabel>().text = Meldevio.Manager.Language.GetString("RuneListItem.equTxt");
            }
            else
            {
                btnEqu.SetActive(false);
                btnCha.SetActive(true);
                btnCha.transform.Find("Label").GetComponent<UILabel>().text = Meldevio.Manager.Language.GetString("RuneListItem.changeTxt");
                // When this hero already wears the rune, the change button becomes take-off, which
                // OnClicked() detects from this label.
                if (info.heroid == hinfo.pid)
                {
                    btnCha.transform.Find("Label").GetComponent<UILabel>().text = Meldevio.Manager.Language.GetString("RuneListItem.takeoffTxt");
                }
            }
            difShapeTxt.gameObject.SetActive(false);
        }
        string[] propertyList = {winfo.main_property, winfo.affiliated_property_1, winfo.affiliated_property_2, winfo.affiliated_property_3, winfo.affiliated_property_4, winfo.affiliated_property_5};
        // Evolution data is keyed by upgrade level and enchant data by quality; ecm starts at 1
        // and grows by the evolution effect as a percentage.
        wow_rune_evolution evolutionInfo = (wow_rune_evolution) Cache.WowRuneEvolutionList[info.upgrade];
        wow_rune_enchant enchantInfo = (wow_rune_enchant) Cache.WowRuneEnchantList[winfo.quality];
        var ecm = 1f;
        if (evolutionInfo != null)
        {
            ecm += evolutionInfo.effect/100f;
        }
        // Each main label takes the entry with the same index from propertyList, the main property
        // first and then the affiliated ones.
        for (int i = 0; i < mainProList.Length; i++)
        {
            // An entry must split on '_' and ':' into exactly three parts: part 0 names the
            // property key and part 2 holds the base percent. Example: effect 25 gives ecm 1.25,
            // and a base of 15 shows 15 * 1.25 = 18.75, rounded up to 19%.
            string[] property = propertyList[i].Split('_', ':');
            if (property.Length != 3)
                mainProList[i].text = string.Empty;
            else
                mainProList[i].text = string.Format("{0}+{1}%", Meldevio.Manager.Language.GetString(string.Format("Equip.prop.{0}", property[0])), Mathf.CeilToInt(int.Parse(property[2])*ecm));
        }
        // The wearer lookup runs only for a nonzero heroid; the next line hides the wearer label's
        // parent when no hero wears the rune.
        if (info.heroid != 0)
        {
            var heroInfo = (HeroInfo) Data.hero.heroHash[_info.heroid];
            runeHeroNameTxt.text = string.Format(Meldevio.Manager.Language.GetString("RuneListItem.isEquiping"), HeroConstants.getHeroName(heroInfo.name, heroInfo.quality));
        }
        runeHeroNameTxt.transform.parent.gameObject.SetActive(info.heroid != 0);
        // Shows enchants done against the cap for this quality, e.g. 2/4.
        runeFumoValue.text = string.Format("{0}/{1}", info.enchant, enchantInfo.enchant_num);
        runeEcmValueTxt.text = string.Format(Meldevio.Manager.Language.GetString("RunePanel.EcmTxt"), info.enchant, enchantInfo.enchant_num);
        runeUpValue.text = "+" + info.upgrade;
        // Child i of secondProList shows the extra property with key i + 1.
        if (info.pro_ex != null)
        {
            var proHash = Data.worldwarrune.GetRuneProHash(info.pro_ex);
            for (int i = 0; i < secondProList.childCount; i++)
            {
                UILabel keyObj = secondProList.GetChild(i).Find("Key").GetComponent<UILabel>();
                UILabel valueObj = secondProList.GetChild(i).Find("Value").GetComponent<UILabel>();
                UILabel ecmObj = secondProList.GetChild(i).Find("Ecm").GetComponent<UILabel>();
                // Rows with a property show its name and value colored by its quality; rows past
                // the enchant cap hide; remaining rows show an enchantable placeholder. Example:
                // cap 3, properties at keys 1 and 2, five children: rows 1 and 2 filled, row 3
                // placeholder, rows 4 and 5 hidden.
                if (proHash.Contains(i+1))
                {
                    secondProList.GetChild(i).gameObject.SetActive(true);
                    var runePro = (WorldWarRuneData.RunePro) proHash[i + 1];
                    keyObj.text = Meldevio.Manager.Language.GetString(string.Format("Equip.prop.{0}", runePro.prop));
                    valueObj.text = ItemConstants.getColorNameByQuality("+" + runePro.value.ToString(), runePro.quality);
                    ecmObj.text = string.Empty;
                }
                else if (i + 1 > enchantInfo.enchant_num)
                {
                    secondProList.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    secondProList.GetChild(i).gameObject.SetActive(true);
                    keyObj.text = string.Empty;
                    valueObj.text = string.Empty;
                    ecmObj.text = Meldevio.Manager.Language.GetString("RunePanel.canEcmTxt");
                }
                
            }
        }
        else
        {
            // Without extra properties, every row up to the enchant cap shows the placeholder and
            // the rest hide.
            for (int i = 0; i < secondProList.childCount; i++)
            {
                UILabel keyObj = secondProList.GetChild(i).Find("Key").GetComponent<UILabel>();
                UILabel valueObj = secondProList.GetChild(i).Find("Value").GetComponent<UILabel>();
                UILabel ecmObj = secondProList.GetChild(i).Find("Ecm").GetComponent<UILabel>();
                if (i + 1 > enchantInfo.enchant_num)
                {
                    secondProList.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    secondProList.GetChild(i).gameObject.SetActive(true);
                    keyObj.text = string.Empty;
                    valueObj.text = string.Empty;
                    ecmObj.text = Meldevio.Manager.Language.GetString("RunePanel.canEcmTxt");
                }

            }
        }
    }

    /// <summary>
    /// Updates only the wearer label and buttons after a change; stats and enchant rows keep what
    /// show() last drew.
    /// </summary>
    public void refresh(int runeid)
    {
        var info = Data.worldwarrune.GetRuneInfoById(runeid);
        // For an unworn rune heroid is 0, and the null check below expects the lookup to yield
        // null in that case.
        var heroInfo = (HeroInfo) Data.hero.heroHash[info.heroid];
        if (heroInfo == null)
        {
            runeHeroNameTxt.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            runeHeroNameTxt.text = string.Format(Meldevio.Manager.Language.GetString("RuneListItem.isEquiping"),
            HeroConstants.getHeroName(heroInfo.name, heroInfo.quality));
            runeHeroNameTxt.transform.parent.gameObject.SetActive(true);
        }

        // Unworn runes offer equip, worn runes offer change, or take-off when this hero wears it.
        // This ignores the slot-shape check in show().
        btnEqu.SetActive(info.heroid == 0);
        btnCha.SetActive(info.heroid != 0);
        // The take-off label set here is what OnClicked() later compares to decide between type 2
        // and type 1.
        btnCha.transform.Find("Label").GetComponent<UILabel>().text = Meldevio.Manager.Language.GetString(info.heroid == _hinfo.pid ? "RuneListItem.takeoffTxt" : "RuneListItem.changeTxt");
        
    }
}
