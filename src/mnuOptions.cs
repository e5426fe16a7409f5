/*
 * Closes the options popup on every button press and then runs the action for that button. The
 * Internet button opens a web search about the targeted planet or star, or else the current
 * system's first star. The orbits and habitability buttons flip a Settings flag, then save and
 * apply it. The measure button measures from the current system's first star to the Sol system's
 * first star. OnOpen shows the measure button only outside the Free version and sets the popup's
 * position to match.
 */
using System;
using UnityEngine;

public class mnuOptions : Window
{
    public GameObject btnInternet;
    public GameObject btnOrbits;
    public GameObject btnMeasure;
    public GameObject btnHabitability;
    public GameObject btnGlossary;

    public static mnuOptions me;
    /// <summary>
    /// Later instances log an error and return, leaving me unchanged.
    /// </summary>
    private void Awake()
    {
        if (me != null)
        {
            Debug.LogError(string.Format("Instance {0} already Awake", name));
            return;
        }
        me = this;
    }
    public void OnClick()
    {
        Close();
    }
    public override void OnOpen()
    {
        base.OnOpen();
        // The two y positions differ by 75, the popup being placed lower when the measure button
        // is hidden.
        if (NativeAPI.me.versionType == NativeAPIVersionType.Free)
        {
            btnMeasure.SetActive(false);
            me.transform.localPosition = new Vector3(267, 88, 0);
        }
        else
        {
            btnMeasure.SetActive(true);
            me.transform.localPosition = new Vector3(267, 163, 0);
        }
    }
    public void OnButtonClick(GameObject button)
    {
        me.Close();
        if (btnInternet.Equals(button))
        {
            StarData star = null;
            PlanetData planet = null;
            // Order of choice: the targeted planet and its star, then the targeted star, then the
            // current system's first star.
            Body target = OrbitCam.GetTargetAsBody();
            if (target != null)
            {
                if (target.planet != null)
                {
                    planet = target.planet;
                    star = target.planet.star;
                }
                else if (target.star != null)
                {
                    star = target.star;
                }
                else if (GalaxyManager.currentSystem != null)
                {
                    star = GalaxyManager.currentSystem.stars[0];
                }
            }
            else if (GalaxyManager.currentSystem != null)
            {
                star = GalaxyManager.currentSystem.stars[0];
            }
            string search = string.Empty;
            // star stays null if there is no target and no current system; search then stays empty
            // and nothing opens.
            if (star != null && star.name == "Sol")
            {
                // Special cases
                search = "solar+system+sol";
                // For Sol the query is "solar+system+sol", or "planet+" plus the planet name when
                // a planet is targeted, e.g. "planet+Mars".
                if (planet != null) search = "planet+" + planet.name;
            }
            else if (star != null)
            {
                search = "\"" + star.name + "\"";
                // Other names are quoted. A star named "X Y" gives "X Y" in quotes, and a planet
                // named "X b" gives the quoted name followed by +planet.
                if (planet != null) search = "\"" + planet.name + "\"+planet";
            }
            if (search != string.Empty)
            {
                // Only quotes and spaces are percent-encoded, so the quoted name "X Y" becomes
                // %22X%20Y%22. The plus signs and all other characters pass unchanged.
                string url = string.Format("http://www.google.com/search?q={0}", search.Replace("\"", "%22").Replace(" ", "%20"));
                Application.OpenURL(url);
                NativeAPI.LogDebug(url);

            }
        }
        else if (btnOrbits.Equals(button))
        {
            Settings.me.showOrbits = !Settings.me.showOrbits;
            Settings.Save();
            Settings.me.Apply();
        }
        else if (btnMeasure.Equals(button))
        {
            if (GalaxyManager.currentSystem != null && GalaxyManager.solSystem != null)
            {
                // Both systems must be non-null; otherwise the press only closes the popup.
                mnuMeasure.Measure(GalaxyManager.currentSystem.stars[0], GalaxyManager.solSystem.stars[0]);
            }
        }
        else if (btnHabitability.Equals(button))
        {
            Settings.me.showHabZone = !Settings.me.showHabZone;
            Settings.Save();
            Settings.me.Apply();
        }
    }

}
