/*
 * Singleton window that shows the space news feed. On first open it creates a pool of ten feed
 * rows under the table, each wired to the scroll view. Every open then hides all rows, refills as
 * many as there are entries up to ten, and lays out the table. Buttons route to UIManager helpers,
 * and a language change retranslates every pooled row.
 */
using System.Collections.Generic;
using UnityEngine;

public class mnuFeed : Window {

	public GameObject pfbFeedItem;

	public UIScrollView pnlFeed;
	public UITable tblFeed;

	public GameObject btnFAQ;
	public GameObject btnMoreApps;
	public GameObject btnShare;
	public GameObject btnClose;
	public GameObject btnTwitter;

	public static mnuFeed me;
	public List<FeedItem> items = new List<FeedItem>();

	void Awake()
	{

		if ( me != null )
		{
			Debug.LogError( string.Format( "Instance {0} already Awake", this.name ) );
		}
		else
		{
			me = this;
		}
	}

	override public void OnOpen()
	{
		// The pool is built only once; later opens reuse the same ten rows.
		if ( items.Count == 0 )
		{
			for ( int c = 0; c < 10; c++ )
			{
				GameObject item = NGUITools.AddChild( tblFeed.gameObject, pfbFeedItem );
				// Each row is given the scroll view reference, so dragging on a row scrolls the
				// list.
				item.GetComponent<UIDragScrollView>().scrollView = pnlFeed;
				items.Add( item.GetComponent<FeedItem>() );
			}
		}

		Clear();
		// With 4 feed entries, rows 0 to 3 are filled and rows 4 to 9 stay as Clear left them.
		// With 25 entries, only the 10 pooled rows are filled.
		for ( int c = 0; c < Mathf.Min( NativeAPI.spaceFeed.feedData.Count, items.Count ); c++ )
		{
			FeedItem item = items[c];
			item.Set( NativeAPI.spaceFeed.feedData[c] );
		}

		// The table is laid out again after filling, because Clear's own Reposition ran while
		// every row was inactive.
		tblFeed.Reposition();
	}

	public void Clear()
	{
		foreach ( FeedItem item in items )
		{
			item.gameObject.SetActive( false );
		}
		tblFeed.Reposition();
	}

	public void OnButtonClick( GameObject button )
	{
		if ( btnClose.Equals( button ) ) Close();
		else if ( btnFAQ.Equals( button ) )
		{
			UIManager.GotoFAQ( me.name );
		}
		else if ( btnMoreApps.Equals( button ) )
		{
			UIManager.ShowMoreApps( me.name );
		}
		else if ( btnShare.Equals( button ) )
		{
			UIManager.ShareApp( me.name, false );
		}
		else if ( btnTwitter.Equals( button ) )
		{
			UIManager.GotoTwitter( me.name );
		}
	}

	override public void OnTranslate( bool isLanguageChanged )
	{
		// Runs over the whole pool, including rows that are currently hidden.
		foreach ( FeedItem item in items )
		{
			item.Translate();
		}
	}


}
