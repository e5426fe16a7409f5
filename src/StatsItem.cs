/*
 * Fills one row of a statistics table from five strings. The row can also carry a lookup kind plus
 * arbitrary data about what it links to. Clear blanks the row without deactivating it. A click on
 * a row whose lookup is None does nothing; otherwise the row bounces and is handed to
 * mnuStats.OnStatsItemClick.
 */
using UnityEngine;

public class StatsItem : MonoBehaviour {

	public UILabel lblGroup;
	public UILabel lblDetail;
	public UILabel lblSubdetail;
	public UILabel lblValue;

	public UILabel lblUnits;

	public UISprite sprBackground;

	public StatsLookup lookup;
	public object lookupData;

	void Start()
	{
		// Forces unit scale when the row first starts, whatever scale it was instantiated with.
		transform.localScale = new Vector3(1f, 1f, 1f);
	}

	public void Init( string group, string detail, string subdetail, string value, string units, bool isEven, StatsLookup lookup = StatsLookup.None, object lookupData = null )
	{
		this.gameObject.SetActive(true);

		this.lookup = lookup;
		this.lookupData = lookupData;

		lblGroup.text = group;
		lblDetail.text = detail;
		lblSubdetail.text = subdetail;
		lblValue.text = value;
		lblUnits.text = units;

		// The background is shown only on even rows. Its colour is set either way, so it is
		// already correct if a later Init passes isEven as true.
		sprBackground.gameObject.SetActive( isEven );
		sprBackground.color = UIManager.me.rowColourEven;
	}

	public void Clear()
	{
			lblGroup.text = string.Empty;
			lblDetail.text = string.Empty;
			lblSubdetail.text = string.Empty;
			lblValue.text = string.Empty;
			lblUnits.text = string.Empty;

			sprBackground.gameObject.SetActive( false );
	}

	private void OnClick()
	{
		// Rows without a lookup give no feedback at all: no bounce, no sound and no callback.
		if ( lookup == StatsLookup.None )
			return;

		var bounceTween = TweenScale.Begin( this.gameObject, 0.2f, new Vector3( 0.9f, 0.9f, 0.9f ));
		bounceTween.method = UITweener.Method.EaseInOut;
		EventDelegate.Add( bounceTween.onFinished, OnScaleFinished );
		UIManager.PlayButtonClick();
		mnuStats.OnStatsItemClick(this);

	}

	private void OnScaleFinished()
	{
		TweenScale.Begin( this.gameObject, 0.2f, new Vector3( 1, 1, 1 )).method = UITweener.Method.EaseInOut;
	}
}
