/*
 * Adds one report row to the list: it clones itemObject under grid when one is set, otherwise
 * under scroll, and fills it through show(info).
 */
using UnityEngine;

public class Wow3ReportScrollView : DynamicScrollView
{
	public GameObject itemObject;
	
	public GameObject addItem(WorldWarData.ReportInfo info)
    {
		GameObject go;
        if (grid) {
			go = NGUITools.AddChild(grid.gameObject, itemObject);			
        } else {
			go = NGUITools.AddChild(scroll.gameObject, itemObject);
        }
		
		Wow3ReportItem item = go.GetComponent<Wow3ReportItem>();
		item.show(info);		
		return go;
	}
}
