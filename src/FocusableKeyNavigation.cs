using UnityEngine;

public class FocusableKeyNavigation : UIKeyNavigation
{

    /// <summary>
    /// Static, so setting it stops key navigation on every instance, including the base move.
    /// </summary>
    public static bool isNeedPause = false;
    public UICamera.KeyCodeDelegate onNavigateAction;
    

    public override void OnNavigate(KeyCode key)
    {
        if (isNeedPause) {
            return;
        }

        // The callback runs before the base class moves the selection.
        if (onNavigateAction != null)
        {
            onNavigateAction(gameObject, key);
        }
        base.OnNavigate(key);
    }

    /// <summary>
    /// Items are taken in row-major order. A column count of 0 means one row. Outer links are
    /// copied first and grid-internal links override them. Any direction still null later points
    /// back at the item itself. Only item 0 starts selected, and a single-item grid takes only the
    /// first-item branch.
    /// </summary>
    public static void AttachKeyNavigation4Grid(UIGrid grid, int gridColumnsCount, NavTargetInfo outerNavInfo, UICamera.KeyCodeDelegate onNavigate)
    {

        int gridItemCount = grid.GetChildList().Count;
        Debug.Log("AttachGridItemsKeyNavigation to : gridItemCount= " + gridItemCount);
        for (int i = 0; i < gridItemCount; i++)
        {
            GameObject goGridItem = grid.GetChild(i).gameObject;
            NavTargetInfo gridItemNavTargetInfo = new NavTargetInfo(goGridItem);
            if (outerNavInfo != null)
            {
                gridItemNavTargetInfo.onDown = outerNavInfo.onDown;
                gridItemNavTargetInfo.onUp = outerNavInfo.onUp;
                gridItemNavTargetInfo.onLeft = outerNavInfo.onLeft;
                gridItemNavTargetInfo.onRight = outerNavInfo.onRight;
            }

            if (i == 0)
            { //是第一个网格：第一个网格只需要考虑向下、向右两个方向的指向
                if (gridItemCount > 1)
                {
                    if (gridColumnsCount > 1)
                    {
                        gridItemNavTargetInfo.onRight = grid.GetChild(i + 1).gameObject; //右 -> 就是网格的第二个项目
                    }

                    // With 3 columns and 5 items, item 0 goes down to item 3.
                    if ((gridColumnsCount > 0) && (gridItemCount > gridColumnsCount))
                    {
                        gridItemNavTargetInfo.onDown = grid.GetChild(i + gridColumnsCount).gameObject; //下 -> 就是网格第一列的下一个网格项
                    }

                    if (gridColumnsCount == 1)
                    { //只有一列
                        gridItemNavTargetInfo.onDown = grid.GetChild(i + gridColumnsCount).gameObject; //下 -> 就是网格第一列的下一个网格项
                    }


                    if (gridColumnsCount == 0)
                    { //只有一行
                        gridItemNavTargetInfo.onRight = grid.GetChild(i + 1).gameObject; //右 -> 就是网格的第二个项目
                    }
                    
                }
                AttachKeyNavigation(startsSelected: true, navInfo: gridItemNavTargetInfo, onNavigate: onNavigate);
            }
            else if (i == gridItemCount - 1)
            {  //是最后一个网格： 最后一个网格只需要考虑向上、向左两个方向的指向
                // Multi-column grids below may replace this with the outer left link when the last
                // item starts a row.
                gridItemNavTargetInfo.onLeft = grid.GetChild(i - 1).gameObject; //左方向：就是上一个网格项

                if (gridColumnsCount == 0)
                { //只有一行
                    gridItemNavTargetInfo.onLeft = grid.GetChild(i - 1).gameObject;
                }
                else if (gridColumnsCount > 1)
                { //有多列
                    // With 3 columns and 7 items, item 6 goes up to item 3.
                    if (i - gridColumnsCount >= 0)
                    {
                        gridItemNavTargetInfo.onUp = grid.GetChild(i - gridColumnsCount).gameObject; //上方向：上一行的同一列那个
                    }

                    // The last item fills its row, so right leaves the grid.
                    if (gridColumnsCount != 0 && (i + 1) % gridColumnsCount == 0 && outerNavInfo != null)
                    { //是“右侧第一列”:向右指向外边界
                        gridItemNavTargetInfo.onRight = outerNavInfo.onRight;
                    }

                    if (gridColumnsCount != 0 && i % gridColumnsCount == 0 && outerNavInfo != null)
                    { //是“左侧第一列”:向左指向外边界
                        gridItemNavTargetInfo.onLeft = outerNavInfo.onLeft;
                    }
                }
                else if (gridColumnsCount == 1)
                {  //具有一列
                    // In a single column, left and right stay on the item and override any outer
                    // links.
                    gridItemNavTargetInfo.onLeft = grid.GetChild(i).gameObject; //左方向：没有网格项，就指向自己
                    gridItemNavTargetInfo.onRight = grid.GetChild(i).gameObject; //右方向：没有网格项，就指向自己
                    gridItemNavTargetInfo.onUp = grid.GetChild(i - gridColumnsCount).gameObject; //上方向：上一行的同一列那个
                }

                AttachKeyNavigation(startsSelected: false, navInfo: gridItemNavTargetInfo, onNavigate: onNavigate);
            }
            else
            { //是中间的网格
                // First column of a row: left leaves the grid or stays put.
                if (gridColumnsCount != 0 && i % gridColumnsCount == 0)
                { //是“左侧第一列”
                    if (outerNavInfo != null)
                    {
                        gridItemNavTargetInfo.onLeft = outerNavInfo.onLeft;
                    }
                    else {
                        gridItemNavTargetInfo.onLeft = grid.GetChild(i).gameObject; //左：没有网格项
                    }
                }
                else
                {
                    gridItemNavTargetInfo.onLeft = grid.GetChild(i - 1).gameObject; //左：上一个网格项
                }

                if (gridColumnsCount != 0 && (i + 1) % gridColumnsCount == 0)
                { //是“右侧第一列”
                    // A null here later becomes a self-link, so right then does nothing on the
                    // row's last column.
                    gridItemNavTargetInfo.onRight = outerNavInfo != null ? outerNavInfo.onRight : null;
                }
                else
                {
                    gridItemNavTargetInfo.onRight = grid.GetChild(i + 1).gameObject; //右：下一个网格项
                }

                // With 4 columns, item 5 goes down to 9 if it exists and up to 1.
                if ((gridColumnsCount > 0) && (i + gridColumnsCount) < gridItemCount)
                { //下：有下一行，就指向下一行的同一列
                    gridItemNavTargetInfo.onDown = grid.GetChild(i + gridColumnsCount).gameObject;
                }

                if ((gridColumnsCount > 0) && (i - gridColumnsCount) >= 0)
                { //上： 有上一行，就只上一行的同一列
                    gridItemNavTargetInfo.onUp = grid.GetChild(i - gridColumnsCount).gameObject;
                }


                // In a single column, the item keeps the outer side links when given, otherwise it
                // stays on itself.
                if (gridColumnsCount == 1)
                { //只有一列
                    if (outerNavInfo == null || outerNavInfo.onLeft == null)
                    { //左：没有网格项，就指向自己
                        gridItemNavTargetInfo.onLeft = grid.GetChild(i).gameObject;
                    }

                    if (outerNavInfo == null || outerNavInfo.onRight == null)
                    { //右：没有网格项，就指向自己
                        gridItemNavTargetInfo.onRight = grid.GetChild(i).gameObject;
                    }
                }


                // First-row items go up to the outer target.
                if ((i >=0) && (i < gridColumnsCount) && outerNavInfo != null)
                { //第一行（上：外部导航）
                    gridItemNavTargetInfo.onUp = outerNavInfo.onUp;
                }

                AttachKeyNavigation(startsSelected: false, navInfo: gridItemNavTargetInfo, onNavigate: onNavigate);
            }
        }
    }

