namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 背包道具的操作类型, sent by name in KnapsackItem.opt
    /// </summary>
    public enum OPT
    {
        UNKNOW,
        UPGRADE,
        CBT,
        PEA,
        BOX,
        WEP,
        RCH,
        SHT,
        HOR,
        SKL,
        MAT,
    }
}
