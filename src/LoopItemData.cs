/// <summary>
/// The data of one item of a LoopScrollView.
/// </summary>
public class LoopItemData
{
}
