/*
 * Fills a Unity panel's labels on Awake, three from localized strings and the scrolled message
 * from the "wow_help" setting; show() reactivates the panel and re-reads that setting.
 */
using UnityEngine;

public class Wow3RuleMsgPanel : BaseMonoBehaviour
{
    UILabel titleTxt;
    UILabel timeTxt;
    UILabel descTxt;
    UILabel MsgTxt;
    void Awake()
    {
        this.InitPanel();
    }

    void InitPanel()
    {
        this.titleTxt = transform.Find("titleTxt").GetComponent<UILabel>();
        this.timeTxt = transform.Find("timeTxt").GetComponent<UILabel>();
        this.descTxt = transform.Find("descTxt").GetComponent<UILabel>();
        // Missing children make Find return null, so GetComponent throws.
        this.MsgTxt = transform.Find("Scroll View/MsgTxt").GetComponent<UILabel>();

        this.descTxt.maxWidth = 296;
        this.MsgTxt.maxWidth = 568;

        this.titleTxt.text = Manager.Language.GetString("Wow3RuleMsgPanel.titleTxt", string.Empty);
        this.timeTxt.text = Manager.Language.GetString("Wow3RuleMsgPanel.timeTxt", string.Empty);
        this.descTxt.text = Manager.Language.GetString("Wow3RuleMsgPanel.descTxt", string.Empty);
        setting_info info = (setting_info)Cache.SettingInfo["wow_help"];
        this.MsgTxt.text = info.value;
    }

    public void show()
    {
        // If the panel starts inactive, this activation triggers Awake first, so MsgTxt is
        // assigned before the next line uses it.
        this.gameObject.SetActive(true);
        setting_info info = (setting_info)Cache.SettingInfo["wow_help"];
        this.MsgTxt.text = info.value;
    }

}
