/*
 * Keeps player preferences in one scene component whose first instance is published through the
 * static me, which every static member reads. Awake registers that instance and calls Load, which
 * resets defaults, overlays stored PlayerPrefs values and writes the result straight back with
 * Save. Start then calls Apply with force, pushing volumes, mute flags, low-res mode, simulation
 * speed, screen sleep and language into the sound, UI and system managers. A separate routine
 * fills a dictionary of Wikipedia links from an XML resource chosen by the current language code.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Pairs a link with its description text; one is built for each XML node read into the settings
/// dictionary.
/// </summary>
public class WikipediaEntry
{
    public string url, description;

    public WikipediaEntry(string url, string description)
    {
        this.url = url;
        this.description = description;
    }
}

// used to store player settings in a single class for easy save/load/reset
public class Settings : MonoBehaviour
{
    public bool isMusicMuted = false, isSFXMuted = false;
    /// <summary>
    /// These defaults are repeated in Reset, so changing one place without the other makes a fresh
    /// component differ from a reset one.
    /// </summary>
    public float musicVolume = 0.4f, sfxVolume = 0.6f;
    public bool hdTextures = true, showTags = true, showEffects = true, showFPS = false, showInfo = false;
    public bool showOrbits = true, showHabZone = true;
    public bool keepAwake = true;
    public bool isLowRes = (Screen.width < 640);
    public bool isLanguageSet = false;
    /// <summary>
    /// Static and untouched by Reset; Load fills it from PlayerPrefs, falling back to "EN".
    /// </summary>
    public static string language = string.Empty; // two letters code for language choice during wiki lookup
    /// <summary>
    /// Holds enum names as strings, for example "EN", matching the format stored in language.
    /// </summary>
    public static List<string> supportedLanguages = new List<string>()
    {
        LanguageCode.EN.ToString(),
        LanguageCode.DE.ToString(),
        LanguageCode.FR.ToString(),
        LanguageCode.IT.ToString(),
        LanguageCode.ES.ToString(),
        LanguageCode.PT.ToString(),
        LanguageCode.TR.ToString(),
        LanguageCode.RU.ToString()
    };

    public SimSpeed simSpeed = SimSpeed.Realtime;

    public bool englishInfo = false;

    public static Settings me;

    /// <summary>
    /// Keyed by each XML node's key attribute and rebuilt from scratch on every load.
    /// </summary>
    public Dictionary<string, WikipediaEntry> wikipedia = new Dictionary<string, WikipediaEntry>();

    public void Awake()
    {
        // A second instance logs an error but still runs Load, which writes into the first
        // instance through me.
        if (me != null)
        {
            Debug.LogError(string.Format("Instance {0} already Awake", name));
        }
        else me = this;

        // Loading in Awake ensures values are in place before Start calls Apply.
        Load();
    }

    public void Start()
    {
        // Forcing makes the language switch and UI language refresh run even when the stored
        // language already matches the current one.
        Apply(true);
    }

    /// <summary>
    /// Leaves language and the wikipedia dictionary unchanged; me must already be assigned.
    /// </summary>
    public static void Reset()
    {
        me.hdTextures = true;
        me.isMusicMuted = false;
        me.isSFXMuted = false;
        me.musicVolume = 0.4f;
        me.sfxVolume = 0.6f;
        me.showFPS = false;
        me.showInfo = false;
        me.showTags = true;
        me.showEffects = true;
        me.isLowRes = Screen.width < 640;
        me.englishInfo = false;        
        me.showOrbits = true;
        me.showHabZone = true;        
        me.keepAwake = true;        
        me.simSpeed = SimSpeed.Realtime;
        me.isLanguageSet = false;
    }

    /// <summary>
    /// Reads every value through me rather than this, so calling it on a second instance applies
    /// the first instance's settings.
    /// </summary>
    public void Apply(bool force = false)
    {
        SoundManager.MuteMusic(me.isMusicMuted);
        SoundManager.MuteSFX(me.isSFXMuted);
        SoundManager.SetVolumeMusic(me.musicVolume);
        SoundManager.SetVolumeSFX(me.sfxVolume);
        UIManager.SetLowRes(me.isLowRes);
        SystemManager.simSpeed = me.simSpeed;
        SystemManager.UpdateSettings();
        mnuMain.UpdateSettings();

        if (me.keepAwake)
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            NativeAPI.LogDebug("Settings.Apply: keep screen awake");
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            NativeAPI.LogDebug("Settings.Apply: let screen sleep");
        }

        // Example: Language.current "EN" and language "DE" trigger a switch; equal codes skip it
        // unless force is true.
        if (Language.current != language || force)
        {
            Language.SwitchLanguage(language);
            UIManager.SetLanguage();
        }
    }

    public static void Load()
    {
        // Resetting first makes each default below the fallback for any key not yet stored.
        Reset();
        
        me.isMusicMuted = PlayerPrefsX.GetBool("isMusicMuted", me.isMusicMuted);
        me.isSFXMuted = PlayerPrefsX.GetBool("isSFXMuted", me.isSFXMuted);
        me.musicVolume = PlayerPrefs.GetFloat("musicVolume", me.musicVolume);
        me.sfxVolume = PlayerPrefs.GetFloat("sfxVolume", me.sfxVolume);
        me.showFPS = PlayerPrefsX.GetBool("showFPS", me.showFPS);
        me.showInfo = PlayerPrefsX.GetBool("showInfo", me.showInfo);
        me.showOrbits = PlayerPrefsX.GetBool("showOrbits", me.showOrbits);
        me.showHabZone = PlayerPrefsX.GetBool("showHabZone", me.showHabZone);
        me.showEffects = PlayerPrefsX.GetBool("showEffects", me.showEffects);
        me.keepAwake = PlayerPrefsX.GetBool("keepAwake", me.keepAwake);
        me.hdTextures = PlayerPrefsX.GetBool("hdTextures", me.hdTextures);
        me.showTags = PlayerPrefsX.GetBool("showTags", me.showTags);
        me.isLowRes = PlayerPrefsX.GetBool("isLowRes", me.isLowRes);
        me.englishInfo = PlayerPrefsX.GetBool("englishInfo", me.englishInfo);

        // The enum travels through PlayerPrefs as its integer value, so reordering SimSpeed
        // members would change what stored numbers mean.
        me.simSpeed = (SimSpeed)PlayerPrefs.GetInt("simSpeed", (int)me.simSpeed);

        // The current static value is the fallback, which is empty at first start; an empty result
        // selects English and records that no choice was made.
        language = PlayerPrefs.GetString("language", language);
        if (language == string.Empty) // language preference has never been set
        {
            me.isLanguageSet = false;
            language = LanguageCode.EN.ToString();
        }
        else me.isLanguageSet = true;
        me.englishInfo = PlayerPrefsX.GetBool("englishInfo", me.englishInfo);

        // Writing back immediately stores the resolved values, including the English fallback, for
        // the next launch.
        Save();
    }

    // squirrel away preferences
    public static void Save()
    {
        PlayerPrefsX.SetBool("isMusicMuted", me.isMusicMuted);
        PlayerPrefsX.SetBool("isSFXMuted", me.isSFXMuted);
        PlayerPrefs.SetFloat("musicVolume", me.musicVolume);
        PlayerPrefs.SetFloat("sfxVolume", me.sfxVolume);
        PlayerPrefsX.SetBool("showFPS", me.showFPS);
        PlayerPrefsX.SetBool("showInfo", me.showInfo);
        PlayerPrefsX.SetBool("showOrbits", me.showOrbits);
        PlayerPrefsX.SetBool("showHabZone", me.showHabZone);
        PlayerPrefsX.SetBool("showEffects", me.showEffects);
        PlayerPrefsX.SetBool("keepAwake", me.keepAwake);
        PlayerPrefsX.SetBool("hdTextures", me.hdTextures);
        PlayerPrefsX.SetBool("showTags", me.showTags);
        PlayerPrefsX.SetBool("isLowRes", me.isLowRes);
        PlayerPrefsX.SetBool("englishInfo", me.englishInfo);

        PlayerPrefs.SetInt("simSpeed", (int)me.simSpeed);

        PlayerPrefs.SetString("language", language);

        // In low-res mode the stored showFPS is forced to false while the in-memory flag keeps its
        // value.
        if (me.isLowRes) // FPS & debug aren't available for low-res
        {
            PlayerPrefsX.SetBool("showFPS", false);
        }
        else PlayerPrefsX.SetBool("showFPS", me.showFPS);
    }

    // parse wikipedia urls from file and put them in a dictionary
    private static void LoadWikipedia()
    {
        // Clearing first lets a reload for another language replace the entries instead of
        // colliding with them.
        me.wikipedia.Clear();

        // Example: language "en" loads resource "wikipedia/wikipediaEN"; the resource must exist
        // for the text to be read.
        TextAsset textAsset = Resources.Load<TextAsset>("wikipedia/wikipedia" + language.ToUpper());
        XmlDocument xml = new XmlDocument();
        // With no resolver, external resources referenced by the XML, such as a DTD, are not
        // fetched.
        xml.XmlResolver = null;
        xml.LoadXml(textAsset.text);
        // LastChild takes the final top-level node, so a leading XML declaration or comment is
        // passed over.
        XmlNode root = xml.LastChild;
        foreach (XmlNode node in root.ChildNodes)
        {
            // Every child needs key and url attributes; Dictionary.Add throws on a repeated key.
            me.wikipedia.Add(node.Attributes["key"].Value, new WikipediaEntry(node.Attributes["url"].Value, node.InnerText));
        }
    }
}
