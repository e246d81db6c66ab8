/*
 * Register hands Engine one builder per scene name and per prefab path, and each builder makes its
 * object tree in code. Node creates any missing objects along a slash-separated path and reuses
 * those that already exist; Add, Hidden, Labels and Rows are built on it. Once the children a
 * script needs exist, Wire fills that script's unset public GameObject and Component fields with a
 * descendant of the same name. Fields whose names match no child are set by hand. Within a
 * builder, children are made before Wire runs, and objects are deactivated only after they are
 * wired.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes and prefabs of the game, built in code as the editor would have saved them: the
/// objects, components and child names that the scripts look up or that their fields name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Stat names for the eight rows under proAddTran: row i+1 gets children named props[i], so
	/// row1 holds hp/UpValue and hp/EcmValue.
	/// </summary>
	static readonly string[] props = { "hp", "atk", "def", "speed", "hit", "dodge", "crit", "tenacity" };

	public static void Register()
	{
		Engine.RegisterScene("Login", Login);
		Engine.RegisterScene("Index", Index);
		// The Debug scene is a single empty object with no components.
		Engine.RegisterScene("Debug", () => new GameObject("Debug"));
		Engine.RegisterPrefab("panles/CreatePanel", CreatePanel);
		// Each path after the name becomes a UILabel under the panel root. "closeBtn/Label" also
		// creates closeBtn, which Wire can then give to a GameObject field of that name.
		Engine.RegisterPrefab("panles/NoticePanel", () => Panel<NoticePanel>("NoticePanel", "titleTxt", "contentTxt", "closeBtn/Label"));
		Engine.RegisterPrefab("panles/WaitingPanel", () => Panel<WaitingPanel>("WaitingPanel", "waitTxt"));
		Engine.RegisterPrefab("panles/Dialog", () => Panel<Dialog>("Dialog", "titleTxt", "msgTxt", "yesBtn/Label", "noBtn/Label"));
		Engine.RegisterPrefab("panles/Tip", () => Panel<Tip>("Tip", "txt"));
		Engine.RegisterPrefab("panles/Wow3ReportItem", () => Panel<Wow3ReportItem>("Wow3ReportItem", "titleTxt", "posTxt", "timeTxt"));
	}

	/// <summary>The object at path under parent, made with the components when missing.</summary>
	public static GameObject Node(GameObject parent, string path, params Type[] components)
	{
		Transform t = parent.transform;
		// Each step is looked up among the direct children of the previous object and created if
		// absent. Node(root, "bg/debugObj/username") makes bg, debugObj and username in turn, and
		// a second call returns the same username object.
		foreach (string step in path.Split('/'))
		{
			Transform next = t.Find(step);
			if (next == null)
			{
				next = new GameObject(step).transform;
				next.parent = t;
			}
			t = next;
		}
		// Components go on the last object only, and they are added on every call, even when that
		// object already existed.
		foreach (Type type in components) t.gameObject.AddComponent(type);
		return t.gameObject;
	}

	/// <summary>
	/// Returns the first T on the object, which is the one just added unless an earlier call had
	/// already put a T there.
	/// </summary>
	static T Add<T>(GameObject parent, string path) where T : Component => Node(parent, path, typeof(T)).GetComponent<T>();

	/// <summary>
	/// Deactivates the object after its components are added. Later Node calls still place children
	/// under it, because Transform.Find also sees inactive children.
	/// </summary>
	static GameObject Hidden(GameObject parent, string path, params Type[] components)
	{
		GameObject go = Node(parent, path, components);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Makes count labels named by format with 1-based numbers, so ("mainPro{0}", 6) gives mainPro1
	/// to mainPro6, returned in that order.
	/// </summary>
	static UILabel[] Labels(GameObject parent, string format, int count)
	{
		var labels = new UILabel[count];
		for (int i = 0; i < count; i++) labels[i] = Add<UILabel>(parent, string.Format(format, i + 1));
		return labels;
	}

	/// <summary>
	/// Builds count rows with one label per cell: 4 rows of Key, Value and Ecm give row1/Key
	/// through row4/Ecm, twelve labels. It returns the list's transform, not the labels.
	/// </summary>
	static Transform Rows(GameObject parent, string path, int count, params string[] cells)
	{
		GameObject list = Node(parent, path);
		for (int i = 1; i <= count; i++)
			foreach (string cell in cells) Add<UILabel>(list, "row" + i + "/" + cell);
		return list.transform;
	}

	/// <summary>Points the script's empty public fields at the objects under scope named as the fields.</summary>
	static void Wire(Component script, GameObject scope)
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			// A field that is already set is left alone, so fields assigned by hand before Wire
			// keep their values; arrays and other non-component types are skipped.
			if (f.GetValue(script) != null || !(f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))) continue;
			// The first descendant in depth-first order with exactly this name wins, so when two
			// objects share a name, the earlier subtree supplies it.
			Transform found = Search(scope.transform, f.Name);
			// When no object has that name, the field stays null.
			if (found == null) continue;
			// A component field gets the found object's component of the field's type, or null
			// when the object has none.
			f.SetValue(script, f.FieldType == typeof(GameObject) ? found.gameObject : (object)FindComponent(found.gameObject, f.FieldType));
		}
	}

	static Component FindComponent(GameObject go, Type type) =>
		(Component)typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(go, null);

	/// <summary>
	/// Looks at every descendant of t but not t itself: each child is checked, then its whole
	/// subtree, before the next sibling. Returns null when nothing matches.
	/// </summary>
	static Transform Search(Transform t, string name)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.name == name) return c;
			Transform found = Search(c, name);
			if (found != null) return found;
		}
		return null;
	}

	/// <summary>
	/// The script goes on the root first and the labels after it. Wire then runs over the root, so
	/// each label's name must equal the field it fills.
	/// </summary>
	static GameObject Panel<T>(string name, params string[] labels) where T : Component
	{
		var root = new GameObject(name);
		T script = root.AddComponent<T>();
		foreach (string label in labels) Add<UILabel>(root, label);
		Wire(script, root);
		return root;
	}

	static void Login()
	{
		// Tip.show later places its tips under the object named "UI Root", which this scene
		// provides.
		var root = new GameObject("UI Root");
		var login = root.AddComponent<LoginMain>();
		Add<UITexture>(root, "bg");
		Add<UIInput>(root, "bg/debugObj/username");
		Add<UILabel>(root, "bg/debugObj/username/Label");
		Add<UIInput>(root, "bg/debugObj/passwordTxt/password");
		Add<UILabel>(root, "bg/debugObj/passwordTxt/password/Label");
		Add<UILabel>(root, "skipBtn/Label");
		Add<UIFont>(root, "font");
		foreach (string button in new[] { "testBtn", "outBtn", "debugBtn", "reportBtn", "loginBtn" }) Add<UIButton>(root, button);
		Add<MobileMovie>(root, "movie");
		Node(root, "plane");
		Node(root, "black");
		foreach (string texture in new[] { "logo", "logo2" }) Add<UITexture>(root, texture);
		// The loading object gets its UITexture here; the labels on the next line go under it
		// through the same path.
		Node(root, "loading", typeof(UITexture));
		foreach (string label in new[] { "loading/loadingTipTxt", "loading/tipTxt", "showInfo", "versionTxt", "userTxt", "showTxt", "qqTxt" }) Add<UILabel>(root, label);
		Hidden(root, "testText", typeof(UILabel));
		Add<BanquanPanel>(root, "banquanPanel");
		var select = Add<ServerSelectPanel>(root, "serverSelect");
		Add<UILabel>(select.gameObject, "serverNameTxt");
		Add<UILabel>(select.gameObject, "enterBtn/Label");
		// The server panel is wired within its own subtree first, so its fields resolve to its own
		// children rather than to same-named objects elsewhere under root.
		Wire(select, select.gameObject);
		Wire(login, root);
		// Set by hand, because no child is named parent for Wire to find.
		login.parent = root.transform;
		// This must follow Wire(login, root), which is what points login.loading at the loading
		// object.
		login.loading.gameObject.SetActive(false);
	}

	static GameObject CreatePanel()
	{
		var root = new GameObject("CreatePanel");
		var create = root.AddComponent<CreatePanel>();
		Add<UISprite>(root, "Container/majorImg");
		Add<UILabel>(root, "Container/majorImg/txt");
		Add<UILabel>(root, "Container/nameBg/tipTxt");
		Add<UIInput>(root, "Container/nameBg/username");
		// Hero buttons heroBtn1 to heroBtn5 are plain objects with no components.
		for (int i = 1; i <= 5; i++) Node(root, "heroBtn" + i);
		for (int i = 1; i <= 3; i++) Add<UISprite>(root, "major" + i);
		Add<UITexture>(root, "avatarImg");
		Node(root, "randomBtn");
		Add<UIButton>(root, "goBtn");
		// Search compares whole names, so a field named majorTxt gets the object made on the next
		// line, not majorTxt1 to majorTxt3.
		Labels(root, "majorTxt{0}", 3);
		Add<UILabel>(root, "majorTxt");
		Wire(create, root);
		return root;
	}

	static void Index()
	{
		var root = new GameObject("UI Root");
		var main = root.AddComponent<MainPanel>();
		var runePanel = Add<RunePanel>(root, "RunePanel");
		GameObject rune = runePanel.gameObject;
		foreach (string view in new[] { "ecmView", "devView" }) Add<UILabel>(Hidden(rune, view), "runeNameTxt");
		// Wire runs before the set, list and message panels below are built, so it can only reach
		// the two views and their labels. The links between the sub-panels are set by hand
		// afterwards.
		Wire(runePanel, rune);
		RuneSetPanel set = RuneSetPanel(rune);
		set.runeListPanel = RuneListPanel(rune, out GameObject itemTemplate);
		RuneMsgPanel msg = RuneMsgPanel(rune);
		msg.runeListPanel = set.runeListPanel.gameObject;
		msg.runePanel = runePanel;
		// The message panel is not under the template, so Wire(item, template) cannot reach it,
		// and the link is made here.
		itemTemplate.GetComponent<RuneListItem>().runeMsgPanel = msg;
		main.runePanel = rune;

		GameObject workShop = Hidden(root, "WorkShopPanel");
		// The title is read from Data.Manager.Language while the scene is built, so Data.Manager
		// must be set before Index runs.
		Add<UILabel>(workShop, "titleTxt").text = Data.Manager.Language.GetString("WorkShopPanel.titleTxt");
		main.workShopPanel = workShop;
		var worldWar = Add<WorldWarPanel>(root, "WorldWarPanel");
		Hidden(worldWar.gameObject, "runeTipSign");
		Add<UILabel>(worldWar.gameObject, "posTxt");
		Wire(worldWar, worldWar.gameObject);
		// Deactivated only after Wire has filled its fields.
		worldWar.gameObject.SetActive(false);
		main._worldWarPanel = worldWar;

		var report = Add<Wow3ReportPanel>(root, "Wow3ReportPanel");
		report.scrollView = Add<Wow3ReportScrollView>(report.gameObject, "scrollView");
		// The scroll view component sits on the scrollView object itself, while the grid is a
		// child of it.
		report.scrollView.scroll = report.scrollView.gameObject.AddComponent<UIScrollView>();
		report.scrollView.grid = Add<UIGrid>(report.scrollView.gameObject, "Grid");
		// Loads by the same path that Register gives the Wow3ReportItem builder.
		report.scrollView.itemObject = Resources.Load("panles/Wow3ReportItem") as GameObject;
		report.resultPanel = ResultPanel(root);
		report.resultPanel.reportPanel = report;
		// The chat panel is placed under root, beside the report panel rather than inside it.
		report.resultPanel.chatPanel = Add<Wow3ChatPanel>(root, "Wow3ChatPanel");
		report.gameObject.SetActive(false);

		var rule = Hidden(root, "Wow3RuleMsgPanel", typeof(Wow3RuleMsgPanel));
		foreach (string label in new[] { "titleTxt", "timeTxt", "descTxt", "Scroll View/MsgTxt" }) Add<UILabel>(rule, label);

		var camera = new GameObject("Main Camera");
		var target = new GameObject("target");
		// The target has no parent, so this local position is also its world position.
		target.transform.localPosition = new Vector3(10f, 2f, 10f);
		camera.AddComponent<LookAtTarget>().target = target.transform;
	}

	static RuneSetPanel RuneSetPanel(GameObject rune)
	{
		var set = Add<RuneSetPanel>(rune, "RuneSetPanel");
		GameObject s = set.gameObject;
		for (int i = 1; i <= 15; i++)
		{
			// Fifteen formation items, each wired within its own subtree so that every item gets
			// its own nameTxt, selectSp and tipSign.
			var item = Add<HeroUpItem>(s, "bg/FormationItem" + i);
			Add<UILabel>(item.gameObject, "nameTxt");
			Node(item.gameObject, "selectSp");
			Node(item.gameObject, "tipSign");
			Wire(item, item.gameObject);
		}
		// These arrays are filled by hand, because Wire skips array fields: slot addRune(i) goes
		// to index i - 1.
		set.heroRuneMsg = new GameObject[4];
		set.tipSigns = new GameObject[4];
		for (int i = 1; i <= 4; i++)
		{
			GameObject slot = Node(s, "addRune" + i);
			Add<UISprite>(slot, "RuneImg/Sprite");
			// The Add above created RuneImg only as a path step, with no component, so its
			// UISprite is added here.
			slot.transform.Find("RuneImg").gameObject.AddComponent<UISprite>();
			Node(slot, "AddImg");
			Add<UILabel>(slot, "FuMo/FuMoValue");
			Add<UILabel>(slot, "JinHuaValue");
			set.heroRuneMsg[i - 1] = slot;
			set.tipSigns[i - 1] = Node(slot, "tipSign");
		}
		Add<UILabel>(s, "fightTxt");
		Add<UILabel>(s, "fightTxt/fightAdd");
		for (int i = 1; i <= 2; i++)
		{
			Hidden(s, "runeGroup" + i, typeof(UISprite));
			// Node reuses the hidden runeGroup object, so the label goes under it.
			Add<UILabel>(s, "runeGroup" + i + "/Label");
		}
		for (int i = 0; i < props.Length; i++)
		{
			GameObject row = Node(s, "proAddTran/row" + (i + 1));
			Add<UILabel>(row, "Key");
			Add<UILabel>(row, props[i] + "/UpValue");
			Add<UILabel>(row, props[i] + "/EcmValue");
		}
		// The avatar's model is set to its own UITexture child.
		Add<BaseAvatar>(s, "avatar").model = Add<UITexture>(s, "avatar/model");
		foreach (string label in new[] { "heroNameTxt", "AddTxt", "ZuheTxt" }) Add<UILabel>(s, label);
		// Wired last, once every named child of the set panel exists.
		Wire(set, s);
		return set;
	}

	static RuneListPanel RuneListPanel(GameObject rune, out GameObject template)
	{
		var panel = Add<RuneListPanel>(rune, "RuneListPanel");
		GameObject p = panel.gameObject;
		Node(p, "btnClose");
		panel.list = Add<LoopScrollView>(p, "list");
		panel.list.itemParent = Add<UIGrid>(p, "list/Grid");
		// The template stays inactive; it becomes the list's item prefab below.
		template = Hidden(p, "itemTemplate", typeof(UIWidget), typeof(RuneListItem));
		var item = template.GetComponent<RuneListItem>();
		foreach (string label in new[] { "btnCha/Label", "btnEqu/Label", "runeNameTxt", "heroLine/runeHeroNameTxt", "runeFumoValue", "runeUpValue", "gradeTxt", "gradeTxt/runeFightNum", "btnNameTxt", "difShapeTxt", "runeEcmValueTxt" })
			Add<UILabel>(template, label);
		foreach (string sprite in new[] { "runeBg", "runeIcon", "btnImg" }) Add<UISprite>(template, sprite);
		item.mainProList = Labels(template, "mainPro{0}", 6);
		// Uses the same row layout as the message panel's secondProList.
		item.secondProList = Rows(template, "secondProList", 4, "Key", "Value", "Ecm");
		Wire(item, template);
		panel.list.itemPrefab = template;
		GameObject popup = Node(p, "popupList");
		// Buttons are numbered from first: QualityType gets selectListBtn100 to selectListBtn107,
		// ShapeType 1000 to 1004, and SuitType 10000 to 10008.
		Popup(popup, "QualityType", 100, 8);
		Popup(popup, "ShapeType", 1000, 5);
		Popup(popup, "SuitType", 10000, 9);
		Hidden(p, "black");
		Wire(panel, p);
		// Set by hand after Wire, because the field qualityType differs in case from the object
		// QualityType and Search compares names exactly.
		panel.qualityType = popup.transform.Find("QualityType").gameObject;
		panel.ShapeType = popup.transform.Find("ShapeType").gameObject;
		panel.SuitType = popup.transform.Find("SuitType").gameObject;
		// The list panel is deactivated only after all its wiring is done.
		p.SetActive(false);
		return panel;
	}

	static void Popup(GameObject popup, string type, int first, int count)
	{
		// Each popup gets a label named after its type under selectBtn2, plus count buttons in its
		// Grid, each with a txt label.
		Add<UILabel>(popup, type + "/selectBtn2/" + type + "Txt");
		for (int i = 0; i < count; i++) Add<UILabel>(popup, type + "/Grid/selectListBtn" + (first + i) + "/txt");
		// The grid of choices is hidden once its buttons are built.
		popup.transform.Find(type + "/Grid").gameObject.SetActive(false);
	}

	static RuneMsgPanel RuneMsgPanel(GameObject rune)
	{
		// Created hidden, with its script already on it.
		GameObject p = Hidden(rune, "RuneMsgPanel", typeof(RuneMsgPanel));
		var panel = p.GetComponent<RuneMsgPanel>();
		foreach (string button in new[] { "btnEcm", "btnDev", "btnClose" }) Node(p, button);
		foreach (string sprite in new[] { "runeBg", "runeIcon" }) Add<UISprite>(p, sprite);
		foreach (string label in new[] { "runeNameTxt", "runeFumoValue", "runeUpValue", "gradeTxt", "gradeTxt/runeFightNum", "groupDesTxt", "upDesTxt", "runeDesTxt", "runeEcmValueTxt", "titleTxt", "groupTitle", "upTitle", "desTitle" })
			Add<UILabel>(p, label);
		panel.mainProList = Labels(p, "mainPro{0}", 6);
		panel.secondProList = Rows(p, "secondProList", 4, "Key", "Value", "Ecm");
		Wire(panel, p);
		return panel;
	}

	static Wow3ReportResultPanel ResultPanel(GameObject root)
	{
		GameObject p = Hidden(root, "Wow3ReportResultPanel", typeof(Wow3ReportResultPanel));
		foreach (string label in new[] { "BG-/titleTxt", "BG-/Label1Txt", "descTxt", "resultTxt", "cacuBtn/cacuTxt", "shareBtn/shareTxt", "noResSign", "shareBg/shareBgTxt" })
			Add<UILabel>(p, label);
		// shareBtn1 to shareBtn3 each get a label numbered to match, such as shareBtn2/shareTxt2.
		for (int i = 1; i <= 3; i++) Add<UILabel>(p, "shareBg/shareBtn" + i + "/shareTxt" + i);
		foreach (string button in new[] { "moveBtn", "closeBtn" }) Node(p, button);
		Add<UIButton>(p, "playBtn");
		foreach (string side in new[] { "attackSp", "defendSp" })
		{
			Add<UISprite>(p, side);
			// Each side sprite has a light child that starts hidden.
			Hidden(p, side + "/light");
		}
		Add<UIGrid>(p, "resGrid").horizontal = true;
		for (int i = 1; i <= 4; i++)
		{
			Add<UISprite>(p, "resGrid/resItem" + i);
			Add<UILabel>(p, "resGrid/resItem" + i + "/resTxt");
		}
		foreach (string side in new[] { "heroLeft", "heroRight" })
		{
			var hero = Add<Wow3ReportHero>(p, side);
			Add<UISprite>(hero.gameObject, "progressSp");
			foreach (string label in new[] { "nameTxt", "lvTxt", "numTxt" }) Add<UILabel>(hero.gameObject, label);
			// Each hero is wired within its own object, so heroLeft and heroRight get separate
			// labels.
			Wire(hero, hero.gameObject);
		}
		// Six labels, expTxt1 to expTxt6, under a Grid object that carries a UIGrid.
		Labels(Node(p, "Grid", typeof(UIGrid)), "expTxt{0}", 6);
		Add<UIScrollView>(p, "btnScrollView");
		Add<UIGrid>(p, "btnScrollView/btnGrid").horizontal = true;
		// The tab button starts hidden, carrying a UIToggle and one label in each of its two
		// Animation children.
		GameObject tab = Hidden(p, "btnScrollView/tabBtn", typeof(UIToggle));
		Add<UILabel>(tab, "Animation/gray/Label");
		Add<UILabel>(tab, "Animation/highLight/Label");
		// Returns the component that the Hidden call put on the panel root.
		return p.GetComponent<Wow3ReportResultPanel>();
	}
}
