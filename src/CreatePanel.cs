/*
 * Drives the role-creation screen. The player picks one of five heroes, which fills the intro,
 * avatar, colour sprite and three sub-type icons from the cached weapon tables. The player can
 * edit or reroll a random name and then submit it to the server. Awake wires the buttons and
 * gathers the three icon and label pairs into parallel lists. Start loads the name fragments once
 * and shows hero 1 with a random name. show should be called before Go is pressed so that
 * _username is set, and the Role_register reply is only handled while the panel is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class CreatePanel : BaseMonoBehaviour {

	public UIInput username;
	public GameObject heroBtn1;
	public GameObject heroBtn2;
	public GameObject heroBtn3;
	public GameObject heroBtn4;
	public GameObject heroBtn5;
	public UISprite majorImg;
	public UITexture avatarImg;
	public UISprite major1;
	public UISprite major2;
	public UISprite major3;
	public GameObject randomBtn;
	public UIButton goBtn;
	/// <summary>
	/// Name fragments from the language table. A random name is one entry from each list joined
	/// together, so both lists need at least one entry before getRandomName runs.
	/// </summary>
	private ArrayList nameFirst;
	private ArrayList nameSecond;
	/// <summary>
	/// Parallel to majorList: index i of each list shows the name and icon of the i-th matching
	/// weapon_type_change.
	/// </summary>
	private ArrayList majorTxtList;
	private ArrayList majorList;
	private string _username;
	/// <summary>
	/// Hero number last shown, 1 to 5 as used by Start and the buttons; it is sent as major on
	/// register.
	/// </summary>
	private int _selectMajor;
	public UILabel majorTxt;
	public UILabel majorTxt1;
	public UILabel majorTxt2;
	public UILabel majorTxt3;
	UILabel branchTxt;
	UILabel tipTxt;
	
	void Awake(){
		branchTxt = transform.Find("Container/majorImg/txt").GetComponent<UILabel>();
		tipTxt = transform.Find("Container/nameBg/tipTxt").GetComponent<UILabel>();
		branchTxt.text = Manager.Language.GetString("CreatePanel.branchTxt");
		tipTxt.text = Manager.Language.GetString("CreatePanel.tipTxt");
		UIEventListener.Get(randomBtn).onClick = onClick;
		UIEventListener.Get(goBtn.gameObject).onClick = onClick;
		UIEventListener.Get (heroBtn1).onClick = onBtnClick;
		UIEventListener.Get (heroBtn2).onClick = onBtnClick;
		UIEventListener.Get (heroBtn3).onClick = onBtnClick;
		UIEventListener.Get (heroBtn4).onClick = onBtnClick;
		UIEventListener.Get (heroBtn5).onClick = onBtnClick;
		majorList = new ArrayList();
		majorList.Add (major1);
		majorList.Add (major2);
		majorList.Add (major3);
		majorTxtList = new ArrayList();
		majorTxtList.Add (majorTxt1);
		majorTxtList.Add (majorTxt2);
		majorTxtList.Add (majorTxt3);
		avatarImg.mainTexture = null;
	}
	public void Start() {
		// Fragments are loaded only on the first Start, so a re-shown panel keeps its lists.
		if(nameFirst == null) {
			nameFirst = new ArrayList ();
			nameSecond = new ArrayList ();
			string[] str = StringUtil.Split (Manager.Language.GetString ("CreateRole.nameFirst"), ",");
			int total = str.Length;
			for (int i = 0; i < total; i++) {
				nameFirst.Add (str [i]);
			}
			string[] str1 = StringUtil.Split (Manager.Language.GetString ("CreateRole.nameSecond"), ",");
			total = str1.Length;
			for (int i = 0; i < total; i++) {
				nameSecond.Add (str1 [i]);
			}
		}
		// Hero 1 is preselected, so a register sent without any hero click still carries major 1.
		showMajorInfo (1);
		getRandomName ();
		Manager.SendClientState ("newreg");
	}
	private void onBtnClick (GameObject go) {
		// The hero number is the text after the first seven characters of the button's name; for
		// example, a button named heroBtn3 yields "3". A non-numeric tail makes ToInt32 throw.
		string major_str = go.name.Substring (7);
		showMajorInfo (System.Convert.ToInt32 (major_str));
	}
	void showMajorInfo (int major) {
		_selectMajor = major;
		weapon_type_info wti = (weapon_type_info)Cache.WeaponTypeInfoList [major];
		Hashtable WCL = Cache.WeaponTypeChangeList;
		ArrayList arr = new ArrayList ();
		// Collects every weapon_type_change whose type equals the hero number. The loop below
		// reads the first three, so each hero needs at least three entries.
		foreach (DictionaryEntry de in WCL) {
			weapon_type_change change = (weapon_type_change)de.Value;
			if (change.type == major) {
				arr.Add (change);
			}
		}
		majorTxt.text = wti.intro;
		Res.showLoginTexture(avatarImg,major+"");
		majorImg.spriteName = "occupationcolor"+major;
		for (int i = 0; i < 3; i++) {
			weapon_type_change data = (weapon_type_change)arr [i];
			UILabel txt = (UILabel)majorTxtList [i];
			UISprite icon = (UISprite)majorList [i];
			txt.text = data.name;
			icon.spriteName = data.icon;
		}
		// Replays the slide-in of the colour sprite on every selection.
		enterMovie (majorImg.gameObject);
	}
	void onClick(GameObject go){
		if (randomBtn == go) {
			getRandomName ();
		} else if (goBtn.gameObject == go) {
			JsonData data = new JsonData ();
			// The account name comes from an existing login message when there is one, otherwise
			// from the name given to show.
			if (Manager.loginMsg == null) {
				data ["userName"] =  _username;
			} else {
				data ["userName"] = Manager.loginMsg.userName;
			}
			data ["roleName"] = username.value;
			data ["major"] = _selectMajor;
			Socket.Send (CMD.Role_register, data);
		}
	}
	
	void OnEnable(){
        if (Socket != null)
        {
            Socket.addCallBack(CMD.Role_register, regCallBack);
        }
	}

	void OnDisable(){
        if (Socket != null)
        {
            Socket.removeCallBack(CMD.Role_register, regCallBack);
        }
	}
	
	/// <summary>
	/// Registration reply: logs in with the new role, using Manager.loginMsg when set or a fresh
	/// LoginMsg built from _username. It then reports role fields from Data.role through
	/// Manager.setExtData, with the role name reread from the input field.
	/// </summary>
	public void regCallBack(JsonData msg){
		LoginMsg account = new LoginMsg ();
		account.userName = _username;
		Manager.SendClientState ("reg");
		if (Manager.loginMsg != null) {
			Socket.Send (CMD.Role_logins, Manager.loginMsg);
		} else {
			Socket.Send (CMD.Role_logins, account);
		}
		Dictionary<string, string> extData = new Dictionary<string, string> ();
		extData.Add ("ACTION", "3");
		extData.Add ("ACTION_BI", "ynx0fq");
		extData.Add ("ROLE_ID", Data.role.uid);
		extData.Add ("ROLE_NAME", username.value);
		extData.Add ("ROLE_LEVEL", "1");
		extData.Add ("ZONE_ID", Data.role.zone_id);
		extData.Add ("SERVER_ID", Data.role.zone_id);
		extData.Add ("ZONE_NAME",Data.role.zone_name);
		extData.Add ("VIP", "1");

		Manager.setExtData (extData);
	}

	
	public void show(string nameStr){
		_username = nameStr;
		gameObject.SetActive(true);
	}
	
	void getRandomName(){
		string name = (string)nameFirst [Random.Range (0, nameFirst.Count)] + (string)nameSecond [Random.Range (0, nameSecond.Count)];
		username.value = name;
	}
	/// <summary>
	/// Tweens the target from x -570 to x 64 at y 185 over 0.2 s. ResetToBeginning before
	/// PlayForward makes it restart from the left every time.
	/// </summary>
	private void enterMovie(GameObject go){
		TweenPosition tweenR = MovieUtils.getComponent<TweenPosition> (go);
		tweenR.duration = 0.2f;
		tweenR.from = new Vector3(-570f,185f);
		tweenR.delay = 0;
		tweenR.to = new Vector3(64f,185f);
		tweenR.ResetToBeginning();
		tweenR.PlayForward();
	}

}
