/*
 * Shows the player's runes in a scrolling list and lets them narrow it with three dropdown filters
 * for quality, shape and suit. show opens the panel for one hero and slot shape. It re-sorts the
 * shared Data.worldwarrune.runeList in place through Sort, then lists every rune with that hero's
 * runes of that shape pulled to the top. Picking a dropdown entry turns the button's numeric name
 * suffix into a filter value and calls SelectRuneList, which sorts again and keeps only matching
 * runes. Rows are filled through OnItemInit, which reads _hinfo, so show must run before any
 * filtered reload. refreshRuneInfo updates up to two existing rows in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class RuneListPanel : BaseMonoBehaviour
{
	public GameObject btnClose;
	public LoopScrollView list;
	/// <summary>
	/// Shape given to show. Sort gives runes of this shape a zero shape term so they come first.
	/// </summary>
	private int _shape;
	/// <summary>
	/// Set to the same value as _shape in show and passed unchanged to every row.
	/// </summary>
	private int _slot;
	/// <summary>
	/// Hero the panel was opened for. getIsEmpty reads its pid for every row, so show must set it
	/// before any row is initialized.
	/// </summary>
	private HeroInfo _hinfo;

	/// <summary>
	/// Labels of the quality dropdown entries selectListBtn100 to selectListBtn107, looked up in
	/// Start and given localized text once.
	/// </summary>
	private UILabel heroTypeTxt1;
	private UILabel heroTypeTxt2;
	private UILabel heroTypeTxt3;
	private UILabel heroTypeTxt4;
	private UILabel heroTypeTxt5;
	private UILabel heroTypeTxt6;
	private UILabel heroTypeTxt7;
	private UILabel heroTypeTxt8;

	/// <summary>
	/// Labels of the shape dropdown entries selectListBtn1000 to selectListBtn1004.
	/// </summary>
	private UILabel heroNewTxt1;
	private UILabel heroNewTxt2;
	private UILabel heroNewTxt3;
	private UILabel heroNewTxt4;
	private UILabel heroNewTxt5;

	/// <summary>
	/// Labels of the suit dropdown entries selectListBtn10000 to selectListBtn10008.
	/// </summary>
	private UILabel heroMajorTxt1;
	private UILabel heroMajorTxt2;
	private UILabel heroMajorTxt3;
	private UILabel heroMajorTxt4;
	private UILabel heroMajorTxt5;
	private UILabel heroMajorTxt6;
	private UILabel heroMajorTxt7;
	private UILabel heroMajorTxt8;
	private UILabel heroMajorTxt9;

	public GameObject popupList;
	public GameObject black;

	public GameObject qualityType;
	public GameObject ShapeType;
	public GameObject SuitType;

	public UILabel QualityTypeTxt;
	public UILabel ShapeTypeTxt;
	public UILabel SuitTypeTxt;

	/// <summary>
	/// Current filter values passed to SelectRuneList, where 0 means no filter on that field.
	/// OnPopItemClick sets them, and OnEnable resets them to 0.
	/// </summary>
	private int mnquality = 0;
	private int mnshape = 0;
	private int mnsuit = 0;

	/// <summary>
	/// Scratch reference reused by every loop in this class. Each loop assigns it before reading
	/// it.
	/// </summary>
	WorldWarRuneData.RuneInfo msgInfo;

	void Start()
	{
		UIEventListener.Get(btnClose).onClick = OnClicked;

		// These paths must match the popup hierarchy. Find returns null for a missing child, and
		// the GetComponent call then throws.
		heroTypeTxt1 = popupList.transform.Find ("QualityType/Grid/selectListBtn100/txt").GetComponent<UILabel> ();
		heroTypeTxt2 = popupList.transform.Find ("QualityType/Grid/selectListBtn101/txt").GetComponent<UILabel> ();
		heroTypeTxt3 = popupList.transform.Find ("QualityType/Grid/selectListBtn102/txt").GetComponent<UILabel> ();
		heroTypeTxt4 = popupList.transform.Find ("QualityType/Grid/selectListBtn103/txt").GetComponent<UILabel> ();
		heroTypeTxt5 = popupList.transform.Find ("QualityType/Grid/selectListBtn104/txt").GetComponent<UILabel> ();
		heroTypeTxt6 = popupList.transform.Find ("QualityType/Grid/selectListBtn105/txt").GetComponent<UILabel> ();
		heroTypeTxt7 = popupList.transform.Find ("QualityType/Grid/selectListBtn106/txt").GetComponent<UILabel> ();
		heroTypeTxt8 = popupList.transform.Find ("QualityType/Grid/selectListBtn107/txt").GetComponent<UILabel> ();

		heroNewTxt1 = popupList.transform.Find ("ShapeType/Grid/selectListBtn1000/txt").GetComponent<UILabel> ();
		heroNewTxt2 = popupList.transform.Find ("ShapeType/Grid/selectListBtn1001/txt").GetComponent<UILabel> ();
		heroNewTxt3 = popupList.transform.Find ("ShapeType/Grid/selectListBtn1002/txt").GetComponent<UILabel> ();
		heroNewTxt4 = popupList.transform.Find ("ShapeType/Grid/selectListBtn1003/txt").GetComponent<UILabel> ();
		heroNewTxt5 = popupList.transform.Find ("ShapeType/Grid/selectListBtn1004/txt").GetComponent<UILabel> ();

		heroMajorTxt1 = popupList.transform.Find ("SuitType/Grid/selectListBtn10000/txt").GetComponent<UILabel> ();
		heroMajorTxt2 = popupList.transform.Find ("SuitType/Grid/selectListBtn10001/txt").GetComponent<UILabel> ();
		heroMajorTxt3 = popupList.transform.Find ("SuitType/Grid/selectListBtn10002/txt").GetComponent<UILabel> ();
		heroMajorTxt4 = popupList.transform.Find ("SuitType/Grid/selectListBtn10003/txt").GetComponent<UILabel> ();
		heroMajorTxt5 = popupList.transform.Find ("SuitType/Grid/selectListBtn10004/txt").GetComponent<UILabel> ();
		heroMajorTxt6 = popupList.transform.Find ("SuitType/Grid/selectListBtn10005/txt").GetComponent<UILabel> ();
		heroMajorTxt7 = popupList.transform.Find ("SuitType/Grid/selectListBtn10006/txt").GetComponent<UILabel> ();
		heroMajorTxt8 = popupList.transform.Find ("SuitType/Grid/selectListBtn10007/txt").GetComponent<UILabel> ();
		heroMajorTxt9 = popupList.transform.Find ("SuitType/Grid/selectListBtn10008/txt").GetComponent<UILabel> ();

		heroTypeTxt1.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt1");
		heroTypeTxt2.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt2");
		heroTypeTxt3.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt3");
		heroTypeTxt4.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt4");
		heroTypeTxt5.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt5");
		heroTypeTxt6.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt6");
		heroTypeTxt7.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt7");
		heroTypeTxt8.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt8");

		heroNewTxt1.text = Manager.Language.GetString ("RuneDecPanel.heroNewTxt1");
		heroNewTxt2.text = Manager.Language.GetString ("RuneDecPanel.heroNewTxt2");
		heroNewTxt3.text = Manager.Language.GetString ("RuneDecPanel.heroNewTxt3");
		heroNewTxt4.text = Manager.Language.GetString ("RuneDecPanel.heroNewTxt4");
		heroNewTxt5.text = Manager.Language.GetString ("RuneDecPanel.heroNewTxt5");

		heroMajorTxt1.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt1");
		heroMajorTxt2.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt2");
		heroMajorTxt3.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt3");
		heroMajorTxt4.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt4");
		heroMajorTxt5.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt5");
		heroMajorTxt6.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt6");
		heroMajorTxt7.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt7");
		heroMajorTxt8.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt8");
		heroMajorTxt9.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt9");

		// A click on the backdrop closes every dropdown, and each selectBtn2 opens its own list.
		UIEventListener.Get(black).onClick = onClick;
		UIEventListener.Get(popupList.transform.Find("QualityType/selectBtn2").gameObject).onClick = QualityClick;
		UIEventListener.Get(popupList.transform.Find("ShapeType/selectBtn2").gameObject).onClick = ShapeClick;
		UIEventListener.Get(popupList.transform.Find("SuitType/selectBtn2").gameObject).onClick = SuitClick;

		// Names are built by appending one digit, so mn 3 gives selectListBtn103. This matches the
		// Start lookups only while each count stays below 10.
		for (int mn = 0; mn <= 7; mn++)
		{
			var popItem = popupList.transform.Find("QualityType/Grid/selectListBtn10" + mn).gameObject;
			UIEventListener.Get(popItem).onClick = OnPopItemClick;
		}

		// selectListBtn100 plus one digit gives selectListBtn1000 to selectListBtn1004.
		for (int mn = 0; mn <= 4; mn++)
		{
			var popItem = popupList.transform.Find("ShapeType/Grid/selectListBtn100" + mn).gameObject;
			UIEventListener.Get(popItem).onClick = OnPopItemClick;
		}

		// selectListBtn1000 plus one digit gives selectListBtn10000 to selectListBtn10008.
		for (int mn = 0; mn <= 8; mn++)
		{
			var popItem = popupList.transform.Find("SuitType/Grid/selectListBtn1000" + mn).gameObject;
			UIEventListener.Get(popItem).onClick = OnPopItemClick;
		}

		// Filters start at "all"; OnEnable resets them with their labels.
		mnquality = 0;
		mnshape = 0;
		mnsuit = 0;

	}

	/// <summary>
	/// Only hides the panel. The rows and filter values stay until the next show or OnEnable.
	/// </summary>
	void OnClicked(GameObject go)
	{
		if (btnClose == go)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs each time the panel is activated, including the activation in show when the panel was
	/// hidden. It puts every dropdown label back on its first entry, the one OnPopItemClick maps to
	/// filter 0, but it does not rebuild the list.
	/// </summary>
	void OnEnable()
	{
		QualityTypeTxt.text = Manager.Language.GetString ("RuneDecPanel.heroTypeTxt1");
		ShapeTypeTxt.text = Manager.Language.GetString ("RuneDecPanel.heroNewTxt1");
		SuitTypeTxt.text = Manager.Language.GetString ("RuneDecPanel.heroMajorTxt1");
		mnquality = 0;
		mnshape = 0;
		mnsuit = 0;
	}

	void QualityClick(GameObject button)
	{
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		// The hide calls come before the show call because each showOrHidePoplist call also sets
		// the shared backdrop, so the last call decides whether the backdrop stays active.
		showOrHidePoplist(false, 2);
		showOrHidePoplist(false, 3);
		showOrHidePoplist(true, 1);
	}

	void ShapeClick(GameObject button)
	{
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		showOrHidePoplist(false, 1);
		showOrHidePoplist(false, 3);
		showOrHidePoplist(true, 2);
	}

	void SuitClick(GameObject button)
	{
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		showOrHidePoplist(false, 2);
		showOrHidePoplist(false, 1);
		showOrHidePoplist(true, 3);
	}

	void onClick(GameObject go)
	{
		// Plays the click sound for any object, but only the backdrop closes the lists.
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		if (black == go)
		{
			showOrHidePoplist(false, 1);
			showOrHidePoplist(false, 2);
			showOrHidePoplist(false, 3);
		}
	}

	/// <summary>
	/// Types 1, 2 and 3 select the quality, shape and suit grid. Any other type only toggles the
	/// backdrop.
	/// </summary>
	void showOrHidePoplist(bool show, int type)
	{
		black.SetActive(show);
		if(type == 1)
		{
			var grid = popupList.transform.Find("QualityType/Grid").gameObject;
			grid.SetActive(show);
		}
		else if(type == 2)
		{
			var grid = popupList.transform.Find("ShapeType/Grid").gameObject;
			grid.SetActive(show);
		}
		else if(type == 3)
		{
			var grid = popupList.transform.Find("SuitType/Grid").gameObject;
			grid.SetActive(show);
		}
	}

	void OnPopItemClick(GameObject button)
	{
		SoundUtils.PlaySFX(SoundUtils.effect.click);
		// Strips the 13-character prefix selectListBtn, so selectListBtn1003 yields 1003. A name
		// without a numeric suffix makes Convert.ToInt32 throw.
		string nameStr = button.name.Substring(13);
		var index = Convert.ToInt32(nameStr);
		var txt = button.transform.Find("txt").GetComponent<UILabel>();
		// Quality entries 100 to 107 map to 0 and then 2 through 8, so entry 103 filters on
		// quality 4. Shape entries 1000 to 1004 map to 0 to 4. Suit entries keep their own number
		// as the suit id, except 10000, which means all. An index with no case changes no filter
		// but still reloads the list.
		switch(index)
		{
		case 100:
			QualityTypeTxt.text = txt.text;
			this.mnquality = 0;
			break;
		case 101:
			QualityTypeTxt.text = txt.text;
			this.mnquality = 2;
			break;
		case 102:
			QualityTypeTxt.text = txt.text;
			this.mnquality = 3;
			break;
		case 103:
			QualityTypeTxt.text = txt.text;
			this.mnquality = 4;
			break;
		case 104:
			QualityTypeTxt.text = txt.text;
			this.mnquality = 5;
			break;
		case 105:
			QualityTypeTxt.text = txt.text;
			this.mnquality = 6;
			break;
		case 106:
			QualityTypeTxt.text = txt.text;
			this.mnquality = 7;
			break;
		case 107:
			QualityTypeTxt.text = txt.text;
			this.mnquality = 8;
			break;
		case 1000:
			ShapeTypeTxt.text = txt.text;
			this.mnshape = 0;
			break;
		case 1001:
			ShapeTypeTxt.text = txt.text;
			this.mnshape = 1;
			break;
		case 1002:
			ShapeTypeTxt.text = txt.text;
			this.mnshape = 2;
			break;
		case 1003:
			ShapeTypeTxt.text = txt.text;
			this.mnshape = 3;
			break;
		case 1004:
			ShapeTypeTxt.text = txt.text;
			this.mnshape = 4;
			break;
		case 10000:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 0;
			break;
		case 10001:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 10001;
			break;
		case 10002:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 10002;
			break;
		case 10003:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 10003;
			break;
		case 10004:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 10004;
			break;
		case 10005:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 10005;
			break;
		case 10006:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 10006;
			break;
		case 10007:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 10007;
			break;
		case 10008:
			SuitTypeTxt.text = txt.text;
			this.mnsuit = 10008;
			break;
		}
		// All three current filters are applied together, so changing one keeps the other two.
		SelectRuneList(mnquality, mnshape,mnsuit);
		showOrHidePoplist(false, 1);
		showOrHidePoplist(false, 2);
		showOrHidePoplist(false, 3);
	}

	/// <summary>
	/// Keeps a rune only when each field matches its filter or that filter is 0. The fields come
	/// from the cached definition looked up by sysid, not from the rune itself. Sort runs first, so
	/// matches keep Sort's order, but unlike show nothing is pulled to the top for the hero.
	/// </summary>
	public void SelectRuneList(int quality, int shape, int suit)
	{
		Sort();
		list.removeItems();
		List<LoopItemData> items = new List<LoopItemData>();
		bool allQuality = quality == 0;
		bool allShape = shape == 0;
		bool allSuit = suit == 0;
		for (int i = 0; i < Data.worldwarrune.runeList.Count; i++)
		{
			msgInfo = (WorldWarRuneData.RuneInfo)Data.worldwarrune.runeList[i];
			bool qualityMatch, shapeMatch, suitMatch;
			// Expects an entry for every sysid. A missing entry makes this line or the next one
			// throw.
			wow_rune_info data = (wow_rune_info)Cache.WowRuneInfoList[msgInfo.sysid];
			qualityMatch = allQuality || data.quality == quality;
			shapeMatch = allShape || data.shape == shape;
			suitMatch = allSuit || data.suit_id == suit;
			if (qualityMatch && shapeMatch && suitMatch)
			{
				LoopItemData itemData = new RuneListItemData(msgInfo);
				items.Add(itemData); 
			}
		}
		list.Init(items, OnItemInit);
		list.Reposition();
	}

	/// <summary>
	/// Refreshes the rows for rune ids id and oldid among the children of list.itemParent, stopping
	/// once both are found. An oldid of 0 counts as already found, so only id is searched. If id
	/// equals oldid, the same row is refreshed twice.
	/// </summary>
	public void refreshRuneInfo(int id, int oldid)
	{
		bool idFound = false;
		bool oldFound = oldid == 0;
		for (int i = 0; i < list.itemParent.transform.childCount; i++)
		{
			// Every child must carry a RuneListItem, or the id read below throws.
			RuneListItem item = list.itemParent.transform.GetChild(i).GetComponent<RuneListItem>();
			if (item._info.id == id)
			{
				idFound = true;
				item.refresh(id);
			}
			if (idFound && oldFound) break;
			if (item._info.id == oldid)
			{
				oldFound = true;
				item.refresh(oldid);
			}
			if (idFound && oldFound) break;
		}
	}

	public void show(int shape, HeroInfo hinfo)
	{
		gameObject.SetActive(true);
		// show ignores mnquality, mnshape and mnsuit and lists every rune.
		list.removeItems();
		
		// _shape must be assigned before Sort, which reads it.
		_shape = shape;
		_slot = shape;
		_hinfo = hinfo;
		Sort();
		List<LoopItemData> items = new List<LoopItemData>();
		var len = Data.worldwarrune.runeList.Count;
		for (int i = 0; i < len; i++)
		{
			msgInfo = (WorldWarRuneData.RuneInfo)Data.worldwarrune.runeList[i];
            
            LoopItemData itemData = new RuneListItemData(msgInfo);
            var data = (wow_rune_info)Cache.WowRuneInfoList[msgInfo.sysid];
			// Compares the rune's heroid with hinfo.pid. The shape comes from the cached
			// definition, not the rune's own shape field that Sort uses.
			if (msgInfo.heroid == hinfo.pid && data.shape == shape)
			{
				// Each match is inserted at index 0, which reverses the sorted order among
				// matches: if Sort yields A then B, the list starts with B, A.
				items.Insert(0, itemData);
			}
			else
			{
				items.Add(itemData);
			}
		}
		list.Init(items, OnItemInit);
		list.Reposition();
	}

	/// <summary>
	/// Builds a composite sort key in ccr by layering passes: each pass sorts by one field, then
	/// folds the new position into ccr at a higher multiplier. The final sort on ccr alone then
	/// orders by shape, then equipped, then cpi, then enchant, then upgrade. Each tier is as wide as
	/// the list, so no position spills into the next tier.
	/// </summary>
	private void Sort()
	{
		long n = Data.worldwarrune.runeList.Count;
		// The upgrade, enchant and cpi comparers put higher values first, so rank 0 is the best
		// value, and a lower ccr comes earlier in the final ascending sort. Equal values still get
		// distinct consecutive ranks.
		Data.worldwarrune.runeList.Sort(new OrderCompareUpgrade());
		for (int i = 0; i < Data.worldwarrune.runeList.Count; i++)
		{
			msgInfo = (WorldWarRuneData.RuneInfo)Data.worldwarrune.runeList[i];
			msgInfo.ccr = i;
		}

		// ccr = n * enchant rank + upgrade rank. For example, with 100 runes the 3rd by enchant
		// (i=2) and 5th by upgrade (ccr 4) gives 204.
		Data.worldwarrune.runeList.Sort(new OrderCompareEnchant());
		for (int i = 0; i < Data.worldwarrune.runeList.Count; i++)
		{
			msgInfo = (WorldWarRuneData.RuneInfo)Data.worldwarrune.runeList[i];
			msgInfo.ccr = n * i + msgInfo.ccr;
		}

		// Adds n * n * cpi rank, so power outranks enchant and upgrade. With 100 runes at cpi rank
		// 1, enchant rank 2 and upgrade rank 4, ccr is 10204.
		Data.worldwarrune.runeList.Sort(new OrderCompareCpi());
		for (int i = 0; i < Data.worldwarrune.runeList.Count; i++)
		{
			msgInfo = (WorldWarRuneData.RuneInfo)Data.worldwarrune.runeList[i];
			msgInfo.ccr = n * n * i + msgInfo.ccr;
		}

		// After this sort the positions are unused. Only whether heroid is non-zero matters,
		// adding a flat n * n * n so equipped runes sort after unequipped ones.
		Data.worldwarrune.runeList.Sort(new OrderCompareHero());
		for (var i = 0; i < Data.worldwarrune.runeList.Count; i++)
		{
			msgInfo = (WorldWarRuneData.RuneInfo)Data.worldwarrune.runeList[i];
			if (msgInfo.heroid != 0)
			{
				msgInfo.ccr = n * n * n + msgInfo.ccr;
			}
		}

		// Adds n * n * n * n * shape, except for runes whose shape equals _shape, which keep a zero
		// shape term and so sort first.
		Data.worldwarrune.runeList.Sort(new OrderCompareShape());
		for (var i = 0; i < Data.worldwarrune.runeList.Count; i++)
		{
			msgInfo = (WorldWarRuneData.RuneInfo)Data.worldwarrune.runeList[i];
			// With 100 runes, shape 2 with ccr 1010204 becomes 201010204. If _shape is 2, it
			// returns to 1010204.
			msgInfo.ccr = n * n * n * n * msgInfo.shape + msgInfo.ccr;
			if (msgInfo.shape == _shape)
			{
				msgInfo.ccr = msgInfo.ccr - n * n * n * n * msgInfo.shape;
			}
		}

		// ccr is a long, so it is compared rather than subtracted.
		Data.worldwarrune.runeList.Sort(new OrderCompareCcr());
		for (var i = 0; i < Data.worldwarrune.runeList.Count; i++)
		{
			msgInfo = (WorldWarRuneData.RuneInfo)Data.worldwarrune.runeList[i];
		}
	}

	/// <summary>
	/// Returns false only when the hero's heroRuneHash entry has a key equal to _shape as a string.
	/// A null entry counts as empty. OnItemInit calls this once per row.
	/// </summary>
	private bool getIsEmpty()
	{
		bool result = true;
		var hash = (JsonData)(Data.worldwarrune.heroRuneHash[_hinfo.pid]);
		if (hash != null && ((IDictionary)hash).Contains(_shape.ToString()))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Wraps one rune as the data object the list passes back to OnItemInit.
	/// </summary>
	public class RuneListItemData : LoopItemData
	{
		public WorldWarRuneData.RuneInfo runeInfo;

		public RuneListItemData(WorldWarRuneData.RuneInfo _runeInfo)
		{
			this.runeInfo = _runeInfo;
		}
	}

	/// <summary>
	/// Called by the list for each row it fills. Data that is not a RuneListItemData leaves the row
	/// untouched. Every row gets the same _slot, _hinfo and empty flag.
	/// </summary>
	void OnItemInit(LoopItemObject item, LoopItemData data, int index)
	{
		RuneListItemData rdata = data as RuneListItemData;
		RuneListItem runeItem = item.widget.GetComponent<RuneListItem>();
		if(rdata != null)
			runeItem.show(rdata.runeInfo, _slot, _hinfo, getIsEmpty());
	}


	/// <summary>
	/// Orders by cpi, highest first. The result is positive when y has the higher cpi.
	/// </summary>
	class OrderCompareCpi : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			WorldWarRuneData.RuneInfo xinfo = (WorldWarRuneData.RuneInfo)x;
			WorldWarRuneData.RuneInfo yinfo = (WorldWarRuneData.RuneInfo)y;
			return yinfo.cpi - xinfo.cpi;
		}

		#endregion
	}

	/// <summary>
	/// Orders by enchant, highest first.
	/// </summary>
	class OrderCompareEnchant : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			WorldWarRuneData.RuneInfo xinfo = (WorldWarRuneData.RuneInfo)x;
			WorldWarRuneData.RuneInfo yinfo = (WorldWarRuneData.RuneInfo)y;
			return yinfo.enchant - xinfo.enchant;
		}

		#endregion
	}

	/// <summary>
	/// Orders by upgrade level, highest first.
	/// </summary>
	class OrderCompareUpgrade : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			WorldWarRuneData.RuneInfo xinfo = (WorldWarRuneData.RuneInfo)x;
			WorldWarRuneData.RuneInfo yinfo = (WorldWarRuneData.RuneInfo)y;
			return yinfo.upgrade - xinfo.upgrade;
		}

		#endregion
	}

	/// <summary>
	/// Orders by shape, lowest first.
	/// </summary>
	class OrderCompareShape : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			WorldWarRuneData.RuneInfo xinfo = (WorldWarRuneData.RuneInfo)x;
			WorldWarRuneData.RuneInfo yinfo = (WorldWarRuneData.RuneInfo)y;
			return xinfo.shape - yinfo.shape;
		}

		#endregion
	}

	/// <summary>
	/// Orders by heroid, lowest first, so runes with heroid 0 come before equipped ones.
	/// </summary>
	class OrderCompareHero : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			WorldWarRuneData.RuneInfo xinfo = (WorldWarRuneData.RuneInfo)x;
			WorldWarRuneData.RuneInfo yinfo = (WorldWarRuneData.RuneInfo)y;
			return xinfo.heroid - yinfo.heroid;
		}

		#endregion
	}

	/// <summary>
	/// Orders by the composite key Sort builds, lowest first.
	/// </summary>
	class OrderCompareCcr : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			WorldWarRuneData.RuneInfo xinfo = (WorldWarRuneData.RuneInfo)x;
			WorldWarRuneData.RuneInfo yinfo = (WorldWarRuneData.RuneInfo)y;
			return xinfo.ccr.CompareTo(yinfo.ccr);
		}

		#endregion
	}
}
