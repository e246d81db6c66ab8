using LitJson;
using UnityEngine;

/// <summary>
/// The list of the player's battle reports; it opens a report's detail and tells how a share went.
/// </summary>
public class Wow3ReportPanel : BaseMonoBehaviour
{
	// The share target last chosen in the result panel (1 to 3).
	public int shareId;
	public Wow3ReportScrollView scrollView;
	public Wow3ReportResultPanel resultPanel;

	void OnEnable ()
	{
		if (Socket) {
			Socket.addCallBack (CMD.WorldWar_reportList, OnReportList);
			Socket.addCallBack (CMD.WorldWar_reportDetail, OnReportDetail);
			Socket.addCallBack (CMD.WorldWar_shareReport, OnShareReport);
		}
	}

	void OnDisable ()
	{
		if (Socket) {
			Socket.removeCallBack (CMD.WorldWar_reportList, OnReportList);
			Socket.removeCallBack (CMD.WorldWar_reportDetail, OnReportDetail);
			Socket.removeCallBack (CMD.WorldWar_shareReport, OnShareReport);
		}
	}

	public void show ()
	{
		gameObject.SetActive (true);
		Socket.Send (CMD.WorldWar_reportList);
	}

	void OnReportList (JsonData msg)
	{
		TransformUtils.removeAllChilds (scrollView.grid.gameObject);
		JsonData list = msg ["data"] ["list"];
		for (int i = 0; i < list.Count; i++) {
			scrollView.addItem (Data.role.json2info<WorldWarData.ReportInfo> (list [i]));
		}
		scrollView.grid.Reposition ();
	}

	void OnReportDetail (JsonData msg)
	{
		Data.worldWar.reDetail = Data.role.json2info<WorldWarData.ReportDetail> (msg ["data"]);
		resultPanel.show ();
	}

	void OnShareReport (JsonData msg)
	{
		Tip.show (Manager.Language.GetString ("Wow3ReportPanel.shareTip" + shareId));
	}
}
