/*
 * Maps a slider in 0..1 to the SimSpeed enum by tenths and shows a translated speed label. Moving
 * the slider stores the new speed in Settings.me, then applies and saves it. SetSpeed lets other
 * code change the speed and move the slider to match. OnTranslate caches translated unit strings
 * in static fields, which UpdateText uses to build the label.
 */
using System;
using UnityEngine;

public class mnuSpeed : Window
{
    public UILabel lblSimSpeed;
    public UISlider sldSimSpeed;
    public GameObject btnReset;

    public static mnuSpeed me;
    private static string lblRealtime = string.Empty;
    private static string lblHourPer = string.Empty;
    private static string lblDayPer = string.Empty;
    private static string lblWeekPer = string.Empty;
    private static string lblWeeksPer = string.Empty;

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
        EventDelegate.Add(sldSimSpeed.onChange, OnSpeedChange);
    }
    public override void OnOpen()
    {
        // The enum value is cast to int and divided by 10; for example, 3 gives 0.3.
        sldSimSpeed.value = (int)Settings.me.simSpeed / 10f;
        OnTranslate(false);
    }
    public override void OnTranslate(bool isLanguageChanged)
    {
        lblSimSpeed.bitmapFont = UIManager.selectedFont;
        lblRealtime = UIManager.Translate("lblRealtime");
        lblHourPer = UIManager.Translate("lblHourPerSec");
        lblDayPer = UIManager.Translate("lblDayPerSec");
        lblWeekPer = UIManager.Translate("lblWeekPerSec");
        lblWeeksPer = UIManager.Translate("lblWeeksPerSec");
        UpdateText();
    }
    public static void UpdateText()
    {
        // Returns quietly when there is no window or settings or the window is inactive, so
        // callers such as SetSpeed can call it at any time.
        if (me == null || Settings.me == null) return;
        if (!me.gameObject.activeSelf) return;

        string text = string.Empty;
        // A speed with no case below leaves the label empty.
        switch (Settings.me.simSpeed)
        {
            case SimSpeed.MinusThreeMonths:text = "-26 " + lblWeeksPer;break;
            case SimSpeed.MinusFourWeeks:text = "-4 " + lblWeeksPer;break;
            case SimSpeed.MinusOneWeek: text = "-1 " + lblWeekPer; break;
            case SimSpeed.MinusOneDay: text = "-1 " + lblDayPer; break;
            case SimSpeed.MinusOneHour: text = "-1 " + lblHourPer; break;
            case SimSpeed.Realtime: text = lblRealtime; break;
            case SimSpeed.OneHour: text = "+1 " + lblHourPer; break;
            case SimSpeed.OneDay: text = "+1 " + lblDayPer; break;
            case SimSpeed.OneWeek: text = "+1 " + lblWeekPer; break;
            case SimSpeed.FourWeeks: text = "+4 " + lblWeeksPer; break;
            case SimSpeed.ThreeMonths: text = "+26 " + lblWeeksPer; break;
        }
        me.lblSimSpeed.text = text;
    }
    public void OnSpeedChange()
    {
        // Floors ten times the slider value; for example, 0.45 gives 4.
        Settings.me.simSpeed = (SimSpeed)Mathf.FloorToInt(sldSimSpeed.value * 10);
        Settings.me.Apply();
        Settings.Save();
        UpdateText();
    }
    public static void SetSpeed(SimSpeed speed)
    {
        // Compares with SystemManager.simSpeed and then sets both it and Settings.me.simSpeed, so
        // the two match afterwards.
        if (speed != SystemManager.simSpeed)
        {
            Settings.me.simSpeed = speed;
            SystemManager.simSpeed = speed;
            me.sldSimSpeed.value = (int)Settings.me.simSpeed / 10f;
            Settings.Save();
            UpdateText();
        }
    }
    public void OnButtonClick(GameObject button)
    {
        if (btnReset.Equals(button))
        {
            // Only SystemManager is set here; 0.454545468 times 10 floors to 4, the value
            // OnSpeedChange would store if the slider reports the change.
            SystemManager.simSpeed = SimSpeed.Realtime;
            sldSimSpeed.value = 0.454545468f;
            UpdateText();
        }
    }
}
