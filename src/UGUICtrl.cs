/*
 * Extension methods that size a GridLayoutGroup to its item count and find the scroll position
 * that shows one item. Both count rows as items divided by items per row, rounded up, and derive a
 * height from cellSize and spacing. pPerLineNum must not be zero.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UGUICtrl
{

    public static void FixedGridRange(this GridLayoutGroup grid, int pPerLineNum, int pSubItemNum)
    {
        int fCountLine = pSubItemNum / pPerLineNum;
        int pCountIndex;
        if (pSubItemNum % pPerLineNum == 0)
        {
            pCountIndex = 0;
        }
        else
        {
            pCountIndex = 1;
        }
        int fFloatLineNum = fCountLine + pCountIndex;

        // Example: 10 items at 3 per row give 4 rows. With a cell height of 100 and spacing of 20,
        // the height is 120*3+100 = 460. A single row gives the cell height.
        float fGridHeight = (grid.cellSize.y + grid.spacing.y) * (fFloatLineNum - 1) + (fFloatLineNum < 1 ? 0 : grid.cellSize.y);
        RectTransform scrollRect = grid.transform.parent.GetComponent<RectTransform>();
        if (fGridHeight < scrollRect.sizeDelta.y)
        {
            //不需要调整距离底边界的偏离值
            return;
        }
        Vector2 offsetMin = grid.GetComponent<RectTransform>().offsetMin;
        // Extends the grid's bottom edge below its parent by the overflow: a height of 460 against
        // a parent 300 high gives -160.
        offsetMin.y = -(fGridHeight - scrollRect.sizeDelta.y);
        grid.GetComponent<RectTransform>().offsetMin = offsetMin;
    }

    /// <summary>
    /// 获取滚动百分比
    /// </summary>
    public static float GetScrollViewRate(this GridLayoutGroup grid, int pPerLineNum, int pSubItemNum, int seeIndex, float maskHeight)
    {
        int fCountLine = pSubItemNum / pPerLineNum;
        int pCountIndex;
        if (pSubItemNum % pPerLineNum == 0)
        {
            pCountIndex = 0;
        }
        else
        {
            pCountIndex = 1;
        }
        int fFloatLineNum = fCountLine + pCountIndex;

        float fGridHeight = (grid.cellSize.y + grid.spacing.y) * (fFloatLineNum - 1) + (fFloatLineNum < 1 ? 0 : grid.cellSize.y);

        int subIndex = seeIndex / pPerLineNum;
        // This is the bottom of the row that holds seeIndex. Using the example above with mask 300
        // and seeIndex 7: the item is in row 2, so 240+100 = 340, which gives 1 - 40/160 = 0.75.
        // Rows that fit inside the mask return 1.
        float fCurPos = subIndex * (grid.cellSize.y + grid.spacing.y) + grid.cellSize.y;
        if (fCurPos < maskHeight)
        {
            return 1.0f;
        }
        return Mathf.Max(0, 1 - ((fCurPos - maskHeight) / (fGridHeight - maskHeight)));
    }

    /// <summary>
    /// 开始遮罩不需要显示的子节点
    /// </summary>
    public static void StartMaskNoViewSubItem(this GridLayoutGroup grid)
    {
        // Disabling the layout stops it from repositioning the children until EndMaskNoViewSubItem
        // enables it again.
        grid.enabled = false;
    }

    public static void MaskNoBiewSubItemUpdate(this GridLayoutGroup grid, int maskHeight, int floatLineNum)
    {
    }

    /// <summary>
    /// 停止目录遮罩
    /// </summary>
    public static void EndMaskNoViewSubItem(this GridLayoutGroup grid)
    {
        grid.enabled = true;
    }
}
