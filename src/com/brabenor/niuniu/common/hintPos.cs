/*
 * Hint positions: top 0, mid 1, button 2.
 */
namespace com.brabenor.niuniu.common
{
    public enum hintPos
    {
        top,
        mid,
        button,
    }
}
