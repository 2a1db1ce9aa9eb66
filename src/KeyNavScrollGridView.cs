using UnityEngine;

/// <summary>
/// Scroll view whose grid items get key navigation; moving the focus to an item outside the clip
/// scrolls until that item is inside.
/// </summary>
public class KeyNavScrollGridView : UIScrollView
{
    private UIGrid grid;

    public void AttachGridItemsKeyNavigation(UIGrid grid, int columns = 0, NavTargetInfo outer = null)
    {
        this.grid = grid;
        FocusableKeyNavigation.AttachKeyNavigation4Grid(grid, columns, outer, OnNavigate);
    }

    private void OnNavigate(GameObject go, KeyCode key)
    {
        UIKeyNavigation nav = go.GetComponent<UIKeyNavigation>();
        GameObject target = null;
        switch (key)
        {
            case KeyCode.UpArrow: target = nav.onUp; break;
            case KeyCode.DownArrow: target = nav.onDown; break;
            case KeyCode.LeftArrow: target = nav.onLeft; break;
            case KeyCode.RightArrow: target = nav.onRight; break;
        }
        UIPanel p = panel;
        if (target == null || p == null || target.transform.parent != grid.transform) return;
        // The visible window in the panel's space is the clip region moved by the clip offset.
        Vector3 pos = p.transform.InverseTransformPoint(target.transform.position);
        Vector4 clip = p.baseClipRegion;
        float cx = clip.x + p.clipOffset.x, cy = clip.y + p.clipOffset.y;
        float hw = Mathf.Max(0f, (clip.z - grid.cellWidth) / 2f), hh = Mathf.Max(0f, (clip.w - grid.cellHeight) / 2f);
        float dx = pos.x - Mathf.Clamp(pos.x, cx - hw, cx + hw);
        float dy = pos.y - Mathf.Clamp(pos.y, cy - hh, cy + hh);
        if (dx != 0f || dy != 0f)
            MoveRelative(new Vector3(-dx, -dy, 0f));
    }
}
