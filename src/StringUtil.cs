using System;

public static class StringUtil
{
	public static string[] Split (string text, string separator)
	{
		return text.Split (new string[] { separator }, StringSplitOptions.None);
	}

	// Seconds since 1970, as the server counts time.
	public static long GetTimeStamp ()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
	}

	/// <summary>
	/// Large counts in ten-thousands (万) and hundred-millions (亿).
	/// </summary>
	public static string formatCount (long count)
	{
		if (count >= 100000000) {
			return (count / 100000000.0).ToString ("0.#") + "亿";
		}
		if (count >= 10000) {
			return (count / 10000.0).ToString ("0.#") + "万";
		}
		return count.ToString ();
	}
}
