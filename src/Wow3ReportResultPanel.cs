/*
 * Shows the detail of a world-war battle report. show() reads the current report from
 * Data.worldWar.reDetail, builds one tab per battle in it and opens on the last battle. Each tab
 * calls showInfo for its own battle, which fills the description, the outcome text, the resource
 * rewards, the win/lose marks, both heroes and the experience lines. The outcome text is chosen
 * from the report's type and its win, hold, durable, limited and grab flags. rd_info holds the
 * whole report and combat_info holds the battle on screen, which the replay button sends to the
 * server. Awake must run before show, because it caches the reward and experience slots that
 * showInfo fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class Wow3ReportResultPanel : BaseMonoBehaviour
{
	#region 界面属性
	UILabel titleTxt;
	UILabel descTxt, resultTxt;
	GameObject cacuBtn, shareBtn, moveBtn, closeBtn;
	UISprite attackSp, defendSp;
	GameObject playBtn;
	UILabel cacuTxt, shareTxt, Label1Txt;
	UIGrid resGrid;
	/// <summary>
	/// Reward slots resItem1..N taken from resGrid in name order and built in Awake; showInfo fills
	/// them by index.
	/// </summary>
	List<Transform> resList;
	GameObject noResSign;
	
	Wow3ReportHero heroLeft, heroRight;
	
	GameObject shareBg;
	UILabel shareBgTxt, shareTxt1, shareTxt2, shareTxt3;
	GameObject shareBtn1, shareBtn2, shareBtn3;
	
	Transform expGrid;
	/// <summary>
	/// Experience line slots expTxt1..N under Grid; showInfo fills them from index 0 upward.
	/// </summary>
	List<UILabel> expList;
	
	UIScrollView btnScrollView;
	UIGrid btnGrid;
	UIToggle tabBtn;
	/// <summary>
	/// Toggles of the battle tabs, rebuilt on each show; index 0 is the tab of the last battle.
	/// </summary>
	List<UIToggle> tabList;
	
	#endregion
	
	#region 数据属性
	/// <summary>
	/// The whole report on screen, set by show; its x, y, type, tileid and outcome flags drive
	/// every text in showInfo.
	/// </summary>
	WorldWarData.ReportDetail rd_info;
	/// <summary>
	/// The battle now on screen; its combat_id and both sides go into the replay request.
	/// </summary>
	WorldWarData.ReportDetailList combat_info;
	#endregion
	
	/// <summary>
	/// Assigned from outside; the share buttons write shareId on it, and the move button hides it
	/// when it is set.
	/// </summary>
	public Wow3ReportPanel reportPanel;
	public Wow3ChatPanel chatPanel;
	
	/// <summary>
	/// InitPanel has to run first, because expGrid and resGrid are only assigned there.
	/// </summary>
	void Awake(){
		InitPanel();
		
		expList = new List<UILabel>();
		// Child names must run from expTxt1 to expTxt{childCount} with no gaps, or Find returns
		// null and the GetComponent call throws.
		for (int i = 1; i <= expGrid.childCount; i++)
		{
			UILabel expTxt = expGrid.Find(string.Format("expTxt{0}",i)).GetComponent<UILabel>();
			expList.Add(expTxt);
		}
		resList = new List<Transform>();
		for(int i = 1; i <= resGrid.transform.childCount; i++){
			Transform resItem = resGrid.transform.Find(string.Format("resItem{0}", i));
			resList.Add(resItem);
			// Slots start hidden; showInfo reveals only as many slots as there are reward items.
			resItem.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Looks up each widget by its path under this panel, sets the localized static labels and
	/// routes all eight buttons to onMouseClick.
	/// </summary>
	private void InitPanel(){
		titleTxt = transform.Find("BG-/titleTxt").GetComponent<UILabel>();
		descTxt = transform.Find("descTxt").GetComponent<UILabel>();
		resultTxt = transform.Find("resultTxt").GetComponent<UILabel>();
		cacuBtn = transform.Find("cacuBtn").gameObject;
		shareBtn = transform.Find("shareBtn").gameObject;
		moveBtn = transform.Find("moveBtn").gameObject;
		closeBtn = transform.Find("closeBtn").gameObject;
		attackSp = transform.Find("attackSp").GetComponent<UISprite>();
		defendSp = transform.Find("defendSp").GetComponent<UISprite>();
		playBtn = transform.Find("playBtn").gameObject;
		cacuTxt = transform.Find("cacuBtn/cacuTxt").GetComponent<UILabel>();
		shareTxt = transform.Find("shareBtn/shareTxt").GetComponent<UILabel>();
		Label1Txt = transform.Find("BG-/Label1Txt").GetComponent<UILabel>();
		resGrid = transform.Find("resGrid").GetComponent<UIGrid>();
		noResSign = transform.Find("noResSign").gameObject;
		
		heroLeft = transform.Find("heroLeft").GetComponent<Wow3ReportHero>();
		heroRight = transform.Find("heroRight").GetComponent<Wow3ReportHero>();
		
		expGrid = transform.Find("Grid");
		
		btnScrollView = transform.Find("btnScrollView").GetComponent<UIScrollView>();
		btnGrid = transform.Find("btnScrollView/btnGrid").GetComponent<UIGrid>();
		tabBtn = transform.Find("btnScrollView/tabBtn").GetComponent<UIToggle>();
		
		shareBg = transform.Find("shareBg").gameObject;
		shareBgTxt = transform.Find("shareBg/shareBgTxt").GetComponent<UILabel>();
		shareTxt1 = transform.Find("shareBg/shareBtn1/shareTxt1").GetComponent<UILabel>();
		shareTxt2 = transform.Find("shareBg/shareBtn2/shareTxt2").GetComponent<UILabel>();
		shareTxt3 = transform.Find("shareBg/shareBtn3/shareTxt3").GetComponent<UILabel>();
		shareBtn1 = transform.Find("shareBg/shareBtn1").gameObject;
		shareBtn2 = transform.Find("shareBg/shareBtn2").gameObject;
		shareBtn3 = transform.Find("shareBg/shareBtn3").gameObject;
		
		titleTxt.text = Manager.Language.GetString("Wow3ReportResultPanel.titleTxt");
		Label1Txt.text = Manager.Language.GetString("Wow3ReportResultPanel.Label1Txt");
		noResSign.GetComponent<UILabel>().text = Manager.Language.GetString("Wow3ReportResultPanel.noResSign");
		shareTxt.text = Manager.Language.GetString("Wow3ReportResultPanel.shareTxt");
		shareBgTxt.text = Manager.Language.GetString("Wow3ReportResultPanel.shareBgTxt");
		shareTxt1.text = Manager.Language.GetString("Wow3ReportResultPanel.shareTxt1");
		shareTxt2.text = Manager.Language.GetString("Wow3ReportResultPanel.shareTxt2");
		shareTxt3.text = Manager.Language.GetString("Wow3ReportResultPanel.shareTxt3");
		
		UIEventListener.Get(cacuBtn).onClick = onMouseClick;
		UIEventListener.Get(shareBtn).onClick = onMouseClick;
		UIEventListener.Get(playBtn).onClick = onMouseClick;
		UIEventListener.Get(closeBtn).onClick = onMouseClick;
		UIEventListener.Get(shareBtn1).onClick = onMouseClick;
		UIEventListener.Get(shareBtn2).onClick = onMouseClick;
		UIEventListener.Get(shareBtn3).onClick = onMouseClick;
		UIEventListener.Get(moveBtn).onClick = onMouseClick;
	}
	
	/// <summary>
	/// A single handler for every button. It tells the buttons apart by comparing the clicked
	/// object with the cached references, and it plays the click sound before any of them acts.
	/// </summary>
	void onMouseClick(GameObject go){
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		if (go == cacuBtn)
		{
			Debug.Log(cacuBtn);
		}
		else if(go == shareBtn)
		{
			// Toggles the panel that holds the three share targets; show hides it again.
			shareBg.SetActive(!shareBg.activeSelf);
		}
		else if(go == playBtn)
		{
			JsonData send = new JsonData();
			send ["id"] = Data.worldWar.reDetail.id;
			send ["combatid"] = combat_info.combat_id;
			// from is 0 when the current player fought in this battle as attacker or defender, and
			// 1 otherwise.
			send ["from"] = (combat_info.attack.id == Data.role.uid || combat_info.defend.id == Data.role.uid) ? 0 : 1;
			// The request carries the report id and the selected battle's combat_id, so it always
			// follows whichever tab is selected.
			Socket.Send (CMD.WorldWar_replyCombat, send);
		}
		else if (go == closeBtn)
		{
			gameObject.SetActive(false);
		}
		else if(go == shareBtn1){
			// Records the chosen share target on the report panel before the request goes out. The
			// three share buttons differ only in this value and in the alliance check below.
			reportPanel.shareId = 1;
			JsonData share1 = new JsonData();
			share1 ["id"] = Data.worldWar.reDetail.id;
			Socket.Send (CMD.WorldWar_shareReport, share1);
			
		}
		else if(go == shareBtn2){
			reportPanel.shareId = 2;
			JsonData share2 = new JsonData();
			share2 ["id"] = Data.worldWar.reDetail.id;
			Socket.Send (CMD.WorldWar_shareReport, share2);
		}
		else if(go == shareBtn3){
			reportPanel.shareId = 3;
			// The third target needs an alliance. Without alliance_id only a tip is shown and
			// nothing is sent, although shareId has already been set to 3.
			if (string.IsNullOrEmpty (Data.worldWar.alliance_id))
				Tip.show(Manager.Language.GetString("Wow3ReportResultPanel.tip"));
			else
			{
				JsonData share3 = new JsonData();
				share3["id"] = Data.worldWar.reDetail.id;
				Socket.Send (CMD.WorldWar_shareReport, share3);
			}
		}
		else if(go == moveBtn){
			// Hides this panel and, where linked, the report and chat panels, then moves the world
			// view to the report's coordinates and opens it.
			gameObject.SetActive (false);
			if(reportPanel != null)
				reportPanel.gameObject.SetActive (false);
			if(chatPanel != null)
				chatPanel.gameObject.SetActive (false);
			main.showWorldWarPos (rd_info.x, rd_info.y);
			main.showWorldWarPanel ();
		}
	}

	/// <summary>
	/// Preconditions: rd_info.count is at least 1 and detailList holds at least count battles,
	/// since tabList[0] and detailList[count-1] are both read below.
	/// </summary>
	public void show(){
		rd_info = Data.worldWar.reDetail;
		gameObject.SetActive(true);
		shareBg.SetActive(false);
		tabList = new List<UIToggle>();
		// Clears the tabs left from an earlier show. The tabBtn template sits outside btnGrid, so
		// it survives the clear and is cloned below.
		TransformUtils.removeAllChilds(btnGrid.gameObject);
		// Counts down, so the tabs are created last battle first. With count 3 the tabs are
		// tabBtn3, tabBtn2 and tabBtn1, and tabList[0] is tabBtn3.
		for(int i = rd_info.count; i > 0; i--)
		{
			GameObject go = NGUITools.AddChild(btnGrid.gameObject, tabBtn.gameObject);
			go.transform.localPosition = Vector3.zero;
			
			go.SetActive(true);
			// The name carries the battle number, and the click handler below parses it back out.
			go.name = string.Format ("tabBtn{0}", i);
			
			UILabel tabTxt1 = go.transform.Find("Animation/gray/Label").GetComponent<UILabel>();
			UILabel tabTxt2 = go.transform.Find("Animation/highLight/Label").GetComponent<UILabel>();
			
			tabTxt1.text = string.Format(Manager.Language.GetString("Wow3ReportResultPanel.tabTxt"), i);
			tabTxt2.text = string.Format(Manager.Language.GetString("Wow3ReportResultPanel.tabTxt"), i);
			UIEventListener.VoidDelegate OnTabBtnClick = delegate(GameObject go2) {
				// Skips the six characters of "tabBtn": for tabBtn2 this gives 2, which shows
				// detailList[1]. Reading the number from the clicked object's name avoids
				// capturing the loop variable.
				int index = Convert.ToInt32(go2.name.Substring(6));
				showInfo(rd_info.detailList[index-1]);
			};
			UIEventListener.Get(go).onClick = OnTabBtnClick;
			tabList.Add(go.GetComponent<UIToggle>());
		}
		// The clones were placed at zero; the grid lays them out and the scroll view returns to
		// its start.
		btnScrollView.ResetPosition();
		btnGrid.Reposition();
		// Selects the first created tab and shows the matching battle, which is the last entry in
		// detailList, so the toggle and the content agree.
		tabList[0].value = true;
		showInfo(rd_info.detailList[rd_info.count-1]);
	}
	
	/// <summary>
	/// show calls this for the first view, and each tab click calls it again. descTxt and the slot
	/// lists are reset on every call, so switching tabs does not stack up text.
	/// </summary>
	public void showInfo(WorldWarData.ReportDetailList info){
		combat_info = info;
		expList[info.expList.Count].gameObject.SetActive(false);
		// Rewrites descTxt from scratch with the report coordinates and the attacker's name; the
		// outcome branches below may append to it with +=.
		descTxt.text = string.Format(Manager.Language.GetString("Wow3ReportResultPanel.descTxt"), rd_info.x, rd_info.y, HeroConstants.getHeroName(info.attack.name, info.attack.quality));
		// Replay is only enabled for battles that have a combat_id.
		playBtn.GetComponent<UIButton> ().isEnabled = !string.IsNullOrEmpty(info.combat_id);
		// 战报结果信息
		// 目标类型(1,空地 2,防守单位 3,联盟建筑 4,世界城市 5,周围城市 6,触发城市 12,个人主城)
		if (rd_info.type == 2 || rd_info.type == 3)
		{
			// Types 2 and 3 take the building name and level from the alliance building table,
			// keyed by tileid.
			wow_alliance_building_info building_info = (wow_alliance_building_info) Cache.WowAllianceBuildingInfoList[rd_info.tileid];
			// A reference check. Every battle except the last shows a per-battle text, and only
			// the last battle shows the report's overall result from win, hold, durable and
			// limited.
			if (info != rd_info.detailList [rd_info.count - 1]) {
				if(rd_info.type == 2){
					resultTxt.text = string.Format(Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.3"),
				                               building_info.name, building_info.level);
				}else if(rd_info.type == 3){
					resultTxt.text = string.Format(Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.3.2"),
				                               building_info.name, building_info.level);
				}
			} else if(rd_info.type == 2){
				if(rd_info.win != 0) // 进攻失败
				{
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.5"));
				}
				else if(rd_info.hold == 0 && rd_info.durable != 0)
				{
					// Won without holding, with durable still nonzero: the durable value is
					// appended to the description.
					descTxt.text += string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.11"),
						building_info.name,
						building_info.level,
						rd_info.durable);
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.2"),
						building_info.name,
						building_info.level);
				}
				else if(rd_info.hold == 0 && rd_info.durable == 0 && rd_info.limited == 1)
				{
					descTxt.text += string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.12"),
						building_info.name,
						building_info.level);
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.2"),
						building_info.name,
						building_info.level);
				}
				else if(rd_info.hold == 1)
				{
					descTxt.text += string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.13"),
						building_info.name,
						building_info.level);
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.1"),
						building_info.name,
						building_info.level);
				}
			} else if(rd_info.type == 3){

				// For type 3, grab picks between texts built on the building (0) and texts that
				// also name the defending hero (1).
				if(rd_info.grab == 0)
				{
					if(rd_info.win != 0) // 进攻失败
					{
						resultTxt.text = string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.5"));
					}
					else if(rd_info.hold == 0 && rd_info.durable != 0)
					{
						descTxt.text += string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.14"),
							building_info.name,
							building_info.level,
							rd_info.durable);
						resultTxt.text = string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.18"),
							building_info.name,
							building_info.level);
					}
					else if(rd_info.hold == 0 && rd_info.durable == 0 && rd_info.limited == 1)
					{
						descTxt.text += string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.15"),
							building_info.name,
							building_info.level);
						resultTxt.text = string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.18"),
							building_info.name,
							building_info.level);
					}
					else if(rd_info.hold == 1)
					{
						descTxt.text += string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.16"),
							building_info.name,
							building_info.level);
						resultTxt.text = string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.17"),
							building_info.name,
							building_info.level);
					}
				}
				else if(rd_info.grab == 1)
				{
					if(rd_info.win != 0) // 进攻失败
					{
						resultTxt.text = string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.5"));
					}
					else if(rd_info.hold == 0 && rd_info.durable != 0)
					{
						descTxt.text += string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.19"),
							HeroConstants.getHeroName(info.defend.name, info.defend.quality),
							building_info.name,
							building_info.level,
							rd_info.durable);
						resultTxt.text = string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.23"),
							HeroConstants.getHeroName(info.defend.name, info.defend.quality),
							building_info.name,
							building_info.level);
					}
					else if(rd_info.hold == 0 && rd_info.durable == 0 && rd_info.limited == 1)
					{
						descTxt.text += string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.20"),
							HeroConstants.getHeroName(info.defend.name, info.defend.quality),
							building_info.name,
							building_info.level);
						resultTxt.text = string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.23"),
							HeroConstants.getHeroName(info.defend.name, info.defend.quality),
							building_info.name,
							building_info.level);
					}
					else if(rd_info.hold == 1)
					{
						descTxt.text += string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.21"),
							HeroConstants.getHeroName(info.defend.name, info.defend.quality),
							building_info.name,
							building_info.level);
						resultTxt.text = string.Format(
							Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.22"),
							HeroConstants.getHeroName(info.defend.name, info.defend.quality),
							building_info.name,
							building_info.level);
					}
				}
			}
		}
		else if(rd_info.type == 5 || rd_info.type == 6)
		{
			// Types 5 and 6 name the defending hero and use the report coordinates instead of a
			// building.
			if(info != rd_info.detailList [rd_info.count - 1]) {
				resultTxt.text = string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.24"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality),
					rd_info.x,
					rd_info.y
				);
			}
			else if(rd_info.win != 0) // 进攻失败
			{
				resultTxt.text = string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.5"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality),
					rd_info.x,
					rd_info.y);
			}
			else if(rd_info.hold == 0 && rd_info.durable != 0)
			{
				descTxt.text += string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.26"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality),
					rd_info.durable);
				resultTxt.text = string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.25"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality),
					rd_info.x,
					rd_info.y);
			}
			else if(rd_info.hold == 0 && rd_info.durable == 0 && rd_info.limited == 1)
			{
				descTxt.text += string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.27"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality));
				resultTxt.text = string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.25"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality),
					rd_info.x,
					rd_info.y);
			}
			else if(rd_info.hold == 1)
			{
				descTxt.text += string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.28"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality));
				resultTxt.text = string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.29"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality),
					rd_info.x,
					rd_info.y);
			}
		}
		else if(rd_info.type == 4 || rd_info.type == 12)
		{ // 个人主城 和 城堡主城
			// Types 4 and 12 only tell apart an earlier battle, a failed final attack and a
			// successful one.
			if(info != rd_info.detailList [rd_info.count - 1]) {
				resultTxt.text = string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.32"));
			}
			else if(rd_info.win != 0) // 进攻失败
			{
				resultTxt.text = string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.30"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality));
			}
			else
			{
				resultTxt.text = string.Format(
					Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.31"),
					HeroConstants.getHeroName(info.defend.name, info.defend.quality));
			}
		}
		else{
			// Every other type, type 1 among them, reads the personal building table by tileid.
			wow_personal_building_info building_info = (wow_personal_building_info) Cache.WowPersonalBuildingInfoList[rd_info.tileid];
			if(rd_info.grab == 0)
			{
				if (info != rd_info.detailList [rd_info.count - 1]) {
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.3"),
						building_info.name, 
						building_info.level);
				} else if(rd_info.hold == 1) // 获得土地
				{
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.1"),
						building_info.name,
						building_info.level);
				}
				else  if(rd_info.limited == 1 && rd_info.win == 0){ // 土地已达上限
					
					// Reached only when hold is not 1, limited is 1 and the attack was won (win
					// 0).
					resultTxt.text = "击败防守者但土地已达到上限," + string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.2"),
						building_info.name, 
						building_info.level);
				}
				else
				{
					// Any other final result, a failed attack among them, shows this text.
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.2"),
						building_info.name, 
						building_info.level);
				}
			}
			else if(rd_info.grab == 1)
			{
				// With grab 1 the texts name the defending hero and the coordinates instead of the
				// building.
				if(info != rd_info.detailList [rd_info.count - 1])
				{
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.4"),
						HeroConstants.getHeroName(info.defend.name, info.defend.quality),
						rd_info.x,
						rd_info.y);
				}
				else if(rd_info.win != 0) // 进攻失败
				{
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.5"),
						HeroConstants.getHeroName(info.defend.name, info.defend.quality),
						rd_info.x,
						rd_info.y);
				}
				else if(rd_info.hold == 0 && rd_info.durable != 0)
				{
					descTxt.text += string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.7"),
						HeroConstants.getHeroName(info.defend.name, info.defend.quality),
						rd_info.durable);
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.6"),
						HeroConstants.getHeroName(info.defend.name, info.defend.quality),
						rd_info.x,
						rd_info.y);
				}
				else if(rd_info.hold == 0 && rd_info.durable == 0 && rd_info.limited == 1)
				{
					descTxt.text += string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.8"),
						HeroConstants.getHeroName(info.defend.name, info.defend.quality));
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.6"),
						HeroConstants.getHeroName(info.defend.name, info.defend.quality),
						rd_info.x,
						rd_info.y);
				}
				else if(rd_info.hold == 1)
				{
					descTxt.text += string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.9"),
						HeroConstants.getHeroName(info.defend.name, info.defend.quality));
					resultTxt.text = string.Format(
						Manager.Language.GetString("Wow3ReportResultPanel.resultTxt.10"),
						HeroConstants.getHeroName(info.defend.name, info.defend.quality),
						rd_info.x,
						rd_info.y);
				}
			}
		}
		// 资源信息
		List<ItemInfo> resItems = ResInfo.str2itemList(info.res);
		// Hides every slot first, so a battle with fewer items leaves none from the previous tab
		// visible.
		for(int i = 0; i < resList.Count; i++)
		{
			resList[i].gameObject.SetActive(false);
		}
		noResSign.SetActive(resItems.Count == 0);
		if(resItems.Count != 0)
		{
			
			for(int i = 0; i < resItems.Count; i++)
			{
				ItemInfo item = resItems[i];
				UISprite resIcon = resList[i].GetComponent<UISprite>();
				UILabel resNum = resList[i].Find("resTxt").GetComponent<UILabel>();
				
				// The item's sysid serves both as the sprite name and as the suffix of the
				// language key.
				resIcon.spriteName = item.sysid;
				resNum.text = string.Format("{0}  {1}", Manager.Language.GetString("Resource." + item.sysid), StringUtil.formatCount(item.num));
				resList[i].gameObject.SetActive(true);
			}
			
			// Lays out the slots again now that their visibility has changed.
			resGrid.Reposition();
		}
		
		// Clears both highlights, then the switch turns on only the winner's.
		attackSp.transform.Find("light").gameObject.SetActive(false);
		defendSp.transform.Find("light").gameObject.SetActive(false);
		// win 0 marks the attacker as winner, 1 marks the defender, and 2 is a tie with no
		// highlight; any other value keeps the previous sprites.
		switch(info.win)
		{
		case 0:
			attackSp.spriteName = "winmark";
			defendSp.spriteName = "losemark";
			attackSp.transform.Find("light").gameObject.SetActive(true);
			break;
		case 1:
			attackSp.spriteName = "losemark";
			defendSp.spriteName = "winmark";
			defendSp.transform.Find("light").gameObject.SetActive(true);
			break;
		case 2:
			attackSp.spriteName = "tied";
			defendSp.spriteName = "tied";
			break;
		default: break;
		}
		// Both bars reset to red. Then the side played by the current player turns green, with the
		// attacker checked first.
		heroLeft.progressSp.spriteName = "red bar";
		heroRight.progressSp.spriteName = "red bar";
		if(info.attack.id == Data.role.uid)
		{
			heroLeft.progressSp.spriteName = "green bar";
		}else if(info.defend.id == Data.role.uid){
			heroRight.progressSp.spriteName = "green bar";
		}
		// The attacker always shows on the left and the defender on the right.
		heroLeft.show(info.attack);
		heroRight.show(info.defend);
		
		// Slots fill in order: exploit, then alliance exp, then one line per hero. With exploit 5,
		// alliance_exp 0 and two heroes, the lines go to slots 0, 1 and 2; with exploit 0 and
		// alliance_exp 3, alliance exp goes to slot 0.
		int curExpCount = 0;
		for (int i = 0; i < expList.Count; i++)
		{
			expList[i].gameObject.SetActive(false);
		}
		
		if(info.exploit > 0)
		{
			expList[0].gameObject.SetActive(true);
			expList[0].text = string.Format(
				Manager.Language.GetString("Wow3ReportResultPanel.expTxt.4"),
				info.exploit
				);
			curExpCount++;
		}
		
		if(info.alliance_exp > 0)
		{
			expList[curExpCount].gameObject.SetActive(true);
			expList[curExpCount].text = string.Format(
				Manager.Language.GetString("Wow3ReportResultPanel.expTxt.3"),
				info.alliance_exp
				);
			curExpCount++;
		}
		
		// curExpCount plus the number of heroes must fit within expList.
		for(int i = 0; i < info.expList.Count; i++)
		{
			expList[i+curExpCount].gameObject.SetActive(true);
			WorldWarData.ReportExp exp = info.expList[i];
			hero_info hero = HeroConstants.getHeroInfo(exp.sysid);
			
			// Each hero line shows the battle's shared info.exp rather than a per-hero amount,
			// followed by the new level when levelup is nonzero.
			expList[i+curExpCount].text = string.Format(
				Manager.Language.GetString("Wow3ReportResultPanel.expTxt.1"),
				HeroConstants.getHeroName(hero.name, hero.appraise),info.exp) + 
					(exp.levelup != 0 ?
				 string.Format(Manager.Language.GetString("Wow3ReportResultPanel.expTxt.2"),exp.level): string.Empty)
				 ;
		}
	}
}
