/*
 * Table button kinds, Store through History, numbered 0 to 4.
 */
namespace com.brabenor.niuniu.common.ui
{
    public enum ZJHButtonType
    {
        Store,
        Help,
        Chat,
        Exit,
        History
    }
}
