namespace com.brabenor.commonality
{
    /// <summary>
    /// 首冲礼包状态, the server's state number (PayloadFirstPayQuery.state)
    /// </summary>
    public enum FirstPayState
    {
        None,
        NotPayed,
        Payed,
        Complete,
    }
}
