/*
 * Mirrors Settings.me in two volume sliders and five checkboxes and writes each user change back.
 * Writing back applies and saves only when the value differs from the stored one. OnOpen loads the
 * controls from settings while loading flags keep the change handlers from treating these loads as
 * user edits. Other buttons open the language menu, unlink Dropbox through the import menu, or
 * open the music site.
 */
using System;
using UnityEngine;

public class mnuSettings : Window
{
    public UISlider sldMusic;
    public UISlider sldSound;
    public CheckItem chkShowFPS;
    public CheckItem chkShowLabels;
    public CheckItem chkHDTextures;
    public CheckItem chkSmallScreen;
    public CheckItem chkKeepAwake;
    public GameObject btnLanguage;
    public UILabel lblLanguage;
    public GameObject btnClose;
    public GameObject btnDisconnectDropbox;
    public UILabel lblMusicTitle;
    public GameObject btnMusic;

    public static mnuSettings me;
    /// <summary>
    /// Stays true while OnOpen sets the checkboxes, so OnCheckChange ignores those loads.
    /// </summary>
    private bool isLoading = true;
    /// <summary>
    /// Each slider flag swallows the onChange that OnOpen's own setting of the slider fires; OnOpen
    /// clears both once the sliders are set, as setting an unchanged value fires no event.
    /// </summary>
    private bool isMusicLoading = true;
    private bool isSoundLoading = true;
    private void Awake()
    {
        if (me != null)
        {
            Debug.LogError(string.Format("Instance {0} already Awake", name));
        }
        else
        {
            me = this;
        }
        // Registered once in Awake; both sliders then report through these handlers for the life
        // of the window.
        EventDelegate.Add(sldMusic.onChange, OnMusicChange);
        EventDelegate.Add(sldSound.onChange, OnSoundChange);
    }

    public void OnButtonClick(GameObject button)
    {
        if (btnClose.Equals(button))
        {
            Close();
        }
        else if (btnLanguage.Equals(button))
        {
            mnuLanguage.me.Open();
        }
        else if (btnDisconnectDropbox.Equals(button))
        {
            // The button hides right after unlinking, and OnOpen shows it again only while the
            // link reports IsLinked.
            mnuImport.me.boxit.Unlink();
            btnDisconnectDropbox.SetActive(false);
        }
        else if (btnMusic.Equals(button))
        {
            Application.OpenURL("http://incompetech.com");
        }
    }
    public void OnCheckChange(CheckItem check)
    {
        if (isLoading) return;
        if (chkShowFPS.Equals(check))
        {
            // The comparison skips Apply and Save when the box reports a value the setting already
            // has.
            if (check.isChecked != Settings.me.showFPS)
            {
                Settings.me.showFPS = check.isChecked;
                Settings.me.Apply();
                Settings.Save();
            }
        }
        else if (chkShowLabels.Equals(check))
        {
            if (check.isChecked != Settings.me.showTags)
            {
                Settings.me.showTags = check.isChecked;
                Settings.me.Apply();
                Settings.Save();
            }
        }
        else if (chkSmallScreen.Equals(check))
        {
            if (check.isChecked != Settings.me.isLowRes)
            {
                Settings.me.isLowRes = check.isChecked;
                Settings.me.Apply();
                Settings.Save();
            }
        }
        else if (chkHDTextures.Equals(check))
        {
            if (check.isChecked != Settings.me.hdTextures)
            {
                Settings.me.hdTextures = check.isChecked;
                Settings.me.Apply();
                Settings.Save();
            }
        }
        else if (chkKeepAwake.Equals(check))
        {
            if (check.isChecked != Settings.me.keepAwake)
            {
                Settings.me.keepAwake = check.isChecked;
                Settings.me.Apply();
                Settings.Save();
            }
        }
    }

    public override void OnOpen()
    {
        // All flags are raised before base.OnOpen, so change events fired while opening and
        // loading are ignored.
        isLoading = true;
        isMusicLoading = true;
        isSoundLoading = true;
        base.OnOpen();
        sldMusic.value = Settings.me.musicVolume;
        sldSound.value = Settings.me.sfxVolume;
        isMusicLoading = false;
        isSoundLoading = false;
        chkHDTextures.isChecked = Settings.me.hdTextures;
        chkShowFPS.isChecked = Settings.me.showFPS;
        chkShowLabels.isChecked = Settings.me.showTags;
        chkSmallScreen.isChecked = Settings.me.isLowRes;
        chkKeepAwake.isChecked = Settings.me.keepAwake;
        btnDisconnectDropbox.SetActive(mnuImport.me.boxit.IsLinked);
        OnTranslate(false);
        isLoading = false;
    }
    public override void OnTranslate(bool isLanguageChanged)
    {
        lblLanguage.bitmapFont = UIManager.selectedFont;
        lblLanguage.text = UIManager.Translate("languagespoken");
        // The translated caption is joined to fixed track names and rebuilt on every translation
        // call.
        lblMusicTitle.text = string.Format("{0}: Arcadia & Frozen Star", UIManager.Translate("lblMusicTitle"));
    }
    public void OnMusicChange()
    {
        if (isMusicLoading)
        {
            isMusicLoading = false;
        }
        else
        {
            // Nothing is applied or saved when the slider reports the stored volume.
            if (sldMusic.value != Settings.me.musicVolume)
            {
                Settings.me.musicVolume = sldMusic.value;
                // A volume of 0 marks music muted, and any other value unmutes it; sound effects
                // follow the same rule below.
                Settings.me.isMusicMuted = Settings.me.musicVolume == 0;
                Settings.me.Apply();
                Settings.Save();
            }
        }
    }
    public void OnSoundChange()
    {
        if (isSoundLoading)
        {
            isSoundLoading = false;
        }
        else
        {
            if (sldSound.value != Settings.me.sfxVolume)
            {
                Settings.me.sfxVolume = sldSound.value;
                Settings.me.isSFXMuted = Settings.me.sfxVolume == 0;
                Settings.me.Apply();
                Settings.Save();
            }
        }
    }
}
