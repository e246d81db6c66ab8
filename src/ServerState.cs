/// <summary>
/// The login queue's answer: ok, or the number of players waiting before this one.
/// </summary>
public class ServerState
{
	public int ok;
	public int val;
}
