using com.brabenor.socket;

namespace com.brabenor.commonality.protocol
{
    //server To client
    //SDK相关
    public enum SDKCMD_RESP
    {
        /// <summary>
        /// Shares 99 with the LIVEPING request, so ping and pong use the same code.
        /// </summary>
        LIVEPONG = 99,		//心跳
        /// <summary>
        /// Codes 100 to 103 are server-pushed login states with no request.
        /// </summary>
        LOGIN_OK = 100,		//登陆成功
        NOT_LOGIN = 101,		//未登录
        NEED_UPDATE = 102,		//升级通知
        ANOTHER_LOGIN = 103,		//另一台机器登陆
        /// <summary>
        /// 800 lies outside every request range and signals insufficient balance.
        /// </summary>
        OUT_OF_RMB = 800,		//余额不足

        //复用
        GAME_INFO_RESP = 502,//游戏基本信息
        GIFT_REGULAR_INFO_RESP = 504,		//定时送查询
        GIFT_REGULAR_APPLY_RESP = 506,		//定时送领取
        GIFT_CDKEY_RESP = 508,		//cdkey领取
        GIFT_DAILY_RESP = 510,		//每日送领取
        PAY_ITEM_LIST_RESP = 512,		//充值选项列表
        PAY_PREPARE_RESP = 514,		//充值前请求查询
        PAY_RESP = 516,		//充值
        MALL_ITEM_LIST_RESP = 518,		//商城item列表
        MALL_ITEM_BUY_RESP = 520,		//购买item
        MALL_ITEM_BUY_HISTORY_RESP = 522,		//购买item历史记录
        MAIL_BOX_COUNT_RESP = 524,		//查看邮箱邮件数
        MAIL_BOX_RESP = 526,		//获取邮箱邮件
        MAIL_READ_RESP = 528,		//邮件签收
        USER_MODIFY_INFO_RESP = 530,		//修改玩家属性
        USER_SYNC_MONEY_RESP = 532,		//玩家数据更新
        GIFT_QIONGBI_QUERY_RESP = 534,		//破产救济查询
        GIFT_QIONGBI_RESP = 536,		//破产救济领取
        GIFT_FIRST_PAY_QUERY_RESP = 538,		//首冲礼包查询
        GIFT_FIRST_PAY_RESP = 540,		//首冲礼包领取
        USER_BROADCAST_RESP = 542,		//个人广播
        EXCHANGE_ITEM_LIST_RESP = 544,		//可兑换商品列表
        EXCHANGE_RESP = 546,		//兑换

        /// <summary>
        /// 550, 551 and 556 are pushed by the server without a request.
        /// </summary>
        GAME_BROADCAST_NOTIFY_RESP = 550,		//游戏广播
        ITEM_NOTIFY_RESP = 551,		//游戏物品消息
        ACTIVITY_GIFT_NOTICE_RESP = 553,		//活动通知
        CMD_SEND_OUT_GOODS_RESP = 555,		//向fish请求商品

        GAME_BROADCAST_EVENT_RESP = 556,		//游戏广播大海盗内容

        USER_MOBILE_SEND_VERIFY_RESP = 561, //通用发送验证码
        USER_MOBILE_BIND_RESP = 563, //通用绑定手机

        //特殊服务器
        G1_MSG_CMD_GAME_EXTEND_BEGIN = 600,
        /// <summary>
        /// 600 + 11 = 611, answering 610.
        /// </summary>
        CMD_E8_MIRACLE_CARD_DEAL_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 11,
        /// <summary>
        /// 600 + 30 = 630, answering 629.
        /// </summary>
        CMD_E8_MIRACLE_CARD_DEAL_V3_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 30,
        CMD_E8_QUERY_WEAPON_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 13,
        CMD_E8_GIFT_DAILY_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 15,
        CMD_E8_DAILY_SIGN_IN_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 17,
        //顶层服务器响应
        CMD_E8_TRADE_WEAPON_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 24,	//顶层服务器 买炮
        CMD_E8_SET_WEAPON_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 26,	//顶层服务器买炮后 换炮
        //任务模块C++响应
        TASK_LIST_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 2, // 任务列表响应
        /// <summary>
        /// 603 is pushed when a task completes; 606 reports a failed task apply.
        /// </summary>
        TASK_DONE_NOTICE = G1_MSG_CMD_GAME_EXTEND_BEGIN + 3, // 任务完成，客户端弹框显示领取
        TASK_APPLY_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 5, //任务领取响应
        TASK_APPLY_RESP_ERROR = G1_MSG_CMD_GAME_EXTEND_BEGIN + 6, // 任务领取返回错误
        TASK_GIFT_APPLY_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 8, // 领取任务礼包响应
        E8_APPLY_VIP_GIFT_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 21,		//vip领取
        /// <summary>
        /// 600 + 32 = 632, answering 631.
        /// </summary>
        CMD_E8_MAGIC_SIMPLE_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 32,    //简易变身
        GIFT_BROADCAST_NOTIFY_RESP = GAME_BROADCAST_NOTIFY_RESP,
    }

}
