using UnityEngine;

/// <summary>
/// The game's log, which the release login turns off.
/// </summary>
public static class Debuger
{
	public static bool EnableLog = true;

	public static void Log (object message)
	{
		if (EnableLog) {
			Debug.Log (message);
		}
	}
}
