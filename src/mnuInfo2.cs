/*
 * Drives one window that shows either a scrolling list of filtered planets or stars, or the bodies
 * of the current star system. ShowPage chooses which panels are visible and opens the window,
 * while Reload rebuilds the content for the current page. The planet and star lists turn filtered
 * data into InfoItem entries kept in a static list, and a wrapping scroll view asks OnInitItem to
 * fill its few reusable rows from that list by index. The system page uses a pool of SystemItem
 * rows created on first use. Clicking a row moves the galaxy view to the chosen body or system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
------------------
mnuInfo2.cs
------------------
*/

public enum InfoPage { System, Planets, Stars }

public class mnuInfo2 : Window
{
    /// <summary>
    /// Static so other menus can read which page was shown last; it starts on the planet list.
    /// </summary>
    public static InfoPage page = InfoPage.Planets;
    public CustomUIWrapContent wrpItems;
    public UIScrollView pnlItems;
    public UIScrollBar scrItems;
    public UILabel lblNameHeader;
    public UILabel lblDataHeader;
    public UILabel lblSystemName;
    public GameObject pfbSystemItem;
    public UIScrollView pnlSystemItems;
    public UITable tblSystemItems;
    public UIScrollBar scrSystemItems;
    public UIScrollView pnlSystem;
    public UIPanel pnlInfo;
    public UISprite sprBackground;
    public static mnuInfo2 me;
    /// <summary>
    /// Data for the planet or star list, rebuilt by each reload; the reusable rows read from it by
    /// index through OnInitItem.
    /// </summary>
    static List<InfoItem> infoItems = new List<InfoItem>();
    public List<InfiniteInfoItem> infiniteInfoItems = new List<InfiniteInfoItem>();
    /// <summary>
    /// Pool of system rows, filled once by ReloadSystem and reused for every system afterwards.
    /// </summary>
    static List<SystemItem> systemItems = new List<SystemItem>();
    public static bool isReady = false;

    void Awake()
    {
        // A second instance only logs an error; me keeps the first instance, but the wrap content
        // below is still hooked up on the second.
        if (me != null)
        {
            Debug.LogError(string.Format("Instance {0} already Awake", name));
        }
        else
        {
            me = this;
        }

        // OnInitItem must be subscribed before any list is shown, since the wrap content calls it
        // to fill each visible row.
        wrpItems.onInitializeItem += OnInitItem;
        wrpItems.mScrollBar = scrItems;
        isReady = true;
    }

    public override void OnTranslate(bool isLanguageChanged)
    {
        // Only a language change rebuilds the page, so headers and class names are translated
        // again.
        if (isLanguageChanged)
        {
            Reload();
        }
    }

