/*
 * Shows one shared message dialog through static methods that all work on the instance stored in
 * me by Awake. Busy, Info and Confirm each do nothing if the panel is already among UIManager's
 * active panels. Otherwise they open it, store any callbacks in static fields, set the texts and
 * choose which buttons show. Each then calls ResizePanelHeight, which fits the background to the
 * label, the title and a button. A button press reaches OnButtonClick, which closes the dialog and
 * then runs the callback that matches the pressed button.
 */
using System;
using UnityEngine;

public class mnuMsg : Window
{
    public GameObject pnlButtons;
    public GameObject btnOK;
    public GameObject btnYes;
    public GameObject btnNo;
    public GameObject btnClose;
    public UILabel lblTitle;
    public UILabel lblMsg;
    public GameObject background;
    public bool fixedSize;

    private UIPanel panel;

    /// <summary>
    /// Static so the static entry points can set them and the instance handler OnButtonClick can
    /// read them. Each field is replaced only by the method that shows its button, so Info leaves
    /// earlier yes and no callbacks as they were.
    /// </summary>
    private static OnMsgButtonClicked onYesClicked;
    private static OnMsgButtonClicked onNoClicked;
    private static OnMsgButtonClicked onOKClicked;
    /// <summary>
    /// Y of the label's top in the panel's local units; a visible title lowers it by a further 35.
    /// </summary>
    private static float labelOffset = -60f;

    // References
    public static mnuMsg me;
    /// <summary>
    /// The first instance is kept in me and later ones only log an error. Every instance still
    /// caches its own UIPanel.
    /// </summary>
    public void Awake()
    {
        if (me != null)
        {
            Debug.LogError(string.Format("Instance {0} already Awake", name));
        }
        else
        {
            me = this;
        }
        panel = GetComponent<UIPanel>();
    }

