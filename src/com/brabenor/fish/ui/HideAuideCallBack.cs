/*
 * Delegate type that takes one ArrowGuideType and returns nothing.
 */
namespace com.brabenor.fish.ui
{
    public delegate void HideAuideCallBack(ArrowGuideType type);
}