    public static void ShowPage(InfoPage page)
    {
        NativeAPI.LogView(page.ToString());
        // The static page is set before anything reads it on a later reload.
        mnuInfo2.page = page;
        // Closing the speed menu keeps it and this window from being open together; mnuMain
        // likewise closes this window before opening the speed menu.
        mnuSpeed.me.Close();
        // Planets and Stars both show the info panel and the item list, while System shows only
        // the system panel, its scroll bar and the system name.
        me.pnlInfo.gameObject.SetActive(page != InfoPage.System);
        me.pnlItems.gameObject.SetActive(page == InfoPage.Planets || page == InfoPage.Stars);
        me.pnlSystem.gameObject.SetActive(page == InfoPage.System);
        me.scrSystemItems.gameObject.SetActive(me.pnlSystem.gameObject.activeSelf);
        me.lblSystemName.gameObject.SetActive(me.pnlSystem.gameObject.activeSelf);
        me.Open(true);
        // The system table is re-laid out and its scroll reset only after Open, and only for the
        // system page.
        if (me.pnlSystem.gameObject.activeSelf)
        {
            me.tblSystemItems.Reposition();
            me.pnlSystem.ResetPosition();
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        UIManager.UpdateFlightMode();
    }

    public override void OnClose()
    {
        base.OnClose();
        UIManager.UpdateFlightMode();
    }

    public static void Reload()
    {
        switch (page)
        {
            case InfoPage.Planets:
                me.ReloadPlanets();
                break;
            case InfoPage.Stars:
                me.ReloadStars();
                break;
            case InfoPage.System:
                me.ReloadSystem();
                break;
        }
    }

    /// <summary>
    /// Reloads the given page without changing the static page field.
    /// </summary>
    public static void Reload(InfoPage page)
    {
        switch (page)
        {
            case InfoPage.Planets:
                me.ReloadPlanets();
                break;
            case InfoPage.Stars:
                me.ReloadStars();
                break;
            case InfoPage.System:
                me.ReloadSystem();
                break;
        }
    }

    private void ReloadPlanets()
    {
        // The class lookup lists below are indexed by enum value, so nothing is built until they
        // are loaded.
        if (UIManager.planetClasses.Count == 0)
            return;
        // A default filter is made on demand so its sort fields can be read.
        if (mnuFilter.currentFilter == null)
            mnuFilter.currentFilter = new FilterDef();
        infoItems.Clear();
        lblNameHeader.text = UIManager.Translate("lblPlanet");
        lblDataHeader.text = mnuFilter.currentFilter.planetSortText;
        pnlItems.ResetPosition();
        pnlItems.UpdatePosition();

        List<PlanetData> planets;
        mnuFilter.FilterPlanets(out planets, true);

        NativeAPI.LogDebug("mmuInfo2.ReloadingPlanets: " + planets.Count);
        foreach (PlanetData planet in planets)
        {
            InfoItem item = new InfoItem
            {
                iconName = planet.iconName,
                name = planet.name
            };

            // The data column mirrors the active sort: class sorts show the translated class text,
            // mass and radius are divided by the Jupiter multipliers and printed with three
            // decimals (a mass of 2 × JupiterMassMult gives "2.000"), and sorting by name leaves
            // the column empty.
            switch (mnuFilter.currentFilter.planetSort)
            {
                case PlanetFilterSort.Name: item.data = string.Empty; break;
                case PlanetFilterSort.PlanetCls: item.data = UIManager.planetClasses[(int)planet.massCls]; break;
                case PlanetFilterSort.TempCls: item.data = UIManager.tempClasses[(int)planet.tempCls]; break;
                case PlanetFilterSort.AtmosCls: item.data = UIManager.atmosClasses[(int)planet.atmosCls]; break;
                case PlanetFilterSort.HabCls: item.data = UIManager.habClasses[(int)planet.habCls]; break;
                case PlanetFilterSort.DiscMethod: item.data = UIManager.discMethods[(int)planet.discMethod]; break;
                case PlanetFilterSort.Mass: item.data = (planet.mass / SpaceMath.JupiterMassMult).ToString("0.000"); break;
                case PlanetFilterSort.Radius: item.data = (planet.radius / SpaceMath.JupiterRadiusMult).ToString("0.000"); break;
                case PlanetFilterSort.OrbitDist: item.data = planet.semiMajorAxis.ToString("0.0"); break;
                case PlanetFilterSort.Ecc: item.data = planet.ecc.ToString("0.0"); break;
                case PlanetFilterSort.DiscYear: item.data = planet.discYear.ToString(); break;
            }

            item.planet = planet;
            infoItems.Add(item);
        }

        ResetInfoItems();
    }

    private void ReloadStars()
    {
        infoItems.Clear();
        lblNameHeader.text = UIManager.Translate("lblStar");
        // Reads the sort text from mnuFilter.currentFilter, which must already be non-null here.
        lblDataHeader.text = mnuFilter.currentFilter.starSortText;
        pnlItems.ResetPosition();
        pnlItems.UpdatePosition();

        List<StarData> stars;
        mnuFilter.FilterStars(out stars, true);

        NativeAPI.LogDebug("mmuInfo2.ReloadingPlanets: " + stars.Count);
        foreach (StarData star in stars)
        {
            InfoItem item = new InfoItem
            {
                iconName = star.iconName,
                name = star.name
            };
            // Star values are printed as stored, with no unit conversion; the planet count column
            // shows how many planets the star lists.
            switch (mnuFilter.currentFilter.starSort)
            {
                case StarFilterSort.Name: item.data = string.Empty; break;
                case StarFilterSort.StarCls: item.data = UIManager.starClasses[(int)star.starCls]; break;
                case StarFilterSort.Mass: item.data = star.mass.ToString("0.000"); break;
                case StarFilterSort.Radius: item.data = star.radius.ToString("0.000"); break;
                case StarFilterSort.Age: item.data = star.age.ToString("0.00"); break;
                case StarFilterSort.Dist: item.data = star.dist.ToString("0.0"); break;
                case StarFilterSort.NoOfPlanets: item.data = star.planets.Count.ToString(); break;
            }
            item.star = star;
            infoItems.Add(item);
        }

        ResetInfoItems();
    }

    /// <summary>
    /// Returns the scroll view, scroll bar and wrap content to the top of a freshly built list.
    /// </summary>
    private void ResetInfoItems()
    {
        pnlItems.ResetPosition();
        pnlItems.UpdatePosition();
        wrpItems.mFirstTime = true;
        wrpItems.SortAlphabetically();
        // Indices run from -Count to 0 because OnInitItem maps real index 0 to item 0, -1 to item
        // 1, and so on.
        wrpItems.minIndex = -infoItems.Count;
        wrpItems.maxIndex = 0;
        wrpItems.SortAlphabetically();
        // The bar size is the fraction of the list that fits in the panel; a 600-high panel with
        // 60-high rows and 50 items gives 600 / 60 / 50 = 0.2.
        scrItems.barSize = pnlItems.GetComponent<UIPanel>().height / wrpItems.itemSize / infoItems.Count;
        scrItems.value = 0;
        pnlItems.transform.localPosition = new Vector3(256, 0, 0);
        pnlItems.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        // Renames the pooled rows "A", "B", "C" and onward in list order, so their names sort in
        // that same order.
        for (int i = 0; i < infiniteInfoItems.Count; i++)
        {
            infiniteInfoItems[i].name = Convert.ToString(Convert.ToChar(65 + i));
        }
        // Lays the rows out again so each one is filled through OnInitItem.
        wrpItems.WrapContent();
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Positive indices and those past the list end hide the row; with 3 items, real indices 0,
        // -1 and -2 show items 0, 1 and 2 while -3 is hidden.
        if (realIndex > 0 || Mathf.Abs(realIndex) >= infoItems.Count)
            go.GetComponent<InfiniteInfoItem>().Hide();
        else
            go.GetComponent<InfiniteInfoItem>().Init(-realIndex, infoItems[-realIndex]);
    }

    void OnInfoItemClick(InfiniteInfoItem item)
    {
        // A planet takes precedence; for a star the view moves to its system rather than to the
        // star itself.
        if (item.planet != null)
            GalaxyManager.NavigateTo(item.planet);
        else if (item.star != null)
            GalaxyManager.NavigateTo(item.star.system);
    }

    public void OnSystemItemClick(SystemItem item)
    {
        if (item.planet != null)
        {
            // When this planet's system is already current, the view is in the starfield state and
            // inSystemScale is 0, navigation goes to the system; otherwise it goes straight to the
            // planet.
            if (GalaxyManager.currentSystem == item.planet.system
                && SystemManager.inSystemScale == 0 && GalaxyManager.state == GalaxyState.Starfield)
                GalaxyManager.NavigateTo(item.planet.system);
            else
                GalaxyManager.NavigateTo(item.planet);
        }
        else if (item.star != null)
        {
            // Same choice as for planets: the system when it is already current in the starfield
            // at scale 0, otherwise the star.
            if (GalaxyManager.currentSystem == item.star.system
                && SystemManager.inSystemScale == 0 && GalaxyManager.state == GalaxyState.Starfield)
                GalaxyManager.NavigateTo(item.star.system);
            else
                GalaxyManager.NavigateTo(item.star);
        }
    }

    private void ReloadSystem()
    {
        // Twenty rows are created once under the table, each wired to drag the system scroll view.
        if (systemItems.Count == 0)
        {
            for (int i = 0; i < 20; i++)
            {
                SystemItem newItem = NGUITools.AddChild(tblSystemItems.gameObject, pfbSystemItem).GetComponent<SystemItem>();
                newItem.GetComponent<UIDragScrollView>().scrollView = pnlSystemItems;
                systemItems.Add(newItem);
            }
        }
        // All rows are hidden first so rows left over from a larger system do not stay visible.
        ClearSystemItems();
        int itemIndex = 0;
        lblSystemName.text = GalaxyManager.currentSystem.name;
        // Slot 0 always shows the system's first star and the planets follow from slot 1 in their
        // stored order; each Init call receives its own slot number, since the index is read
        // before it is incremented.
        systemItems[itemIndex].Init(GalaxyManager.currentSystem.stars[0], itemIndex++);
        foreach (PlanetData planet in GalaxyManager.currentSystem.planets)
        {
            systemItems[itemIndex].Init(planet, itemIndex++);
        }
        tblSystemItems.Reposition();
        pnlSystem.ResetPosition();
    }

    /// <summary>
    /// Hides every system row, then resets the table layout and scroll position.
    /// </summary>
    private void ClearSystemItems()
    {
        foreach (SystemItem s in systemItems)
        {
            s.gameObject.SetActive(false);
        }
        tblSystemItems.Reposition();
        pnlSystem.ResetPosition();
    }

    private void ClearInfoItems()
    {
        foreach (SystemItem s in systemItems)
        {
            s.gameObject.SetActive(false);
        }
    }
}
