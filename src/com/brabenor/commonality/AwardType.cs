namespace com.brabenor.commonality
{
    /// <summary>
    /// 奖励类型; Gold, RMB, Coupon follow the task bonus_type numbers
    /// (PayloadTaskInfo.Task.BONUS_TYPE).
    /// </summary>
    public enum AwardType
    {
        Money,
        Gold,
        RMB,
        Coupon,
    }
}
