/*
 * Represents one selectable language row. Init sets the label text and bitmap font and gives the
 * object a descriptive name. It also remembers the background's current colour as the highlight,
 * which Select shows or hides. Pressing sends OnItemSelect upward and releasing sends OnItemClick,
 * each with a scale bounce.
 */
using UnityEngine;

public class LanguageItem : MonoBehaviour {

	public UISprite sprBackground;
	public UILabel lblLanguage;

	public string code;
	Color highlightColour;

	public void Init( int index, string code, string name, string font, bool isSelected )
	{
		this.code = code;

		lblLanguage.text = name;
		lblLanguage.bitmapFont = UIManager.me.fonts[font];
		// The index is zero-padded to four digits, so index 7, code "fr" and font "Latin" give the
		// name "language0007 fr [Latin]".
		transform.name = string.Format( "language{0:0000} {1} [{2}]", index, code, font );

		// The colour is captured before Select runs, so highlighting restores whatever colour the
		// background had at Init time.
		highlightColour = sprBackground.color;

		gameObject.SetActive( true );

		Select( isSelected );

	}

	/// <summary>
	/// Returns the state that was passed in. Unselected rows keep their colour but become fully
	/// transparent.
	/// </summary>
	public bool Select( bool isSelected )
	{
		if ( isSelected )
		{
			sprBackground.alpha = 1;
			sprBackground.color = highlightColour;
			return true;
		}
		else
		{
			sprBackground.alpha = 0f;
		}
		return false;
	}

	private void OnPress( bool isDown )
	{
		if ( isDown )
		{
			TweenScale.Begin( this.gameObject, 0.2f, new Vector3(0.9f, 0.9f, 0.9f)).method = UITweener.Method.EaseInOut;
			SendMessageUpwards( "OnItemSelect", this);
			UIManager.PlayButtonClick();
		}
		else
		{
			TweenScale.Begin( this.gameObject, 0.2f, new Vector3(1, 1, 1)).method = UITweener.Method.EaseInOut;
			SendMessageUpwards( "OnItemClick", this);
		}

	}
}
