using System;
using UnityEngine;

/// <summary>
/// A question with yes and no buttons, from the prefab panles/Dialog. Either button closes it
/// and calls back with the answer.
/// </summary>
public class Dialog : BaseMonoBehaviour
{
	private Action<bool> callback;

	public static Dialog show (string title, string text, Action<bool> callback, int type = 0, string yesText = null)
	{
		Dialog dialog = ToolKit.loadPrefab<Dialog> ("panles/Dialog", GameObject.Find ("UI Root").transform, "Dialog");
		dialog.callback = callback;
		dialog.transform.Find ("titleTxt").GetComponent<UILabel> ().text = title;
		dialog.transform.Find ("msgTxt").GetComponent<UILabel> ().text = text;
		dialog.transform.Find ("yesBtn/Label").GetComponent<UILabel> ().text = yesText ?? Data.Manager.Language.GetString ("BtnOk");
		dialog.transform.Find ("noBtn/Label").GetComponent<UILabel> ().text = Data.Manager.Language.GetString ("BtnCancel");
		// Type 0 asks yes or no; any other type only tells, with a single button.
		dialog.transform.Find ("noBtn").gameObject.SetActive (type == 0);
		UIEventListener.Get (dialog.transform.Find ("yesBtn").gameObject).onClick = dialog.onClick;
		UIEventListener.Get (dialog.transform.Find ("noBtn").gameObject).onClick = dialog.onClick;
		return dialog;
	}

	void onClick (GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);
		Destroy (gameObject);
		if (callback != null) {
			callback (go.name == "yesBtn");
		}
	}
}
