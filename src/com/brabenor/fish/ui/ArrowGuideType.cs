/*
 * ArrowGuideType values are single bits, so they can be combined with OR. GiftApply and HelpType
 * are plain sequential enums.
 */
namespace com.brabenor.fish.ui
{
    //枚举不是按照单挑处理 是可以叠加处理
    public enum ArrowGuideType
    {
        /// <summary>
        /// None is 32768, not 0, so it has its own bit and combines with the other flags like any
        /// of them.
        /// </summary>
        None = 32768,
        ChaoJiLiBao = 256,
        ChaoJiLiBaoAnNiu = 512,
        DuanWeiShengJi = 1024,
        DuanWeiShengJiAnNiu = 2048,
        ZhenZhuHaiWan = 4096,
        HaoJiao = 8192,
        JiangJunYu = 16384,
    }

    //没领取 领取指引 领取中
    public enum GiftApply
    {
        Waiting,
        ApplyArrow,
        Apply_ing,
    }

    public enum HelpType
    {
        FishType,
        ItemType,
        FeedBack,
        Announce,
        Setting,
        Close,
    }
}
