/*
 * Presents a modal list of filter files to open or save, through the single instance held in `me`.
 * OpenFilter or SaveFilter sets the mode, the callback and the widgets, then calls Open, whose
 * OnOpen rebuilds the list through RefreshToggle and RefreshFilters. The list shows either the
 * preset text assets of GalaxyManager or the ".flt" files in the persistent data folder, chosen by
 * the static showPreset flag. Clicking a row copies its name into the filename field, and the
 * action button passes a file path to onAction, asking before it overwrites a file in save mode.
 */
using UnityEngine;

using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

public class mnuFilterSelect : Window
{
    /// <summary>
    /// Set in Awake; the static OpenFilter and SaveFilter reach the window only through it, so
    /// Awake must have run before either is called.
    /// </summary>
    public static mnuFilterSelect me;
    
    /// <summary>
    /// Receives the chosen path: in save mode the full path with ".flt" appended, in open mode the
    /// selected row's filepath.
    /// </summary>
    public Action<string> onAction;
    
    public FilterActionType actionType;
    
    public GameObject btnToggle;
    public UILabel lblToggle;
    
    public GameObject btnAction;
    public GameObject btnDelete;
    public GameObject btnClose;
    
    public UILabel lblAction;
    public UILabel lblTitle;
    public UILabel lblFilename;
    public UIInput txtFilename;
    
    public UIPanel pnlFilters;
    public UIScrollView scrFilters;
    public UITable tblFilters;
    public GameObject pfbFilterItem;

    private const string customExt = ".flt";
    private const string presetExt = ".pset";

    /// <summary>
    /// Rows now in the table; ClearFilters destroys and empties them before each rebuild.
    /// </summary>
    private List<FilterItem> items = new List<FilterItem>();

    /// <summary>
    /// Static, so the preset/custom choice outlives closing the window.
    /// </summary>
    private static bool showPreset = true;

    private void Awake()
    {
        if (me != null) Debug.LogError(string.Format("Instance {0} already Awake", name));
        else me = this;
    }

    public void OnButtonClick(GameObject button)
    {
        if (btnAction.Equals(button))
        {
            if (actionType == FilterActionType.Open)
            {
                // Open mode acts on the highlighted row, not on the text in the filename field.
                FilterItem item = GetSelected();
                if (item != null)
                {
                    Close();
                    onAction(item.filepath);
                }
                else mnuMsg.Info(UIManager.Translate("lblMustSelectFile"), UIManager.Translate("lblOK"), null, TextAlignment.Center);
            }
            else if (actionType == FilterActionType.Save)
            {
                if (txtFilename.value.Length > 0)
                {
                    // The extension is appended after combining, e.g. a typed "mine" becomes
                    // "<persistentDataPath>/mine.flt".
                    string path = Path.Combine(Application.persistentDataPath, txtFilename.value) + customExt;
                    if (File.Exists(path))
                    {
                        // The window closes only on Yes; No leaves it open with the typed name
                        // intact.
                        mnuMsg.Confirm(UIManager.Translate("lblConfirmOverwrite"), UIManager.Translate("lblYes"),
                            delegate() { onAction(path); Close(); },
                            UIManager.Translate("lblNo"), null, TextAlignment.Center);
                    }
                    else
                    {
                        onAction(path);
                        Close();
                    }
                }
                else mnuMsg.Info(UIManager.Translate("lblMustEnterFilename"), UIManager.Translate("lblOK"), null, TextAlignment.Center);
            }
        }
        else if (btnDelete.Equals(button))
        {
            if (txtFilename.value.Length > 0)
            {
                // Builds the path the same way as saving, so only custom ".flt" files can be
                // deleted.
                string path = Path.Combine(Application.persistentDataPath, txtFilename.value) + customExt;
                if (File.Exists(path))
                {
                    mnuMsg.Confirm(UIManager.Translate("lblConfirmDelete"), UIManager.Translate("lblYes"),
                        delegate() { File.Delete(path); RefreshFilters(); },
                        UIManager.Translate("lblNo"), null, TextAlignment.Center);
                }
            }
            else mnuMsg.Info(UIManager.Translate("lblMustEnterFilename"), UIManager.Translate("lblOK"), null, TextAlignment.Center);
        }
        else if (btnToggle.Equals(button))
        {
            // Flipping the static flag and rebuilding swaps the list between presets and custom
            // files.
            showPreset = !showPreset;
            RefreshToggle();
        }
        else if (btnClose.Equals(button))
        {
            mnuFilterSelect.me.Close();
        }
    }

