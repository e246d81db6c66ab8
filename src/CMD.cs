/// <summary>
/// The commands of the game's socket server.
/// </summary>
public static class CMD
{
	/// <summary>
	/// Each value is sent as a message's cmd, and GameSocket hands answers to the callbacks
	/// registered under the same string.
	/// </summary>
	public const string Role_logins = "Role.logins";
	public const string Role_register = "Role.register";
	public const string Role_version = "Role.version";
	public const string Notice_getinfo = "Notice.getinfo";
	public const string WorldWar_setRune = "WorldWar.setRune";
	public const string WorldWar_reportList = "WorldWar.reportList";
	public const string WorldWar_reportDetail = "WorldWar.reportDetail";
	public const string WorldWar_replyCombat = "WorldWar.replyCombat";
	public const string WorldWar_shareReport = "WorldWar.shareReport";
}
