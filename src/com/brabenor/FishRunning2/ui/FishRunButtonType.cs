namespace com.brabenor.FishRunning2.ui
{
    public enum FishRunButtonType
    {
        Store,
        Help,
        History,
        Chat,
        Exit,
    }
}
