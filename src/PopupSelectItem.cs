/*
 * One option row in a popup selector. Init names the object after its integer value and shows the
 * check mark either solid or faint. On press, toggle-mode popups route the choice through
 * mnuPopupSelect.Toggle, while other popups flip this item's own checked state. Release notifies
 * parents through OnItemClick only in toggle mode.
 */
using UnityEngine;

public class PopupSelectItem : MonoBehaviour {

	public int value;
	public bool isSelected;

	public UILabel lblCaption;
	public UISprite sprCheck;

	public void Init( int value, string caption, bool isSelected )
	{
		// The GameObject takes the value as its name, so value 3 gives "3".
		name = value.ToString();

		this.value = value;
		this.isSelected = isSelected;

		if ( this.isSelected )
		{
			sprCheck.alpha = 1f;
		}
		else
		{
			sprCheck.alpha = 0.1f;
		}

		lblCaption.text = caption;

		this.gameObject.SetActive( true );
	}

		private void OnPress( bool isDown )
		{
			if ( isDown )
			{
				UIManager.PlayButtonClick();

				if ( mnuPopupSelect.me.isToggle )
					mnuPopupSelect.Toggle( value );
				else
					SetSelected( !isSelected );
			}
			else
			{
				if ( mnuPopupSelect.me.isToggle )
					SendMessageUpwards( "OnItemClick", value );
			}
		}

	public void SetSelected( bool selected )
	{
		// A fade starts only on a real change, so setting the same state twice starts no tween.
		if ( selected != isSelected )
		{
			if ( selected )
				TweenAlpha.Begin( sprCheck.gameObject, 0.2f, 1f );
			else
				TweenAlpha.Begin( sprCheck.gameObject, 0.2f, 0.1f );
		}
		isSelected = selected;
	}


}
