/*
 * Imports CSV data from the user's Dropbox through a BoxitClient, moving through three panels:
 * link, download and select. OnOpen picks the link or download panel from the client's link state,
 * and a successful link moves on to download, whose import button lists the remote ".csv" files as
 * pooled rows. fileItems maps each row to a local path; tapping a row closes the window, downloads
 * the file if the remote copy is newer, parses it with CSVReader and imports it into
 * GalaxyManager, then navigates to solSystem. Busy and progress dialogs cover each request and are
 * closed in both success and failure callbacks.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;

using Boxit;

public class mnuImport : Window
{
    public static mnuImport me;
    
    public BoxitClient boxit;
    
    public GameObject btnClose;
    public UILabel lblTitle;

    public UIPanel pnlLink;
    public GameObject btnLink;
    
    public UIPanel pnlDownload;
    public GameObject btnPRIDETIX;
    public GameObject btnConfirmed;
    public GameObject btnUnconfirmed;
    public GameObject btnKepler;
    public GameObject btnImport;
    
    public UIPanel pnlSelect;
    public UISlider sldSelect;
    public UITable tblSelect;
    /// <summary>
    /// Maps each row object to its local target path, the persistent data folder plus the file
    /// name; OnButtonClick uses it to recognise taps on rows.
    /// </summary>
    public Dictionary<GameObject, string> fileItems = new Dictionary<GameObject, string>();

    /// <summary>
    /// Opened in the external browser by the download panel's buttons.
    /// </summary>
    private static string urlPRIDETIXHome = "http://apps.example/pridetix-home.html";
    private static string urlConfirmed = "http://apps.example/pridetix-confirmed.html";
    private static string urlUnconfirmed = "http://apps.example/pridetix-unconfirmed.html";
    private static string urlKepler = "http://apps.example/pridetix-kepler.html";

    private void Awake()
    {
        if (me != null) Debug.LogError(string.Format("Instance {0} already Awake", name));
        else me = this;
    }

    public override void OnOpen()
    {
        base.OnOpen();
        NativeAPI.LogView(name);
        // A client that is already linked skips the link step.
        if (boxit.IsLinked) ShowDownload();
        else ShowLink();
    }

    public void ShowLink()
    {
        lblTitle.text = UIManager.Translate("lblLinkDropbox");
        pnlLink.gameObject.SetActive(true);
        pnlDownload.gameObject.SetActive(false);
        pnlSelect.gameObject.SetActive(false);
        // Each Show method activates exactly one of the three panels; the slider belongs to the
        // select list and is shown only with it.
        sldSelect.gameObject.SetActive(false);
    }

    public void ShowDownload()
    {
        lblTitle.text = UIManager.Translate("lblDownloadData");
        pnlLink.gameObject.SetActive(false);
        pnlDownload.gameObject.SetActive(true);
        pnlSelect.gameObject.SetActive(false);
        sldSelect.gameObject.SetActive(false);
    }

    public void ShowSelect()
    {
        GalaxyManager.NavigateOut(2);
        
        lblTitle.text = UIManager.Translate("lblSelectFile");
        pnlLink.gameObject.SetActive(false);
        pnlDownload.gameObject.SetActive(false);
        pnlSelect.gameObject.SetActive(true);
        sldSelect.gameObject.SetActive(true);

        // Stays up until one of the metadata callbacks closes it.
        mnuMsg.Busy(UIManager.Translate("lblPleaseWait"));

        PathologicalGames.SpawnPool pool = PathologicalGames.PoolManager.Pools["Files"];
        // Every pooled row is returned and the map cleared before the request, so repeated import
        // taps do not duplicate rows.
        pool.DespawnAll();
        fileItems.Clear();
        tblSelect.Reposition();

        boxit.GetMetaData(
            ROOT.dropbox,
            string.Empty,
            delegate(long requestID, MetaData data ) {
                foreach (MetaData entry in data.Contents)
                {
                    // Keeps only entries that are files, not deleted, with a ".csv" extension in
                    // any case, e.g. "DATA.CSV" passes but a folder named "x.csv" does not.
                    if (!entry.Is_Dir && !entry.Is_Deleted && Path.GetExtension(entry.Path).ToLower().Equals(".csv"))
                    {
                        FileItem item = pool.Spawn("pfbFileItem").gameObject.GetComponent<FileItem>();
                        item.gameObject.SetActive(true);

                        item.transform.parent = tblSelect.transform;
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localRotation = Quaternion.identity;
                        item.transform.localScale = Vector3.one;
                        item.gameObject.layer = tblSelect.gameObject.layer;
                        item.scrDrag.scrollView = pnlSelect.GetComponent<UIScrollView>();
                        item.transform.parent = tblSelect.transform;

                        item.lblFilename.text = Path.GetFileName(entry.Path);
                        item.name = item.lblFilename.text;
                        // The count before adding stripes the list, so the 1st, 3rd and 5th rows
                        // get the even-row background.
                        if (fileItems.Count % 2 == 0)
                        {
                            item.sprBackground.color = UIManager.me.rowColourEven;
                            item.sprBackground.gameObject.SetActive(true);
                        }
                        else item.sprBackground.gameObject.SetActive(false);
                        // The value is where the download callback will write this file.
                        fileItems.Add(item.gameObject, Path.Combine(Application.persistentDataPath, Path.GetFileName(entry.Path)));
                    }
                }
                tblSelect.Reposition();
                mnuMsg.me.Close();
            },
            delegate(long requestID, string error)
            {
                mnuMsg.me.Close();
                mnuMsg.Info(string.Format("{0}\n{1}", UIManager.Translate("lblDropboxFailed"), error), UIManager.Translate("lblOK"), null, TextAlignment.Center);
            }
        );
    }

    public void OnButtonClick(GameObject button)
    {
		if (btnClose.Equals(button))
		{
		    Close();
		}
		else if (btnLink.Equals(button))
		{
            mnuMsg.Busy(UIManager.Translate("lblPleaseWait"));

            // On success the download panel follows; on failure the translated message is shown
            // with the error text.
            me.boxit.Link(
                delegate(long requestID, oAuthToken token)
                {
                    mnuMsg.me.Close();
                    ShowDownload();
                },
                delegate(long requestID, string error)
                {
                    mnuMsg.me.Close();
                    mnuMsg.Info(string.Format("{0}\n{1}", UIManager.Translate("lblDropboxFailed"), error), UIManager.Translate("lblOK"), null, TextAlignment.Center);
                }
            );
		}
		else if (btnPRIDETIX.Equals(button))
		{
		    Application.OpenURL(urlPRIDETIXHome);
		}
		else if (btnConfirmed.Equals(button))
		{
		    Application.OpenURL(urlConfirmed);
		}
		else if (btnUnconfirmed.Equals(button))
		{
		    Application.OpenURL(urlUnconfirmed);
		}
		else if (btnKepler.Equals(button))
		{
		    Application.OpenURL(urlKepler);
		}
		else if (btnImport.Equals(button))
		{
            ShowSelect();
		}
		else if (fileItems.ContainsKey(button))
		{
		    // The window closes before the download, and the progress dialog takes over.
		    Close();
		    
		    mnuProgress.Show(false);
            // The remote name and the local path both come from the stored path's file name.
            boxit.DownloadFileIfRemoteNewer(
                ROOT.dropbox,
                Path.GetFileName(fileItems[button]),
                Path.Combine(Application.persistentDataPath, Path.GetFileName(fileItems[button])),
                delegate (long requestID, string path)
                {
                    Debug.Log(path);
                    // Any exception from reading, parsing or importing closes the progress dialog
                    // and shows the exception text.
                    try
                    {
                        StreamReader reader = new StreamReader(path);
                        string csv = reader.ReadToEnd();
                        reader.Close();
                        List<string[]> data = CSVReader.Import(csv);
                        // Navigation to solSystem waits for ImportData's completion callback.
                        GalaxyManager.ImportData(data, delegate() { GalaxyManager.NavigateTo(GalaxyManager.solSystem); });
                    }
                    catch(Exception ex)
                    {
                        mnuProgress.me.Close();
                        mnuMsg.Info(string.Format("{0}\n{1}", UIManager.Translate("lblImportFailed"), ex.ToString()), UIManager.Translate("lblOK"), null, TextAlignment.Center);
                    }
                },
                delegate (long requestID, string error)
                {
                    mnuProgress.me.Close();
                    mnuMsg.Info(string.Format("{0}\n{1}", UIManager.Translate("lblDropboxFailed"), error), UIManager.Translate("lblOK"), null, TextAlignment.Center);
                },
                delegate (long requestID, float progress)
                {
                    // Download progress goes straight to the progress dialog.
                    mnuProgress.SetProgress(progress);
                }
            );
		}
	}
}
