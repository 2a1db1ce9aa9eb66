namespace com.brabenor.commonality
{
    /// <summary>
    /// GameTimeHelper 倒计时的回调
    /// </summary>
    public interface TimeCallback
    {
        void onBack(string str, GameTimeHelper.State state, GameInfo.Mode mode);
    }
}
