/*
 * Shows a statistics window with three pages of counts and extremes for the galaxy's stars and
 * planets; each entry can be clicked to open a filter or jump to a body. `ShowPage` stores the
 * page in static state, shows that page's panel, rebuilds its content through `Refresh` and opens
 * the window. The Planets and Stars pages fill fixed grids of items wired up in the inspector. The
 * Stats page writes rows into a pool of 50 items that is created once. `AddStat*` calls take rows
 * from the front of that pool, so their call order is the order shown on screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Selects which page `ShowPage` shows and which refresh routine `Refresh` runs.
/// </summary>
public enum StatsPage {
	Planets, Stars, Stats
}

/// <summary>
/// Used as a single instance: the static methods reach its scene fields through `me`, so `Awake`
/// must have run before any of them is called.
/// </summary>
public class mnuStats : Window {
	/// <summary>
	/// Set by the first instance to wake; static methods such as `ShowPage`, `Refresh` and
	/// `OnStatsItemClick` go through it.
	/// </summary>
	public static mnuStats me;
	/// <summary>
	/// Static, so the last page shown is kept after the window closes and is what a later bare
	/// `Refresh` call rebuilds.
	/// </summary>
	public static StatsPage page;

	public GameObject btnClose;
	public UILabel lblStats;
	public GameObject btnPlanets;
	public UIPanel pnlPlanetsPage;
	public GameObject btnStars;
	public UIPanel pnlStarsPage;
	public GameObject btnStats;
	public UIPanel pnlStatsPage;
	public UITable tblStats;
	public UISlider sldStats;
	public GameObject pfbStatsItem;
	public GameObject btnHab;
	public UIPanel pnlHabPage;
	/// <summary>
	/// The three temperature lists are read by index 0 to 5 in `RefreshPlanets`, so each needs at
	/// least six items, in the mass-class order Mercurian to Jovian.
	/// </summary>
	public List<PlanetStatsItem> planetStatsCold = new List<PlanetStatsItem>();
	public List<PlanetStatsItem> planetStatsWarm = new List<PlanetStatsItem>();
	public List<PlanetStatsItem> planetStatsHot = new List<PlanetStatsItem>();
	/// <summary>
	/// `RefreshStars` reads indices 0 to 8, so at least nine items are needed, in the order M, K,
	/// G, F, A, B, O, Other, None.
	/// </summary>
	public List<StarStatsItem> starStats = new List<StarStatsItem>();
	/// <summary>
	/// Pool of row objects under `tblStats`, created once on the first Stats refresh and reused
	/// after that.
	/// </summary>
	List<StatsItem> statsItems = new List<StatsItem>();
	/// <summary>
	/// Rows not yet filled in the current Stats refresh; each `AddStat*` call takes index 0 and
	/// removes it.
	/// </summary>
	List<StatsItem> workItems = new List<StatsItem>();

	/// <summary>
	/// A second instance logs an error and returns without replacing `me`, so the first instance
	/// stays the one the static methods use.
	/// </summary>
	void Awake() {
		if(me != null) {
			Debug.LogError(string.Format("Instance {0} already Awake", name));
			return;
		}
		me = this;
	}

	/// <summary>
	/// Calls `UIManager.UpdateFlightMode` on open and again on close, so it can react to the
	/// window's open state.
	/// </summary>
	public override void OnOpen() {
		base.OnOpen();

		// Log analytics
		NativeAPI.LogView(name);

		// Setup
		tblStats.Reposition();
		// Resets the scroll view after the table is repositioned, so the Stats list opens at its
		// top and not at an old scroll offset.
		pnlStatsPage.GetComponent<UIScrollView>().ResetPosition();
		UIManager.UpdateFlightMode();
	}
	
	public override void OnClose() {
		base.OnClose();

		// Update
		UIManager.UpdateFlightMode();
	}

	/// <summary>
	/// Compares the clicked object with each button field by `Equals`; a click on any other object
	/// does nothing.
	/// </summary>
	public void OnButtonClick(GameObject button) {
		if(btnClose.Equals(button)) {
			// Close window
			me.Close();
		}
		// Page select buttons
		else if(btnPlanets.Equals(button)) {
			ShowPage(StatsPage.Planets);
		}
		else if(btnStars.Equals(button)) {
			ShowPage(StatsPage.Stars);
		}
		else if(btnStats.Equals(button)) {
			ShowPage(StatsPage.Stats);
		}
	}
	
	/// <summary>
	/// Can be called without first opening the window, since it ends with `me.Open(true)` after the
	/// content is built.
	/// </summary>
	public static void ShowPage(StatsPage page) {
		mnuStats.page = page;
		me.pnlPlanetsPage.gameObject.SetActive(page == StatsPage.Planets);
		me.pnlStarsPage.gameObject.SetActive(page == StatsPage.Stars);
		me.pnlStatsPage.gameObject.SetActive(page == StatsPage.Stats);
		// The slider follows the Stats panel, so it shows only on the one page whose content
		// scrolls.
		me.sldStats.gameObject.SetActive(me.pnlStatsPage.gameObject.activeSelf);
		// Refresh runs before `Open`, so the page already holds current counts when the window
		// appears.
		Refresh();
		me.Open(true);
	}
	
	/// <summary>
	/// Dispatches on the static `page`, not on an argument, so callers set `page` (through
	/// `ShowPage`) before calling.
	/// </summary>
	public static void Refresh() {
		switch(page) {
		case StatsPage.Planets:
			me.RefreshPlanets();
			break;
		case StatsPage.Stars:
			me.RefreshStars();
			break;
		case StatsPage.Stats:
			me.RefreshStats();
			break;
		}
	}

	/// <summary>
	/// Fills an 18-cell grid: each cell counts the planets matching one temperature class and one
	/// mass class, with a full scan of `GalaxyManager.planets` for every cell. Planets of an
	/// Undefined mass or temperature class fall in no cell.
	/// </summary>
	void RefreshPlanets() {
		// Content
		lblStats.text = UIManager.Translate("lblPlanets");
		// Cold
		planetStatsCold[0].Init(PlanetMassClass.Mercurian, PlanetTempClass.Cold, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Cold && p.massCls == PlanetMassClass.Mercurian); }).Count.ToString());
		planetStatsCold[1].Init(PlanetMassClass.Subterran, PlanetTempClass.Cold, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Cold && p.massCls == PlanetMassClass.Subterran); }).Count.ToString());
		planetStatsCold[2].Init(PlanetMassClass.Terran, PlanetTempClass.Cold, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Cold && p.massCls == PlanetMassClass.Terran); }).Count.ToString());
		planetStatsCold[3].Init(PlanetMassClass.Superterran, PlanetTempClass.Cold, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Cold && p.massCls == PlanetMassClass.Superterran); }).Count.ToString());
		planetStatsCold[4].Init(PlanetMassClass.Neptunian, PlanetTempClass.Cold, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Cold && p.massCls == PlanetMassClass.Neptunian); }).Count.ToString());
		planetStatsCold[5].Init(PlanetMassClass.Jovian, PlanetTempClass.Cold, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Cold && p.massCls == PlanetMassClass.Jovian); }).Count.ToString());
		// Warm
		planetStatsWarm[0].Init(PlanetMassClass.Mercurian, PlanetTempClass.Warm, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Warm && p.massCls == PlanetMassClass.Mercurian); }).Count.ToString());
		planetStatsWarm[1].Init(PlanetMassClass.Subterran, PlanetTempClass.Warm, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Warm && p.massCls == PlanetMassClass.Subterran); }).Count.ToString());
		planetStatsWarm[2].Init(PlanetMassClass.Terran, PlanetTempClass.Warm, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Warm && p.massCls == PlanetMassClass.Terran); }).Count.ToString());
		planetStatsWarm[3].Init(PlanetMassClass.Superterran, PlanetTempClass.Warm, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Warm && p.massCls == PlanetMassClass.Superterran); }).Count.ToString());
		planetStatsWarm[4].Init(PlanetMassClass.Neptunian, PlanetTempClass.Warm, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Warm && p.massCls == PlanetMassClass.Neptunian); }).Count.ToString());
		planetStatsWarm[5].Init(PlanetMassClass.Jovian, PlanetTempClass.Warm, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Warm && p.massCls == PlanetMassClass.Jovian); }).Count.ToString());
		// Hot
		planetStatsHot[0].Init(PlanetMassClass.Mercurian, PlanetTempClass.Hot, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Hot && p.massCls == PlanetMassClass.Mercurian); }).Count.ToString());
		planetStatsHot[1].Init(PlanetMassClass.Subterran, PlanetTempClass.Hot, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Hot && p.massCls == PlanetMassClass.Subterran); }).Count.ToString());
		planetStatsHot[2].Init(PlanetMassClass.Terran, PlanetTempClass.Hot, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Hot && p.massCls == PlanetMassClass.Terran); }).Count.ToString());
		planetStatsHot[3].Init(PlanetMassClass.Superterran, PlanetTempClass.Hot, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Hot && p.massCls == PlanetMassClass.Superterran); }).Count.ToString());
		planetStatsHot[4].Init(PlanetMassClass.Neptunian, PlanetTempClass.Hot, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Hot && p.massCls == PlanetMassClass.Neptunian); }).Count.ToString());
		planetStatsHot[5].Init(PlanetMassClass.Jovian, PlanetTempClass.Hot, GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Hot && p.massCls == PlanetMassClass.Jovian); }).Count.ToString());
	}

	/// <summary>
	/// Each cell gets the translated class name and its count joined by a line break. For example,
	/// twelve stars of class G give the G name followed by "12" on the next line.
	/// </summary>
	void RefreshStars() {
		// Content
		lblStats.text = UIManager.Translate("lblStars");
		starStats[0].Init(StarClass.M, UIManager.Translate("StarClass.M") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.M); }).Count.ToString());
		starStats[1].Init(StarClass.K, UIManager.Translate("StarClass.K") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.K); }).Count.ToString());
		starStats[2].Init(StarClass.G, UIManager.Translate("StarClass.G") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.G); }).Count.ToString());
		starStats[3].Init(StarClass.F, UIManager.Translate("StarClass.F") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.F); }).Count.ToString());
		starStats[4].Init(StarClass.A, UIManager.Translate("StarClass.A") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.A); }).Count.ToString());
		starStats[5].Init(StarClass.B, UIManager.Translate("StarClass.B") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.B); }).Count.ToString());
		starStats[6].Init(StarClass.O, UIManager.Translate("StarClass.O") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.O); }).Count.ToString());
		starStats[7].Init(StarClass.Other, UIManager.Translate("StarClass.Other") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.Other); }).Count.ToString());
		starStats[8].Init(StarClass.None, UIManager.Translate("StarClass.None") + "\n" + GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.None); }).Count.ToString());
	}

	static void RefreshHab() {}

	/// <summary>
	/// Builds the scrolling Stats list in two phases. It first scans the stars and planets for the
	/// extreme entries, then writes rows in display order. It uses 48 rows: 30 for the planet group
	/// and 18 for the star group. The other 2 pooled rows stay cleared and show as empty.
	/// </summary>
	void RefreshStats() {
		// Content
		lblStats.text = UIManager.Translate("lblStatistics");

		// Init stats items
		if(statsItems.Count == 0) {
			// The pool is only created while it is empty, so adding more `AddStat*` calls than the
			// 50 rows here makes `workItems[0]` throw once the pool runs out.
			for(int i=0; i<50; ++i) {
				// Init object
				StatsItem item = NGUITools.AddChild(tblStats.gameObject, pfbStatsItem).GetComponent<StatsItem>();
				statsItems.Add(item);
			}
		}
		// Clear all items
		workItems.Clear();
		// Every row is cleared first, so rows left over from an earlier refresh show nothing if
		// this refresh writes fewer rows.
		foreach(StatsItem item in statsItems) {
			item.Clear();
			workItems.Add(item);
		}

		// Stars
		int stars400LY = GalaxyManager.stars.FindAll(s => { return(s.dist < 400f * SpaceMath.LYToParsecs); }).Count;
		// Star extremes are seeded from the first star and the loop below scans every star. The
		// home star is always first, so the list is never empty.
		StarData starMass = GalaxyManager.stars[0];
		// The minimum and the most-planets pick start from the same star as the maximum, so with
		// only one star all three name it.
		StarData starMassMin = starMass;
		StarData starPlanets = starMass;
		foreach(StarData s in GalaxyManager.stars) {
			// The strict comparison keeps the earlier star on a tie, so equal masses name the
			// first star in list order.
			if(s.mass > starMass.mass) starMass = s;
			// The s.mass > 0 check keeps stars with zero or unknown mass out of the minimum; a seed
			// with mass 0 gives way to the first star with a mass.
			if(s.mass > 0 && (s.mass < starMassMin.mass || starMassMin.mass <= 0)) starMassMin = s;
			// Ties again keep the earlier star, so the first star with the most planets is the one
			// shown.
			if(s.planets.Count > starPlanets.planets.Count) starPlanets = s;
		}
		// Planets
		PlanetData planetMass = GalaxyManager.planets[0];
		PlanetData planetMassMin = planetMass;
		foreach(PlanetData p in GalaxyManager.planets) {
			// The strict comparison keeps the first planet among those of equal greatest mass.
			if(p.mass > planetMass.mass) planetMass = p;
			// The p.mass > 0 check keeps massless planets out of the smallest-mass result, and a
			// seed with mass 0 gives way as for stars.
			if(p.mass > 0 && (p.mass < planetMassMin.mass || planetMassMin.mass <= 0)) planetMassMin = p;
		}

		// Generate stats items
		// Planets
		AddStatGroup(UIManager.Translate("lblPlanets"));
		// From here on, each call fills the next pooled row, so moving or adding a call shifts
		// every row below it and changes which rows alternate.
		AddStatDetail(UIManager.Translate("lblTotalNumberOfPlanets"), GalaxyManager.planets.Count.ToString());
		// The division is done in float before formatting with `0.##`. For example, 25 planets
		// over 8 stars gives 3.125, shown as "3.13", and 24 over 8 shows as "3".
		AddStatDetail(UIManager.Translate("lblAverageNoOfPlanets"), ((float)GalaxyManager.planets.Count/(float)GalaxyManager.stars.Count).ToString("0.##"));
		// The star object itself goes in as the lookup data, so a click on this row can navigate
		// to that star's system.
		AddStatDetail(UIManager.Translate("lblLargestNoOfPlanets"), starPlanets.name, string.Empty, StatsLookup.Star, starPlanets);
		AddStatDetail(UIManager.Translate("lblLargestPlanetMass"), planetMass.name, string.Empty, StatsLookup.Planet, planetMass);
		AddStatDetail(UIManager.Translate("lblSmallestPlanetMass"), planetMassMin.name, string.Empty, StatsLookup.Planet, planetMassMin);
		// Blank rows still take a pool slot and a place in the alternation.
		AddStatBlank();
		AddStatDetail(UIManager.Translate("lblPlanetClassTotals"));
		AddStatSubdetail(UIManager.Translate("PlanetMassClass.Mercurian"), GalaxyManager.planets.FindAll(p => { return(p.massCls == PlanetMassClass.Mercurian); }).Count.ToString(), string.Empty, StatsLookup.PlanetMassClass, PlanetMassClass.Mercurian);
		AddStatSubdetail(UIManager.Translate("PlanetMassClass.Subterran"), GalaxyManager.planets.FindAll(p => { return(p.massCls == PlanetMassClass.Subterran); }).Count.ToString(), string.Empty, StatsLookup.PlanetMassClass, PlanetMassClass.Subterran);
		AddStatSubdetail(UIManager.Translate("PlanetMassClass.Terran"), GalaxyManager.planets.FindAll(p => { return(p.massCls == PlanetMassClass.Terran); }).Count.ToString(), string.Empty, StatsLookup.PlanetMassClass, PlanetMassClass.Terran);
		AddStatSubdetail(UIManager.Translate("PlanetMassClass.Superterran"), GalaxyManager.planets.FindAll(p => { return(p.massCls == PlanetMassClass.Superterran); }).Count.ToString(), string.Empty, StatsLookup.PlanetMassClass, PlanetMassClass.Superterran);
		AddStatSubdetail(UIManager.Translate("PlanetMassClass.Neptunian"), GalaxyManager.planets.FindAll(p => { return(p.massCls == PlanetMassClass.Neptunian); }).Count.ToString(), string.Empty, StatsLookup.PlanetMassClass, PlanetMassClass.Neptunian);
		AddStatSubdetail(UIManager.Translate("PlanetMassClass.Jovian"), GalaxyManager.planets.FindAll(p => { return(p.massCls == PlanetMassClass.Jovian); }).Count.ToString(), string.Empty, StatsLookup.PlanetMassClass, PlanetMassClass.Jovian);
		// Undefined is counted as well, so the seven mass-class counts together include every
		// planet.
		AddStatSubdetail(UIManager.Translate("PlanetMassClass.Undefined"), GalaxyManager.planets.FindAll(p => { return(p.massCls == PlanetMassClass.Undefined); }).Count.ToString(), string.Empty, StatsLookup.PlanetMassClass, PlanetMassClass.Undefined);
		AddStatBlank();
		AddStatDetail(UIManager.Translate("lblPlanetZoneTotals"));
		AddStatSubdetail(UIManager.Translate("PlanetTempClass.Cold"), GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Cold); }).Count.ToString(), string.Empty, StatsLookup.PlanetTempClass, PlanetTempClass.Cold);
		AddStatSubdetail(UIManager.Translate("PlanetTempClass.Warm"), GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Warm); }).Count.ToString(), string.Empty, StatsLookup.PlanetTempClass, PlanetTempClass.Warm);
		AddStatSubdetail(UIManager.Translate("PlanetTempClass.Hot"), GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Hot); }).Count.ToString(), string.Empty, StatsLookup.PlanetTempClass, PlanetTempClass.Hot);
		AddStatSubdetail(UIManager.Translate("PlanetTempClass.Undefined"), GalaxyManager.planets.FindAll(p => { return(p.tempCls == PlanetTempClass.Undefined); }).Count.ToString(), string.Empty, StatsLookup.PlanetTempClass, PlanetTempClass.Undefined);
		AddStatBlank();
		AddStatDetail(UIManager.Translate("lblPlanetHabClassTotals"));
		AddStatSubdetail(UIManager.Translate("PlanetHabClass.Hypopsychroplanet"), GalaxyManager.planets.FindAll(p => { return(p.habCls == PlanetHabClass.Hypopsychroplanet); }).Count.ToString(), string.Empty, StatsLookup.PlanetHabClass, PlanetHabClass.Hypopsychroplanet);
		AddStatSubdetail(UIManager.Translate("PlanetHabClass.Psychroplanet"), GalaxyManager.planets.FindAll(p => { return(p.habCls == PlanetHabClass.Psychroplanet); }).Count.ToString(), string.Empty, StatsLookup.PlanetHabClass, PlanetHabClass.Psychroplanet);
		AddStatSubdetail(UIManager.Translate("PlanetHabClass.Mesoplanet"), GalaxyManager.planets.FindAll(p => { return(p.habCls == PlanetHabClass.Mesoplanet); }).Count.ToString(), string.Empty, StatsLookup.PlanetHabClass, PlanetHabClass.Mesoplanet);
		AddStatSubdetail(UIManager.Translate("PlanetHabClass.Thermoplanet"), GalaxyManager.planets.FindAll(p => { return(p.habCls == PlanetHabClass.Thermoplanet); }).Count.ToString(), string.Empty, StatsLookup.PlanetHabClass, PlanetHabClass.Thermoplanet);
		AddStatSubdetail(UIManager.Translate("PlanetHabClass.Hyperthermoplanet"), GalaxyManager.planets.FindAll(p => { return(p.habCls == PlanetHabClass.Hyperthermoplanet); }).Count.ToString(), string.Empty, StatsLookup.PlanetHabClass, PlanetHabClass.Hyperthermoplanet);
		AddStatSubdetail(UIManager.Translate("PlanetHabClass.NonHabitable"), GalaxyManager.planets.FindAll(p => { return(p.habCls == PlanetHabClass.NonHabitable); }).Count.ToString(), string.Empty, StatsLookup.PlanetHabClass, PlanetHabClass.NonHabitable);
		AddStatSubdetail(UIManager.Translate("PlanetHabClass.Undefined"), GalaxyManager.planets.FindAll(p => { return(p.habCls == PlanetHabClass.Undefined); }).Count.ToString(), string.Empty, StatsLookup.PlanetHabClass, PlanetHabClass.Undefined);

		// Stars
		AddStatGroup(UIManager.Translate("lblStars"));
		// The closer count was taken before the rows were written. The further count is the total
		// minus it, so a star exactly at the threshold counts as further.
		AddStatDetail(UIManager.Translate("lblTotalNumberOfStars"), GalaxyManager.stars.Count.ToString());
		AddStatDetail(UIManager.Translate("lblStarsCloserThan400LY"), stars400LY.ToString());
		AddStatDetail(UIManager.Translate("lblStarsFurtherThan400LY"), (GalaxyManager.stars.Count - stars400LY).ToString());
		AddStatDetail(UIManager.Translate("lblLargestStarMass"), starMass.name, string.Empty, StatsLookup.Star, starMass);
		AddStatDetail(UIManager.Translate("lblSmallestStarMass"), starMassMin.name, string.Empty, StatsLookup.Star, starMassMin);
		AddStatBlank();
		AddStatDetail(UIManager.Translate("lblStarClassTotals"));
		AddStatSubdetail(UIManager.Translate("StarClass.O"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.O); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.O);
		AddStatSubdetail(UIManager.Translate("StarClass.B"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.B); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.B);
		AddStatSubdetail(UIManager.Translate("StarClass.A"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.A); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.A);
		AddStatSubdetail(UIManager.Translate("StarClass.F"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.F); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.F);
		AddStatSubdetail(UIManager.Translate("StarClass.G"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.G); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.G);
		AddStatSubdetail(UIManager.Translate("StarClass.K"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.K); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.K);
		AddStatSubdetail(UIManager.Translate("StarClass.M"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.M); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.M);
		AddStatSubdetail(UIManager.Translate("StarClass.Other"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.Other); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.Other);
		AddStatSubdetail(UIManager.Translate("StarClass.None"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.None); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.None);
		AddStatSubdetail(UIManager.Translate("StarClass.Undefined"), GalaxyManager.stars.FindAll(s => { return(s.starCls == StarClass.Undefined); }).Count.ToString(), string.Empty, StatsLookup.StarClass, StarClass.Undefined);
	}

	/// <summary>
	/// The alternation flag comes from the number of rows left before this one is removed. With the
	/// pool of 50, the first row gets 50 (even, so true), the next 49 (false), and so on. Rows
	/// alternate whatever row types are mixed in.
	/// </summary>
	void AddStatGroup(string group) {
		StatsItem item = workItems[0];
		// A group header carries `StatsLookup.None` and null data, so `OnStatsItemClick` ignores
		// clicks on it.
		item.Init(group, string.Empty, string.Empty, string.Empty, string.Empty, workItems.Count%2==0, StatsLookup.None, null);
		workItems.RemoveAt(0);
	}

	/// <summary>
	/// Without lookup arguments the row gets null data, so clicking a plain value row does nothing.
	/// </summary>
	void AddStatDetail(string detail, string value="", string units="", StatsLookup lookup=StatsLookup.None, object lookupData=null) {
		StatsItem item = workItems[0];
		item.Init(string.Empty, detail, string.Empty, value, units, workItems.Count%2==0, lookup, lookupData);
		workItems.RemoveAt(0);
	}
	
	void AddStatSubdetail(string subdetail, string value="", string units="", StatsLookup lookup=StatsLookup.None, object lookupData=null) {
		StatsItem item = workItems[0];
		item.Init(string.Empty, string.Empty, subdetail, value, units, workItems.Count%2==0, lookup, lookupData);
		workItems.RemoveAt(0);
	}
	
	/// <summary>
	/// Uses the same take-from-front pattern as the other row builders; only the filled fields
	/// differ.
	/// </summary>
	void AddStatBlank() {
		StatsItem item = workItems[0];
		item.Init(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, workItems.Count%2==0, StatsLookup.None, null);
		workItems.RemoveAt(0);
	}

	/// <summary>
	/// Closes this window before opening the filter for the clicked cell's mass and temperature
	/// class.
	/// </summary>
	public void OnPlanetClassClick(PlanetStatsItem item) {
		me.Close();
		mnuFilter.OpenFilterPlanetMassTempCls(item.planetCls, item.tempCls);
	}
	
	/// <summary>
	/// Opens the star-class filter for the clicked cell after closing this window.
	/// </summary>
	public void OnStarClassClick(StarStatsItem item) {
		me.Close();
		mnuFilter.OpenFilterStarCls(item.starCls);
	}
	
	/// <summary>
	/// The lookup data is stored as object, so enum classes arrive boxed. The casts below depend on
	/// each `StatsLookup` kind being paired with the matching type in the `AddStat*` calls; a
	/// mismatched pair throws an invalid cast here.
	/// </summary>
	public static void OnStatsItemClick(StatsItem item) {
		// Headers, blanks and plain value rows carry null data, so this return makes clicks on
		// them do nothing.
		if(item.lookupData == null) return;
		switch(item.lookup) {
		case StatsLookup.StarClass:
			me.Close();
			mnuFilter.OpenFilterStarCls((StarClass)item.lookupData);
			break;
		case StatsLookup.PlanetMassClass:
			me.Close();
			mnuFilter.OpenFilterPlanetCls((PlanetMassClass)item.lookupData);
			break;
		case StatsLookup.PlanetHabClass:
			me.Close();
			mnuFilter.OpenFilterPlanetHabCls((PlanetHabClass)item.lookupData);
			break;
		case StatsLookup.PlanetTempClass:
			me.Close();
			mnuFilter.OpenFilterPlanetTempCls((PlanetTempClass)item.lookupData);
			break;
		// For Planet and Star, navigation starts before the window closes; for the class filters,
		// the window closes first.
		case StatsLookup.Planet:
			GalaxyManager.NavigateTo((PlanetData)item.lookupData);
			me.Close();
			break;
		// Navigates to the system that holds the star, not to the star data object.
		case StatsLookup.Star:
			GalaxyManager.NavigateTo(((StarData)item.lookupData).system);
			me.Close();
			break;
		}
	}
}
