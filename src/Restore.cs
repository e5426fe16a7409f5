/*
 * Draws a Unity form that asks boxitClient to restore a remote file to a given revision, and shows
 * the callback outcome in _results.
 */
using UnityEngine;

// This will attempt to restore a deleted file to an earlier revision

public class Restore : _Demo_Base {
//////////////////////////////////////////////////////////////////////////////////
// Public

    public Restore(){
    }

//////////////////////////////////////////////////////////////////////////////////
// Local

    void Awake() {
        _title = "Restore Remote File";
    }

    protected override void DrawActionSection(){
        GUILayout.BeginVertical("box");

        DrawRootSelector();
        DrawTextField("Remote File",ref _remotePath);
        DrawTextField("Rev",ref _rev);
        DrawTextField("Locale",ref _locale);

        GUILayout.EndVertical();

        if(GUILayout.Button("Restore",GUILayout.Width(200),GUILayout.Height(40))){
        	// The Rev text is sent exactly as typed, while an empty Locale is replaced by null.
        	ResetResults();
        	// Call Boxit
            boxitClient.Restore(
            	GetSelectedRoot(),
                _remotePath,
                _rev,
                Success,
                Failure,
                (_locale == string.Empty)? null : _locale
            	);
        }
    }

    /// <summary>
    /// Shows the returned metadata through its ToString output; requestID is not used.
    /// </summary>
    void Success(long requestID, Boxit.MetaData metaData){
        _results = "Success: " + metaData.ToString();
    }

    void Failure(long requestID,string error){
        _results = "Failure: " + error;
    }
}
