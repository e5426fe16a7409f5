// Stands in for NGUI's UITable (lays active children out on a grid of `columns`, each column as
// wide and each row as high as its largest child's widgets) and UIWrapContent (reuses a few rows
// for a long list, asking onInitializeItem to fill each with its real index).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>0 puts every child in one row.</summary>
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public Comparison<Transform> onCustomSort;

	/// <summary>Children that count, ordered by onCustomSort or else by name; equal names keep their child order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeInHierarchy) list.Add(t);
		}
		return StableSort(list, onCustomSort ?? ByName);
	}

	internal static int ByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }

	/// <summary>Ties keep their child order, so rows of one prefab name stay in the order they were added.</summary>
	internal static List<Transform> StableSort(List<Transform> list, Comparison<Transform> cmp)
	{
		return list.OrderBy(t => t, Comparer<Transform>.Create(cmp)).ToList();
	}

	/// <summary>
	/// Top-left aligned cells going right then down: a child's widget bounds (scaled by the child)
	/// start at its cell's top-left corner plus padding.
	/// </summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int n = list.Count;
		if (n == 0) return;
		int cols = columns > 0 ? columns : n;
		Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
		float[] colW = new float[cols], rowH = new float[(n + cols - 1) / cols];
		for (int i = 0; i < n; i++)
		{
			Transform t = list[i];
			bool any = false;
			NGUIMath.Collect(t, t.parent, !hideInactive, ref mins[i], ref maxs[i], ref any);
			mins[i] -= t.localPosition;
			maxs[i] -= t.localPosition;
			if (!any) mins[i] = maxs[i] = Vector3.zero;
			colW[i % cols] = Mathf.Max(colW[i % cols], maxs[i].x - mins[i].x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], maxs[i].y - mins[i].y);
		}
		float y = 0;
		for (int r = 0; r * cols < n; r++)
		{
			float x = 0;
			for (int c = 0; c < cols && r * cols + c < n; c++)
			{
				int i = r * cols + c;
				Vector3 pos = list[i].localPosition;
				pos.x = x + padding.x - mins[i].x;
				pos.y = -y - padding.y - maxs[i].y;
				list[i].localPosition = pos;
				x += colW[c] + padding.x * 2f;
			}
			y += rowH[r] + padding.y * 2f;
		}
	}

	protected void Start() { Reposition(); }
}

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	/// <summary>minIndex == maxIndex means no limit.</summary>
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal;
	// Public (NGUI has it protected) because the info list sets it to refill every row.
	public bool mFirstTime = true;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		mFirstTime = false;
	}

	/// <summary>Finds the clipping panel above and the scroll direction (vertical when there is no scroll view).</summary>
	protected virtual bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = null;
		for (Transform t = mTrans.parent; t != null && mPanel == null; t = t.parent) mPanel = t.GetComponent<UIPanel>();
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		mHorizontal = mScroll != null && mScroll.movement == UIScrollView.Movement.Horizontal;
		return mPanel != null;
	}

	public virtual void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		CollectChildren();
		if (mHorizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		ResetChildPositions();
	}

	public virtual void SortAlphabetically()
	{
		if (!CacheScrollView()) return;
		CollectChildren();
		mChildren = UITable.StableSort(mChildren, UITable.ByName);
		ResetChildPositions();
	}

	void CollectChildren()
	{
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; i++) mChildren.Add(mTrans.GetChild(i));
	}

	/// <summary>Row i goes to -i * itemSize (vertical) or i * itemSize (horizontal).</summary>
	protected virtual void ResetChildPositions()
	{
		for (int i = 0; i < mChildren.Count; i++)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
	}

	/// <summary>
	/// Moves each row that left the panel's clip by more than half the rows' span to the other end,
	/// when its new real index is within minIndex..maxIndex, and refills it.
	/// </summary>
	public virtual void WrapContent()
	{
		if (mPanel == null && !CacheScrollView()) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		float ext2 = extents * 2f;
		Vector3 center = new Vector3(mPanel.baseClipRegion.x + mPanel.clipOffset.x, mPanel.baseClipRegion.y + mPanel.clipOffset.y, 0f);
		for (Transform t = mTrans; t != mPanel.transform && t != null; t = t.parent) center -= t.localPosition;
		for (int i = 0; i < mChildren.Count; i++)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			float shift = distance < -extents ? ext2 : distance > extents ? -ext2 : 0f;
			if (shift != 0f)
			{
				if (mHorizontal) pos.x += shift; else pos.y += shift;
				int realIndex = Mathf.RoundToInt((mHorizontal ? pos.x : pos.y) / itemSize);
				if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
				{
					t.localPosition = pos;
					UpdateItem(t, i);
				}
			}
			else if (mFirstTime) UpdateItem(t, i);
		}
	}

	/// <summary>The real index is the row's position in item sizes (rows below the first are negative).</summary>
	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		int realIndex = Mathf.RoundToInt((mHorizontal ? item.localPosition.x : item.localPosition.y) / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}
}
