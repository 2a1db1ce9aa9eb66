namespace com.brabenor.commonality
{
    /// <summary>
    /// 首冲礼包状态, the server's state number (PayloadFirstPayQuery.state): 0 never paid, 2 paid
    /// </summary>
    public enum FirstPayState
    {
        None = 0,
        NotPayed = None,
        Payed = 2,
        Complete = 3,
    }
}
