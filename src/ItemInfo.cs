/// <summary>
/// An item id and its count, as ResInfo.str2itemList builds them.
/// </summary>
public class ItemInfo
{
	public string sysid;
	public long num;
}
