namespace com.brabenor.niuniu.common
{
    public enum PokerOperate
    {
        Bull,//出牛
        Bull_None,//没牛
        ExChange,//换牌
    }
}
