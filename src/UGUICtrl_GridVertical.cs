using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UGUICtrl_GridVertical
{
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
		mLineNum = ItemNum / perLineNum + ((ItemNum % perLineNum != 0) ? 1 : 0);
		mGrid = grid;
		mCellHeight = grid.cellSize.y;
		mSpaceHeight = grid.spacing.y;
		mFloorHeight = mCellHeight + mSpaceHeight;
		mAllHeight = (mCellHeight + mSpaceHeight) * (float)(mLineNum - 1) + ((mLineNum < 1) ? 0f : mCellHeight);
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
				int num = i * perLineNum + j + mItemBeginIndex;
				if (num >= grid.transform.childCount)
				{
					continue;
				}
				gridRange.AddObj(grid.transform.GetChild(num).gameObject);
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
		float num = 1f - mSr.verticalNormalizedPosition;
		float num2 = mBeginCenterPos + (mEndCenterPos - mBeginCenterPos) * num;
		float num3 = num2 - mHalfHeight - (float)mFloatLineNum * mFloorHeight;
		float num4 = num2 + mHalfHeight + (float)mFloatLineNum * mFloorHeight;
		int num5 = (int)(num3 / mFloorHeight);
		int num6 = (int)(num4 / mFloorHeight);
		if (num5 < 0)
		{
			num5 = 0;
		}
		if (num6 >= mGridRanges.Count)
		{
			num6 = mGridRanges.Count - 1;
		}
		for (int i = num5; i <= num6; i++)
		{
			mGridRanges[i].Show();
		}
		if (mFirstShowFlag)
		{
			for (int j = num5; j <= num6; j++)
			{
				mFirstShowIndex.Add(j);
			}
		}
		int num7 = num5 - 1;
		int num8 = num6 + 1;
		if (num7 >= 0 && num7 < mGridRanges.Count)
		{
			mGridRanges[num7].Hide();
		}
		if (num8 >= 0 && num8 < mGridRanges.Count)
		{
			mGridRanges[num8].Hide();
		}
	}

	public void EndMaskNoViewSubItem()
	{
		mIsRunning = false;
		mGrid.enabled = true;
	}
}
