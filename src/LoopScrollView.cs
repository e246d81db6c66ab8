using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list made of copies of one item, each filled by the caller.
/// </summary>
public class LoopScrollView : MonoBehaviour
{
	public GameObject itemPrefab;
	public UIGrid itemParent;

	public void Init (List<LoopItemData> items, Action<LoopItemObject, LoopItemData, int> onItemInit)
	{
		for (int i = 0; i < items.Count; i++) {
			LoopItemObject item = new LoopItemObject ();
			item.widget = NGUITools.AddChild (itemParent.gameObject, itemPrefab).GetComponent<UIWidget> ();
			onItemInit (item, items [i], i);
		}
	}

	public void removeItems ()
	{
		TransformUtils.removeAllChilds (itemParent.gameObject);
	}

	public void Reposition ()
	{
		itemParent.Reposition ();
	}
}
