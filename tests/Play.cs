using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using com.braleza.GameSDK;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the player does, on a fresh data folder and freshly seeded servers.
/// </summary>
public static class Play
{
	public static readonly Player player = new Player();
	public static readonly List<string> log = new List<string>();

	static Play() => Application.logMessageReceived += m => log.Add(m);

	/// <summary>Boots the game as a new install; before runs ahead of the Login scene.</summary>
	public static void Start(Action before = null)
	{
		Player.Boot(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		GameServer.Servers.store.Reset();
		Restart(before);
	}

	/// <summary>Starts the game again on the same data folder, with the globals a new run has.</summary>
	public static void Restart(Action before = null)
	{
		if (GameSocket.Instance) UnityEngine.Object.Destroy(GameSocket.Instance.gameObject);
		BralezaSDK.isLogin = false;
		Data.Manager = null;
		Debuger.EnableLog = true;
		log.Clear();
		before?.Invoke();
		player.Start();
	}

	/// <summary>Starts with the name kept from an earlier login, which signs in at start.</summary>
	public static void SignIn(string name, Action before = null)
	{
		Start(() =>
		{
			PlayerPrefsUtility.SetString("UserInfo.txt?tag=username", name);
			PlayerPrefsUtility.SetString("UserInfo.txt?tag=userpsw", "braleza");
			before?.Invoke();
		});
		Until(() => Shown("UI Root/serverSelect"));
	}

	public static void EnterGame(string name)
	{
		SignIn(name);
		Click("UI Root/serverSelect/enterBtn");
		Until(() => Go("UI Root/RunePanel") != null);
		Frames(0.05f);
	}

	public static void Until(Func<bool> done, float seconds = 8f)
	{
		var clock = Stopwatch.StartNew();
		while (!done())
		{
			if (clock.Elapsed.TotalSeconds > seconds) throw new TimeoutException("the game did not get there");
			Engine.Frame();
			Thread.Sleep(5);
		}
	}

	public static void Frames(float seconds) => player.RunFor(seconds);
	public static GameObject Go(string path) => Player.Find(path);
	public static bool Shown(string path) => Go(path) != null && Go(path).activeInHierarchy;
	public static string Text(string path) => Go(path).GetComponent<UILabel>().text;
	public static void Type(string path, string text) => player.Act("type", Go(path), text);
	public static void Send(string path, string method) => player.Act("send", Go(path), method);
	public static void Press(string path, bool down) => player.Act(down ? "press" : "release", Go(path), "");

	/// <summary>Clicks and runs a few frames, for what the click starts.</summary>
	public static void Click(string path)
	{
		player.Act("click", Go(path), "");
		Frames(0.05f);
	}
}
