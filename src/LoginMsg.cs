/// <summary>
/// The signed-in account, sent with Role_logins.
/// </summary>
public class LoginMsg
{
	public string userName;
	public string channelEx;
}
