/*
 * Runs the login screen from startup to entering the game. Awake resets cached data and wires
 * buttons, and Start either shows the debug form or, in normal mode, logs in through the SDK at
 * once. The login callback getServerState leads to an HTTP server-list request, polled every 0.1
 * s, that fills Data's server lists before the selector shows the last-used server. The
 * Role_logins socket reply checks the client and cache versions, may force an update dialog and
 * syncs resources. It then opens role creation or loads the role and moves to the Index stage.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using LitJson;
using System.Text;
using System;
using com.braleza.GameSDK;

public class LoginMain : BaseMonoBehaviour
{

	public Transform parent;
	public UIInput username;
	public UIInput password;
	public UIFont font;
	public UIButton testBtn;
	public UIButton outBtn;
	public UIButton debugBtn;
	public UIButton reportBtn;
	public UIButton loginBtn;

	public MobileMovie movie;
	public GameObject plane;
	private CreatePanel create;
	private NoticePanel notice;
	private WaitingPanel waiting;
	public GameObject black;
	public UITexture bg;
	public GameObject debugObj;
	public UITexture logo;
	public UITexture logo2;
	public UITexture loading;
	public BanquanPanel banquanPanel;
	public ServerSelectPanel serverSelect;

	/// <summary>
	/// Kept so the parameterless Delay methods, which Invoke calls by name, can retry with the same
	/// arguments.
	/// </summary>
	string channelName;
	string userNameStr;

	/// <summary>
	/// Pending request shared by getServerList and the polling methods; each new request replaces
	/// it.
	/// </summary>
	WWW w;
	/// <summary>
	/// True from the moment a login starts until getServerState runs; showCheckLogin uses it to
	/// decide whether the login button must reappear.
	/// </summary>
	bool checkLogin;

	public UILabel showInfo;
	public UILabel versionTxt;
	public UILabel userTxt;
	public UILabel showTxt;
	public UILabel qqTxt;
	public UILabel testText;
	public UILabel loadingTipTxt;
	public UILabel tipTxt;
	UILabel userTxt1;
	UILabel channelTxt;
	UILabel skip;

	/// <summary>
	/// Static so the character list is read from Resources only once per run.
	/// </summary>
	static string chineseTxt;
	/// <summary>
	/// Data object of the last Role_logins reply, read again by SetLoadingPercentage once resources
	/// finish.
	/// </summary>
	JsonData dic;

	private void InitPanel()
	{
		userTxt1 = bg.transform.Find ("debugObj/username/Label").GetComponent<UILabel> ();
		channelTxt = bg.transform.Find ("debugObj/passwordTxt/password/Label").GetComponent<UILabel> ();
		Transform go = GameObject.Find ("UI Root").transform;
		skip = go.Find ("skipBtn/Label").GetComponent<UILabel> ();
		InitDefaultUIlabel ();
		//模拟数据
		Manager.productInfoBack("{\"data\":[{\"price\":\"6000\",\"itemId\":\"baftw_weeklycard\",\"priceTag\":\"TWD60.00\",\"priceLocal\":\"TWD\"},{\"price\":\"15000\",\"itemId\":\"baftw_monthlycard\",\"priceTag\":\"TWD150.00\",\"priceLocal\":\"TWD\"},{\"price\":\"36000\",\"itemId\":\"baftw_yearlycard\",\"priceTag\":\"TWD360.00\",\"priceLocal\":\"TWD\"},{\"price\":\"12000\",\"itemId\":\"baftw_240\",\"priceTag\":\"TWD120.00\",\"priceLocal\":\"TWD\"},{\"price\":\"30000\",\"itemId\":\"baftw_600\",\"priceTag\":\"TWD300.00\",\"priceLocal\":\"TWD\"},{\"price\":\"69000\",\"itemId\":\"baftw_1450\",\"priceTag\":\"TWD690.00\",\"priceLocal\":\"TWD\"},{\"price\":\"299000\",\"itemId\":\"baftw_6730\",\"priceTag\":\"TWD2,990.00\",\"priceLocal\":\"TWD\"},{\"price\":\"179000\",\"itemId\":\"baftw_3940\",\"priceTag\":\"TWD1,790.00\",\"priceLocal\":\"TWD\"},{\"price\":\"109000\",\"itemId\":\"baftw_2340\",\"priceTag\":\"TWD1,090.00\",\"priceLocal\":\"TWD\"},{\"price\":\"6000\",\"itemId\":\"baftw_smallpack\",\"priceTag\":\"TWD60.00\",\"priceLocal\":\"TWD\"},{\"price\":\"36000\",\"itemId\":\"baftw_bigpack\",\"priceTag\":\"TWD360.00\",\"priceLocal\":\"TWD\"},{\"price\":\"3000\",\"itemId\":\"baftw_eventone\",\"priceTag\":\"TWD30.00\",\"priceLocal\":\"TWD\"},{\"price\":\"9000\",\"itemId\":\"baftw_eventtwo\",\"priceTag\":\"TWD90.00\",\"priceLocal\":\"TWD\"},{\"price\":\"27000\",\"itemId\":\"baftw_eventthree\",\"priceTag\":\"TWD270.00\",\"priceLocal\":\"TWD\"}],\"resultCode\":10}");
	}

	// 初始默认的语言文字
	private void InitDefaultUIlabel()
	{
		userTxt1.text = Manager.Language.GetString ("LoginMain.userTxt1");
		channelTxt.text = Manager.Language.GetString ("LoginMain.channelTxt");
		skip.text = Manager.Language.GetString ("LoginMain.skip");

		// One channel's package id swaps in its own logo, background and loading texture names
		// before they are loaded below.
		if (Application.identifier == GlobalTools.Channel_heima) {
			GlobalTools.LogoName = "logo-hm";
			GlobalTools.LoadName = "load-hm";
			GlobalTools.LoadingName = "loading-hm";
		}
	
		logo.mainTexture = Res.getLogin (GlobalTools.LogoName);
		logo2.mainTexture = Res.getLogin (GlobalTools.LogoName);
		bg.mainTexture = Res.getLogin (GlobalTools.LoadName);
		loading.mainTexture = Res.getLogin (GlobalTools.LoadingName);
	}
	public void Start ()
	{
		DOTween.Init ();
		// In isBanshu mode the debug button and the password field are hidden.
		debugBtn.gameObject.SetActive (!GlobalTools.isBanshu);
		password.gameObject.SetActive (!GlobalTools.isBanshu);
		showEnterGame ();
		password.value = "braleza";
	}
	
	public void Awake ()
	{
		// When GotoInitDate returns false, the rest of Awake is skipped, leaving the buttons
		// unwired and cached data untouched.
		if (!GlobalTools.GotoInitDate ()) {
			return;
		}
		InitPanel ();
		UIEventListener.Get (outBtn.gameObject).onClick = onClick;
		UIEventListener.Get (debugBtn.gameObject).onClick = onClick;
		UIEventListener.Get (reportBtn.gameObject).onClick = onClick;
		UIEventListener.Get (loginBtn.gameObject).onClick = onClick;
		black.SetActive (false);
		debugObj.SetActive (false);
		serverSelect.gameObject.SetActive (false);
		
		// Clears cache, tips and role data left from an earlier session before a new login.
		Cache = null;
		Tip.removeAllTips ();
		Data.clearAllData ();
		
	}
	
	/// <summary>
	/// Bakes every glyph of the cn_characters text into the dynamic font texture by putting it on a
	/// temporary label and requesting the characters. It logs the resulting texture size, then
	/// destroys the label at once.
	/// </summary>
	public void FixBrokenWord ()
	{
		if (string.IsNullOrEmpty (chineseTxt)) {
			TextAsset t = Resources.Load ("cn_characters") as TextAsset;
			chineseTxt = t.ToString ();
		}
		UILabel testLabel = NGUITools.AddChild (base.gameObject, testText.gameObject).GetComponent<UILabel> ();
		testLabel.text = chineseTxt;
		font.dynamicFont.RequestCharactersInTexture (chineseTxt);
		Texture texture = font.material.mainTexture;
		Debuger.Log (string.Format ("texture:{0}   {1}", texture.width, texture.height));
		DestroyImmediate (testLabel.gameObject);
	}
	
	public void showCheckLogin ()
	{
		// The button is shown only if the started login has not yet reached getServerState and the
		// SDK reports no login.
		if (checkLogin && !BralezaSDK.isLogin) {
			loginBtn.gameObject.SetActive (true);
		}
	}
	
	void onClick (GameObject go)
	{
		SoundUtils.PlaySFX (SoundUtils.effect.click);
		// outBtn and loginBtn both start the same SDK login.
		if (go == outBtn.gameObject) {
			LoginGame ();
		} else if (go == debugBtn.gameObject) {
			debugEnter ();
		} else if (go == reportBtn.gameObject) {
			Socket.Send (CMD.Notice_getinfo);
		} else if (loginBtn.gameObject == go) {
			LoginGame ();
		}
	}
	/// <summary>
	/// Login callback from Manager.login and from the debug form. It stops the waiting dots, shows
	/// the user and clears checkLogin so showCheckLogin keeps the button hidden. It then stores the
	/// arguments for retries and requests the server list. Manager.loginMsg must already be set,
	/// because channelEx is written to it.
	/// </summary>
	void getServerState (string channel, string userName)
	{
		CancelInvoke ("showGetInfoTxt");
		showTxt.gameObject.SetActive (false);
		userTxt.text = string.Format (Manager.Language.GetString ("LoginMain.userTxt"), userName);
		checkLogin = false;
		loginBtn.gameObject.SetActive (false);

		// One channel value is replaced by another before it is stored and sent.
		if (channel == "braleza") {
			channel = "hoolaitc";
		}
		channelName = channel;
		userNameStr = userName;
		Manager.loginMsg.channelEx = channel;
		getServerListDelay();
	}
	/// <summary>
	/// Poll handler for w. On error it shows the error and retries getServerState after 2 s. A
	/// ServerState with ok 1 or val 0 goes on to the server list, and a negative val retries in 2 s
	/// with a message. A positive val retries while a WaitingPanel shows that value; the panel is
	/// created once and destroyed when ok becomes 1. A null parse result goes straight to the
	/// server list.
	/// </summary>
	void checkServerState ()
	{
		if (w.isDone) {
			CancelInvoke ("checkServerState");
			if (w.error != null) {
				showInfo.text = string.Format (Manager.Language.GetString ("LoginMain.showInfo2"), w.error);
				Invoke ("getServerStateDelay", 2f);
			} else {
				Debuger.Log (string.Format (Manager.Language.GetString ("LoginMain.showInfo3"), w.text));
				showInfo.text = Manager.Language.GetString ("LoginMain.showInfo4");
				ServerState ss = JsonUtility.FromJson<ServerState> (w.text);
				if (ss == null) {
					getServerListDelay ();
					return;
				}
				if (ss.ok == 1) {
					if (waiting != null) {
						Destroy (waiting.gameObject);
						waiting = null;
					}
					getServerListDelay ();
				} else if (ss.val < 0) {
					Invoke ("getServerStateDelay", 2f);
					showInfo.text = Manager.Language.GetString ("LoginMain.showInfo5");
				} else if (ss.val == 0) {
					getServerListDelay ();
				} else {
					Invoke ("getServerStateDelay", 2f);
					if (waiting == null) {
						waiting = ToolKit.loadPrefab<WaitingPanel> ("panles/WaitingPanel", parent, "WaitingPanel");
					}
					waiting.show (ss.val);
				}
			}
		}
	}
	void getServerStateDelay ()
	{
		getServerState (channelName, userNameStr);
	}
		
	/// <summary>
	/// Starts a POST for the server list, with the user name in the path, and polls checkServerList
	/// every 0.1 s.
	/// </summary>
	void getServerList (string channel, string userName)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("getServerList", "hehe");

		GlobalTools.GameUrl = "login.example";
		if (channel == "braleza") {
			channel = "hoolaitc";
		}

		string url = "http://" + GlobalTools.GameUrl + "/Tool_Version/getServers/pf/hoolaitc/name/" + userName + "/g/1";
		Debuger.Log ("severList->" + url);
		w = new WWW (url, form);
		Debuger.Log (Manager.Language.GetString ("LoginMain.showInfo6"));
		showInfo.text = Manager.Language.GetString ("LoginMain.showInfo6");
		InvokeRepeating ("checkServerList", 0.1f, 0.1f);
	}
	void getServerListDelay ()
	{
		getServerList (channelName, userNameStr);
	}
	
	void checkServerList ()
	{
		// Runs every 0.1 s until w finishes; the first finished poll cancels the repeat.
		if (w.isDone) {
			CancelInvoke ("checkServerList");
			if (w.error != null) {
				showInfo.text = string.Format (Manager.Language.GetString ("LoginMain.showInfo7"), w.error);
				// On failure the request is disposed and retried after 3 s with the stored channel
				// and user.
				w.Dispose ();
				Invoke ("getServerListDelay", 3f);
			} else {
				showInfo.text = Manager.Language.GetString ("LoginMain.showInfo8");
				// The response body is compressed; it is unpacked with GameSocket.decompression
				// and read as UTF-8 JSON.
				byte[] jsonByte = GameSocket.decompression (w.bytes);
				string json = Encoding.UTF8.GetString (jsonByte);
				JsonData data = JsonMapper.ToObject (json);
				w.Dispose ();
				Debuger.Log (string.Format (Manager.Language.GetString ("LoginMain.showInfo3"), json));
				IDictionary backDic = data as IDictionary;
				
				if (backDic.Contains ("qq")) {
					qqTxt.text = data ["qq"].ToString ();
				}
				if (backDic.Contains ("vip")) {
					GlobalTools.VIP = backDic ["vip"].ToString () == "1";
					qqTxt.text = Manager.Language.GetString ("");
				}
				IDictionary serverDic = data ["list"] as IDictionary;
				// self is optional; a present value that is not an object is treated as absent.
				bool hasSelfB = backDic.Contains ("self");
				IDictionary selfDic = null;
				if (hasSelfB) {
					selfDic = data ["self"] as IDictionary;
					if (selfDic == null) {
						hasSelfB = false;
					}
				}
				// All four lists are cleared first, so a retry or a second login does not
				// duplicate servers.
				Data.allserverAllList.Clear ();
				Data.newserverAllList.Clear ();
				Data.oldserverAllList.Clear ();
				Data.serverSelfList.Clear ();
				foreach (DictionaryEntry de in serverDic) {
					ServerInfo si = Data.role.json2info<ServerInfo> (de.Value as JsonData);
					Data.allserverAllList.Add (si);
					// Servers with an id above 14033 go to the new list and the rest to the old
					// one; for example, id 14034 is new and 14033 is old.
					if (Convert.ToInt32(si.id) > 14033) {
						Data.newserverAllList.Add (si);
					} else {
						Data.oldserverAllList.Add (si);
					}
				}
				if (hasSelfB) {
					foreach (DictionaryEntry de in selfDic) {
						ServerInfo si = Data.role.json2info<ServerInfo> (de.Value as JsonData);
						Data.serverSelfList.Add (si);
					}
				}
				// The saved logoPath value is split on ';' and its second field chooses the list:
				// "old" picks the old list, anything else the new one. The value needs at least
				// two fields. With no saved value, the new list is used.
				if (PlayerPrefsUtility.HasKey ("UserInfo.txt?tag=logoPath")) {
					string logoStr = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=logoPath");
					string[] logoLs = logoStr.Split (';');
					if (logoLs [1] == "old") {
						Data.serverAllList = Data.oldserverAllList;
						GlobalTools.newoldserver = "old";
					} else {
						Data.serverAllList = Data.newserverAllList;
						GlobalTools.newoldserver = "new";
					}
				} else {
					Data.serverAllList = Data.newserverAllList;
					GlobalTools.newoldserver = "new";
				}

				debugObj.SetActive (false);
				// An empty chosen list stops here with a message, and no server is shown.
				if (Data.serverAllList == null || Data.serverAllList.Count == 0) {
					showInfo.text = Manager.Language.GetString ("LoginMain.showInfo9");
					return;
				}
				
				ServerInfo lastEnter = null;

				if (hasSelfB) {
					// Keeps the own server with the largest time, so the most recently entered one
					// wins. If there is none, the last entry of the chosen list is shown.
					for (int i = 0; i < Data.serverSelfList.Count; i++) {
						ServerInfo si = Data.serverSelfList [i] as ServerInfo;
						if (lastEnter == null || si.time > lastEnter.time) {
							lastEnter = si;
						}
					}
				}
				Debuger.Log (string.Format (Manager.Language.GetString ("LoginMain.Log"), Data.allserverAllList.Count, Data.serverSelfList.Count));
				lastEnter = lastEnter == null ? Data.serverAllList [Data.serverAllList.Count - 1] as ServerInfo : lastEnter;
				serverSelect.showServerInfo (lastEnter);
			}
		}
	}
	
	void LoginGame ()
	{
		// Logging is switched off before the SDK login starts.
		Debuger.EnableLog = false;
		LoginAndGetServer ();
	}

	public void OnEnable ()
	{
		showInfo.text = string.Empty;
		// Restores the account and password saved by debugEnter.
		if (PlayerPrefsUtility.HasKey ("UserInfo.txt?tag=username")) {
			username.value = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=username");
			password.value = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=userpsw");
		}
		
		if (Socket != null) {
			// Callbacks are registered only while enabled and removed in OnDisable, so replies
			// after the screen is disabled are not handled here.
			Socket.InitHandler ();
			Socket.addCallBack (CMD.Role_logins, loginCallBack);
			Socket.addCallBack (CMD.Notice_getinfo, getNoticeBack);
			Socket.addCallBack (CMD.Role_version, getVersion);
		}
		showVersion (0, 0);
	}
	/// <summary>
	/// Shows the app version followed by the cache and server versions; for example, app 1.25.3
	/// with cache 4 and version 7 reads version：1.25.3.4.7. The second dot field of the app version
	/// (25 here) becomes ClientTime, which loginCallBack compares with the server's clientv.
	/// </summary>
	private void showVersion (int cache, int version)
	{
		versionTxt.text = "version：" + Application.version + "." + cache + "." + version;

		long clientVer = Convert.ToInt64 (StringUtil.Split (Application.version, ".") [1]);

		GlobalTools.ClientTime = clientVer;
	}
	void testNetWork ()
	{
	}

	public void OnDisable ()
	{
        if (Socket != null)
        {
            Socket.removeCallBack(CMD.Role_logins, loginCallBack);
            Socket.removeCallBack(CMD.Notice_getinfo, getNoticeBack);
            Socket.removeCallBack(CMD.Role_version, getVersion);
        }
		// Also stops any pending polls, retries and the dots animation.
		CancelInvoke ();
	}


	void getVersion (JsonData msg)
	{
		// Versions from Role_version only refresh the version label.
		int serverVersion = (int)msg ["data"] ["version"];
		int cacheVersion = (int)msg ["data"] ["cache"];
		showVersion (cacheVersion, serverVersion);
	}

	void getNoticeBack (JsonData msg)
	{
		NoticeInfo ni = Data.role.json2info<NoticeInfo> (msg ["data"]);
		showNotice (ni);
	}
	
	void showNotice (NoticeInfo noticeInfo)
	{
		// A new NoticePanel prefab is loaded for every notice reply.
		notice = ToolKit.loadPrefab<NoticePanel> ("panles/NoticePanel", parent, "NoticePanel");
		notice.show (noticeInfo);
	}
	public void loginCallBack (JsonData msg)
	{
		dic = msg ["data"];
		int serverVersion = (int)msg ["data"] ["version"];
		int clientVersion = (int)msg ["data"] ["client"];
		string cacheUrl = msg ["data"] ["cache_url"].ToString (); 

		string serverId = msg ["data"] ["server_id"].ToString ();
		int clientTimeSJ = (int)msg ["data"] ["clientv"];

		string downLoad_ios = msg ["data"] ["download_link_ios"].ToString ();
		string downLoad_android = msg ["data"] ["download_link_android"].ToString ();

		Data.role.record_server_time = StringUtil.GetTimeStamp ();

		// Computed before CacheVer is overwritten below. It is true when a cache version was
		// already known and differs from the server's, for example 12 against 13; a first login
		// with CacheVer 0 gives false.
		bool updateState = GlobalTools.CacheVer > 0 && !(GlobalTools.CacheVer == serverVersion);

		GlobalTools.GameUrl = "login.example";
		string url = "http://" + GlobalTools.GameUrl + "/Tool_Version/loginServer/pf/hoolaitc/name/" + Data.Manager.loginMsg.userName + "/serverid/" + serverId + "/sign/" + TakenTools.getSign ("hoolaitc" + Data.Manager.loginMsg.userName + serverId);

		Debuger.Log ("loginServer->" + url);
		WWW w = new WWW (url);
		GlobalTools.ClientVer = clientVersion;
		GlobalTools.CacheVer = serverVersion;
		GlobalTools.CacheUrl = cacheUrl;
		Debuger.Log ("CacheUrl->" + GlobalTools.CacheUrl);

		long clientTime = GlobalTools.ClientTime;

		// A server clientv above the local ClientTime forces an update dialog. When this platform
		// has a download link, closing the dialog opens it; otherwise Manager.exit is called.
		if (clientTimeSJ > clientTime) {
			string goUrl = Application.platform == RuntimePlatform.IPhonePlayer ? downLoad_ios : downLoad_android;
			string txtInfo = string.IsNullOrEmpty(goUrl) ? Manager.Language.GetString ("LoginMain.titleStr1") : Manager.Language.GetString ("LoginMain.titleStr2");
			Dialog.show (Manager.Language.GetString ("DialogDefaultTitle"), txtInfo, delegate(bool yes) {
				if (!string.IsNullOrEmpty(goUrl)) {
					showInfo.text = Manager.Language.GetString ("LoginMain.titleStr1");
					Application.OpenURL (goUrl);
				} else {
					Manager.exit();
				}
			});
			showInfo.text = Manager.Language.GetString ("LoginMain.titleStr2");
		} else if (GlobalTools.ClientVer > 1000) {
			string clientUrlStr = msg ["data"] ["client_url"].ToString ();
			string goUrl = "https://itunes.apple.com/cn/app/idAPP_STORE_ID";
			string[] arr = StringUtil.Split (clientUrlStr, ";");
			for (int i = 0; i < arr.Length; i++) {
				if (arr [i].IndexOf (Application.identifier, StringComparison.Ordinal) != -1) {
					goUrl = StringUtil.Split (arr [i], "|") [1];
					break;
				}
			}
			string txtInfo = string.IsNullOrEmpty(goUrl) ? Manager.Language.GetString ("LoginMain.titleStr1") : Manager.Language.GetString ("LoginMain.titleStr2");
			Dialog.show (Manager.Language.GetString ("DialogDefaultTitle"), txtInfo, delegate(bool yes) {
				if (!string.IsNullOrEmpty(goUrl)) {
					showInfo.text = Manager.Language.GetString ("LoginMain.titleStr1");
					Application.OpenURL (goUrl);
				} else {
					Manager.exit();
				}
			});
			showInfo.text = Manager.Language.GetString ("LoginMain.titleStr2");
		} else {
			// Normal path: shows one of the loading tips 0 to 4. It syncs resources when there is
			// no cache or the cache version changed; otherwise it completes at 100 right away.
			loadingTipTxt.text = Manager.Language.GetString ("LoadingTip." + UnityEngine.Random.Range (0, 5));
			loading.gameObject.SetActive (true);
			if (!Res.hasCache || updateState) {
				ResourceManager.Instance.syncCache (tipTxt, SetLoadingPercentage);
			} else {
				SetLoadingPercentage (100);
			}
		}
	}

	// 加载状态检测
	private void SetLoadingPercentage(int progress){
		if (progress >= 100) {
			Manager.Language.errorList = CacheData.Instance.ErrorCodeList;

			// A create key in the login data leads to the creation panel, opened with the typed
			// user name. Otherwise the role is loaded from that data, reported through
			// Manager.Game_Login, and the Index stage is entered.
			if (((IDictionary)dic).Contains ("create")) {
					loading.gameObject.SetActive (false);
					showMovie (()=>{
						create = ToolKit.loadPrefab<CreatePanel> ("panles/CreatePanel", parent, "CreatePanel");
						create.show (username.value);
					});
			} else {
					Data.role.initData (dic);
					Data.role.init ();
					Data.role.local_time = Data.role.server_time;
					Manager.Game_Login (Data.role.uid, GameManager.Gender.reyun_o, "-1", Data.role.server_id + "", Data.role.level, Data.role.role_name);
					// A saved IsSuper flag sets both isSuper and isGm; IsGM is read only when
					// IsSuper is absent.
					if (PlayerPrefsUtility.HasKey ("UserInfo.txt?tag=IsSuper")) {
						Data.role.isSuper = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=IsSuper") == "1";
						Data.role.isGm = Data.role.isSuper;
					} else if (PlayerPrefsUtility.HasKey ("UserInfo.txt?tag=IsGM")) {
						Data.role.isGm = PlayerPrefsUtility.GetString ("UserInfo.txt?tag=IsGM") == "1";
					}

					GlobalTools.GotoStage ("Index");
			}
		}
	}

	/// <summary>
	/// Runs the callback first, then shows bg and hides movie and plane.
	/// </summary>
	public void showMovie (System.Action callback)
	{
		if (callback != null)
			callback();

		bg.gameObject.SetActive (true);
		movie.gameObject.SetActive (false);
		plane.SetActive (false);
	}


	/// <summary>
	/// Starts the dots animation, marks a login in progress and calls Manager.login, which calls
	/// back into getServerState with the channel and user.
	/// </summary>
	public void LoginAndGetServer ()
	{
		CancelInvoke ("showGetInfoTxt");
		InvokeRepeating ("showGetInfoTxt", 1f, 1f);
		showTxt.gameObject.SetActive (true);
		checkLogin = true;
		Manager.login (username.value, getServerState);
	}
	private int getCount;

	/// <summary>
	/// The dot count cycles 1, 2, 3, 1 and so on, because getCount reaching 4 is reset to 1.
	/// </summary>
	void showGetInfoTxt ()
	{
		getCount++;
		if (getCount % 4 == 0) {
			getCount = 1;
		}
		string txt = Manager.Language.GetString ("LoginMain.str");
		for (int i = 0; i < getCount; i++) {
			txt += ".";
		}
		showTxt.text = txt;
	}
	private void debugEnter ()
	{
		// Both fields must be non-empty before anything is saved.
		if (username.value == string.Empty || password.value == string.Empty) {
			showInfo.text = Manager.Language.GetString ("LoginMain.showInfo");
			return;
		}
		
		PlayerPrefsUtility.SetString ("UserInfo.txt?tag=username", username.value);
		PlayerPrefsUtility.SetString ("UserInfo.txt?tag=userpsw", password.value);
		
		LoginMsg account = new LoginMsg ();
		account.userName = username.value;
		Manager.loginMsg = account;
		// The password field doubles as the channel here: its value is passed as the channel
		// argument.
		getServerState (password.value, username.value);
	}
	
	public void EnterDebug ()
	{
		GlobalTools.GotoStage("Debug");
	}
	
	bool checkNetWork ()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			//代表没有可用网络
			return false;
		} else {
			return true;
		}
	}
	
	void showEnterGame ()
	{
		// Debug mode shows the form and waits for input. Otherwise sharing is turned off, the
		// login button appears after 3 s only if the login is still pending, and the SDK login
		// starts at once.
		if (GlobalTools.GameDebug) {
			debugObj.SetActive (true);
			loginBtn.gameObject.SetActive (false);
		} else {
			string channelStr = BralezaSDK.instance.getChannel();
			if(channelStr == "huawei")
				GlobalTools.HasShare = false;

			GlobalTools.HasShare = false;
			debugObj.SetActive (false);
			loginBtn.gameObject.SetActive (false);
			Invoke ("showCheckLogin", 3f);

			LoginGame ();
		}
	}
	
	void showLoginMovie ()
	{
	}
}
