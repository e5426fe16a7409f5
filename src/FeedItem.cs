using UnityEngine;

/// <summary>
/// One row of mnuFeed: an article's title, date and summary; a tap opens the article.
/// </summary>
public class FeedItem : MonoBehaviour {

	public UILabel lblTitle;
	public UILabel lblDate;
	public UILabel lblDescription;

	public Feed.Entry entry;

	public void Set( Feed.Entry entry )
	{
		this.entry = entry;
		lblTitle.text = entry.title;
		lblDate.text = entry.pubDate.ToString( "yyyy-MM-dd" );
		lblDescription.text = entry.description;
		gameObject.SetActive( true );
		Translate();
	}

	/// <summary>
	/// The articles are in one language only; what follows the language is the font.
	/// </summary>
	public void Translate()
	{
		lblTitle.bitmapFont = UIManager.selectedFont;
		lblDate.bitmapFont = UIManager.selectedFont;
		lblDescription.bitmapFont = UIManager.selectedFont;
	}

	private void OnClick()
	{
		if ( entry != null )
		{
			Application.OpenURL( entry.link );
		}
	}
}
