namespace com.brabenor.commonality
{
    /// <summary>
    /// 金币同步的原因 (ICommonalityCallback.OnSyncMoney)
    /// </summary>
    public enum SyncType
    {
        Start,
        Manual,
        Manual_Repair,
        Pay,
        Spend,
        Attendance,
        Bankrupt,
        Reguar,
        Mailbox,
        Task,
        VIP,
        Box,
        CBT,
        ExWeapon,
        Rank,
    }
}
