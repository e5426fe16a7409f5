using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the window stack and touch blocker, the translated texts and class tables, and the
/// actions the buttons of several windows share (links, sharing, purchase, flight mode).
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager me;

    /// <summary>
    /// Panels of the open windows, bottom first; Window pushes and pops them.
    /// </summary>
    public List<UIPanel> activePanels = new List<UIPanel>();
    /// <summary>
    /// Full-screen widget that sits just below the topmost dialog and swallows touches meant for
    /// what lies beneath it.
    /// </summary>
    public UIWidget touchBlocker;
    public bool flightMode = false;
    /// <summary>
    /// Bitmap fonts by the code a language table names in "languagefont".
    /// </summary>
    public Dictionary<string, UIFont> fonts = new Dictionary<string, UIFont>();

    public Color rowColourEven = new Color(1f, 1f, 1f, 0.08f);
    public Color selectedRowColor = new Color(0.2f, 0.5f, 0.9f, 0.8f);
    public Color defaultRowColour = new Color(1f, 1f, 1f, 0f);
    public Color selectedTextColour = Color.white;
    public Color defaultTextColour = new Color(0.75f, 0.85f, 1f, 1f);

    public static UIFont selectedFont;
    public static Vector2 nguiDisplaySize = new Vector2(1280f, 800f);
    public static bool isPlanetsUnlocked = false;

    // Keyed by enum value and filled in place by SetLanguage, so mnuInfo2 can tell by an empty
    // table that no language has been applied yet.
    public static Dictionary<int, string> planetClasses = new Dictionary<int, string>();
    public static Dictionary<int, string> tempClasses = new Dictionary<int, string>();
    public static Dictionary<int, string> compClasses = new Dictionary<int, string>();
    public static Dictionary<int, string> atmosClasses = new Dictionary<int, string>();
    public static Dictionary<int, string> habClasses = new Dictionary<int, string>();
    public static Dictionary<int, string> starClasses = new Dictionary<int, string>();
    public static Dictionary<int, string> discMethods = new Dictionary<int, string>();
    public static Dictionary<int, string> filterFor = new Dictionary<int, string>();
    public static Dictionary<int, string> planetFilterSort = new Dictionary<int, string>();
    public static Dictionary<int, string> starFilterSort = new Dictionary<int, string>();
    /// <summary>
    /// Display names of the built-in presets, 1 to 7 in the order mnuFilter.TranslatePreset uses.
    /// </summary>
    public static Dictionary<int, string> filterPresets = new Dictionary<int, string>();

    /// <summary>
    /// The back key stays "up" for the whole frame, so once one window has answered it, the
    /// window uncovered beneath must not answer the same press.
    /// </summary>
    static int escapeFrame = -1;

    void Awake()
    {
        if (me != null) Debug.LogError(string.Format("Instance {0} already Awake", name));
        else me = this;
    }

    #region Text
    public static string Translate(string key)
    {
        return Language.Get(key);
    }

    /// <summary>
    /// A scene label carries its key as its object's name.
    /// </summary>
    public static void Translate(List<UILabel> labels)
    {
        foreach (UILabel label in labels)
        {
            if (selectedFont != null) label.bitmapFont = selectedFont;
            label.text = Translate(label.name);
        }
    }

    /// <summary>
    /// Called after Language.SwitchLanguage: rebuilds every table in the new language, then every
    /// window under the NGUI root, shown or hidden, translates itself.
    /// </summary>
    public static void SetLanguage()
    {
        UIFont font;
        if (me.fonts.TryGetValue(Translate("languagefont").Trim(), out font)) selectedFont = font;

        Fill(planetClasses, typeof(PlanetMassClass));
        Fill(tempClasses, typeof(PlanetTempClass));
        Fill(compClasses, typeof(PlanetCompClass));
        Fill(atmosClasses, typeof(PlanetAtmosClass));
        Fill(habClasses, typeof(PlanetHabClass));
        Fill(starClasses, typeof(StarClass));
        Fill(discMethods, typeof(PlanetDiscMethod));
        Fill(filterFor, typeof(FilterFor));
        Fill(planetFilterSort, typeof(PlanetFilterSort));
        Fill(starFilterSort, typeof(StarFilterSort));
        filterPresets.Clear();
        for (int i = 1; i <= 7; i++) filterPresets[i] = Translate("lblFilterPreset" + i);

        foreach (Window window in GalaxyManager.me.root.GetComponentsInChildren<Window>(true))
            window.Translate(true);
    }

    /// <summary>
    /// Each member's text is the translation of "EnumName.Member".
    /// </summary>
    static void Fill(Dictionary<int, string> table, Type type)
    {
        table.Clear();
        foreach (object value in Enum.GetValues(type))
            table[Convert.ToInt32(value)] = Translate(type.Name + "." + Enum.GetName(type, value));
    }
    #endregion

    #region Windows
    public static bool IsTopmostWindow(Window window)
    {
        if (escapeFrame == Time.frameCount || me.activePanels.Count == 0) return false;
        if (me.activePanels[me.activePanels.Count - 1] != window.panels[0]) return false;
        escapeFrame = Time.frameCount;
        return true;
    }

    /// <summary>
    /// True while a dialog is stacked, or when one has just taken this frame's back key.
    /// </summary>
    public static bool IsDialogOpen()
    {
        return escapeFrame == Time.frameCount || me.activePanels.Exists(p => p.GetComponent<Window>().isDialog);
    }

    public static void ConfirmQuit(string source)
    {
        mnuMsg.Confirm(Translate("lblConfirmQuit"), Translate("lblYes"),
            delegate() { NativeAPI.LogClickQuit(source); Application.Quit(); },
            Translate("lblNo"));
    }

    public static void PlayButtonClick()
    {
        SoundManager.PlaySFX("click");
    }

    /// <summary>
    /// A small screen gets a lower virtual height, so every widget is drawn larger.
    /// </summary>
    public static void SetLowRes(bool isLowRes)
    {
        UIRoot root = GalaxyManager.me.root;
        root.manualHeight = isLowRes ? 640 : 800;
        nguiDisplaySize = new Vector2(root.manualHeight * (float)Screen.width / Screen.height, root.manualHeight);
    }
    #endregion

    #region Flight mode
    public static void EnableFlightMode(bool enable = true)
    {
        me.flightMode = enable;
        UpdateFlightMode();
    }

    /// <summary>
    /// Flying a route needs the orbit camera, so a flight under way or a system being entered or
    /// left ends free flight; then the main bar or the flight toolbar shows, never both.
    /// </summary>
    public static void UpdateFlightMode()
    {
        if (me == null || mnuMain.me == null || mnuFlightMode.me == null) return;
        if (me.flightMode && (GalaxyManager.actions.Count > 0
            || (GalaxyManager.state != GalaxyState.Starfield && GalaxyManager.state != GalaxyState.ArrivedAtSystem
            && GalaxyManager.state != GalaxyState.InSystem)))
            me.flightMode = false;
        mnuMain.me.gameObject.SetActive(!me.flightMode);
        mnuFlightMode.me.gameObject.SetActive(me.flightMode);
    }
    #endregion

    #region Unlocks and links
    /// <summary>
    /// Only the IAP build sells the unlock; the billing answers for its product.
    /// </summary>
    public static void UpdateUnlocks()
    {
        isPlanetsUnlocked = NativeAPI.me.versionType == NativeAPIVersionType.IAP && AndroidInAppBilling.IsPurchased(NativeAPI.me.iapProductId);
        NativeAPI.LogDebug("UIManager.UpdateUnlocks: " + isPlanetsUnlocked);
    }

    /// <summary>
    /// onUnlocked runs only after a purchase the billing confirms; a refusal unlocks nothing and
    /// says why.
    /// </summary>
    public static void UnlockSpacecraft(Action onUnlocked)
    {
        string productId = NativeAPI.me.iapProductId;
        AndroidInAppBilling.Purchase(productId, delegate(bool isPurchased, string message)
        {
            if (isPurchased)
            {
                NativeAPI.LogPurchaseSuccess(productId);
                UpdateUnlocks();
                if (onUnlocked != null) onUnlocked();
            }
            else
            {
                NativeAPI.LogPurchaseFailed(productId, message);
                mnuMsg.Info(string.Format("{0}\n{1}", Translate("lblPurchaseFailed"), message), Translate("lblOK"));
            }
        });
    }

    public static void ShowFeed(string source)
    {
        NativeAPI.LogClick("Feed", source);
        mnuFeed.me.Open();
    }

    public static void ShowMoreApps(string source)
    {
        NativeAPI.LogClickMoreApps(source);
        mnuMoreApps.me.Open();
    }

    public static void ShareApp(string source, bool askFirst)
    {
        NativeAPI.ShareApp(BundleInfo.productName, Translate("lblShareMsg"), source, Settings.language);
    }

    public static void GotoFAQ(string source)
    {
        NativeAPI.LogClick("FAQ", source);
        Application.OpenURL(NativeAPI.me.urlFAQ);
    }

    public static void GotoTwitter(string source)
    {
        NativeAPI.LogClick("Twitter", source);
        Application.OpenURL(NativeAPI.urlSpaceTwitter);
    }
    #endregion
}
