/// <summary>
/// The game's own entry to its shared parts, for the scripts that are not screens.
/// </summary>
public static class Meldevio
{
	public static GameManager Manager {
		get { return Data.Manager; }
	}
}
