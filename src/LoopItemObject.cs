/// <summary>
/// One item of a LoopScrollView.
/// </summary>
public class LoopItemObject
{
	public UIWidget widget;
}
