using System;
using LitJson;
using UnityEngine;

/// <summary>
/// A report of the list: its sides, place and time; a click asks for its detail.
/// </summary>
public class Wow3ReportItem : BaseMonoBehaviour
{
	public UILabel titleTxt;
	public UILabel posTxt;
	public UILabel timeTxt;
	private WorldWarData.ReportInfo _info;

	public void show (WorldWarData.ReportInfo info)
	{
		_info = info;
		titleTxt.text = string.Format (Manager.Language.GetString ("Wow3ReportItem.titleTxt"), info.attack, info.defend);
		posTxt.text = string.Format (Manager.Language.GetString ("WorldWarPanel.posTxt"), info.x, info.y);
		timeTxt.text = DateTimeOffset.FromUnixTimeSeconds (info.time).ToLocalTime ().ToString ("MM-dd HH:mm");
		UIEventListener.Get (gameObject).onClick = onClick;
	}

	void onClick (GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);
		JsonData data = new JsonData ();
		data ["id"] = _info.id;
		Socket.Send (CMD.WorldWar_reportDetail, data);
	}
}
