using UnityEngine;

/// <summary>
/// Key-navigation targets of one item: where up, down, left and right lead from currentItem.
/// </summary>
public class NavTargetInfo
{
    public GameObject currentItem;
    public GameObject onUp;
    public GameObject onDown;
    public GameObject onLeft;
    public GameObject onRight;

    public NavTargetInfo(GameObject currentItem)
    {
        this.currentItem = currentItem;
    }
}
