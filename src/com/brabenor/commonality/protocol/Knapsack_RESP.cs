using com.brabenor.socket;

namespace com.brabenor.commonality.protocol
{
    //server To client
    //背包相关
    public enum Knapsack_RESP
    {
        //共用的
        G1_MSG_CMD_GAME_BASE = 0,
        G1_MSG_CMD_GAME_EXTEND_BEGIN = 600,
        /// <summary>
        /// 600 + 28 = 628, answering request 627.
        /// </summary>
        CMD_E8_PACKAGE_LIST_RESP = G1_MSG_CMD_GAME_EXTEND_BEGIN + 28,


        /// <summary>
        /// Responses use even offsets from 2500, each one above its request.
        /// </summary>
        BAGITEM_MSG_CMD_GAME_BASE = 2500, //0x9C4	
        CMD_BAGITEM_QUERY_RECVINFO_RESP = BAGITEM_MSG_CMD_GAME_BASE + 2, //0x9C6	PACKAGE_ITEM_RECV_RESP	属性查询结果
        CMD_BAGITEM_GIVE_RESP = BAGITEM_MSG_CMD_GAME_BASE + 4, //0x9C8	PACKAGE_ITEM_SEND_RESP	赠送背包道具响应
        CMD_BAGITEM_CBT_QUICK_QUERY_RESP = BAGITEM_MSG_CMD_GAME_BASE + 6, //0x9CA	PACKAGE_ITEM_QUERY_CBT_QUICK_RESP	查询扫荡响应
        CMD_BAGITEM_CBT_QUICK_GO_RESP = BAGITEM_MSG_CMD_GAME_BASE + 8, //0x9CC	PACKAGE_ITEM_CBT_FINISH_QUICK_RESP	扫荡响应
        CMD_BAGITEM_BOX_OPEN_RESP = BAGITEM_MSG_CMD_GAME_BASE + 10, //0x9CE	PACKAGE_ITEM_BOX_OPEN_RESP	开箱子响应
        CMD_BAGITEM_BUY_PEARL_RESP = BAGITEM_MSG_CMD_GAME_BASE + 12, //0x9D0	PACKAGE_ITEM_BUY_PEARL_RESP	购买珍珠响应
        CMD_BAGITEM_SELL_PEARL_RESP = BAGITEM_MSG_CMD_GAME_BASE + 14, //0x9D2	PACKAGE_ITEM_SELL_PEARL_RESP	珍珠出售响应
        CMD_BAGITEM_BUY_WEAPON_RESP = BAGITEM_MSG_CMD_GAME_BASE + 16, //0x9D4	PACKAGE_ITEM_BUY_GUN_RESP	火炮购买响应
        CMD_BAGITEM_BUY_RICK_RESP = BAGITEM_MSG_CMD_GAME_BASE + 18, //0x9D6	PACKAGE_ITEM_EXC_RICH_RESP	兑换元宝响应
        CMD_BAGITEM_IDENTIFY_RESP = BAGITEM_MSG_CMD_GAME_BASE + 20, //0x9D8		鉴定箱子   PACKAGE_ITEM_IDENTIFY_RESP 
        CMD_BAGITEM_FORM_RESP = BAGITEM_MSG_CMD_GAME_BASE + 22, //0x9DA		合成宝箱响应  PACKAGE_ITEM_FORM_RESP
        /// <summary>
        /// Offset 30 is a server notice with no request; it sits outside the paired odd and even
        /// codes.
        /// </summary>
        CMD_BAGITEM_GIVE_ITEM_NOTIFY = BAGITEM_MSG_CMD_GAME_BASE + 30, //0x9E2		赠送ITEM通知 
        /// <summary>
        /// Declared after offset 30 but valued 2524; enum order does not follow numeric order.
        /// </summary>
        CMD_PAO_RANK_INFO_RESP = BAGITEM_MSG_CMD_GAME_BASE + 24, //0x9DC		炮塔升级查询返回 PAO_RANK_INFO_RESP
        CMD_PAO_RANK_UPGRADING_RESP = BAGITEM_MSG_CMD_GAME_BASE + 26, //0x9DE		炮塔升级返回  PAO_RANK_UPGRADING_RESP
        /// <summary>
        /// 2500 + 28 = 2528, answering request 2527.
        /// </summary>
        CMD_BAGITEM_BUY_ITEM_RESP = BAGITEM_MSG_CMD_GAME_BASE + 28, //0x9E0		背包购买单个道具升级返回

    }
}
