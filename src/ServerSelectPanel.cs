/*
 * showServerInfo must run before the enter button is used: it stores the server, shows the panel
 * and connects, and onClick reuses the stored server.
 */
using UnityEngine;

/// <summary>
/// Shows the chosen server; its enter button logs the account in there.
/// </summary>
public class ServerSelectPanel : BaseMonoBehaviour
{
	public UILabel serverNameTxt;
	public GameObject enterBtn;
	private ServerInfo _info;

	void Awake ()
	{
		enterBtn.transform.Find ("Label").GetComponent<UILabel> ().text = Manager.Language.GetString ("ServerSelectPanel.enterTxt");
		UIEventListener.Get (enterBtn).onClick = onClick;
	}

	public void showServerInfo (ServerInfo info)
	{
		_info = info;
		gameObject.SetActive (true);
		serverNameTxt.text = info.name;
		Socket.Connect (info.ip, info.port);
	}

	void onClick (GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);
		// Connect does nothing while still linked to this server and reconnects if the link has
		// dropped, before the login is sent.
		Socket.Connect (_info.ip, _info.port);
		Socket.Send (CMD.Role_logins, Manager.loginMsg);
	}
}
