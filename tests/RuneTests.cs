/*
 * Exercises the rune screens: the line-up panel with each hero's slots, totals and suits, and the
 * rune list with its order and popup filters. It also covers equipping, taking off and the rune
 * detail. OpenLineup enters the game as the given account and sends show to the set panel;
 * clicking a slot opens the list. Rows are found by the text of their name label because row order
 * changes with the hero and filters. Row paths count from 1, while Transform children count from
 * 0.
 */
using UnityEngine;
using Xunit;

public class RuneTests
{
	/// <summary>
	/// Set is the line-up panel, List the rune list and Msg the rune detail. Popup ends in a slash
	/// so filter names can be added to it.
	/// </summary>
	const string Set = "UI Root/RunePanel/RuneSetPanel", List = "UI Root/RunePanel/RuneListPanel", Msg = "UI Root/RunePanel/RuneMsgPanel";
	const string Popup = List + "/popupList/";

	static void OpenLineup(string name = "tester")
	{
		Play.EnterGame(name);
		Play.Send(Set, "show");
	}

	/// <summary>
	/// Fetched on each use, so it reflects rows rebuilt after filtering or reopening.
	/// </summary>
	static Transform Rows => Play.Go(List + "/list/Grid").transform;

	/// <summary>The path of the list row showing the rune of that name.</summary>
	static string RowOf(string rune)
	{
		// Scans rows in order and turns the 0-based child index into the 1-based #n path. Returns
		// null when no name contains the text.
		for (int i = 0; i < Rows.childCount; i++)
			if (Rows.GetChild(i).Find("runeNameTxt").GetComponent<UILabel>().text.Contains(rune)) return List + "/list/Grid/itemTemplate#" + (i + 1);
		return null;
	}

	/// <summary>
	/// row counts from 1, like the #n paths.
	/// </summary>
	static string Name(int row) => Rows.GetChild(row - 1).Find("runeNameTxt").GetComponent<UILabel>().text;

	[Fact]
	public void LineupShowsTheFirstHerosRunesTotalsAndSuits()
	{
		OpenLineup();
		Assert.Equal("[ff8000]赵云[-]", Play.Text(Set + "/bg/FormationItem1/nameTxt"));
		Assert.Equal("[0070dd]貂蝉[-]", Play.Text(Set + "/bg/FormationItem3/nameTxt"));
		Assert.Equal("hero1", Play.Go(Set + "/avatar/model").GetComponent<UITexture>().mainTexture.name);
		// fightAdd is the total added by the shown hero's runes: 720 for the first hero, 490 for
		// the second and 0 for the third.
		Assert.Equal("720", Play.Text(Set + "/fightTxt/fightAdd"));
		Assert.Equal("2/3", Play.Text(Set + "/addRune1/FuMo/FuMoValue"));
		Assert.Equal("+2", Play.Text(Set + "/addRune1/JinHuaValue"));
		// AddImg on slot 3 marks an empty slot, the same sign that appears after a rune is taken
		// off.
		Assert.True(Play.Shown(Set + "/addRune3/AddImg"));
		// 15% at effect 20 gives 18, 12% at effect 10 gives 13.2, rounded up to 14.
		Assert.Equal("+32%", Play.Text(Set + "/proAddTran/row2/atk/UpValue"));
		Assert.Equal("附魔+120", Play.Text(Set + "/proAddTran/row1/hp/EcmValue"));
		Assert.Equal("烈焰", Play.Text(Set + "/runeGroup1/Label"));
		Assert.False(Play.Shown(Set + "/runeGroup2"));
		Assert.True(Play.Shown(Set + "/addRune1/tipSign"));
		Assert.False(Play.Shown(Set + "/addRune2/tipSign"));

		// Holding the suit label shows its bonuses in a tooltip, and releasing it sets the tooltip
		// text back to null.
		Play.Press(Set + "/runeGroup1", true);
		Assert.Equal("攻击+50\n攻击+5%", UITooltip.text);
		Play.Press(Set + "/runeGroup1", false);
		Assert.Null(UITooltip.text);

		Play.Click(Set + "/bg/FormationItem2");
		Assert.Equal("490", Play.Text(Set + "/fightTxt/fightAdd"));
		Assert.Equal("磐石", Play.Text(Set + "/runeGroup1/Label"));
		Assert.True(Play.Shown(Set + "/bg/FormationItem2/selectSp"));

		// A hero without runes hides both suit labels. Returning to the first hero brings its suit
		// back, so each switch rebuilds the panel.
		Play.Click(Set + "/bg/FormationItem3");
		Assert.Equal("0", Play.Text(Set + "/fightTxt/fightAdd"));
		Assert.False(Play.Shown(Set + "/runeGroup1") || Play.Shown(Set + "/runeGroup2"));
		Play.Click(Set + "/bg/FormationItem1");
		Assert.Equal("烈焰", Play.Text(Set + "/runeGroup1/Label"));
		Assert.True(Play.Shown(Set + "/runeGroup1"));
	}

