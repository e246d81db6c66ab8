/*
 * Turns resource strings into ItemInfo lists; null or empty input gives an empty list.
 */
using System;
using System.Collections.Generic;

public static class ResInfo
{
	/// <summary>
	/// Reads resources written as "sysid:num" joined by ';'.
	/// </summary>
	public static List<ItemInfo> str2itemList (string res)
	{
		List<ItemInfo> list = new List<ItemInfo> ();
		if (string.IsNullOrEmpty (res)) {
			return list;
		}
		// "1001:5;1002:3;" gives two items: sysid "1001" with num 5 and "1002" with num 3. The
		// empty piece after the last ';' is dropped.
		foreach (string entry in res.Split (new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] arr = entry.Split (':');
			ItemInfo item = new ItemInfo ();
			item.sysid = arr [0];
			item.num = Convert.ToInt64 (arr [1]);
			list.Add (item);
		}
		return list;
	}
}
