/*
 * Draws a Unity form for looking up Box metadata on a remote file or folder, and sends the request
 * through boxitClient when the button is pressed. The form fields are bound by reference to
 * inherited fields. CheckInput validates the file limit before any call is made. The Success or
 * Failure callback then writes the outcome into _results.
 */
using UnityEngine;

// MetaDatas can be gathered for both files and folders on Box.
// You can choose to list the current folder contents also with the MetaData

public class GetMetaData : _Demo_Base {
    //////////////////////////////////////////////////////////////////////////////////
    // Public

    public GetMetaData() {
	}

	//////////////////////////////////////////////////////////////////////////////////
	// Local

   	void Awake() {
		_title = "Get MetaData For Files and Folders";
	}

    protected override void DrawActionSection(){
        GUILayout.BeginVertical("box");

		DrawRootSelector();
		DrawTextField("Remote File or Folder Name",ref _remotePath);
		DrawTextField("File Limit",ref _fileLimit);
		DrawTextField("Hash String",ref _hash);
		DrawToggleField("List Folder Contents",ref _listContents);
		DrawToggleField("Include Deleted Items",ref _includeDeleted);
		DrawTextField("Rev",ref _rev);
		DrawTextField("Locale",ref _locale);

		GUILayout.EndVertical();

		if(GUILayout.Button("Get Meta Data",GUILayout.Width(200),GUILayout.Height(40))){
			// Validation runs before ResetResults, so a bad file limit only sets _error and leaves
			// the earlier results on screen. A good one fills _fileLimitNumber, which the call
			// uses.
			if(!CheckInput()) return;
			// Blank optional text fields are passed as null instead of empty strings; for example,
			// an empty Rev box sends null.
			ResetResults();
			// Call Boxit
			boxitClient.GetMetaData(
				GetSelectedRoot(),
				_remotePath,
				Success,
				Failure,
				_fileLimitNumber,
				(_hash == string.Empty)? null : _hash,
				_listContents,
				_includeDeleted,
				(_rev == string.Empty)? null : _rev,
				(_locale == string.Empty)? null : _locale
				);
		}
    }

    bool CheckInput(){
    	// Check File Limit is a number
    	if(!StringIsLong(_fileLimit,out _fileLimitNumber)){
    		_error = "File Limit must be a number";
    		return false;
    	}

    	return true;
    }

	void Success(long requestID, Boxit.MetaData metaData){
        // A null metaData still counts as success and is reported as no change.
        if(metaData!=null){
			_results = "Success: " + metaData.ToString();
        } else {
            _results = "No change in the MetaData";
        }
	}

	void Failure(long requestID,string error){
		_results = "Failure: " + error;
	}
}