    private void RefreshToggle()
    {
        // The label names the other list, the one a click will switch to.
        lblToggle.text = showPreset ? UIManager.Translate("lblCustom") : UIManager.Translate("lblPreset");
        RefreshFilters();
    }

    public static void OpenFilter(Action<string> onOpened)
    {
        me.actionType = FilterActionType.Open;
        me.lblTitle.text = UIManager.Translate("lblOpenFilter");
        me.lblAction.text = UIManager.Translate("lblOpen");
        me.txtFilename.value = Path.GetFileNameWithoutExtension(Application.persistentDataPath);
        me.lblFilename.text = me.txtFilename.value;
        me.onAction = onOpened;
        // With the collider off the field takes no typing in open mode, and the name comes only
        // from row clicks.
        me.txtFilename.GetComponent<BoxCollider>().enabled = false;
        // Open runs OnOpen, which rebuilds the list, so the settings after this call are applied
        // once the window is open.
        me.Open();
        me.txtFilename.hideInput = true;
        me.lblFilename.text = string.Empty;
        me.btnToggle.SetActive(true);
        me.btnDelete.SetActive(false);
    }

    public static void SaveFilter(string path, Action<string> onSaved)
    {
        me.actionType = FilterActionType.Save;
        me.lblTitle.text = UIManager.Translate("lblSaveFilter");
        me.lblAction.text = UIManager.Translate("lblSave");
        // Only the base name is shown, e.g. ".../mine.flt" gives "mine".
        if (path != string.Empty) me.txtFilename.value = Path.GetFileNameWithoutExtension(path);
        else me.txtFilename.value = string.Empty;
        me.lblFilename.text = me.txtFilename.value;
        me.onAction = onSaved;
        // Cleared before Open so that OnOpen's rebuild lists custom files, which are the only kind
        // saved here.
        showPreset = false;
        me.txtFilename.GetComponent<BoxCollider>().enabled = true;
        me.Open();
        me.txtFilename.hideInput = false;
        me.btnDelete.SetActive(true);
        me.btnToggle.SetActive(false);
    }

    private void RefreshFilters()
    {
        ClearFilters();

        // Both branches add a prefab row as a child of the table; FilterItem.Set is given a
        // TextAsset for presets and a FileInfo for custom files.
        if (showPreset)
        {
            foreach (TextAsset preset in GalaxyManager.me.presets)
            {
                FilterItem item = NGUITools.AddChild(tblFilters.gameObject, pfbFilterItem).GetComponent<FilterItem>();
                item.gameObject.SetActive(true);
                item.Set(preset);
                items.Add(item);
            }
        }
        else
        {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
            // Only files with the custom extension are listed, never ".pset" files.
            FileInfo[] info = dir.GetFiles("*.flt");
            foreach (FileInfo file in info)
            {
                FilterItem item = NGUITools.AddChild(tblFilters.gameObject, pfbFilterItem).GetComponent<FilterItem>();
                item.gameObject.SetActive(true);
                item.Set(file);
                items.Add(item);
            }
        }

        // Scrolls back to the top and lays out the new rows.
        scrFilters.ResetPosition();
        tblFilters.Reposition();
    }

    private void ClearFilters()
    {
        // The layout is refreshed before the list is emptied, so the table re-packs without the
        // destroyed rows.
        foreach (FilterItem filter in items) NGUITools.Destroy(filter.gameObject);
        scrFilters.ResetPosition();
        tblFilters.Reposition();
        items.Clear();
    }

    private void OnFilterItemClick(FilterItem selected)
    {
        // Only a row in the current list changes the highlight, leaving exactly that row selected;
        // the filename field is updated from any clicked row.
        if (items.Contains(selected))
        {
            foreach (FilterItem item in items) item.isSelected = item.Equals(selected);
        }
        txtFilename.value = selected.lblFilename.text;
        lblFilename.text = txtFilename.value;
    }

    public void OnFilterItemDoubleClick(FilterItem item)
    {
        // Acts like pressing the action button, so in open mode it uses the row highlighted by the
        // click that came before.
        OnButtonClick(btnAction);
    }
    
    private FilterItem GetSelected()
    {
        // Returns the first selected row, or null when none is selected or the list is empty.
        foreach (FilterItem filter in items) if (filter.isSelected) return filter;
        return null;
    }
    
    public override void OnOpen()
    {
        base.OnOpen();
        // Each opening rebuilds the toggle label and the list from showPreset.
        RefreshToggle();
    }
}
