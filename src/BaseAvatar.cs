using UnityEngine;

/// <summary>
/// Shows a hero's model from Resources/model.
/// </summary>
public class BaseAvatar : MonoBehaviour
{
	public UITexture model;

	public void show (string mod)
	{
		model.mainTexture = Resources.Load ("model/" + mod) as Texture;
		model.MakePixelPerfect ();
	}
}
