using com.brabenor.commonality;

/// <summary>
/// Thin wrapper that reports enum members to GameAnalytics by name.
/// </summary>
public class YouMengStatistical
{
    /// <summary>
    /// 统计事件的类型.
    /// </summary>
    public enum AnalyticsEventType
    {
        /// <summary>
        /// Values count up from 0 in declaration order, but only the member name is sent. Renaming
        /// a member changes the reported event, while reordering does not.
        /// </summary>
        Login=0,                // 登陆
        Login_Start,            // 登陆 - 登陆
        Login_Change,           // 登陆 - 切换
        Login_Help,             // 登陆 - 帮助
        Login_Back,             // 登陆 - 退出
        Login_Create,           // 登陆 - 创建角色
        Login_User,             // 登陆 - 添加账户

        Lobby,                  // 大厅
        Lobby_Practise,         // 大厅 - 初级
        Lobby_Normal,           // 大厅 - 中级
        Lobby_Thousand,         // 大厅 - 高级
        Lobby_Thethousand,      // 大厅 - 土豪
        Lobby_Info,             // 大厅 - 个人信息
        Lobby_Money,            // 大厅 - 银子
        Lobby_Rmb,              // 大厅 - 银两
        Lobby_Guizu,            // 大厅 - 贵族
        Lobby_Vip,              // 大厅 - vip
        Lobby_Miraclecard,      // 大厅 - 许愿卡
        Lobby_Firstpay,         // 大厅 - 首冲
        Lobby_Back,             // 大厅 - 退出
        Lobby_Help,             // 大厅 - 帮助
        Lobby_Attendance,       // 大厅 - 每日签到
        Lobby_Exercise,         // 大厅 - 每日练习
        Lobby_Task,             // 大厅 - 任务
        Lobby_Ranking,          // 大厅 - 排行
        Lobby_Exchange,         // 大厅 - 兑话费
        Lobby_Turret,           // 大厅 - 炮台
        Lobby_Stimulus,         // 大厅 - 刺激
        Lobby_Trumpet,          // 大厅 - 喇叭
        Lobby_Knapsack,         // 大厅 - 我的道具

        Guizu_Pay,              // 贵族 - 购买
        Guizu_Renewalfee,       // 贵族 - 续费

        Vip_Store,              // vip - 打开商城 

        First_Pay,              // 首次充值

        Miraclecard_Gold,       // 许愿卡 - 点击水晶
        Miraclecard_Takecard,   // 许愿卡 - 领取免费牌
        Miraclecard_Takecard_Ten,       //许愿卡 - 领取十倍牌
        Miraclecard_Takecard_Gold,  // 许愿卡 - 领取水晶牌
        Miraclecard_Takecard_Goldten,   // 许愿卡 - 领取十倍水晶牌

        Attendance_Getdouble,   // 签到 - 领取双倍

        Turret_Dicipao_Help,    //炮台 - 电磁炮 - 帮助
        Turret_Shoulijian_Help, //炮台 - 手雷剑 - 帮助
        Turret_Jiguangpao_Help,      //炮台 - 激光炮 - 帮助
        Turret_Sanguangpao_Help,    //炮台 - 散光炮 - 帮助
        Turret_Jiatelin_Help,       //炮台 - 加特林 - 帮助
        Turret_Jianongpao_Help,     //炮台 - 电浆炮 - 帮助
        Turret_Diancipao_Help_pay,    //炮台 - 电磁炮 - 帮助购买
        Turret_Shoulijian_Help_pay, //炮台 - 手雷剑 - 帮助购买
        Turret_Jiguangpao_Help_pay,      //炮台 - 激光炮 - 帮助购买
        Turret_Sanguangpao_Help_pay,    //炮台 - 散光炮 - 帮助购买
        Turret_Jiatelin_Help_pay,       //炮台 - 加特林 - 帮助购买
        Turret_Jianongpao_Help_pay,     //炮台 - 电浆炮 - 帮助购买
        Turret_Diancipao_pay,   // 炮台 - 电磁炮 - 购买
        Turret_Shoulijian_pay,  // 炮台 - 手雷剑 - 购买
        Turret_Jiguangpao_pay,  // 炮台 - 激光炮 - 购买
        Turret_Sanguangpao_pay, // 炮台 - 散光炮 - 购买
        Turret_Jiatelin_pay,    // 炮台 - 加特林 - 购买
        Turret_Jianongpao_pay,  // 炮台 - 电浆炮 - 购买
        Turret_Skill,           // 炮台 - 技能

        Store_Vip,              // 商城 - VIP

        Game_Autofire,          // 自动射击
        Game_Lock,              // 打开鱼潮锁定
        Game_GetMoney,          // 破产补助领取
        Game_GetMoney_Guizu,    // 跳转贵族
        Game_Turret,            // 炮台福利
        Game_Skin_Turret,       // 炮台皮肤单独购买
        Game_Store,             // 关闭补助活动 打开商城

        Game_Menu_Back,         // 菜单返回
        Game_Menu_Help,         // 菜单帮助
        Game_Menu_Trumpet,      // 菜单喇叭
        Game_Menu_Store,        // 菜单商城

        /// <summary>
        /// The subsidies popups send these three: Guizu from btn1 when rich is 0, Get from btn2,
        /// and Close from the close button and the back key.
        /// </summary>
        Game_Subsidies_Guizu,   // 关闭补助 领取鬼厨
        Game_Subsidies_Get,     // 关闭补助 跳转贵族
        Game_Subsidies_Close,   // 关闭补助 打洞

        Game_SubsidiesStore_Pay,     // 关闭补助后弹出商城 领取道具
        Game_SubsidiesStore_Store,   // 关闭补助后弹出商城 开通贵族
        Game_SubsidiesStore_Close,   // 关闭补助后弹出商城 关闭
    };

    /// <summary>
    /// Every click site calls this directly, with no batching or filtering by type.
    /// </summary>
    public static void AnalyticsEvent(AnalyticsEventType type)
    {
        // For a defined member, ToString gives its name. An undefined numeric value gives its
        // digits, and those are still sent.
        string eventName = type.ToString();
        if (!string.IsNullOrEmpty(eventName))
        {
			// The same null and -1 arguments go with every event.
			GameAnalytics.Event(eventName, null, -1);
        }
    }

}
