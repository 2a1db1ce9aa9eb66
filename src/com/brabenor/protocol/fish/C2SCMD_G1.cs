/*
 * Command codes for the G1 protocol. Requests and their responses sit in the same enum.
 */
namespace com.brabenor.protocol.fish
{
    public enum C2SCMD_G1
    {
        HANDSHAKE = 1,
        LIVEPING = 99,
        /// <summary>
        /// From here to GIFT_QIONGBI, each REQ is odd and its RESP is the next number. For example,
        /// GAME_INFO_REQ 501 pairs with GAME_INFO_RESP 502.
        /// </summary>
        GAME_INFO_REQ = 501,
        GAME_INFO_RESP = 502,
        GIFT_REGULAR_INFO_REQ = 503,
        GIFT_REGULAR_INFO_RESP = 504,
        GIFT_REGULAR_APPLY_REQ = 505,
        GIFT_REGULAR_APPLY_RESP = 506,
        GIFT_CDKEY_REQ = 507,
        GIFT_CDKEY_RESP = 508,
        GIFT_DAILY_REQ = 509,
        GIFT_DAILY_RESP = 510,
        PAY_ITEM_LIST_REQ = 511,
        PAY_ITEM_LIST_RESP = 512,
        /// <summary>
        /// From this point the numbers part from SDKCMD_REQ: PAY_REQ is 513 here but 515 there, and
        /// this enum has no PAY_PREPARE entry. Values past 511 therefore cannot be swapped between
        /// the two enums.
        /// </summary>
        PAY_REQ = 513,
        PAY_RESP = 514,
        MALL_ITEM_LIST_REQ = 515,
        MALL_ITEM_LIST_RESP = 516,
        MALL_ITEM_BUY_REQ = 517,
        MALL_ITEM_BUY_RESP = 518,
        MALL_ITEM_BUY_HISTORY_REQ = 519,
        MALL_ITEM_BUY_HISTORY_RESP = 520,
        MAIL_BOX_COUNT_REQ = 521,
        MAIL_BOX_COUNT_RESP = 522,
        MAIL_BOX_REQ = 523,
        MAIL_BOX_RESP = 524,
        MAIL_READ_REQ = 525,
        MAIL_READ_RESP = 526,
        USER_MODIFY_INFO_REQ = 527,
        USER_MODIFY_INFO_RESP = 528,
        USER_SYNC_MONEY_REQ = 529,
        USER_SYNC_MONEY_RESP = 530,
        GIFT_QIONGBI_REQ = 531,
        GIFT_QIONGBI_RESP = 532,
        GAME_BROADCAST_NOTIFY = 550,
        /// <summary>
        /// TABLE_TYPES_M1 and TABLE_TYPES_M2 share 1001, so the two names compare equal.
        /// </summary>
        TABLE_TYPES_M1 = 1001,
        TABLE_TYPES_M2 = 1001,
    }
}
