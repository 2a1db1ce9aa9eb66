namespace com.brabenor.commonality
{
    /// <summary>
    /// 通用界面/操作 (ICommonality.Action, Close, OnUIViewState)
    /// </summary>
    public enum CommonalityAction
    {
        None,
        Store,
        Knapsack,
        Mailbox,
        Mailbox_Query,
        Task,
        Attendance,
        FirstPay,
        Gift_Reguar,
        Relief,
        Relief_Query,
        Sync_Money,
        Sync_vip,
        VIP,
        Guizu,
        Turret,
        TurretData,
        Miracle,
        ModifyInfo,
        ModifyPhone,
        Option,
        Annoucement,
        NoticePanel,
        NotifyBindPhone,
        PlayOnPhone,
        ContactUs,
        GameInfo,
        GetTVAccount,
        HintDownload,
        RankingList,
        ReceivePrizes,
        RecordWin,
        RuleWin,
    }
}
