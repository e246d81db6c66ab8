/// <summary>
/// A game server of the server list.
/// </summary>
public class ServerInfo
{
	public int id;
	public string name;
	// When the account last entered it (its open time in the full list).
	public long time;
	public string ip;
	public int port;
}