	[Fact]
	public void WithoutRunesASlotOffersTheWorkshop()
	{
		// rookie owns no runes, so a slot click asks about the workshop instead of opening the
		// list. Yes closes RunePanel and opens WorkShopPanel.
		OpenLineup("rookie");
		Play.Click(Set + "/addRune1");
		Assert.Equal("您还没有符文，是否前往符文工坊打造？", Play.Text("UI Root/Dialog/msgTxt"));
		Assert.Equal("前往", Play.Text("UI Root/Dialog/yesBtn/Label"));
		Play.Click("UI Root/Dialog/yesBtn");
		Assert.False(Play.Shown("UI Root/RunePanel"));
		Assert.True(Play.Shown("UI Root/WorkShopPanel"));
	}

	[Fact]
	public void ListPutsTheHerosOwnRuneFirstThenTheSlotsShape()
	{
		OpenLineup();
		Play.Click(Set + "/bg/FormationItem2");
		Play.Click(Set + "/addRune1");
		// All 8 runes are listed. Row 1 is the hero's own rune with a take-off label, rows 2 and 3
		// can be swapped in, and row 4 has another shape, so it shows difShapeTxt and has no
		// change button.
		Assert.Equal(8, Rows.childCount);
		Assert.Equal(new[] { "[0070dd]磐石之心[-]+0", "[ff2020]烈焰王冠[-]+0", "[ff8000]烈焰之心[-]+2" }, new[] { Name(1), Name(2), Name(3) });
		Assert.Equal("卸下", Play.Text(List + "/list/Grid/itemTemplate#1/btnCha/Label"));
		Assert.Equal("更换", Play.Text(List + "/list/Grid/itemTemplate#2/btnCha/Label"));
		Assert.Equal("[ff8000]赵云[-]装备中", Play.Text(RowOf("烈焰之心") + "/heroLine/runeHeroNameTxt"));
		// The row and the detail scale the base 15% alike by the upgrade's effect 20.
		Assert.Equal("攻击+18%", Play.Text(RowOf("烈焰之心") + "/mainPro1"));
		Assert.True(Play.Shown(List + "/list/Grid/itemTemplate#4/difShapeTxt"));
		Assert.False(Play.Shown(List + "/list/Grid/itemTemplate#4/btnCha"));
	}

	[Fact]
	public void PopupsFilterByQualityAndSuit()
	{
		OpenLineup();
		Play.Click(Set + "/addRune1");
		Play.Click(Popup + "QualityType/selectBtn2");
		Assert.True(Play.Shown(Popup + "QualityType/Grid"));
		// Picking quality 102 closes the grid and leaves one row. Adding suit 10001 on top leaves
		// none, so the two filters combine.
		Play.Click(Popup + "QualityType/Grid/selectListBtn102");
		Assert.Equal("蓝色", Play.Text(Popup + "QualityType/selectBtn2/QualityTypeTxt"));
		Assert.False(Play.Shown(Popup + "QualityType/Grid"));
		Assert.Equal(new[] { "[0070dd]磐石之心[-]+0" }, new[] { Name(1) });
		Assert.Equal(1, Rows.childCount);
		Play.Click(Popup + "SuitType/selectBtn2");
		Play.Click(Popup + "SuitType/Grid/selectListBtn10001");
		Assert.Equal(0, Rows.childCount);
	}