    /// <summary>
    /// Reuses the item's component or adds one. A null direction becomes a self-link, so that key
    /// keeps focus in place. Nothing is done for a null item, and each call replaces the navigate
    /// callback.
    /// </summary>
    protected static void AttachKeyNavigation(bool startsSelected, NavTargetInfo navInfo, UICamera.KeyCodeDelegate onNavigate)
    {
        var currentItem = navInfo.currentItem;
        if (currentItem != null)
        {
            FocusableKeyNavigation fkn = currentItem.GetComponent<FocusableKeyNavigation>();
            if (fkn == null)
            {
                currentItem.AddComponent<FocusableKeyNavigation>();
                fkn = currentItem.GetComponent<FocusableKeyNavigation>();
            }
            fkn.startsSelected = startsSelected;
            if (navInfo.onLeft != null)
            {
                fkn.onLeft = navInfo.onLeft;
            }
            else {
                fkn.onLeft = currentItem;
            }
            if (navInfo.onRight != null)
            {
                fkn.onRight = navInfo.onRight;
            }
            else {
                fkn.onRight = currentItem;
            }
            if (navInfo.onUp != null)
            {
                fkn.onUp = navInfo.onUp;
            }
            else {
                fkn.onUp = currentItem;
            }
            if (navInfo.onDown != null)
            {
                fkn.onDown = navInfo.onDown;
            }
            else
            {
                fkn.onDown = currentItem;
            }
            fkn.onNavigateAction = onNavigate;
        }
    }

}
