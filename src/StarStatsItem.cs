/*
 * Star-class counterpart of the planet statistic item. Init stores the star class and the value
 * text. A press shrinks the item, and release restores its scale and sends OnStarClassClick upward
 * with this item.
 */
using UnityEngine;

public class StarStatsItem : MonoBehaviour {

	public StarClass starCls;

	public UISprite sprIcon;
	public UILabel lblValue;

	public void Init(StarClass starCls, string value )
	{
		this.starCls = starCls;
		this.lblValue.text = value;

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
			SendMessageUpwards("OnStarClassClick", this );
		}
	}

}
