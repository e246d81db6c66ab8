using System.IO;
using UnityEngine;

/// <summary>
/// The login art and the downloaded config file.
/// </summary>
public static class Res
{
	public static string cachePath {
		get { return Path.Combine (Application.persistentDataPath, "cache", "config.txt"); }
	}

	// The version of the kept config, kept beside it.
	public const string cacheVerKey = "cache/version.txt?tag=cache";

	public static bool hasCache {
		get { return File.Exists (cachePath); }
	}

	public static Texture getLogin (string name)
	{
		return Resources.Load ("login/" + name) as Texture;
	}

	public static void showLoginTexture (UITexture texture, string name)
	{
		texture.mainTexture = getLogin (name);
		texture.MakePixelPerfect ();
	}
}
