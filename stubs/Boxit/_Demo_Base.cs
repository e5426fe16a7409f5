// Stands in for the Boxit plug-in's demo base page (_Demo_Base): the fields and helpers the demo
// pages use, and an OnGUI that draws the title, the page's own section (DrawActionSection) and the
// results or the error through GUILayout.
using Boxit;
using UnityEngine;

public class _Demo_Base : MonoBehaviour {
	public BoxitClient boxitClient;

	protected string _title = string.Empty;
	protected string _remotePath = string.Empty;
	protected string _fileLimit = "10000";
	protected long _fileLimitNumber;
	protected string _hash = string.Empty;
	protected bool _listContents = true;
	protected bool _includeDeleted;
	protected string _rev = string.Empty;
	protected string _locale = string.Empty;
	protected string _results = string.Empty;
	protected string _error = string.Empty;

	ROOT root = ROOT.dropbox;

	public void Start() {
		if (boxitClient == null) {
			boxitClient = GetComponent<BoxitClient>();
		}
		if (boxitClient == null) {
			boxitClient = gameObject.AddComponent<BoxitClient>();
		}
	}

	public void OnGUI() {
		GUILayout.Label(_title);
		DrawActionSection();
		if (!string.IsNullOrEmpty(_error)) {
			GUILayout.Label("Error: " + _error);
		}
		else if (!string.IsNullOrEmpty(_results)) {
			GUILayout.Label(_results);
		}
	}

	protected virtual void DrawActionSection() {
	}

	protected void DrawRootSelector() {
		GUILayout.Label("Root: " + root);
		if (GUILayout.Button("dropbox")) root = ROOT.dropbox;
		if (GUILayout.Button("sandbox")) root = ROOT.sandbox;
	}

	protected void DrawTextField(string label, ref string value) {
		GUILayout.Label(label);
		value = GUILayout.TextField(value);
	}

	protected void DrawToggleField(string label, ref bool value) {
		value = GUILayout.Toggle(value, label);
	}

	protected void ResetResults() {
		_results = string.Empty;
		_error = string.Empty;
	}

	protected ROOT GetSelectedRoot() {
		return root;
	}

	protected bool StringIsLong(string text, out long number) {
		return long.TryParse(text, out number);
	}
}
