/*
 * Holds the caption label and icon sprite of one item; it has no behaviour of its own.
 */
using UnityEngine;

public class MeasureItem : MonoBehaviour {
	public UILabel lblCaption;
	public UISprite sprIcon;
}
