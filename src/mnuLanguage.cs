/*
 * Lists each language that names a font and lets the user pick one, which is saved and applied
 * before the window closes; rows are built once, on first open.
 */
using System.Collections.Generic;
using UnityEngine;

public class mnuLanguage : Window
{
    public GameObject btnClose;
    public UIScrollView pnlLanguages;
    public UITable tblLanguages;
    public GameObject pfbLanguageItem;
    public static mnuLanguage me;
    List<LanguageItem> items = new List<LanguageItem>();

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

    public override void OnOpen()
    {
        if (items.Count == 0)
        {
            // Each language is switched to in turn so its own "languagefont" and "languagespoken"
            // entries are read; a blank or missing font skips that language.
            foreach (var languageCode in Language.languages)
            {
                Language.SwitchLanguage(languageCode);
                if (Language.Has("languagefont") )
                {
                    var fontCode = Language.Get("languagefont").Trim();
                    if (fontCode != string.Empty)
                    {
                        LanguageItem newItem = NGUITools.AddChild(tblLanguages.gameObject, pfbLanguageItem).GetComponent<LanguageItem>();
                        // The row index is the number of rows so far, and the row starts selected
                        // when it matches the saved language.
                        newItem.Init(items.Count, languageCode, UIManager.Translate("languagespoken"), fontCode, Settings.language == languageCode);
                        items.Add(newItem);
                    }
                }
            }
            // Restores the saved language, since every switch in the loop changed the active one.
            Language.SwitchLanguage(Settings.language);
        }
    }

    public void OnButtonClick(GameObject button = null)
    {
        if (btnClose.Equals(button))
            Close();
    }

    public void OnItemClick(LanguageItem clicked = null)
    {
        Settings.language = clicked.code;
        Settings.Save();
        Settings.me.Apply(true);
        Close();
    }

    public void OnItemSelect(LanguageItem selected)
    {
        // Selects only the row equal to the given one and deselects all others.
        foreach (LanguageItem item in items)
        {
            item.Select(item.Equals(selected));
        }
    }
}
