/*
 * Builds the help window's rows on the first opening from a fixed list of caption keys and icon
 * names, spawning each from the "Help" pool into a table. The rows stay in helpItems, so later
 * openings only show the window again. Within each row, labels and sprites are told apart by
 * width: narrow ones take the pro-only marker and the icon, wide ones the translated caption and
 * the striped background.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class mnuHelp : Window
{
    public static mnuHelp me;
    
    public UIScrollView pnlHelp;
    public UITable tblHelp;
    public List<GameObject> helpItems = new List<GameObject>();
    
    public GameObject btnClose;
    
    private PathologicalGames.SpawnPool pool;
    /// <summary>
    /// Count of rows added so far; its parity decides each row's stripe.
    /// </summary>
    private int index;

    private void Awake()
    {
        if (me != null) Debug.LogError(string.Format("Instance {0} already Awake", name));
        else me = this;
    }
    
    public override void OnOpen()
    {
        base.OnOpen();
        
        // An empty helpItems marks the first opening, and the pool lookup and row creation happen
        // only then.
        if (helpItems.Count == 0)
        {
            index = 0;
            pool = PathologicalGames.PoolManager.Pools["Help"];
            
            AddHelpItem("lblHelpBack", "icnArrow", false);
            AddHelpItem("lblHelpFlight", "icnFlight", false);
            AddHelpItem("lblHelpSearch", "icnInternet", false);
            AddHelpItem("lblHelpZone", "icnHabitability", false);
            AddHelpItem("lblHelpOrbits", "icnOrbits", false);
            // true puts an asterisk beside features of the paid version.
            AddHelpItem("lblHelpSize", "icnMeasure", true);
            AddHelpItem("lblHelpGlossary", "icnEye", false);
            AddHelpItem("lblHelpSpeed", "icnSpeed0", false);
            AddHelpItem("lblHelpSystem", "icnInfo", false);
            AddHelpItem("lblHelpImport", "icnBack", true);
            AddHelpItem("lblHelpInfo", "icnMenu", false);
            AddHelpItem("lblHelpFilter", "icnFilter", false);
            AddHelpItem("lblHelpStats", "icnStats", true);
            AddHelpItem("lblHelpHelp", "icnHelp", false);
            AddHelpItem("lblHelpMoreApps", "icnMoreApps", false);
            AddHelpItem("lblHelpShare", "icnShare", false);
            AddHelpItem("lblHelpOptions", "icnSettings", false);
            
            // Lays out the table once, after every row is added.
            tblHelp.Reposition();
		}
	}
	
	public void AddHelpItem(string caption, string icon, bool isProOnly)
	{
        GameObject go = pool.Spawn("pfbHelpItem").gameObject;
        go.SetActive(true);
        
        foreach (UILabel lbl in go.GetComponentsInChildren<UILabel>())
        {
            // A width under 100 tells the small marker label from the caption label.
            if (lbl.width < 100) lbl.text = isProOnly ? "*" : string.Empty;
            else lbl.text = UIManager.Translate(caption);
        }
        
        foreach (UISprite spr in go.GetComponentsInChildren<UISprite>())
        {
            // Narrow sprites get the icon; the wide background is shown with the even-row colour
            // at index 0, 2, 4 and hidden on odd rows.
            if (spr.width < 100) spr.spriteName = icon;
            else if (index % 2 == 0)
            {
                spr.gameObject.SetActive(true);
                spr.color = UIManager.me.rowColourEven;
            }
            else spr.gameObject.SetActive(false);
        }

        // Parenting under the table and resetting the local transform lets Reposition place the
        // row, and linking the drag script to pnlHelp makes dragging a row scroll the panel.
        go.transform.parent = tblHelp.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = tblHelp.gameObject.layer;
        go.GetComponent<UIDragScrollView>().scrollView = pnlHelp;
        go.transform.parent = tblHelp.transform;

        helpItems.Add(go);
        index++;
	}

    public void OnButtonClick(GameObject button)
    {
		if (btnClose.Equals(button))
		{
		    Close();
		}
	}
}