	[Fact]
	public void FiltersStartFromAllWhenTheListOpensAgain()
	{
		OpenLineup();
		Play.Click(Set + "/addRune1");
		Play.Click(Popup + "QualityType/selectBtn2");
		Play.Click(Popup + "QualityType/Grid/selectListBtn102");
		// Reopening the list resets quality to all, which is why only the shape filter 1001
		// applies and 3 rows remain.
		Play.Click(List + "/btnClose");
		Play.Click(Set + "/addRune1");
		Assert.Equal("全部品质", Play.Text(Popup + "QualityType/selectBtn2/QualityTypeTxt"));
		Play.Click(Popup + "ShapeType/selectBtn2");
		Play.Click(Popup + "ShapeType/Grid/selectListBtn1001");
		Assert.Equal(3, Rows.childCount);
	}

	[Fact]
	public void TakeOffThenEquipARuneWornByAnotherHeroAfterAsking()
	{
		OpenLineup();
		Play.Click(Set + "/bg/FormationItem2");
		Play.Click(Set + "/addRune1");
		// Taking off rune 13 clears its heroid, empties the slot and lowers the second hero's
		// total to 310.
		Play.Click(List + "/list/Grid/itemTemplate#1/btnCha");
		Play.Until(() => !Play.Shown(List));
		Assert.Equal(0, Data.worldwarrune.GetRuneInfoById(13).heroid);
		Assert.True(Play.Shown(Set + "/addRune1/AddImg"));
		Assert.Equal("310", Play.Text(Set + "/fightTxt/fightAdd"));

		Play.Click(Set + "/addRune1");
		// Equipping a rune that another hero wears asks first. No leaves heroid at 1, and yes
		// moves the rune to hero 2 and closes the list.
		Play.Click(RowOf("烈焰之心") + "/btnEqu");
		Assert.Equal("该符文正被[ff8000]赵云[-]装备，确定要装备到当前英雄吗？", Play.Text("UI Root/Dialog/msgTxt"));
		Play.Click("UI Root/Dialog/noBtn");
		Play.Frames(0.3f);
		Assert.Equal(1, Data.worldwarrune.GetRuneInfoById(11).heroid);

		Play.Click(RowOf("烈焰之心") + "/btnEqu");
		Play.Click("UI Root/Dialog/yesBtn");
		Play.Until(() => Data.worldwarrune.GetRuneInfoById(11).heroid == 2);
		Assert.False(Play.Shown(List));
		Assert.Equal("卸下", Play.Text(RowOf("烈焰之心") + "/btnCha/Label"));
		// The second hero's total rises to 730, hero 1's rune_cpi becomes 300 and the world map's
		// rune tip sign turns on.
		Assert.Equal("730", Play.Text(Set + "/fightTxt/fightAdd"));
		Assert.Equal(300, ((HeroInfo)Data.hero.heroHash[1]).rune_cpi);
		Assert.True(Play.Go("UI Root/WorldWarPanel/runeTipSign").activeSelf);
	}

	[Fact]
	public void DetailShowsTheRuneAndHandsItToTheEnchantView()
	{
		OpenLineup();
		Play.Click(Set + "/addRune1");
		Play.Click(RowOf("烈焰之心"));
		// The detail shows the name, the upgrade and suit texts, the scaled main stat and the
		// secondary rows; row 3 shows its Ecm text and row 4 is hidden.
		Assert.Equal("[ff8000]烈焰之心[-]+2", Play.Text(Msg + "/runeNameTxt"));
		Assert.Equal("全部基础属性提升20%", Play.Text(Msg + "/upDesTxt"));
		Assert.Equal("烈焰套装：2件 攻击+50\n4件 攻击+120", Play.Text(Msg + "/groupDesTxt"));
		Assert.Equal("攻击+18%", Play.Text(Msg + "/mainPro1"));
		Assert.Equal("[a335ee]+120[-]", Play.Text(Msg + "/secondProList/row1/Value"));
		Assert.Equal("可附魔", Play.Text(Msg + "/secondProList/row3/Ecm"));
		Assert.False(Play.Shown(Msg + "/secondProList/row4"));
		Play.Click(Msg + "/btnClose");
		Assert.False(Play.Shown(Msg));

		Play.Click(RowOf("烈焰之心"));
		// btnEcm passes the same rune to ecmView and closes both the detail and the list.
		Play.Click(Msg + "/btnEcm");
		Assert.Equal("[ff8000]烈焰之心[-]+2", Play.Text("UI Root/RunePanel/ecmView/runeNameTxt"));
		Assert.False(Play.Shown(Msg));
		Assert.False(Play.Shown(List));
	}
}
