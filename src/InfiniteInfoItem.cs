/*
 * Drives one row of a recycled info list. Init fills the labels and the half-size icon from an
 * InfoItem and sets up the row background, and Hide blanks the row. A click plays a
 * shrink-then-restore scale bounce and sends OnInfoItemClick up the hierarchy with this row.
 * InfoItem is the plain record that each row is built from.
 */
using UnityEngine;

public class InfiniteInfoItem : MonoBehaviour {

	public UILabel lblName;
	public UILabel lblData;
	public UISprite sprIcon;
	public UISprite sprBackground;

	public PlanetData planet;
	public StarData star;

	public UIPanel panel;
	public BoxCollider uiCollider;

	public bool isVisible = true;
	public int itemNumber;
	public int itemDataIndex;

	public void Init( int index, InfoItem item )
	{
		lblName.gameObject.SetActive( true );
		lblData.gameObject.SetActive( true );
		sprIcon.gameObject.SetActive( true );
		sprBackground.gameObject.SetActive( true );

		planet = item.planet;
		star = item.star;

		sprIcon.spriteName = "Half" + item.iconName;
		sprIcon.width = ( item.iconName == "Uranus" || item.iconName == "Saturn" ) ? 42 : 25;

		lblName.text = item.name;
		lblData.text = item.data;

		// Only even indices (0, 2, 4…) show the background, tinted with the even-row colour. Odd
		// rows hide it, which gives alternating stripes.
		if ( index % 2 == 0)
			sprBackground.color = UIManager.me.rowColourEven;
		else
			sprBackground.gameObject.SetActive( false );
	}

	public void Hide()
	{
		sprBackground.gameObject.SetActive( false );
		lblName.gameObject.SetActive( false );
		lblData.gameObject.SetActive( false );
		sprIcon.gameObject.SetActive( false );
	}

	private void OnClick()
	{
		var bounceTween = TweenScale.Begin( this.gameObject, 0.2f, new Vector3( 0.9f, 0.9f, 0.9f ));
		bounceTween.method = UITweener.Method.EaseInOut;
		// The true flag makes the restore callback remove itself after it fires once. Repeated
		// clicks therefore do not pile callbacks onto the tween's onFinished list.
		EventDelegate.Add( bounceTween.onFinished, OnScaleFinished, true );

		SendMessageUpwards( "OnInfoItemClick", this );
		UIManager.PlayButtonClick();
	}

	private void OnScaleFinished()
	{
		TweenScale.Begin( this.gameObject, 0.2f, new Vector3( 1, 1, 1 )).method = UITweener.Method.EaseInOut;
	}
}

public class InfoItem
{
	public string iconName;
	public string name;
	public string data;
	public StarData star;
	public PlanetData planet;
}
