/*
 * Handles the main toolbar: each button click navigates, toggles the info or speed menus, or opens
 * another menu, some of them after an interstitial ad on cooldown. Every frame it also maps the
 * Escape key to quitting or going back, and keeps an optional frames-per-second label, averaged
 * over half-second intervals and coloured by speed.
 */
using System;
using UnityEngine;

public class mnuMain : MonoBehaviour
{
    public GameObject btnBack;
    public GameObject btnHome;
    public GameObject btnOptions;
    public GameObject btnSpeed;
    public GameObject btnFlight;
    public GameObject btnInfo;
    public GameObject btnList;
    public GameObject btnFilter;
    public GameObject btnStats;
    public GameObject btnImport;
    public UILabel lblFPS;
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    public static mnuMain me;

    // Tech stuff
    void Awake()
    {
        if (me != null)
        {
            Debug.LogError(string.Format("Instance {0} already Awake", name));
            return;
        }

        me = this;
    }

    void Start()
    {
        // The first interval starts here; lblFPS stays empty until it ends.
        timeleft = updateInterval;
        lblFPS.text = string.Empty;
    }

    public void OnButtonClick(GameObject button)
    {
        if (btnBack.Equals(button))
        {
            GalaxyManager.NavigateOut();
        }
        else if (btnImport.Equals(button))
        {
            // The ad call is given a local callback that opens the menu; the result flag passed to
            // the callback is not used.
            NativeAds.ShowInterstitialOnCooldown(Open);
            void Open(bool result) => mnuImport.me.Open();
        }
        else if (btnHome.Equals(button))
        {
            UIManager.EnableFlightMode();
        }
        else if (btnOptions.Equals(button))
        {
            NativeAds.ShowInterstitialOnCooldown(Open);
            void Open(bool result) => mnuOptions.me.Open(false);
        }
        else if (btnSpeed.Equals(button))
        {
            // The speed menu and info window are not shown together: opening speed closes info,
            // and ShowPage closes speed.
            if (!mnuSpeed.me.gameObject.activeSelf)
            {
                mnuInfo2.me.Close();
                mnuSpeed.me.Open();
            }
            else
            {
                mnuSpeed.me.Close();
            }
        }
        else if (btnFlight.Equals(button))
        {
        }
        else if (btnInfo.Equals(button))
        {
            // The info button toggles the system page: it closes the window if that page is
            // showing, otherwise it shows it.
            if (mnuInfo2.page == InfoPage.System && mnuInfo2.me.gameObject.activeSelf)
            {
                mnuInfo2.me.Close();
            }
            else
            {
                mnuInfo2.ShowPage(InfoPage.System);
            }
        }
        else if (btnList.Equals(button))
        {
            // The list button does the same for the planet or star list, picking the page from the
            // filter's filterFor setting.
            if (mnuInfo2.page != InfoPage.System && mnuInfo2.me.gameObject.activeSelf)
            {
                mnuInfo2.me.Close();
            }
            else
            {
                if (mnuFilter.currentFilter.filterFor == FilterFor.Planet)
                    mnuInfo2.ShowPage(InfoPage.Planets);
                else
                    mnuInfo2.ShowPage(InfoPage.Stars);
            }
        }
        else if (btnFilter.Equals(button))
        {
            NativeAds.ShowInterstitialOnCooldown(Open);
            void Open(bool result) => mnuFilter.me.Open();
        }
        else if (btnStats.Equals(button))
        {
            // Free versions go through the ad cooldown to the general stats page; other versions
            // open the stars or planets stats page matching the current info page.
            if (NativeAPI.me.versionType == NativeAPIVersionType.Free)
            {
                NativeAds.ShowInterstitialOnCooldown(Open);
                void Open(bool result) => mnuStats.ShowPage(StatsPage.Stats);
            }
            else
            {
                if (mnuInfo2.page == InfoPage.Stars)
                    mnuStats.ShowPage(StatsPage.Stars);
                else
                    mnuStats.ShowPage(StatsPage.Planets);
            }
        }
    }

    void Update()
    {
        // Escape is ignored while a dialog is open; in the starfield it asks to quit, anywhere
        // else it acts like the back button.
        if (Input.GetKeyUp(KeyCode.Escape) && !UIManager.IsDialogOpen())
        {
            if (GalaxyManager.state == GalaxyState.Starfield)
            {
                UIManager.ConfirmQuit(me.name);
            }
            else
            {
                OnButtonClick(btnBack);
            }
        }
        UpdateFPS();
    }

    public void UpdateFPS()
    {
        if (lblFPS != null)
        {
            // The label's visibility follows Settings.me.showFPS each frame, and is changed only
            // when it differs.
            if (lblFPS.gameObject.activeSelf != Settings.me.showFPS) lblFPS.gameObject.SetActive(Settings.me.showFPS);

            // Basic FPS code from https://wiki.unity3d.com/index.php/Framerate
            timeleft -= Time.deltaTime;
            // Each frame adds its instant rate scaled by timeScale. For example, 25 frames of 0.02
            // s at time scale 1 fill a 0.5 s interval with 1250, averaging 50 FPS. A time scale of
            // 0 makes deltaTime 0 too, so such a frame adds nothing rather than 0 / 0.
            if (Time.deltaTime > 0) accum += Time.timeScale / Time.deltaTime;
            ++frames;

            // Interval ended - update GUI text and start new interval
            if (timeleft <= 0.0)
            {
                // display whole frames per second (F0 format)
                float fps = accum / frames;
                lblFPS.text = string.Format("{0:F0} FPS", fps);
                // For example, 25 frames averaging 50 FPS show "50 FPS" in green; an average of 20
                // would be yellow and 8 red.
                if (fps < 10)
                    lblFPS.color = Color.red;
                else if (fps < 30)
                    lblFPS.color = Color.yellow;
                else
                    lblFPS.color = Color.green;

                // Starts the next interval from a full half second and clears the totals,
                // discarding any overshoot below zero.
                timeleft = updateInterval;
                accum = 0.0F;
                frames = 0;
            }
        }
    }

    /// <summary>
    /// Interval length in seconds, used by Start and by each reset in UpdateFPS.
    /// </summary>
    static float updateInterval = 0.5f;

    public static void UpdateSettings()
    {
        // Applies a changed showFPS setting at once rather than on the next frame.
        if (me.lblFPS != null) me.lblFPS.gameObject.SetActive(Settings.me.showFPS);
    }
}
