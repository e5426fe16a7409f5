/*
 * Shrinks the button while pressed, plays a click, then restores its size and reports the parent
 * TagItem as clicked.
 */
using UnityEngine;

public class TagItemButton: MonoBehaviour
{
	void OnPress(bool isDown)
	{
		if(isDown)
		{
			TweenScale.Begin(gameObject, 0.2f , new Vector3(0.9f,0.9f, 0.9f)).method = UITweener.Method.EaseInOut;
			UIManager.PlayButtonClick();
		}
		else
		{
			TweenScale.Begin(gameObject, 0.2f , new Vector3(1.0f,1.0f,1.0f)).method = UITweener.Method.EaseInOut;
			TagManager.OnTagClicked(transform.parent.GetComponent<TagItem>());
		}	
	}
}
