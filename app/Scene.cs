using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Builds the scene the way the engine loads one: every object is made under an inactive root and
/// every field is set first (a scene file sets its fields before any Awake runs), then the root
/// goes active so Awake and OnEnable run with everything in place.
/// </summary>
static class Scene
{
	static GameObject prefabs;
	static Assembly game = typeof(Window).Assembly;

	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	/// <summary>
	/// A button as the scene has them: a collider that takes the touch, a background, a caption,
	/// and a StandardButton that reports the click to the window above it (or a UIButton whose
	/// onClick the scene set).
	/// </summary>
	static GameObject Button(string name, Transform parent, EventDelegate.Callback onClick = null)
	{
		GameObject go = Obj(name, parent, typeof(BoxCollider));
		if (onClick == null) go.AddComponent<StandardButton>();
		else EventDelegate.Add(go.AddComponent<UIButton>().onClick, onClick);
		Obj("Background", go.transform, typeof(UISprite));
		Obj("Label", go.transform, typeof(UILabel));
		return go;
	}

	/// <summary>
	/// Plays the engine's scene loading for the fields not wired by hand: each null object or
	/// widget field gets a child named after it carrying the component the code reads from it (a
	/// button for btn*), and the program's own components are filled the same way in turn.
	/// Prefabs (pfb*), runtime targets and cameras are wired by hand.
	/// </summary>
	public static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector), true) || f.Name.StartsWith("pfb") || f.Name == "camDstObject")
				continue;
			if (t == typeof(GameObject))
			{
				f.SetValue(c, f.Name.StartsWith("btn") ? Button(f.Name, c.transform) : Obj(f.Name, c.transform));
			}
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform) && t != typeof(Camera)
				&& !typeof(Window).IsAssignableFrom(t) && t != typeof(Body) && t != typeof(TagItem))
			{
				GameObject go = Obj(f.Name, c.transform);
				Component nc = go.AddComponent(t);
				// Scroll views and clipped panels come in pairs in NGUI.
				if (t == typeof(UIScrollView) || (t == typeof(UIPanel) && f.Name.StartsWith("pnl")))
				{
					Add<UIPanel>(go);
					Add<UIScrollView>(go);
				}
				if (t == typeof(UIInput) || t == typeof(CheckItem)) go.AddComponent<BoxCollider>();
				f.SetValue(c, nc);
				if (t.Assembly == game) Fill(nc);
			}
		}
	}

	/// <summary>
	/// Prefabs are assets, not scene objects: they live under a root that never goes active, so
	/// only their copies wake.
	/// </summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Obj(name, prefabs.transform, components);
		foreach (Component c in go.GetComponents<MonoBehaviour>())
			if (c.GetType().Assembly == game) Fill(c);
		return go;
	}

	static void Pool(string name, Transform parent, params GameObject[] prefabList)
	{
		SpawnPool pool = Obj(name, parent).AddComponent<SpawnPool>();
		pool.poolName = name;
		foreach (GameObject p in prefabList) pool.AddPrefab(p.transform);
	}

	static TextAsset Text(string name)
	{
		TextAsset asset = Resources.Load<TextAsset>(name);
		if (asset == null) Debug.LogError("Scene: no data file " + name);
		return asset;
	}

	static T Window<T>(string name, Transform parent, List<Window> windows) where T : Window
	{
		GameObject go = Obj(name, parent, typeof(UIPanel));
		T w = go.AddComponent<T>();
		w.panels.Add(go.GetComponent<UIPanel>());
		windows.Add(w);
		return w;
	}

	public static NativeAPIVersionType version = NativeAPIVersionType.Full;
	public static NativeAPITarget target = NativeAPITarget.GooglePlay;
	public static bool debug;
	/// <summary>
	/// A catalogue file that replaces the shipped default (--catalogue).
	/// </summary>
	public static string catalogue;

	public static void Build()
	{
		GameObject scene = new GameObject("Scene");
		scene.SetActive(false);
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		List<Window> windows = new List<Window>();
		Transform root = scene.transform;

		// The inspector values of the build.
		NativeAPICustom api = Obj("NativeAPI", root).AddComponent<NativeAPICustom>();
		api.target = target;
		api.versionType = version;
		api.isDebug = debug;
		api.urlFAQ = api.urlHome + "/faq/";
		api.urlAppHomePage = api.urlHome + "/program/";
		api.urlAppGooglePlay = api.urlHome + "/program/googleplay/";
		api.urlAppAmazon = api.urlHome + "/program/amazon/";
		api.urlAppIOS = api.urlHome + "/program/ios/";
		api.urlAndroid = api.urlHome + "/program/android/";
		api.urlAppSamsung = api.urlHome + "/program/samsung/";
		api.urlAppSlideMe = api.urlHome + "/program/slideme/";
		api.urlAppGetJar = api.urlHome + "/program/getjar/";
		api.urlAppMobango = api.urlHome + "/program/mobango/";
		api.freeProductName = "Program Free"; api.freeProductId = "org.example.program.free"; api.freeGoogleAnalyticsKey = "1";
		api.iapProductName = "Program Unlock"; api.iapProductId = "org.example.program.unlock"; api.iapGoogleAnalyticsKey = "2";
		api.fullProductName = "Program"; api.fullProductId = "org.example.program"; api.fullGoogleAnalyticsKey = "3";
		Obj("Settings", root, typeof(Settings));

		// The 3-D side: one camera serves the galaxy, the orbit camera and the vector lines.
		GameObject r3 = Obj("Root3D", root);
		Camera cam = Obj("Camera3D", r3.transform).AddComponent<Camera>();
		GalaxyManager gm = Obj("GalaxyManager", r3.transform).AddComponent<GalaxyManager>();
		SystemManager sm = Obj("SystemManager", r3.transform).AddComponent<SystemManager>();
		OrbitCam oc = Obj("OrbitCam", r3.transform).AddComponent<OrbitCam>();
		oc.pivotXY = Obj("pivotXY", oc.transform).transform;
		oc.camAxis = Obj("camAxis", oc.pivotXY).transform;
		oc.cam = cam;
		oc.zoomSpeed = 1f; oc.swipeSpeedH = 10f; oc.swipeSpeedV = 10f; oc.rotateSpeed = 5f;
		oc.flightSpeed = 0.5f; oc.flightSpeedMultiplier = 2f;
		gm.cam3D = cam;
		gm.objStarfield = Obj("Starfield", r3.transform).AddComponent<SGT_Starfield>();
		gm.objStarfieldTarget1 = Obj("StarfieldTarget1", r3.transform);
		gm.objStarfieldTarget2 = Obj("StarfieldTarget2", r3.transform);
		// The camera starts out orbiting the first target.
		oc.camDstObject = gm.objStarfieldTarget1;
		gm.defaultData = catalogue != null ? new TextAsset(File.ReadAllBytes(catalogue), "catalogue") : Text("catalogue");
		gm.newPlanetsData = Text("newplanets");
		foreach (string file in Directory.GetFiles(Path.Combine(Resources.folder, "presets")))
			gm.presets.Add(Text("presets/" + Path.GetFileNameWithoutExtension(file)));
		gm.presets.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		gm.habZoneMat = new Material(Shader.Find("Transparent/Diffuse"));
		sm.orbitLineMat = new Material(Shader.Find("Particles/Additive"));
		sm.camVector = cam;
		sm.objSystem = Obj("System", r3.transform).transform;
		sm.objStars = Obj("Stars", sm.objSystem).transform;
		sm.objPlanets = Obj("Planets", sm.objSystem).transform;
		Pool("Planets", r3.transform, BodyPrefabs());
		Obj("Spaceship", r3.transform, typeof(Spaceship));

		// The 2-D side under NGUI's root; "Root2D" is the name OrbitCam tells apart from widgets.
		GameObject r2 = Obj("Root2D", root, typeof(UIRoot));
		Transform ui = r2.transform;
		gm.root = r2.GetComponent<UIRoot>();
		Camera cam2D = Obj("Camera2D", ui, typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
		UIManager uim = Obj("UIManager", ui).AddComponent<UIManager>();
		// A bitmap font for each kind of script the language tables name.
		GameObject fonts = Obj("Fonts", ui);
		foreach (string file in Directory.GetFiles(Language.folder, "*.txt"))
			foreach (string line in File.ReadAllLines(file))
				if (line.StartsWith("languagefont=") && !uim.fonts.ContainsKey(line.Substring(13).Trim()))
				{
					UIFont font = Obj(line.Substring(13).Trim(), fonts.transform).AddComponent<UIFont>();
					uim.fonts[font.name] = font;
				}
		GameObject blocker = Obj("TouchBlocker", ui, typeof(UISprite), typeof(BoxCollider));
		uim.touchBlocker = blocker.GetComponent<UISprite>();
		TagManager tm = Obj("TagManager", ui).AddComponent<TagManager>();
		tm.tagCamera = cam2D;

		GameObject tag = Prefab("pfbTagItem", typeof(TagItem));
		GameObject tagLabel = Obj("lblCaption", tag.transform, typeof(UILabel), typeof(BoxCollider), typeof(TagItemButton));
		tag.GetComponent<TagItem>().lblCaption = tagLabel.GetComponent<UILabel>();
		tag.GetComponent<TagItem>().lblCaptionCollider = tagLabel.GetComponent<BoxCollider>();
		Pool("Tags", ui, tag);
		// Help rows tell their parts apart by width: narrow ones are the icon and the pro marker.
		GameObject help = Prefab("pfbHelpItem", typeof(UIDragScrollView), typeof(BoxCollider));
		Obj("sprBackground", help.transform, typeof(UISprite)).GetComponent<UISprite>().width = 600;
		Obj("sprIcon", help.transform, typeof(UISprite)).GetComponent<UISprite>().width = 60;
		Obj("lblCaption", help.transform, typeof(UILabel)).GetComponent<UILabel>().width = 500;
		Obj("lblPro", help.transform, typeof(UILabel)).GetComponent<UILabel>().width = 20;
		Pool("Help", ui, help);
		Pool("Files", ui, Prefab("pfbFileItem", typeof(FileItem), typeof(BoxCollider)));

		Obj("Splash", ui, typeof(Splash));
		// The debug interstitial: a caption and the close button the scene wires to OnClose.
		NativeAdsDebugInterstitial ad = Obj("NativeAdsDebugInterstitial", ui).AddComponent<NativeAdsDebugInterstitial>();
		Obj("lblCaption", ad.transform, typeof(UILabel)).GetComponent<UILabel>().text = "Debug interstitial";
		Button("btnClose", ad.transform, ad.OnClose);

		// The main bar; settings, help, the unlock offer and the store links are opened by no
		// script, so their buttons call them straight from the scene.
		mnuMain main = Obj("mnuMain", ui).AddComponent<mnuMain>();
		Button("btnSettings", main.transform, delegate { mnuSettings.me.Open(); });
		Button("btnHelp", main.transform, delegate { mnuHelp.me.Open(); });
		Button("btnUnlock", main.transform, delegate { mnuAd.me.Open(); });
		Button("btnRate", main.transform, delegate { NativeAPI.RateApp(main.name); });
		Button("btnStorePage", main.transform, delegate { NativeAPI.GotoMoreApps(main.name); });
		Button("btnHomePage", main.transform, delegate { NativeAPI.GotoAppHomePage(main.name); });
		Fill(main);
		mnuFlightMode flight = Obj("mnuFlightMode", ui).AddComponent<mnuFlightMode>();
		Fill(flight);
		flight.sldSpeed.numberOfSteps = 11;

		Window<mnuAd>("mnuAd", ui, windows);
		mnuFeed feed = Window<mnuFeed>("mnuFeed", ui, windows);
		feed.pnlFeed = Obj("pnlFeed", feed.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		feed.tblFeed = Obj("tblFeed", feed.pnlFeed.transform, typeof(UITable)).GetComponent<UITable>();
		feed.pfbFeedItem = Prefab("pfbFeedItem", typeof(FeedItem), typeof(UIDragScrollView), typeof(BoxCollider));

		mnuFilter filter = Window<mnuFilter>("mnuFilter", ui, windows);
		mnuFilterSelect fs = Window<mnuFilterSelect>("mnuFilterSelect", ui, windows);
		fs.pnlFilters = Obj("pnlFilters", fs.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIPanel>();
		fs.scrFilters = fs.pnlFilters.GetComponent<UIScrollView>();
		fs.tblFilters = Obj("tblFilters", fs.pnlFilters.transform, typeof(UITable)).GetComponent<UITable>();
		fs.pfbFilterItem = Prefab("pfbFilterItem", typeof(FilterItem), typeof(BoxCollider));
		fs.btnToggle = Button("btnToggle", fs.transform);
		fs.lblToggle = Label("lblToggle", fs.btnToggle.transform);
		fs.btnAction = Button("btnAction", fs.transform);
		fs.lblAction = Label("lblAction", fs.btnAction.transform);

		mnuHelp hlp = Window<mnuHelp>("mnuHelp", ui, windows);
		hlp.pnlHelp = Obj("pnlHelp", hlp.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		hlp.tblHelp = Obj("tblHelp", hlp.pnlHelp.transform, typeof(UITable)).GetComponent<UITable>();

		// Each stage of the import window holds its own buttons.
		mnuImport imp = Window<mnuImport>("mnuImport", ui, windows);
		imp.pnlLink = Obj("pnlLink", imp.transform, typeof(UIPanel)).GetComponent<UIPanel>();
		imp.btnLink = Button("btnLink", imp.pnlLink.transform);
		imp.pnlDownload = Obj("pnlDownload", imp.transform, typeof(UIPanel)).GetComponent<UIPanel>();
		foreach (string b in new[] { "btnPRIDETIX", "btnConfirmed", "btnUnconfirmed", "btnKepler", "btnImport" })
			typeof(mnuImport).GetField(b).SetValue(imp, Button(b, imp.pnlDownload.transform));
		imp.pnlSelect = Obj("pnlSelect", imp.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIPanel>();
		imp.tblSelect = Obj("tblSelect", imp.pnlSelect.transform, typeof(UITable)).GetComponent<UITable>();

		// The lists page holds the wrap-around rows; the system page its own table.
		mnuInfo2 info = Window<mnuInfo2>("mnuInfo2", ui, windows);
		info.isDialog = false;
		info.pnlInfo = Obj("pnlInfo", info.transform, typeof(UIPanel)).GetComponent<UIPanel>();
		info.lblNameHeader = Obj("lblNameHeader", info.pnlInfo.transform, typeof(UILabel)).GetComponent<UILabel>();
		info.lblDataHeader = Obj("lblDataHeader", info.pnlInfo.transform, typeof(UILabel)).GetComponent<UILabel>();
		info.pnlItems = Obj("pnlItems", info.pnlInfo.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		info.scrItems = Obj("scrItems", info.pnlInfo.transform, typeof(UIScrollBar)).GetComponent<UIScrollBar>();
		info.wrpItems = Obj("wrpItems", info.pnlItems.transform, typeof(CustomUIWrapContent)).GetComponent<CustomUIWrapContent>();
		for (int i = 0; i < 12; i++)
		{
			GameObject row = Obj("row" + i, info.wrpItems.transform, typeof(InfiniteInfoItem), typeof(BoxCollider), typeof(UIDragScrollView));
			InfiniteInfoItem item = row.GetComponent<InfiniteInfoItem>();
			item.uiCollider = row.GetComponent<BoxCollider>();
			item.panel = info.pnlItems.GetComponent<UIPanel>();
			Fill(item);
			info.infiniteInfoItems.Add(item);
		}
		info.pnlSystem = Obj("pnlSystem", info.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		info.pnlSystemItems = info.pnlSystem;
		info.tblSystemItems = Obj("tblSystemItems", info.pnlSystem.transform, typeof(UITable)).GetComponent<UITable>();
		info.pfbSystemItem = Prefab("pfbSystemItem", typeof(SystemItem), typeof(UIDragScrollView), typeof(BoxCollider));

		mnuLanguage lang = Window<mnuLanguage>("mnuLanguage", ui, windows);
		lang.pnlLanguages = Obj("pnlLanguages", lang.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		lang.tblLanguages = Obj("tblLanguages", lang.pnlLanguages.transform, typeof(UITable)).GetComponent<UITable>();
		lang.pfbLanguageItem = Prefab("pfbLanguageItem", typeof(LanguageItem), typeof(BoxCollider));

		// A size-comparison item is a sprite whose first child is its glow, with a caption.
		mnuMeasure measure = Window<mnuMeasure>("mnuMeasure", ui, windows);
		GameObject mItem = Prefab("pfbMeasureItem", typeof(UISprite));
		Obj("sprGlow", mItem.transform, typeof(UISprite));
		Obj("lblCaption", mItem.transform, typeof(UILabel));
		measure.pfbMeasureItem = mItem;
		measure.pfbMeasureCaption = Prefab("pfbMeasureCaption", typeof(UILabel));

		mnuMoreApps more = Window<mnuMoreApps>("mnuMoreApps", ui, windows);
		for (int i = 0; i < 4; i++)
		{
			MoreAppsItem item = Obj("app" + i, more.transform, typeof(BoxCollider)).AddComponent<MoreAppsItem>();
			Fill(item);
			more.appItems.Add(item);
		}

		mnuMsg msg = Window<mnuMsg>("mnuMsg", ui, windows);
		msg.pnlButtons = Obj("pnlButtons", msg.transform);
		msg.btnOK = Button("btnOK", msg.pnlButtons.transform);
		msg.btnYes = Button("btnYes", msg.pnlButtons.transform);
		msg.btnNo = Button("btnNo", msg.pnlButtons.transform);
		msg.background = Obj("background", msg.transform, typeof(UISprite));

		Window<mnuOptions>("mnuOptions", ui, windows);
		mnuPopupSelect popup = Window<mnuPopupSelect>("mnuPopupSelect", ui, windows);
		popup.btnToggle = Button("btnToggle", popup.transform);
		// Its caption goes with it: single-choice pickers hide the button.
		popup.lblToggle = Label("lblToggle", popup.btnToggle.transform);
		popup.pfbPopupSelectItem = Prefab("pfbPopupSelectItem", typeof(PopupSelectItem), typeof(BoxCollider));
		Window<mnuProgress>("mnuProgress", ui, windows);
		Window<mnuSettings>("mnuSettings", ui, windows);
		mnuSpeed speed = Window<mnuSpeed>("mnuSpeed", ui, windows);
		speed.isDialog = false;
		speed.sldSimSpeed = Obj("sldSimSpeed", speed.transform, typeof(UISlider)).GetComponent<UISlider>();
		speed.sldSimSpeed.numberOfSteps = 11;

		// The statistics pages: a class cell for each mass and zone, and one for each star class.
		mnuStats stats = Window<mnuStats>("mnuStats", ui, windows);
		stats.pnlPlanetsPage = Obj("pnlPlanetsPage", stats.transform, typeof(UIPanel)).GetComponent<UIPanel>();
		foreach (string zone in new[] { "Cold", "Warm", "Hot" })
		{
			List<PlanetStatsItem> cells = zone == "Cold" ? stats.planetStatsCold : zone == "Warm" ? stats.planetStatsWarm : stats.planetStatsHot;
			foreach (string mass in new[] { "Mercurian", "Subterran", "Terran", "Superterran", "Neptunian", "Jovian" })
				cells.Add(Cell<PlanetStatsItem>(zone + mass, stats.pnlPlanetsPage.transform));
		}
		stats.pnlStarsPage = Obj("pnlStarsPage", stats.transform, typeof(UIPanel)).GetComponent<UIPanel>();
		foreach (string cls in new[] { "M", "K", "G", "F", "A", "B", "O", "Other", "None" })
			stats.starStats.Add(Cell<StarStatsItem>("Star" + cls, stats.pnlStarsPage.transform));
		stats.pnlStatsPage = Obj("pnlStatsPage", stats.transform, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIPanel>();
		stats.tblStats = Obj("tblStats", stats.pnlStatsPage.transform, typeof(UITable)).GetComponent<UITable>();
		stats.pfbStatsItem = Prefab("pfbStatsItem", typeof(StatsItem), typeof(BoxCollider));

		foreach (Window w in windows) Fill(w);
		foreach (Window w in windows)
		{
			string[] keys;
			if (!captions.TryGetValue(w.name, out keys)) continue;
			foreach (string key in keys)
			{
				string[] k = key.Split('>');
				w.labels.Add(Label(k[0], k.Length > 1 ? Under(w.transform, k[1]) : w.transform));
			}
		}
		// The input fields show their text in the labels beside them.
		filter.btnName.label = filter.txtName;
		fs.txtFilename.label = fs.lblFilename;
		// The message dialog's close button has no caption; it shows only when a Confirm asks for it.
		msg.btnClose.SetActive(false);
		foreach (Component c in new Component[] { gm, sm, oc, uim, tm, scene.GetComponentInChildren<Splash>() })
			if (c != null) Fill(c);

		// Everything wakes at once, then the windows hide until opened; the flight toolbar shows
		// only in free flight.
		scene.SetActive(true);
		blocker.SetActive(false);
		foreach (Window w in windows) w.gameObject.SetActive(false);
		flight.gameObject.SetActive(false);
		NativeAdsDebugInterstitial.me.gameObject.SetActive(false);
	}

	/// <summary>
	/// The static captions of each window: a label named after its language key ("key>object"
	/// puts it on the button or row it captions), translated whenever the window shows.
	/// </summary>
	static readonly Dictionary<string, string[]> captions = new Dictionary<string, string[]>
	{
		{ "mnuFilter", new[] { "lblFilterTitle", "FilterFor>btnFilterFor", "lblName>btnName", "lblStarClasses>btnStarClasses",
			"lblPlanetClasses>btnPlanetClasses", "lblTempClasses>btnTempClasses", "lblCompClasses>btnCompClasses",
			"lblAtmosClasses>btnAtmosClasses", "lblHabClasses>btnHabClasses", "lblSort>btnSortBy", "lblDiscMethods>btnDiscMehod",
			"lblApply>btnApply", "lblReset>btnReset", "lblOpen>btnOpen", "lblSave>btnSave", "lblClose>btnClose" } },
		{ "mnuFilterSelect", new[] { "lblDelete>btnDelete", "lblClose>btnClose" } },
		{ "mnuPopupSelect", new[] { "lblApply>btnSave", "lblClose>btnClose" } },
		{ "mnuStats", new[] { "lblPlanets>btnPlanets", "lblStars>btnStars", "lblStatistics>btnStats", "lblClose>btnClose",
			"PlanetTempClass.Cold>pnlPlanetsPage", "PlanetTempClass.Warm>pnlPlanetsPage", "PlanetTempClass.Hot>pnlPlanetsPage",
			"PlanetMassClass.Mercurian>pnlPlanetsPage", "PlanetMassClass.Subterran>pnlPlanetsPage", "PlanetMassClass.Terran>pnlPlanetsPage",
			"PlanetMassClass.Superterran>pnlPlanetsPage", "PlanetMassClass.Neptunian>pnlPlanetsPage", "PlanetMassClass.Jovian>pnlPlanetsPage" } },
		{ "mnuSpeed", new[] { "lblSimulationSpeed", "lblReset>btnReset" } },
		{ "mnuOptions", new[] { "lblSearchWeb>btnInternet", "lblShowOrbits>btnOrbits", "lblSizeComparison>btnMeasure",
			"lblHabitableZone>btnHabitability", "lblGlossary>btnGlossary" } },
		{ "mnuMeasure", new[] { "lblSizeComparison", "lblShowStars>btnStars", "lblClose>btnClose" } },
		{ "mnuSettings", new[] { "lblSettings", "lblMusic>sldMusic", "lblSound>sldSound", "lblShowFPS>chkShowFPS",
			"lblShowLabels>chkShowLabels", "lblHDTextures>chkHDTextures", "lblSmallScreen>chkSmallScreen", "lblKeepAwake>chkKeepAwake",
			"lblSettingsLanguage>btnLanguage", "lblDisconnectDropbox>btnDisconnectDropbox", "lblClose>btnClose" } },
		{ "mnuLanguage", new[] { "lblChooseLanguage", "lblClose>btnClose" } },
		{ "mnuHelp", new[] { "lblHelp", "lblClose>btnClose" } },
		{ "mnuProgress", new[] { "lblOK>btnOK" } },
		{ "mnuAd", new[] { "lblBuy>btnBuy", "lblClose>btnClose" } },
		{ "mnuImport", new[] { "lblLink>btnLink", "lblCatalogueHome>btnPRIDETIX", "lblConfirmedPlanets>btnConfirmed",
			"lblUnconfirmedPlanets>btnUnconfirmed", "lblKeplerCandidates>btnKepler", "lblImport>btnImport", "lblImportInfo>pnlDownload",
			"lblClose>btnClose" } },
		{ "mnuFeed", new[] { "lblSpaceNews", "lblFAQ>btnFAQ", "lblMoreApps>btnMoreApps", "lblShare>btnShare", "lblTwitter>btnTwitter",
			"lblClose>btnClose" } },
		{ "mnuMoreApps", new[] { "lblMoreApps", "lblClose>btnClose" } },
	};

	static UILabel Label(string name, Transform parent)
	{
		return Obj(name, parent, typeof(UILabel)).GetComponent<UILabel>();
	}

	static Transform Under(Transform t, string name)
	{
		foreach (Transform c in t)
		{
			Transform found = c.name == name ? c : Under(c, name);
			if (found != null) return found;
		}
		return null;
	}

	static T Cell<T>(string name, Transform parent) where T : MonoBehaviour
	{
		T cell = Obj(name, parent, typeof(BoxCollider)).AddComponent<T>();
		Fill(cell);
		return cell;
	}

	/// <summary>
	/// A body prefab for every name a star or planet can ask the pool for: "pfb" and the mass and
	/// zone class of a planet, the planets of the home system, and one per star class.
	/// </summary>
	static GameObject[] BodyPrefabs()
	{
		List<string> names = new List<string>();
		foreach (string m in Enum.GetNames(typeof(PlanetMassClass)))
			foreach (string t in Enum.GetNames(typeof(PlanetTempClass)))
				names.Add("pfb" + m + t);
		foreach (string p in new[] { "Mercury", "Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto" })
			names.Add("pfb" + p);
		foreach (string s in Enum.GetNames(typeof(StarClass)))
			names.Add("pfbStar" + s);
		int layer = LayerMask.NameToLayer("3D");
		List<GameObject> list = new List<GameObject>();
		foreach (string name in names)
		{
			GameObject go = Prefab(name, typeof(Body), typeof(BoxCollider), typeof(MeshRenderer));
			go.layer = layer;
			// A star carries its habitable-zone ring.
			if (name.StartsWith("pfbStar"))
				go.GetComponent<Body>().objZone = Obj("objZone", go.transform, typeof(MeshRenderer)).transform;
			list.Add(go);
		}
		return list.ToArray();
	}
}
