/*
 * One row in a filter list, filled from a bundled TextAsset or a file on disk. Pressing it selects
 * the row and sends a message to parent objects, and each change of selection recolours the row
 * from UIManager colours.
 */
using UnityEngine;
using System.IO;

public class FilterItem : MonoBehaviour
{
	public string 		filename;
	public string 		filepath;
	public UILabel		lblFilename;
	public UISprite		sprBackground;
	private bool _isSelected = false;
	public bool isSelected {
		get {
			return _isSelected;
		}
		set {
			// Colours are refreshed only when the value actually changes.
			if (value != _isSelected) {
				_isSelected = value;
				UpdateSelected();
			}
		}
	}
	/// <summary>
	/// Applies the unselected colours once at startup.
	/// </summary>
	void Awake() => UpdateSelected();

	public  void Set(TextAsset asset)
	{	
		filename 		= asset.name;
		// Bundled assets have no disk path, so the asset name is used as the path.
		filepath 		= asset.name;
		lblFilename.text= mnuFilter.TranslatePreset(asset.name);
	}

	public  void Set(FileInfo info)
	{
		filename 		= info.Name;
		filepath		= info.FullName;
		lblFilename.text= Path.GetFileNameWithoutExtension(info.FullName);
	}

	private void OnPress(bool isPressed)
	{
		if(isPressed) 
		{
			isSelected = true;
			SendMessageUpwards("OnFilterItemClick", this);

			UIManager.PlayButtonClick();
		}
	}

	private void OnDoubleClick()
	{
		SendMessageUpwards("OnFilterItemDoubleClick",this);
	}

	private void UpdateSelected()
	{
		sprBackground.color =   _isSelected ? UIManager.me.selectedRowColor : UIManager.me.defaultRowColour;
		lblFilename.color = _isSelected ? UIManager.me.selectedTextColour : UIManager.me.defaultTextColour;
	}
}
