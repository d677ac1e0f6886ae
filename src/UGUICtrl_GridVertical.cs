/*
 * Keeps only the rows of a vertical GridLayoutGroup that are near the visible mask of its parent
 * ScrollRect active. The constructor groups the grid's children into one GridRange per row and
 * derives the content height and the range the viewport centre can take. StartMaskNoViewSubItem
 * shows the rows in view and hides the rest; the owner then calls MaskNoBiewSubItemUpdate each
 * frame until EndMaskNoViewSubItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UGUICtrl_GridVertical
{
	/// <summary>
	/// Holds the GameObjects of one grid row so the whole row can be switched on or off together.
	/// </summary>
	private class GridRange
	{
		private List<GameObject> mObjs;

		public GridRange()
		{
            mObjs = new List<GameObject>();
		}

		public void AddObj(GameObject obj)
		{
			mObjs.Add(obj);
		}

		public void Show()
		{
			for (int i = 0; i < mObjs.Count; i++)
			{
				mObjs[i].SetActive(true);
			}
		}

		public void Hide()
		{
			for (int i = 0; i < mObjs.Count; i++)
			{
				mObjs[i].SetActive(false);
			}
		}
	}

	private GridLayoutGroup mGrid;

	private ScrollRect mSr;

	private float mAllHeight;

	private float mMaskHeight;

	private float mHalfHeight;

	private float mCellHeight;

	private float mSpaceHeight;

	private float mFloorHeight;

	private int mFloatLineNum;

	private int mItemBeginIndex;

	private int mLineNum;

	private List<GridRange> mGridRanges;

	private List<int> mFirstShowIndex;

	private bool mFirstShowFlag;

	private bool mIsRunning;

	private float mBeginCenterPos;

	private float mEndCenterPos;

	private int mDelayRun;

	public UGUICtrl_GridVertical(GridLayoutGroup grid, int ItemNum, int perLineNum, float maskHeight, int floatLineNum, int itemBeginIndex = 1)
	{
		// Row count is items per row rounded up; for example 10 items at 3 per row gives 3 + 1 = 4
		// rows.
		mLineNum = ItemNum / perLineNum + ((ItemNum % perLineNum != 0) ? 1 : 0);
		mGrid = grid;
		mCellHeight = grid.cellSize.y;
		mSpaceHeight = grid.spacing.y;
		mFloorHeight = mCellHeight + mSpaceHeight;
		// Content height is one cell-plus-spacing step per row gap plus a final cell; with cell
		// 100, spacing 10 and 4 rows it is 110 * 3 + 100 = 430.
		mAllHeight = (mCellHeight + mSpaceHeight) * (mLineNum - 1) + ((mLineNum < 1) ? 0f : mCellHeight);
		mMaskHeight = maskHeight;
		mFloatLineNum = floatLineNum;
		mSr = mGrid.transform.parent.GetComponent<ScrollRect>();
		mItemBeginIndex = itemBeginIndex;
		mGridRanges = new List<GridRange>();
		mFirstShowIndex = new List<int>();
		mFirstShowFlag = false;
		mIsRunning = false;
		for (int i = 0; i < mLineNum; i++)
		{
			GridRange gridRange = new GridRange();
			for (int j = 0; j < perLineNum; j++)
			{
				// Children before itemBeginIndex are skipped, and a short last row simply collects
				// fewer objects.
				int childIndex = i * perLineNum + j + mItemBeginIndex;
				if (childIndex >= grid.transform.childCount)
				{
					continue;
				}
				gridRange.AddObj(grid.transform.GetChild(childIndex).gameObject);
			}
			mGridRanges.Add(gridRange);
		}
		mHalfHeight = mMaskHeight / 2f;
		mBeginCenterPos = mHalfHeight;
		mEndCenterPos = mAllHeight - mHalfHeight;
	}

	public void StartMaskNoViewSubItem()
	{
		mIsRunning = true;
		mDelayRun = 0;
		mFirstShowIndex.Clear();
		mFirstShowFlag = true;
		// While the flag is set, the update pass records each row it shows, so HideItem hides
		// every row except those.
		_MaskNoBiewSubItemUpdate();
		HideItem();
		mFirstShowFlag = false;
	}

	public void ShowItem()
	{
		for (int i = 0; i < mGridRanges.Count; i++)
		{
			mGridRanges[i].Show();
		}
	}

	public void HideItem()
	{
		if (mFirstShowFlag)
		{
			for (int i = 0; i < mGridRanges.Count; i++)
			{
				if (!mFirstShowIndex.Contains(i))
				{
					mGridRanges[i].Hide();
				}
			}
			return;
		}
		for (int j = 0; j < mGridRanges.Count; j++)
		{
			mGridRanges[j].Hide();
		}
	}

	public void MaskNoBiewSubItemUpdate()
	{
		if (mIsRunning)
		{
			if (mDelayRun < 3)
			{
				mDelayRun++;
				// On the third call the GridLayoutGroup is disabled so it stops repositioning
				// children as rows are deactivated, and the call recurses once to run the first
				// culling pass.
				if (mDelayRun == 3)
				{
					mGrid.enabled = false;
					MaskNoBiewSubItemUpdate();
				}
			}
			else
			{
				_MaskNoBiewSubItemUpdate();
			}
		}
	}

	public void _MaskNoBiewSubItemUpdate()
	{
		// verticalNormalizedPosition is 1 at the top, so scrollRate runs from 0 at the top to 1 at
		// the bottom.
		float scrollRate = 1f - mSr.verticalNormalizedPosition;
		float centerPos = mBeginCenterPos + (mEndCenterPos - mBeginCenterPos) * scrollRate;
		float showTop = centerPos - mHalfHeight - mFloatLineNum * mFloorHeight;
		float showBottom = centerPos + mHalfHeight + mFloatLineNum * mFloorHeight;
		// Example: mask 200, the 430-high content above, floatLineNum 1, scrolled to the top:
		// centre 100, showTop -110 gives row -1, clamped to 0; showBottom 310 gives row 2, so rows
		// 0 to 2 show.
		int firstLine = (int)(showTop / mFloorHeight);
		int lastLine = (int)(showBottom / mFloorHeight);
		if (firstLine < 0)
		{
			firstLine = 0;
		}
		if (lastLine >= mGridRanges.Count)
		{
			lastLine = mGridRanges.Count - 1;
		}
		for (int i = firstLine; i <= lastLine; i++)
		{
			mGridRanges[i].Show();
		}
		if (mFirstShowFlag)
		{
			for (int j = firstLine; j <= lastLine; j++)
			{
				mFirstShowIndex.Add(j);
			}
		}
		// Only the single row just outside each edge is hidden per call; rows further out keep the
		// state earlier calls left them in.
		int lineAbove = firstLine - 1;
		int lineBelow = lastLine + 1;
		if (lineAbove >= 0 && lineAbove < mGridRanges.Count)
		{
			mGridRanges[lineAbove].Hide();
		}
		if (lineBelow >= 0 && lineBelow < mGridRanges.Count)
		{
			mGridRanges[lineBelow].Hide();
		}
	}

	public void EndMaskNoViewSubItem()
	{
		mIsRunning = false;
		mGrid.enabled = true;
	}
}
