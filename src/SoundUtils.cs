using UnityEngine;

/// <summary>
/// Plays the interface sounds from Resources/Sound.
/// </summary>
public static class SoundUtils
{
	public enum effect { click }

	public static void PlaySFX (effect e)
	{
		AudioClip clip = Resources.Load ("Sound/" + e) as AudioClip;
		if (clip != null) {
			AudioSource.PlayClipAtPoint (clip, Vector3.zero);
		}
	}
}
