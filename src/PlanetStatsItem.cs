/*
 * One tappable planet-class statistic. Init stores a mass and temperature class pair and shows the
 * given value text. Pressing shrinks the item, and releasing restores its scale and sends
 * OnPlanetClassClick upward with this item, so a parent can read the stored classes.
 */
using UnityEngine;

public class PlanetStatsItem : MonoBehaviour {

	public PlanetMassClass planetCls;
	public PlanetTempClass tempCls;

	public UISprite sprIcon;
	public UILabel lblValue;

	public void Init( PlanetMassClass planetCls, PlanetTempClass tempCls, string value )
	{
		this.planetCls = planetCls;
		this.tempCls = tempCls;

		lblValue.text = value;
	}

	private void OnPress( bool isDown )
	{
		if ( isDown )
		{
			TweenScale.Begin( this.gameObject, 0.2f, new Vector3(0.9f, 0.9f, 0.9f)).method = UITweener.Method.EaseInOut;
			UIManager.PlayButtonClick();
		}
		else
		{
			TweenScale.Begin( this.gameObject, 0.2f, new Vector3(1, 1, 1)).method = UITweener.Method.EaseInOut;
			SendMessageUpwards("OnPlanetClassClick", this );
		}
	}
}
