/*
 * Draws two rows of icons that compare the planets of two stars at one common scale, optionally
 * led by half-sprites of the stars themselves. Measure stores the stars and opens the window; the
 * first Update after that draws them, and later calls redraw straight away. RefreshMeasurement
 * sizes every sprite from the largest radius present, growing the sprite pools when a star has
 * more planets than sprites. Clear hides every pooled sprite before each redraw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class mnuMeasure : Window
{
    public GameObject btnClose;
    public UISprite sprBackground;
    public GameObject pfbMeasureItem;
    public GameObject pfbMeasureCaption;
    public UITable tblStarA;
    public UITable tblStarB;
    public GameObject btnStars;
    public List<UISprite> itemsA = new List<UISprite>();
    public List<UISprite> itemsB = new List<UISprite>();
    public static mnuMeasure me;
    public StarData starA, starB;
    public bool showStars = true;
    private bool isRefreshed = false;
    /// <summary>
    /// Star radii are multiplied by this both when finding the largest radius and when sizing the
    /// star sprites.
    /// </summary>
    private float StarScale = 110f;

    // Tech stuff
    void Awake()
    {
        if (me != null)
        {
            Debug.LogError(string.Format("Instance {0} already Awake", name));
        }
        else
        {
            me = this;
        }

        // There are 16 sprites per side. With stars shown, slot 0 holds the star, leaving 15 for
        // planets; without stars, all 16 are free. A star with more usable planets adds sprites to
        // the pool as RefreshMeasurement needs them.
        for (int c = 0; c < 16; ++c)
        {
            itemsA.Add(NGUITools.AddChild(tblStarA.gameObject, pfbMeasureItem).GetComponent<UISprite>());
            itemsB.Add(NGUITools.AddChild(tblStarB.gameObject, pfbMeasureItem).GetComponent<UISprite>());
        }
        Clear();
    }

    public static void Measure(StarData starA, StarData starB)
    {
        me.starA = starA;
        me.starB = starB;
        me.Open();
        // Until the first Update-driven refresh has run, Measure leaves drawing to Update.
        if (me.isRefreshed)
            me.RefreshMeasurement();
    }

    public void Update()
    {
        // Runs the first refresh once a star is set; isRefreshed is not cleared afterwards, so
        // Update draws only that once.
        if(starA != null)
        {
            if (isRefreshed) return;
            me.RefreshMeasurement();
            isRefreshed = true;
        }
    }

    public void OnButtonClick(GameObject button)
    {
        if (btnClose.Equals(button))
            Close();

        // Not an else branch, so both buttons are checked on every click; toggling stars redraws
        // at once.
        if(btnStars.Equals(button))
        {
            showStars = !showStars;
            RefreshMeasurement();
        }
    }

    public void RefreshMeasurement()
    {
        me.Clear();
        // Only planets whose semi-major axis and radius are both non-zero are drawn, ordered by
        // semi-major axis.
        var planetsA = starA.planets.FindAll(p => p.semiMajorAxis != 0 && p.radius != 0).OrderBy(p => p.semiMajorAxis).ToList();
        var planetsB = starB.planets.FindAll(p => p.semiMajorAxis != 0 && p.radius != 0).OrderBy(p => p.semiMajorAxis).ToList();

        float maxRadius = 0f;
        foreach (PlanetData planet in planetsA)
            maxRadius = Mathf.Max(planet.radius, maxRadius);
        foreach (PlanetData planet in planetsB)
            maxRadius = Mathf.Max(planet.radius, maxRadius);
        if(showStars)
            maxRadius = Mathf.Max(Mathf.Max(starA.radius * StarScale, starB.radius * StarScale), maxRadius);
        // The largest radius maps to 120 pixels, with the scale capped at 120. With stars shown
        // and a star of radius 1, maxRadius is 110 and scale about 1.09, so the star is 120 high
        // and a planet of radius 2 gets 2 pixels; with stars hidden that planet alone gives scale
        // 60 and 120 pixels. With no planets and stars hidden, 120 / 0 is infinity and the cap
        // yields 120.
        float scale = Mathf.Min(120f / maxRadius, 120f);
        NativeAPI.LogDebug(string.Format("Measure: scale: {0}", scale));

        if (showStars)
        {
            // Slot 0 of each row holds the star; its sprite is half as wide as tall and its glow
            // 10 pixels wider.
            UISprite star = me.itemsA[0];
            star.gameObject.SetActive(true);
            star.spriteName = "Half" + starA.iconName;
            star.height = (int)(starA.radius * scale * StarScale);
            star.width = (int)(star.height * 0.5f);
            UISprite glow = star.transform.GetChild(0).GetComponent<UISprite>();
            glow.width = star.width + 10;
            glow.height = star.height;
            UILabel label = star.GetComponentInChildren<UILabel>();
            label.transform.localPosition = new Vector3(-10f, 60f, 0f);
            label.text = starA.name;

            star = me.itemsB[0];
            star.gameObject.SetActive(true);
            star.spriteName = "Half" + starB.iconName;
            star.height = (int)(starB.radius * scale * StarScale);
            star.width = (int)(star.height * 0.5f);
            glow = star.transform.GetChild(0).GetComponent<UISprite>();
            glow.width = star.width + 10;
            glow.height = star.height;
            label = star.GetComponentInChildren<UILabel>();
            // Row A labels sit above their sprites at y 60, row B labels below at -120.
            label.transform.localPosition = new Vector3(-20f, -120f, 0f);
            label.text = starB.name;
        }

        // Planets start after the star slot when stars are shown, otherwise at slot 0.
        int index = showStars ? 1 : 0;
        foreach (PlanetData planet in planetsA)
        {
            // When the pool runs out a new sprite is added, so the index never passes the end of
            // the list.
            if (index == me.itemsA.Count) me.itemsA.Add(NGUITools.AddChild(tblStarA.gameObject, pfbMeasureItem).GetComponent<UISprite>());
            UISprite icon = me.itemsA[index];
            icon.gameObject.SetActive(true);
            icon.spriteName = planet.iconName;
            icon.height = (int)(planet.radius * scale);
            icon.width = icon.height;
            // These two icon names get sprites 1.8 times as wide as they are tall.
            if(planet.iconName == "Saturn" || planet.iconName == "Uranus")
            {
                icon.width = (int)(icon.width * 1.8f);
            }
            UISprite glow = icon.transform.GetChild(0).GetComponent<UISprite>();
            glow.width = icon.width + 10;
            glow.height = icon.height;
            UILabel label = icon.GetComponentInChildren<UILabel>();
            label.transform.localPosition = new Vector3(-10f, 60f, 0f);
            label.text = planet.name;
            ++index;
        }

        index = showStars ? 1 : 0;
        foreach (PlanetData planet in planetsB)
        {
            if (index == me.itemsB.Count) me.itemsB.Add(NGUITools.AddChild(tblStarB.gameObject, pfbMeasureItem).GetComponent<UISprite>());
            UISprite icon = me.itemsB[index];
            icon.gameObject.SetActive(true);
            icon.spriteName = planet.iconName;
            icon.height = (int)(planet.radius * scale);
            icon.width = icon.height;
            if (planet.iconName == "Saturn" || planet.iconName == "Uranus")
            {
                icon.width = (int)(icon.width * 1.8f);
            }
            UISprite glow = icon.transform.GetChild(0).GetComponent<UISprite>();
            glow.width = icon.width + 10;
            glow.height = icon.height;
            UILabel label = icon.GetComponentInChildren<UILabel>();
            label.transform.localPosition = new Vector3(-20f, -120f, 0f);
            label.text = planet.name;
            ++index;
        }

        me.tblStarA.Reposition();
        me.tblStarB.Reposition();

        // After the table layout, every row B sprite, hidden ones included, is moved to y 40 while
        // keeping its x and z.
        foreach (UISprite icon in itemsB)
        {
            Vector3 pos = icon.transform.localPosition;
            icon.transform.localPosition = new Vector3(pos.x, 40, pos.z);
        }
    }

    public void Clear()
    {
        // Hides all sprites in both pools, including any added by RefreshMeasurement.
        foreach (UISprite icon in itemsA)
        {
            icon.gameObject.SetActive(false);
        }
        foreach (UISprite icon in itemsB)
        {
            icon.gameObject.SetActive(false);
        }
    }
}
