/*
 * Delegate type taking an ArrowGuideType; its signature matches HideAuideCallBack.
 */
namespace com.brabenor.fish.ui
{
    public delegate void ShowAuideCallBack(ArrowGuideType type);
}
