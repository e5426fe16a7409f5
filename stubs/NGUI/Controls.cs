// Stands in for NGUI's interactive controls: UIProgressBar/UISlider/UIScrollBar (value snapped to
// numberOfSteps, onChange), UIInput (value, onSubmit), UITextList, UIButton (onClick),
// UIScrollView and UIDragScrollView. Touch handling is the host's: it sets values and sends
// OnClick; the controls keep their state and run their callbacks as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	/// <summary>
	/// Reads snapped to numberOfSteps when it is above 1. Setting runs onChange only when the
	/// snapped value changed and the control is active, as NGUI does.
	/// </summary>
	public float value
	{
		get
		{
			float v = Mathf.Clamp01(mValue);
			if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return v;
		}
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			float before = this.value;
			mValue = v;
			if (before != this.value && current == null && enabled && gameObject.activeInHierarchy)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
	float mSize = 1f;
	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool hideInput;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	string mValue = string.Empty;
	string mDefaultText;

	/// <summary>The label shows the value, or its original placeholder text while the value is empty.</summary>
	public string value
	{
		get { Init(); return mValue; }
		set
		{
			Init();
			if (value == null) value = string.Empty;
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
		}
	}

	/// <summary>
	/// NGUI takes the placeholder from the label on the first get or set of the value, even one
	/// that changes nothing, so text a script writes into the label later is not taken for it.
	/// </summary>
	void Init()
	{
		if (mDefaultText == null && label != null) mDefaultText = label.text;
	}

	/// <summary>What the keyboard's Done key does: runs onSubmit while the input is active.</summary>
	public void Submit()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		EventDelegate.Execute(onSubmit);
	}
}

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;
	List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		UpdateLabel();
	}

	public void Clear()
	{
		mParagraphs.Clear();
		UpdateLabel();
	}

	/// <summary>The label (own or first child's, as NGUI picks it) shows every kept paragraph.</summary>
	void UpdateLabel()
	{
		if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	/// <summary>The click message NGUI's camera sends (the host sends it too).</summary>
	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

/// <summary>
/// Nothing is dragged here, so the view only remembers where its panel started: ResetPosition
/// puts the panel and its clip back there.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	// NGUI defaults to Horizontal; every list in this app scrolls vertically.
	public Movement movement = Movement.Vertical;
	Vector3 mStart;
	bool mStartKnown;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	protected void Awake()
	{
		mStart = transform.localPosition;
		mStartKnown = true;
	}

	public void ResetPosition()
	{
		if (!mStartKnown) Awake();
		transform.localPosition = mStart;
		UIPanel p = panel;
		if (p != null) p.clipOffset = Vector2.zero;
	}

	public void UpdatePosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}
