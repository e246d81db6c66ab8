/*
 * Checks the battle report screens: the report list, the result panel with one tab per round, the
 * outcome texts, replay, sharing, moving to the map and the rules panel. Tests enter the game as
 * tester and open the list by sending show. OpenReport clicks one item and waits until the result
 * panel shows and Data.worldWar.reDetail holds that report's id. Tips reads every Tip under UI
 * Root, so several tips can be checked together.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

public class ReportTests
{
	/// <summary>
	/// Rep is the report list, Res the result panel and Tabs the grid of round tabs. Tabs ends in a
	/// slash so a tab name can be added to it.
	/// </summary>
	const string Rep = "UI Root/Wow3ReportPanel", Res = "UI Root/Wow3ReportResultPanel", Tabs = Res + "/btnScrollView/btnGrid/";

	static void OpenList()
	{
		Play.EnterGame("tester");
		Play.Send(Rep, "show");
		// Four items in the grid means the list has been filled.
		Play.Until(() => Play.Go(Rep + "/scrollView/Grid").transform.childCount == 4);
	}

	static void OpenReport(int n)
	{
		// Any open result panel is closed first, so the list item can be clicked and the wait sees
		// the panel open for report n.
		if (Play.Shown(Res)) Play.Click(Res + "/closeBtn");
		// Item paths end in #n counted from 1, and here report n sits at position n.
		Play.Click(Rep + "/scrollView/Grid/Wow3ReportItem#" + n);
		Play.Until(() => Play.Shown(Res) && Data.worldWar.reDetail.id == n);
	}

	static string Sprite(string path) => Play.Go(path).GetComponent<UISprite>().spriteName;

	/// <summary>
	/// Several Tip objects can exist at once, so every direct child named Tip is read, not just the
	/// first one found.
	/// </summary>
	static List<string> Tips()
	{
		var tips = new List<string>();
		Transform root = Play.Go("UI Root").transform;
		for (int i = 0; i < root.childCount; i++)
			if (root.GetChild(i).name == "Tip") tips.Add(root.GetChild(i).Find("txt").GetComponent<UILabel>().text);
		return tips;
	}

	[Fact]
	public void ListShowsEachReportsSidesPlaceAndTime()
	{
		OpenList();
		string first = Rep + "/scrollView/Grid/Wow3ReportItem#1/";
		Assert.Equal("赵云 进攻 守军", Play.Text(first + "titleTxt"));
		Assert.Equal("坐标(120,85)", Play.Text(first + "posTxt"));
		// The time is formatted from the report's Unix seconds in the local zone. The expected
		// text is built the same way, so the test passes in any time zone.
		Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1796000000).ToLocalTime().ToString("MM-dd HH:mm"), Play.Text(first + "timeTxt"));
	}

	[Fact]
	public void BattleReportOpensOnTheLastRoundAndTabsShowTheOthers()
	{
		OpenList();
		OpenReport(2);
		Transform tabs = Play.Go(Tabs.TrimEnd('/')).transform;
		// Tabs are ordered newest first, and the first child, round 3, is toggled on. This is how
		// a report opens on its last round.
		Assert.Equal(new[] { "tabBtn3", "tabBtn2", "tabBtn1" }, new[] { tabs.GetChild(0).name, tabs.GetChild(1).name, tabs.GetChild(2).name });
		Assert.True(tabs.GetChild(0).GetComponent<UIToggle>().value);
		Assert.Equal("第3战", Play.Text(Tabs + "tabBtn3/Animation/gray/Label"));
		Assert.Equal("击败守军，Lv.3联盟要塞尚未攻破", Play.Text(Res + "/resultTxt"));
		Assert.Equal("[ff8000]赵云[-]向坐标(300,210)发起进攻，Lv.3联盟要塞耐久剩余350", Play.Text(Res + "/descTxt"));
		// Round 3 gained resources, so resItem4 shows an amount with the gold sprite and noResSign
		// is hidden.
		Assert.True(Play.Shown(Res + "/resGrid/resItem4"));
		Assert.Equal("金币  15万", Play.Text(Res + "/resGrid/resItem4/resTxt"));
		Assert.Equal("gold", Sprite(Res + "/resGrid/resItem4"));
		Assert.False(Play.Shown(Res + "/noResSign"));
		Assert.Equal("winmark", Sprite(Res + "/attackSp"));
		Assert.True(Play.Shown(Res + "/attackSp/light"));
		Assert.Equal("green bar", Sprite(Res + "/heroLeft/progressSp"));
		Assert.Equal(new[] { "功勋+200", "联盟经验+30", "[ff8000]赵云[-]获得经验150，升至32级" },
			new[] { Play.Text(Res + "/Grid/expTxt1"), Play.Text(Res + "/Grid/expTxt2"), Play.Text(Res + "/Grid/expTxt3") });

		// Switching to round 2 swaps the result text, the mark, the resource sign and the
		// experience lines for that round's values.
		Play.Click(Tabs + "tabBtn2");
		Assert.Equal("正在与Lv.3联盟要塞的驻军交战", Play.Text(Res + "/resultTxt"));
		Assert.Equal("losemark", Sprite(Res + "/attackSp"));
		Assert.True(Play.Shown(Res + "/noResSign"));
		Assert.Equal("[a335ee]黄忠[-]获得经验40", Play.Text(Res + "/Grid/expTxt1"));
	}

	[Fact]
	public void OutcomeTextsFollowTheTargetType()
	{
		OpenList();
		OpenReport(1);
		// The result text depends on the target. In report 3 the left bar is red and the right one
		// green, the reverse of report 2.
		Assert.Equal("成功占领Lv.2农田", Play.Text(Res + "/resultTxt"));
		OpenReport(3);
		Assert.Equal("进攻失败", Play.Text(Res + "/resultTxt"));
		Assert.Equal("red bar", Sprite(Res + "/heroLeft/progressSp"));
		Assert.Equal("green bar", Sprite(Res + "/heroRight/progressSp"));
		OpenReport(4);
		Assert.Equal("成功击溃[a335ee]曹仁[-]驻守的主城", Play.Text(Res + "/resultTxt"));
		Play.Click(Tabs + "tabBtn1");
		// Round 1 of report 4 is neither won nor lost, so the tied sprite shows.
		Assert.Equal("主城攻防战进行中", Play.Text(Res + "/resultTxt"));
		Assert.Equal("tied", Sprite(Res + "/attackSp"));
	}

	[Fact]
	public void ReplayAsksForTheRoundsCombatWhenThereIsOne()
	{
		OpenList();
		OpenReport(3);
		JsonData answer = null;
		// The callback captures the replay reply's data. Its combat_id and a from of 0 show the
		// request named round 3's combat. Round 1 of report 4 then leaves the play button
		// disabled.
		GameSocket.Instance.addCallBack(CMD.WorldWar_replyCombat, msg => answer = msg["data"]);
		Play.Click(Res + "/playBtn");
		Play.Until(() => answer != null);
		Assert.Equal("c3001", answer["record"]["combat_id"].ToString());
		Assert.Equal(0, (int)answer["from"]);
		OpenReport(4);
		Play.Click(Tabs + "tabBtn1");
		Assert.False(Play.Go(Res + "/playBtn").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void ShareTellsTheChosenTargetAndNeedsAnAllianceForTheThird()
	{
		OpenList();
		OpenReport(2);
		Play.Click(Res + "/shareBtn");
		Assert.True(Play.Shown(Res + "/shareBg"));
		Play.Click(Res + "/shareBg/shareBtn1");
		Play.Until(() => Tips().Contains("战报已分享至世界频道"));
		Play.Click(Res + "/shareBg/shareBtn3");
		Play.Until(() => Tips().Contains("战报已分享至联盟频道"));

		// With alliance_id cleared, the third target refuses with a tip. Single proves that no
		// second alliance share went through.
		Data.worldWar.alliance_id = "";
		Play.Click(Res + "/shareBg/shareBtn3");
		Play.Frames(0.3f);
		Assert.Contains("您还没有加入联盟", Tips());
		Assert.Single(Tips().FindAll(t => t == "战报已分享至联盟频道"));
		// Pressing share again hides the target list.
		Play.Click(Res + "/shareBtn");
		Assert.False(Play.Shown(Res + "/shareBg"));
	}

	[Fact]
	public void MoveClosesTheReportsAndShowsThePlaceOnTheMap()
	{
		OpenList();
		OpenReport(2);
		// Move hides the result, list and chat panels and shows WorldWarPanel with the report's
		// coordinates.
		Play.Click(Res + "/moveBtn");
		Assert.False(Play.Shown(Res));
		Assert.False(Play.Shown(Rep));
		Assert.False(Play.Shown("UI Root/Wow3ChatPanel"));
		Assert.True(Play.Shown("UI Root/WorldWarPanel"));
		Assert.Equal("坐标(300,210)", Play.Text("UI Root/WorldWarPanel/posTxt"));
	}

	[Fact]
	public void RulesShowTheHelpSetting()
	{
		Play.EnterGame("tester");
		Play.Send("UI Root/Wow3RuleMsgPanel", "show");
		Assert.Equal("世界大战规则", Play.Text("UI Root/Wow3RuleMsgPanel/titleTxt"));
		// The body must equal the wow_help setting from CacheData. StartsWith also pins the
		// setting's own content.
		Assert.Equal(((setting_info)CacheData.Instance.SettingInfo["wow_help"]).value, Play.Text("UI Root/Wow3RuleMsgPanel/Scroll View/MsgTxt"));
		Assert.StartsWith("每日20:00", Play.Text("UI Root/Wow3RuleMsgPanel/Scroll View/MsgTxt"));
	}
}
