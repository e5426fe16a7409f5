using UnityEngine;

/// <summary>
/// A wrap content whose scroll bar and rows move together: moving the bar scrolls the list (the
/// few reused rows are laid out afresh at the new place), and wrapping the rows moves the bar.
/// The list runs downwards from the top, over maxIndex - minIndex rows.
/// </summary>
public class CustomUIWrapContent : UIWrapContent
{
    public UIScrollBar mScrollBar;
    private bool isSyncing = false;

    protected override void Start()
    {
        base.Start();
        if (mScrollBar != null) EventDelegate.Add(mScrollBar.onChange, OnScrollBarChange);
    }

    float ScrollRange()
    {
        return Mathf.Max(0f, (maxIndex - minIndex) * itemSize - mPanel.height);
    }

    /// <summary>
    /// A jump of the bar can pass more rows than exist, so rather than wrapping row by row the
    /// rows are placed from the first one in view.
    /// </summary>
    void OnScrollBarChange()
    {
        if (isSyncing || (mPanel == null && !CacheScrollView())) return;
        float offset = ScrollRange() * mScrollBar.value;
        // The view and its clip move in opposite directions, as a drag would move them.
        Vector3 pos = mPanel.transform.localPosition;
        mPanel.transform.localPosition = new Vector3(pos.x, offset, pos.z);
        mPanel.clipOffset = new Vector2(mPanel.clipOffset.x, -offset);
        int first = Mathf.Clamp(Mathf.FloorToInt(offset / itemSize), 0, Mathf.Max(0, maxIndex - minIndex - mChildren.Count));
        for (int i = 0; i < mChildren.Count; i++)
        {
            mChildren[i].localPosition = new Vector3(0f, -(first + i) * itemSize, 0f);
            UpdateItem(mChildren[i], i);
        }
    }

    public override void WrapContent()
    {
        base.WrapContent();
        if (mScrollBar == null || mPanel == null || ScrollRange() <= 0f) return;
        isSyncing = true;
        mScrollBar.value = Mathf.Clamp01(-mPanel.clipOffset.y / ScrollRange());
        isSyncing = false;
    }
}
