/*
 * Fills a fixed set of app rows from NativeAPI each time the window opens, and opens an app's URL
 * when its row is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

/*
------------------
mnuMoreApps.cs
------------------
*/

public class mnuMoreApps : Window
{
    public GameObject btnClose;
    public static mnuMoreApps me;
    public List<MoreAppsItem> appItems = new List<MoreAppsItem>();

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

    public void OnButtonClick(GameObject button)
    {
        if(btnClose.Equals(button))
            Close();
    }

    public void OnItemClick(MoreAppsItem item)
    {
        NativeAPI.LogClickAppItem(me.name);
        Application.OpenURL(item.url);
    }

    public override void OnOpen()
    {
        ClearAppItems();
        // As many apps are requested as there are rows; only the smaller of the two counts is
        // filled, so extra rows stay cleared, and each row gets the lowercased language code.
        List<MoreApps_App> apps = NativeAPI.GetMoreAppsSelection(me.appItems.Count);

        for (int i=0; i < Mathf.Min(apps.Count, me.appItems.Count); i++)
        {
            me.appItems[i].Set(apps[i], Settings.language.ToLower());
        }
    }

    public static void ClearAppItems()
    {
        foreach (MoreAppsItem item in me.appItems)
        {
            item.Clear();
        }
    }
}
