/*
 * Shows a progress window driven through static methods on the single instance. Show opens it and
 * resets the slider, caption and message list; it makes the background taller and enables OK only
 * when messages are wanted. SetProgress and AddMessage update the window while work runs, and OK
 * closes it.
 */
using System;
using UnityEngine;

public class mnuProgress : Window
{
    public UILabel lblCaption;
    public UISlider sldProgress;
    public UITextList lblMessages;
    public UISprite sprBackground;
    public GameObject btnOK;

    public static mnuProgress me;
    private void Awake()
    {
        if (me != null)
        {
            Debug.LogError(string.Format("Instance {0} already Awake", name));
            return;
        }
        me = this;
    }
    public static void Show(bool showMessages)
    {
        // 480 high with the message list, 160 without.
        me.sprBackground.height = showMessages ? 480 : 160;
        me.EnableButton(showMessages);
        me.lblMessages.gameObject.SetActive(showMessages);
        me.Open();
        // Reset after Open, so a reused window never keeps the previous run's progress, caption or
        // messages.
        me.sldProgress.value = 0;
        me.lblCaption.text = string.Empty;
        me.lblMessages.Clear();
    }
    public void EnableButton(bool isEnabled)
    {
        btnOK.SetActive(isEnabled);
        // The collider is switched with the button, so clicks are taken only while it shows.
        btnOK.GetComponent<BoxCollider>().enabled = isEnabled;
    }
    public static void SetProgress(float value)
    {
        me.sldProgress.value = value;
    }
    public static void SetProgress(float value, string caption)
    {
        me.sldProgress.value = value;
        me.lblCaption.text = caption;
    }
    public static void AddMessage(string msg)
    {
        me.lblMessages.Add(msg);
    }
    public void OnButtonClick(GameObject button)
    {
        if (btnOK.Equals(button))
        {
            me.Close();
        }
    }
}
