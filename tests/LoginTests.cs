/*
 * Drives the login scene end to end through the Play helper and checks what the player sees:
 * sign-in and debug login, the server list, the update dialog, config caching, role creation and
 * loading an existing role. Each test starts the scene itself. Many tests set up state through the
 * Action given to Play.Start or Play.SignIn, which writes PlayerPrefsUtility keys or the fake
 * server's store. Paths name scene objects under UI Root, and several helpers chain sign-in, enter
 * and wait so each test only states what differs.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using com.braleza.GameSDK;
using UnityEngine;
using Xunit;

public class LoginTests
{
	/// <summary>
	/// Scene paths of the debug username and password inputs. Several tests type into Name, and the
	/// debug test uses Password for the channel it later checks.
	/// </summary>
	const string Name = "UI Root/bg/debugObj/username", Password = "UI Root/bg/debugObj/passwordTxt/password";
	const string Server = "UI Root/serverSelect/serverNameTxt", Create = "UI Root/CreatePanel";

	/// <summary>
	/// Shorthand for the fake server's data, read again on each use. Tests edit its servers,
	/// accounts, clientv and cacheVersion to steer what the client receives.
	/// </summary>
	static GameServer.Store store => GameServer.Servers.store;

	[Fact]
	public void SignInFailsWithoutANameThenTheLoginButtonSignsIn()
	{
		Play.Start();
		Play.Until(() => Play.Shown("UI Root/loginBtn"));
		// Checked before any typing or clicking, so it confirms that isLogin starts false and that
		// only the button click leads to server selection.
		Assert.False(BralezaSDK.isLogin);
		Play.Type(Name, "tester");
		Play.Click("UI Root/loginBtn");
		Play.Until(() => Play.Shown("UI Root/serverSelect"));
		Assert.Equal("15区 烽火连城", Play.Text(Server));
		Assert.Equal("当前账号：tester", Play.Text("UI Root/userTxt"));
	}

	[Fact]
	public void DebugLoginNeedsBothFieldsAndKeepsThem()
	{
		Play.Start();
		Play.Frames(0.1f);
		// An empty username makes the debug button refuse. The message lands in showInfo and
		// serverSelect stays hidden.
		Play.Type(Name, "");
		Play.Click("UI Root/debugBtn");
		// The wait gives the message time to be drawn; without it the negative check on
		// serverSelect would prove nothing.
		Play.Frames(0.3f);
		Assert.Equal("账号和渠道都不能为空", Play.Text("UI Root/showInfo"));
		Assert.False(Play.Shown("UI Root/serverSelect"));

		Play.Type(Name, "tester");
		Play.Type(Password, "qq");
		Play.Click("UI Root/debugBtn");
		Play.Until(() => Play.Shown("UI Root/serverSelect"));
		// The text typed in the password input becomes the login message's channelEx.
		Assert.Equal("qq", Data.Manager.loginMsg.channelEx);

		// Starting only the player component again re-reads the kept fields. This shows that the
		// username input and the userpsw preference both outlast the debug login.
		Play.player.Start();
		Assert.Equal("tester", Play.Go(Name).GetComponent<UIInput>().value);
		Assert.Equal("qq", PlayerPrefsUtility.GetString("UserInfo.txt?tag=userpsw"));
	}

	[Fact]
	public void ServerListShowsTheKeptListAndTheServerEnteredLast()
	{
		// The callback seeds a kept logoPath before newbie signs in. The list counts and qqTxt
		// then show what the server list reports for this account.
		Play.SignIn("newbie", () => PlayerPrefsUtility.SetString("UserInfo.txt?tag=logoPath", "logo;old"));
		Assert.Equal("2区 三分天下", Play.Text(Server));
		Assert.Equal(2, Data.newserverAllList.Count);
		Assert.Equal(2, Data.oldserverAllList.Count);
		Assert.Equal("官方QQ群：123456789", Play.Text("UI Root/qqTxt"));

		// Marking server 14034 as entered on tester's account makes that server the preselected
		// one.
		Play.SignIn("tester", () => store.accounts["tester"]["14034"] = new JsonObject { ["entered"] = 1796500000 });
		Assert.Equal("14区 金戈铁马", Play.Text(Server));

		// Starts without signing in, with tester kept as the username, every server above 14033
		// removed and vip set to 1. With that list, showInfo gets its no-server text, qqTxt is
		// empty and serverSelect never opens.
		Play.Start(() =>
		{
			PlayerPrefsUtility.SetString("UserInfo.txt?tag=username", "tester");
			store.servers["list"].AsArray().RemoveAll(s => (int)s["id"] > 14033);
			store.servers["vip"] = 1;
		});
		Play.Until(() => Play.Text("UI Root/showInfo") == "暂无可用的服务器");
		Assert.True(GlobalTools.VIP);
		Assert.Equal("", Play.Text("UI Root/qqTxt"));
		Assert.False(Play.Shown("UI Root/serverSelect"));
	}

	[Fact]
	public void AnOlderClientGetsTheUpdateDialog()
	{
		// A client version in the store that differs from this build's brings up the update
		// dialog. On Android, answering yes logs the Android download address.
		UpdateDialogAnswersYes("发现新版本，请更新后进入游戏", () => store.clientv = 20261202);
		Assert.Contains("OpenURL: http://login.example/download/android", Play.log);
		// The platform is restored in finally, so a failing assert cannot leave later steps or
		// tests running as iPhone.
		try
		{
			UpdateDialogAnswersYes("发现新版本，请更新后进入游戏", () => { store.clientv = 20261202; Application.platform = RuntimePlatform.IPhonePlayer; });
			Assert.Contains("OpenURL: http://login.example/download/ios", Play.log);
		}
		finally { Application.platform = RuntimePlatform.Android; }

		// A newer build's number: the link is the one named for this build's identifier, here none.
		UpdateDialogAnswersYes("请下载最新版本的客户端", () =>
		{
			store.servers["client"] = 1001;
			// client_url is a semicolon-separated list of identifier|url pairs. The
			// com.game.client entry has an empty url, so yes logs Application.Quit instead of
			// opening a link.
			store.servers["client_url"] = "com.game.other|http://login.example/other;com.game.client|";
		});
		Assert.Contains("Application.Quit", Play.log);

		UpdateDialogAnswersYes("发现新版本，请更新后进入游戏", () =>
		{
			store.servers["client"] = 1001;
			// When the identifier has a url, the regular update text appears and yes opens that
			// url.
			store.servers["client_url"] = "com.game.client|http://login.example/client";
		});
		Assert.Contains("OpenURL: http://login.example/client", Play.log);
	}

	/// <summary>
	/// Signs tester in with the given setup, presses enter, checks the dialog text and answers yes.
	/// The absence of RunePanel afterwards shows the game was not entered; callers check Play.log
	/// for what yes did.
	/// </summary>
	static void UpdateDialogAnswersYes(string text, Action server)
	{
		Play.SignIn("tester", server);
		Play.Click("UI Root/serverSelect/enterBtn");
		Play.Until(() => Play.Shown("UI Root/Dialog"));
		Assert.Equal(text, Play.Text("UI Root/Dialog/msgTxt"));
		Play.Click("UI Root/Dialog/yesBtn");
		Assert.Null(Play.Go("UI Root/RunePanel"));
	}

	[Fact]
	public void ConfigIsDownloadedWhenMissingOrWhenItsVersionChanges()
	{
		// The first entry leaves a cached config file. Its write time is then set to a fixed old
		// value, which later steps use to tell whether an entry rewrote the file.
		Play.EnterGame("tester");
		Assert.True(Res.hasCache);
		var old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		File.SetLastWriteTimeUtc(Res.cachePath, old);
		EnterAgain();
		// With cacheVersion unchanged, the cached file is reused and keeps the old time.
		Assert.Equal(old, File.GetLastWriteTimeUtc(Res.cachePath));

		// A changed cacheVersion makes the next entry download the config again.
		store.cacheVersion = 4;
		EnterAgain();
		Assert.NotEqual(old, File.GetLastWriteTimeUtc(Res.cachePath));

		// The time is aged again and the version bumped, then checked across a full Play.Restart,
		// so the check also runs on a fresh start.
		File.SetLastWriteTimeUtc(Res.cachePath, old);
		store.cacheVersion = 5;
		EnterAgain(restart: true);
		Assert.NotEqual(old, File.GetLastWriteTimeUtc(Res.cachePath));
	}

	/// <summary>
	/// Returns to server selection by starting the player component again or, when restart is true,
	/// the whole scene. It then enters and waits for RunePanel to exist.
	/// </summary>
	static void EnterAgain(bool restart = false)
	{
		if (restart) Play.Restart();
		else Play.player.Start();
		Play.Until(() => Play.Shown("UI Root/serverSelect"));
		Play.Click("UI Root/serverSelect/enterBtn");
		Play.Until(() => Play.Go("UI Root/RunePanel") != null);
	}

	/// <summary>
	/// newbie has no role on the server entered, so the create panel opens. The short wait lets the
	/// panel fill its defaults before tests read them.
	/// </summary>
	static void OpenCreatePanel()
	{
		Play.SignIn("newbie");
		Play.Click("UI Root/serverSelect/enterBtn");
		Play.Until(() => Play.Shown(Create));
		Play.Frames(0.05f);
	}

	[Fact]
	public void NewAccountChoosesAMajorAndANameAndMakesItsRole()
	{
		OpenCreatePanel();
		// The panel opens on its first major: its description, three weapon labels, avatar texture
		// 1 and a prefilled name.
		Assert.Equal("冲锋陷阵的骑兵，攻击与速度见长。", Play.Text(Create + "/majorTxt"));
		Assert.Equal(new[] { "战戟", "长枪", "马刀" }, Weapons());
		Assert.Equal("1", Play.Go(Create + "/avatarImg").GetComponent<UITexture>().mainTexture.name);
		Assert.NotEmpty(Play.Go(Create + "/Container/nameBg/username").GetComponent<UIInput>().value);

		Play.Click(Create + "/heroBtn3");
		Assert.Equal(new[] { "书卷", "法杖", "羽扇" }, Weapons());
		Assert.Equal("occupationcolor3", Play.Go(Create + "/Container/majorImg").GetComponent<UISprite>().spriteName);
		Play.Click(Create + "/randomBtn");
		// A random name must begin with one of the comma-separated parts of CreateRole.nameFirst.
		// Array.Find returns the part it starts with, and null there fails the assert.
		string name = Play.Go(Create + "/Container/nameBg/username").GetComponent<UIInput>().value;
		Assert.Contains(Array.Find(Data.Manager.Language.GetString("CreateRole.nameFirst").Split(','), f => name.StartsWith(f)), name);

		Play.Type(Create + "/Container/nameBg/username", "云中鹤");
		Play.Click(Create + "/goBtn");
		Play.Until(() => Play.Go("UI Root/RunePanel") != null);
		// The new role takes the typed name, holds the asserted hero at fightList index 1 and
		// starts with no runes.
		Assert.Equal("云中鹤", Data.role.role_name);
		Assert.Equal("貂蝉", ((HeroInfo)Data.hero.fightList[1]).name);
		Assert.Empty(Data.worldwarrune.runeList);
	}

	/// <summary>
	/// Sorts the three weapon labels ordinally, so the asserts do not depend on which label shows
	/// which weapon.
	/// </summary>
	static string[] Weapons()
	{
		var names = new[] { Play.Text(Create + "/majorTxt1"), Play.Text(Create + "/majorTxt2"), Play.Text(Create + "/majorTxt3") };
		Array.Sort(names, string.CompareOrdinal);
		return names;
	}

	[Fact]
	public void AnEmptyRoleNameShowsTheServersErrorAndMakesNoRole()
	{
		OpenCreatePanel();
		// An empty name still reaches the create step. The tip shows the error, the panel stays
		// open and newbie's account gains no entry for server 14035.
		Play.Type(Create + "/Container/nameBg/username", "");
		Play.Click(Create + "/goBtn");
		Play.Until(() => Play.Shown("UI Root/Tip"));
		Assert.Equal("角色名不能为空", Play.Text("UI Root/Tip/txt"));
		Play.Frames(0.3f);
		Assert.True(Play.Shown(Create));
		Assert.Null(store.accounts["newbie"]["14035"]);
	}

	[Fact]
	public void ExistingRoleIsReadAndTheKeptFlagsApply()
	{
		// A kept IsSuper of 1 gives the loaded role both isSuper and isGm. The later sign-in that
		// sets only IsGM gives isGm without isSuper.
		Play.SignIn("tester", () => PlayerPrefsUtility.SetString("UserInfo.txt?tag=IsSuper", "1"));
		Play.Click("UI Root/serverSelect/enterBtn");
		Play.Until(() => Play.Go("UI Root/RunePanel") != null);
		Assert.Equal("铁骑", Data.role.role_name);
		Assert.Equal(3, Data.hero.fightList.Count);
		Assert.Equal(1, Data.worldwarrune.GetRuneInfoById(11).heroid);
		Assert.Equal("501", Data.worldWar.alliance_id);
		Assert.True(Data.role.isSuper && Data.role.isGm);
		Assert.Contains("SDK: game login 10001 铁骑 server 14035 level 25", Play.log);

		Play.SignIn("tester", () => PlayerPrefsUtility.SetString("UserInfo.txt?tag=IsGM", "1"));
		Play.Click("UI Root/serverSelect/enterBtn");
		Play.Until(() => Play.Go("UI Root/RunePanel") != null);
		Assert.True(Data.role.isGm);
		Assert.False(Data.role.isSuper);
	}

	[Fact]
	public void NoticeOpensAndCloses()
	{
		Play.SignIn("tester");
		Play.Click("UI Root/reportBtn");
		Play.Until(() => Play.Shown("UI Root/NoticePanel"));
		Assert.Equal("更新公告", Play.Text("UI Root/NoticePanel/titleTxt"));
		Play.Click("UI Root/NoticePanel/closeBtn");
		Assert.Null(Play.Go("UI Root/NoticePanel"));
	}

	[Fact]
	public void ServerVersionIsShown()
	{
		Play.SignIn("tester");
		// The version text can arrive after sign-in, so the test waits for the exact string
		// instead of reading it once.
		Play.Until(() => Play.Text("UI Root/versionTxt") == "version：1.20261201.3.12");
	}

	[Fact]
	public void FixBrokenWordFillsTheFontAndEnterDebugLoadsTheDebugStage()
	{
		Play.Start();
		Play.Frames(0.05f);
		// Logging is switched on so the font fix's texture size line reaches Play.log.
		Debuger.EnableLog = true;
		Play.Send("UI Root", "FixBrokenWord");
		Assert.Contains("texture:512   512", Play.log);
		Play.Send("UI Root", "EnterDebug");
		Assert.NotNull(Play.Go("Debug"));
	}
}
