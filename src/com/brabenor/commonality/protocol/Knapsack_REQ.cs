using com.brabenor.socket;

namespace com.brabenor.commonality.protocol
{
    //client To server
    //背包请求
    public enum Knapsack_REQ
    {
        //共用的
        G1_MSG_CMD_GAME_BASE = 0,
        /// <summary>
        /// Extension commands start at 600; each code is this base plus an offset.
        /// </summary>
        G1_MSG_CMD_GAME_EXTEND_BEGIN = 600,
        /// <summary>
        /// Offset 27 gives 627; the matching response is 628.
        /// </summary>
        CMD_E8_PACKAGE_LIST_REQ = G1_MSG_CMD_GAME_EXTEND_BEGIN + 27,


        /// <summary>
        /// Bag commands count from 2500; requests use odd offsets, so 2500 + 1 is 2501.
        /// </summary>
        BAGITEM_MSG_CMD_GAME_BASE = 2500, //0x9C4	
        /// <summary>
        /// Each request at 2500 + n is answered by the code 2500 + n + 1 in Knapsack_RESP.
        /// </summary>
        CMD_BAGITEM_QUERY_RECVINFO_REQ = BAGITEM_MSG_CMD_GAME_BASE + 1, //0x9C5	PACKAGE_ITEM_RECV_REQ
        CMD_BAGITEM_GIVE_REQ = BAGITEM_MSG_CMD_GAME_BASE + 3, //0x9C7	PACKAGE_ITEM_SEND_REQ		背包物品赠送
        CMD_BAGITEM_CBT_QUICK_QUERY_REQ = BAGITEM_MSG_CMD_GAME_BASE + 5, //0x9C9		查询CBT快速扫荡 
        CMD_BAGITEM_CBT_QUICK_GO_REQ = BAGITEM_MSG_CMD_GAME_BASE + 7, //0x9CB		CBT快速扫荡  
        CMD_BAGITEM_BOX_OPEN_REQ = BAGITEM_MSG_CMD_GAME_BASE + 9, //0x9CD		开启箱子   PACKAGE_ITEM_BOX_OPEN_REQ
        CMD_BAGITEM_BUY_PEARL_REQ = BAGITEM_MSG_CMD_GAME_BASE + 11, //0x9CF			购买珍珠  
        CMD_BAGITEM_SELL_PEARL_REQ = BAGITEM_MSG_CMD_GAME_BASE + 13, //0x9D1			卖出珍珠	
        CMD_BAGITEM_BUY_WEAPON_REQ = BAGITEM_MSG_CMD_GAME_BASE + 15, //0x9D3			购买火炮	DJ现在没这东西
        CMD_BAGITEM_BUY_RICH_REQ = BAGITEM_MSG_CMD_GAME_BASE + 17, //0x9D5			兑换元宝		
        CMD_BAGITEM_IDENTIFY_REQ = BAGITEM_MSG_CMD_GAME_BASE + 19, //0x9D7			鉴定箱子		
        CMD_BAGITEM_FORM_REQ = BAGITEM_MSG_CMD_GAME_BASE + 21, //0x9D9			合成箱子		PACKAGE_ITEM_FORM_REQ
        CMD_PAO_RANK_INFO_REQ = BAGITEM_MSG_CMD_GAME_BASE + 23, //0x9DB			炮塔升级查询			PAO_RANK_INFO_REQ
        CMD_PAO_RANK_UPGRADING_REQ = BAGITEM_MSG_CMD_GAME_BASE + 25, //0x9DD			炮塔升级			PAO_RANK_UPGRADING_REQ
        /// <summary>
        /// 2500 + 27 = 2527, whose reply is 2528.
        /// </summary>
        CMD_BAGITEM_BUY_ITEM_REQ = BAGITEM_MSG_CMD_GAME_BASE + 27, //0x9DF			背包单道具出售			

    }
}
