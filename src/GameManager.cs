using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using com.braleza.GameSDK;

/// <summary>
/// Holds the language and the signed-in account, and talks to the publisher's SDK.
/// </summary>
public class GameManager
{
	public enum Gender { reyun_m, reyun_f, reyun_o }

	public Language Language = new Language ();
	public LoginMsg loginMsg;
	public JsonData productList;

	/// <summary>
	/// Signs the account in through the SDK; only a successful sign-in calls back.
	/// </summary>
	public void login (string name, Action<string, string> callback)
	{
		BralezaSDK.instance.login (name, delegate(bool ok, string userName) {
			if (!ok) {
				return;
			}
			loginMsg = new LoginMsg ();
			loginMsg.userName = userName;
			loginMsg.channelEx = BralezaSDK.instance.getChannel ();
			BralezaSDK.isLogin = true;
			callback (loginMsg.channelEx, userName);
		});
	}

	public void SendClientState (string state)
	{
		BralezaSDK.instance.sendClientState (state);
	}

	public void setExtData (Dictionary<string, string> extData)
	{
		BralezaSDK.instance.setExtData (JsonMapper.ToJson (extData));
	}

	public void Game_Login (string uid, Gender gender, string age, string serverId, int level, string roleName)
	{
		BralezaSDK.instance.gameLogin (uid, gender.ToString (), age, serverId, level, roleName);
	}

	// The store's product list, kept for the shop.
	public void productInfoBack (string json)
	{
		productList = JsonMapper.ToObject (json) ["data"];
	}

	public void exit ()
	{
		Application.Quit ();
	}
}
