namespace com.brabenor.commonality
{
    /// <summary>
    /// 海盗事件, the number PayloadPriateEvent.type gives
    /// </summary>
    public enum PriateEvent
    {
        None = 0,
        Begin = 1,
        End = 2,
    }
}
