/*
 * Instance creates one ResourceManager that survives scene loads. syncCache starts the download,
 * and Update polls it each frame, reporting progress to the label and the callback. When the
 * download succeeds, Update writes the file and records GlobalTools.CacheVer under
 * Res.cacheVerKey.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads the game's config file and keeps it where Res.hasCache looks, with its version.
/// </summary>
public class ResourceManager : BaseMonoBehaviour
{
	private static ResourceManager instance;
	private WWW www;
	private UILabel label;
	private Action<int> progress;

	public static ResourceManager Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject ("ResourceManager");
				instance = go.AddComponent<ResourceManager> ();
				DontDestroyOnLoad (go);
			}
			return instance;
		}
	}

	public void syncCache (UILabel label, Action<int> progress)
	{
		this.label = label;
		this.progress = progress;
		www = new WWW (GlobalTools.CacheUrl);
	}

	void Update ()
	{
		if (www == null) {
			return;
		}
		if (!www.isDone) {
			// Scaled to 99 so that 100 is reported only after the file is saved; half downloaded
			// gives 49.
			int percent = (int)(www.progress * 99);
			label.text = string.Format (Manager.Language.GetString ("ResourceManager.progress"), percent);
			progress (percent);
			return;
		}
		WWW done = www;
		// The request is dropped before the error check, so a failed download stops polling and
		// the callback never receives 100. A new syncCache call starts over.
		www = null;
		if (done.error != null) {
			label.text = string.Format (Manager.Language.GetString ("ResourceManager.error"), done.error);
			return;
		}
		Directory.CreateDirectory (Path.GetDirectoryName (Res.cachePath));
		File.WriteAllBytes (Res.cachePath, done.bytes);
		PlayerPrefsUtility.SetString (Res.cacheVerKey, GlobalTools.CacheVer.ToString ());
		done.Dispose ();
		Cache = null;
		label.text = string.Format (Manager.Language.GetString ("ResourceManager.progress"), 100);
		progress (100);
	}
}
