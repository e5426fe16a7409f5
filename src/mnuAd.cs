/*
 * Singleton window that promotes the full version or the unlock. OnOpen sets the title to the
 * product name, picks unlock or download wording depending on whether the version type is IAP, and
 * logs a view. The buy button either logs the click and opens the store page, for free builds on
 * the Kindle target, or starts UIManager.UnlockSpacecraft.
 */
using UnityEngine;

public class mnuAd : Window {

	public GameObject btnBuy;
	public GameObject btnClose;

	public UILabel lblTitle;
	public UILabel lblExoplanetExDownloadNow;
	public UILabel lblExoplanetExDownloadFullVersion;

	public static mnuAd me;
	void Awake()
	{

		// A second instance only logs an error and leaves the first one in me.
		if ( me != null )
		{
			Debug.LogError( string.Format( "Instance {0} already Awake", this.name ) );
		}
		else
		{
			me = this;
		}
	}


	public void OnButtonClick( GameObject button )
	{
		if ( btnClose.Equals( button ) ) Close();
		else if ( btnBuy.Equals( button ) )
		{
			if ( NativeAPI.me.target == NativeAPITarget.AmazonKindle && NativeAPI.me.versionType == NativeAPIVersionType.Free )
			{
				NativeAPI.LogClick( "Ad.ExoplanetExplorerHD", mnuAd.me.name );
				Application.OpenURL( "https://play.google.com/store/apps/details?id=org.example.exoplanetexplorer" );
			}
			else
			{
				// Close is passed as the callback rather than called here, so the window stays
				// open until UnlockSpacecraft invokes it.
				UIManager.UnlockSpacecraft(()=> { Close(); } );
			}
		}
	}

	override public void OnOpen()
	{

		lblTitle.text = BundleInfo.productName;

		if ( NativeAPI.me.versionType == NativeAPIVersionType.IAP )
		{
			lblExoplanetExDownloadNow.text = UIManager.Translate( "lblUnlockNow" );
			lblExoplanetExDownloadFullVersion.text = UIManager.Translate( "lblUnlockFullVersion" );
		}
		else
		{
			lblExoplanetExDownloadNow.text = UIManager.Translate( "lblDownloadNow" );
			lblExoplanetExDownloadFullVersion.text = UIManager.Translate( "lblDownloadFullVersion" );
		}

		NativeAPI.LogView( "Ad" );
	}


}
