using UnityEngine;

/// <summary>
/// A scroll view whose items are added at run time, laid out by grid when it has one.
/// </summary>
public class DynamicScrollView : MonoBehaviour
{
	public UIGrid grid;
	public UIScrollView scroll;
}