    #region Static Methods
    public static void Busy(string msg)
    {
        // A new message is dropped, not swapped in, while the dialog is already showing.
        if (UIManager.me.activePanels.Contains(me.panel)) return;
        Show();
        me.lblTitle.gameObject.SetActive(false);
        me.lblMsg.GetComponent<UILabel>().text = msg;

        // The button panel stays active but all three buttons are hidden, so ResizePanelHeight
        // finds no button and adds no button height.
        me.pnlButtons.gameObject.SetActive(true);
        me.btnOK.gameObject.SetActive(false);
        me.btnYes.gameObject.SetActive(false);
        me.btnNo.gameObject.SetActive(false);

        ResizePanelHeight(TextAlignment.Center);
    }
    public static void Info(string msg, string lblOK = "OK", OnMsgButtonClicked onOKClicked = null, TextAlignment alignment = TextAlignment.Center)
    {
        if (UIManager.me.activePanels.Contains(me.panel)) return;
        Show();
        // Qualified with the class name because the parameter of the same name hides the static
        // field.
        mnuMsg.onOKClicked = onOKClicked;
        me.lblMsg.GetComponent<UILabel>().text = msg;
        
        me.lblTitle.gameObject.SetActive(false);
        me.pnlButtons.gameObject.SetActive(true);
        me.btnOK.gameObject.SetActive(true);
        me.btnOK.GetComponentInChildren<UILabel>().text = lblOK;
        me.btnYes.gameObject.SetActive(false);
        me.btnNo.gameObject.SetActive(false);

        ResizePanelHeight(alignment);
    }
    public static void Confirm(string msg, string lblYes, OnMsgButtonClicked onYesClicked, string lblNo, OnMsgButtonClicked onNoClicked = null, TextAlignment alignment = TextAlignment.Center, string title = "", bool canClose = false)
    {
        if (UIManager.me.activePanels.Contains(me.panel)) return;
        
        Show();
        mnuMsg.onYesClicked = onYesClicked;
        mnuMsg.onNoClicked = onNoClicked;
        me.btnClose.gameObject.SetActive(canClose);
        // The title shows only when it is non-empty; a visible title adds 90 to the background
        // height in ResizePanelHeight.
        me.lblTitle.gameObject.SetActive(title != string.Empty);
        me.lblTitle.text = title;
        me.lblMsg.text = msg;

        me.pnlButtons.gameObject.SetActive(true);
        me.btnYes.gameObject.SetActive(true);
        me.btnNo.gameObject.SetActive(true);
        me.btnYes.GetComponentInChildren<UILabel>().text = lblYes;
        me.btnNo.GetComponentInChildren<UILabel>().text = lblNo;
        me.btnOK.gameObject.SetActive(false);

        ResizePanelHeight(alignment);
    }
    public static void SetMsg(string msg)
    {
        me.lblMsg.GetComponent<UILabel>().text = msg;
    }
    static void ResizePanelWidth()
    {

    }
    /// <summary>
    /// Background height is the label bounds height plus 125, plus 90 with a title, plus the button
    /// sprite height. For example, a 100-high label with a title and an 80-high button gives 395,
    /// with the background moved down 40.
    /// </summary>
    static void ResizePanelHeight(TextAlignment alignment)
    {
        Vector3 backgroundPos = Vector3.zero;
        Vector3 backgroundSize = Vector3.one;
        bool showButtons = me.pnlButtons.gameObject.activeSelf;

        UILabel lbl = me.lblMsg.gameObject.GetComponent<UILabel>();
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(me.lblMsg.transform);
        backgroundSize = bounds.size;
        backgroundSize.y += 125;

        float titleOffset = 0f;
        if (me.lblTitle.gameObject.activeSelf)
        {
            backgroundSize.y += 90;
            titleOffset -= 35;
        }

        // With TopLeft or TopRight pivot, the label is placed half its width off centre, so its
        // box still spans the same area as when centred; only the text anchoring changes.
        switch (alignment)
        {
            case TextAlignment.Left:
                lbl.pivot = UIWidget.Pivot.TopLeft;
                me.lblMsg.transform.localPosition = new Vector3(-lbl.width * 0.5f, labelOffset + titleOffset, 0);
                break;
            case TextAlignment.Center:
                lbl.pivot = UIWidget.Pivot.Top;
                me.lblMsg.transform.localPosition = new Vector3(0, labelOffset + titleOffset, 0);
                break;
            case TextAlignment.Right:
                lbl.pivot = UIWidget.Pivot.TopRight;
                me.lblMsg.transform.localPosition = new Vector3(lbl.width * 0.5f, labelOffset + titleOffset, 0);
                break;
        }

        if (showButtons)
        {
            StandardButton btn = null;
            // Yes is never measured, because Confirm always shows No beside it.
            if (me.btnOK.gameObject.activeSelf) btn = me.btnOK.GetComponentInChildren<StandardButton>();
            else if (me.btnNo.gameObject.activeSelf) btn = me.btnNo.GetComponentInChildren<StandardButton>();

            if (btn != null)
            {
                UISprite sprBtnBack = btn.GetComponentInChildren<UISprite>();
                backgroundSize.y += sprBtnBack.height;
                backgroundPos.y += -sprBtnBack.height * 0.5f;
            }
        }

        // With fixedSize the background keeps the size and position set in the scene.
        if (!me.fixedSize)
        {
            me.background.GetComponent<UISprite>().height = (int)backgroundSize.y;
            me.background.transform.localPosition = new Vector3(0, backgroundPos.y, 0);
        }
    }
    static void Show()
    {
        me.Open();
        // In portrait (display narrower than tall) the width becomes 98% of the display width,
        // truncated; for example, 720 gives 705.
        if (UIManager.nguiDisplaySize.x < UIManager.nguiDisplaySize.y && !me.fixedSize)
        {
            me.background.GetComponent<UISprite>().width = (int)(UIManager.nguiDisplaySize.x * 0.98f);
        }
    }
    #endregion

    #region Public Methods
    public void OnButtonClick(GameObject button)
    {
        // The dialog closes even when the matching callback is null.
        me.Close();
        if (button.Equals(me.btnYes.gameObject))
        {
            if (onYesClicked != null) onYesClicked();
        }
        else if (button.Equals(me.btnNo.gameObject))
        {
            if (onNoClicked != null) onNoClicked();
        }
        else if (button.Equals(me.btnOK.gameObject))
        {
            if (onOKClicked != null) onOKClicked();
        }
    }
    public void OnMsgVisible(UITweener tween)
    {

    }
    public void OnMsgHidden(UITweener tween)
    {
        
    }
    #endregion
}
