// Stand-ins for the Unity plug-ins the game uses: DOTween, MobileMovie and the publisher's SDK.
// The SDK is a sign-in service: it signs in the account name it is given (an empty name fails)
// and logs what the game reports to it.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static void Init() { }
	}
}

/// <summary>A movie player behaviour; there are no movies here.</summary>
public class MobileMovie : MonoBehaviour { }

namespace com.braleza.GameSDK
{
	public class BralezaSDK
	{
		public static bool isLogin;
		public static readonly BralezaSDK instance = new BralezaSDK();
		public string channel = "braleza";

		public string getChannel() => channel;

		/// <summary>Signs the account in and calls back with the result and the user name.</summary>
		public void login(string account, Action<bool, string> callback)
		{
			bool ok = !string.IsNullOrEmpty(account);
			Debug.Log(ok ? "SDK: signed in " + account : "SDK: sign-in failed");
			callback(ok, account);
		}

		public void sendClientState(string state) => Debug.Log("SDK: client state " + state);
		public void setExtData(string json) => Debug.Log("SDK: ext data " + json);
		public void gameLogin(string uid, string gender, string age, string serverId, int level, string roleName) =>
			Debug.Log(string.Format("SDK: game login {0} {1} server {2} level {3}", uid, roleName, serverId, level));
	}
}
