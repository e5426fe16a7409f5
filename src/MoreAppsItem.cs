using UnityEngine;

/// <summary>
/// One slot of mnuMoreApps; a tap reaches mnuMoreApps.OnItemClick, which opens url.
/// </summary>
public class MoreAppsItem : MonoBehaviour {

	public UILabel lblName;
	public UILabel lblDescription;

	public MoreApps_App app;
	public string url = string.Empty;

	/// <summary>
	/// Falls back to the English description when the catalogue has none in the language.
	/// </summary>
	public void Set( MoreApps_App app, string language )
	{
		this.app = app;
		url = app.url;
		lblName.text = app.name;
		string text;
		if ( !app.description.TryGetValue( language, out text ) && !app.description.TryGetValue( "en", out text ) )
		{
			text = string.Empty;
		}
		lblDescription.text = text;
		gameObject.SetActive( true );
	}

	public void Clear()
	{
		app = null;
		url = string.Empty;
		gameObject.SetActive( false );
	}

	private void OnClick()
	{
		if ( app != null )
		{
			SendMessageUpwards( "OnItemClick", this );
		}
	}
}
