/*
 * Offers a list of options in a popup built from a fixed pool of 15 items that Awake creates once.
 * Select fills the pool from a dictionary whose keys act as bit flags, preselects keys whose bits
 * are all set in value, sizes the background to the item count and stores the callback. In toggle
 * mode a click on an item passes that item's id to the callback and closes. Otherwise Save adds up
 * the values of the active selected items into one flag value. The table orders items by value
 * through OnSort.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class mnuPopupSelect : Window
{
    public GameObject pfbPopupSelectItem;
    public UILabel lblCaption;
    public UITable tblItems;
    public GameObject btnClose;
    public GameObject btnSave;
    public GameObject btnToggle;
    public UILabel lblToggle;
    public UISprite sprBackground;
    public UISprite sprDivider;
    
    private Action<int> onApply;
    public bool isToggle = false;
    private bool isToggleAll = false;

    public static mnuPopupSelect me;
    /// <summary>
    /// Static pool filled by Awake; each Awake call adds 15 more items to it.
    /// </summary>
    public static List<PopupSelectItem> items = new List<PopupSelectItem>();
    private static int itemHeight = 50;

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

        for (int i = 0; i < 15; i++)
        {
            PopupSelectItem item = NGUITools.AddChild(tblItems.gameObject, pfbPopupSelectItem).GetComponent<PopupSelectItem>();
            items.Add(item);
        }
        Clear();
        // Sorting by value makes the on-screen order follow the keys, not the dictionary's order.
        tblItems.onCustomSort += OnSort;
        tblItems.Reposition();
    }
    public static void Clear()
    {

        foreach (PopupSelectItem item in items)
        {
            item.gameObject.SetActive(false);
        }
    }
    public static void Toggle(int value)
    {
        foreach (PopupSelectItem item in items)
        {
            if (item.gameObject.activeSelf)
            {
                // Selects only the active item whose value equals the given one and deselects the
                // rest.
                item.SetSelected(item.value == value);
            }
        }
    }
    public static void Select(Dictionary<int, string> options, int value, string caption, bool isToggle, Action<int> onApply)
    {
        me.isToggle = isToggle;
        me.isToggleAll = false;
        me.lblCaption.text = caption;
        me.onApply = onApply;
        me.Open();
        Clear();
        int j = 0;
        foreach (KeyValuePair<int, string> pair in options)
        {
            PopupSelectItem item = items[j];

            // Preselected when every bit of the key is set in value. With value 5, key 4 gives
            // 5&4=4, so it is selected; key 2 gives 0, so it is not. A key of 0 is always
            // selected.
            item.Init(pair.Key, pair.Value, (value & pair.Key) == pair.Key);

            j++;
        }
        // Under 10 items: one column, 450 wide and 50 per item plus 190, e.g. 6 items gives 490.
        // With 10 or more: two columns, 880 wide, e.g. 11 items gives 275+190=465.
        if (j < 10)
        {
            me.tblItems.columns = 1;
            me.sprBackground.width = 450;
            me.sprBackground.height = j * itemHeight + 190;
        }
        else
        {
            me.tblItems.columns = 2;
            me.sprBackground.width = 880;
            me.sprBackground.height = Mathf.CeilToInt(j * itemHeight * 0.5f) + 190;
        }
        me.sprDivider.width = me.sprBackground.width - 20;
        me.tblItems.Reposition();

        me.UpdateToggle();

    }
    public int OnSort(Transform a, Transform b)
    {
        return a.GetComponent<PopupSelectItem>().value.CompareTo(b.GetComponent<PopupSelectItem>().value);
    }
    public void OnItemClick(int id)
    {
        if (isToggle && onApply != null)
        {
            onApply(id);
            me.Close();
        }
    }
    public void OnButtonClick(GameObject button)
    {
        if (btnClose.Equals(button))
        {
            me.Close();
        }
        else if (btnSave.Equals(button))
        {
            // Values are added, which equals a bitwise OR only while the keys are distinct bits;
            // e.g. 1 and 4 give 5.
            int value = 0;
            foreach (PopupSelectItem item in items)
            {
                if (item.gameObject.activeSelf && item.isSelected)
                {
                    value += item.value;
                }
            }
            if (onApply != null) onApply(value);
            me.Close();

        }
        else if (btnToggle.Equals(button))
        {
            // Sets every pooled item, inactive ones too, to isToggleAll and then flips it. The
            // label therefore names what the next press will do: the first press after Select
            // clears all and then shows the "btnAll" text.
            foreach (PopupSelectItem item in items)
            {
                item.SetSelected(isToggleAll);
            }
            isToggleAll = !isToggleAll;
            UpdateToggle();
        }
    }
    void UpdateToggle()
    {
        btnToggle.gameObject.SetActive(!isToggle);
        // Save is centred when the toggle button is hidden and moved to x 105 beside it otherwise.
        btnSave.transform.localPosition = new Vector3(!isToggle ? 105 : 0, 50, 0);
        lblToggle.text = UIManager.Translate(isToggleAll ? "btnAll" : "btnNone");
    }

}
