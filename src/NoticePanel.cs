/*
 * show fills the title and content from a NoticeInfo. The close button destroys the whole panel
 * object, so each notice needs a fresh prefab instance.
 */
using UnityEngine;

/// <summary>
/// The game's notice, from the prefab panles/NoticePanel.
/// </summary>
public class NoticePanel : BaseMonoBehaviour
{
	public UILabel titleTxt;
	public UILabel contentTxt;
	public GameObject closeBtn;

	void Awake ()
	{
		UIEventListener.Get (closeBtn).onClick = onClick;
	}

	public void show (NoticeInfo info)
	{
		gameObject.SetActive (true);
		titleTxt.text = info.title;
		contentTxt.text = info.content;
	}

	void onClick (GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);
		Destroy (gameObject);
	}
}
