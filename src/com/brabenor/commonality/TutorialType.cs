namespace com.brabenor.commonality.inter
{
    //如何加新手教学+文件名填写 
    public enum TutorialType
    {
        /// <summary>
        /// The side comments list 1 &lt;&lt; value, so each entry can act as one bit in a mask;
        /// entries up to IAOD stay within 2^14.
        /// </summary>
        NBL = 0,		//1    new_bie_lobby
        GMTM,			//2    get_more_to_market
        PFE,			//4    practice_fee_explain
        NBGB,			//8    new_bie_give_bonus
        OPRA,			//16   open_promotion_remind_again
        NE,				//32   never_explain
        VIP_P,			//64   vipprivilege_pop
        BPP,			//128  bonus_pop_previliege
        CTM,			//256  charging_the_market
        GCT,			//512  get_charge_tips
        ACFM,			//1024 alert_charge_for_more
        APFM,			//2048 alert_play_for_more
        FOTSR,			//4096 alert_for_test
        NCCCF,			//8192 never_charge_cannot_compound_fish 2015/05/27
        IAOD,			//16384  login_from_other_device 2015/06/06

        /// <summary>
        /// Entries from here on continue counting from 15 with no bit value noted.
        /// </summary>
        ExitLobby, //新手出大厅
        ExitLobby2, //非新手出大厅
        FunFishMoneyNotEnough,//非新手 钱不够
        CMTZ, //clear materia to zero 2015/08/16
        ExitNeverGame, //exit while never game.
        TreasureGameExplain, //类似ExitLobby的提示，关于藏宝阁玩法的介绍，需要效果界面。
        Knapsack, //新手拿到第一个道具 背包出现的时候
        Lock,//新手第一尾锁定鱼 还需要提醒霸体
        Rage,//新手第一次狂暴
        LockFish,//锁定章教程
        RageFish,//狂暴章教程
        CrystalFish,//周筛选
        Normal,
        JingDianChang,
        /// <summary>
        /// Must stay last; its value equals the number of entries before it.
        /// </summary>
        TUTORIAL_TYPE_COUNT,
    }
}
