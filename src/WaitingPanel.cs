/// <summary>
/// The login queue, from the prefab panles/WaitingPanel.
/// </summary>
public class WaitingPanel : BaseMonoBehaviour
{
	public UILabel waitTxt;

	public void show (int count)
	{
		waitTxt.text = string.Format (Manager.Language.GetString ("WaitingPanel.waitTxt"), count);
	}
}
