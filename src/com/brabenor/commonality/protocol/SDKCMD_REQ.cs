using com.brabenor.socket;

namespace com.brabenor.commonality.protocol
{
    //client To server
    //SDK相关(鱼机所有页面)
    public enum SDKCMD_REQ
    {
        /// <summary>
        /// Requests in the 500 range are odd; each reply in SDKCMD_RESP is the request code plus
        /// one.
        /// </summary>
        HANDSHAKE = 1,		//握手
        LIVEPING = 99,		//心跳

        //复用
        GAME_INFO_REQ = 501,		//游戏基本信息
        GIFT_REGULAR_INFO_REQ = 503,		//定时送查询
        GIFT_REGULAR_APPLY_REQ = 505,		//定时送领取
        GIFT_CDKEY_REQ = 507,		//cdkey领取
        GIFT_DAILY_REQ = 509,		//每日送领取  eliminate
        PAY_ITEM_LIST_REQ = 511,		//充值选项列表
        PAY_PREPARE_REQ = 513,		//充值前请求查询
        PAY_REQ = 515,		//充值
        MALL_ITEM_LIST_REQ = 517,		//商城item列表
        MALL_ITEM_BUY_REQ = 519,		//购买item
        MALL_ITEM_BUY_HISTORY_REQ = 521,		//购买item历史记录
        MAIL_BOX_COUNT_REQ = 523,		//查看邮箱邮件数
        MAIL_BOX_REQ = 525,		//获取邮箱邮件
        MAIL_READ_REQ = 527,		//邮件签收
        USER_MODIFY_INFO_REQ = 529,		//修改玩家属性
        USER_SYNC_MONEY_REQ = 531,		//玩家数据更新
        GIFT_QIONGBI_QUERY_REQ = 533,		//破产救济查询
        GIFT_QIONGBI_REQ = 535,		//破产救济领取
        GIFT_FIRST_PAY_QUERY_REQ = 537,		//首冲礼包查询
        GIFT_FIRST_PAY_REQ = 539,		//首冲礼包领取
        USER_BROADCAST_REQ = 541,		//个人广播
        EXCHANGE_ITEM_LIST_REQ = 543,		//可兑换商品列表
        EXCHANGE_REQ = 545,		//兑换
        /// <summary>
        /// 552 and 554 break the odd pattern; their replies are 553 and 555.
        /// </summary>
        ACTIVITY_GIFT_NOTICE_REQ = 552,		//活动通知接口
        CMD_SEND_OUT_GOODS_REQ = 554,		//hall发送商品到fish;

        /// <summary>
        /// 560 and 562 are even; their replies are 561 and 563.
        /// </summary>
        USER_MOBILE_SEND_VERIFY_REQ = 560, //通用发送验证码
        USER_MOBILE_BIND_REQ = 562, //通用绑定手机

        //特殊服务器
        G1_MSG_CMD_GAME_EXTEND_BEGIN = 600,
        /// <summary>
        /// 600 + 10 = 610; the reply is 611.
        /// </summary>
        CMD_E8_MIRACLE_CARD_DEAL_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 10,
        /// <summary>
        /// 600 + 29 = 629; the reply is 630.
        /// </summary>
        CMD_E8_MIRACLE_CARD_DEAL_V3_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 29,
        CMD_E8_QUERY_WEAPON_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 12,
        CMD_E8_GIFT_DAILY_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 14,
        CMD_E8_DAILY_SIGN_IN_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 16,
        //任务模块C++请求
        TASK_LIST_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 1, // 任务列表请求
        TASK_APPLY_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 4, // 任务申请
        TASK_GIFT_APPLY_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 7, // 领取任务礼包请求
        /// <summary>
        /// 600 + 20 = 620; the reply is 621.
        /// </summary>
        E8_APPLY_VIP_GIFT_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 20,		//vip领取

        //顶层服务器请求
        CMD_E8_TRADE_WEAPON_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 23,	//顶层服务器 买炮
        CMD_E8_SET_WEAPON_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 25,	//顶层服务器买炮后 换炮

        CMD_E8_MAGIC_SIMPLE_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 31,    //简易变身
        /// <summary>
        /// Alias of CMD_E8_MAGIC_SIMPLE_REQ, so both names send code 631.
        /// </summary>
        CMD_E8_NEWBEE = CMD_E8_MAGIC_SIMPLE_REQ,    //新手赠送喇叭
    }
}
