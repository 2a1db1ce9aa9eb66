/*
 * Table commands numbered one apart, from ENTER_TABLE 2001 to VIEW_HIS 2012, clear of the G1
 * codes.
 */
namespace com.brabenor.protocol.fish
{
    public enum M4_C2SCMD
    {
        ENTER_TABLE = 2001,
        LEAVE_TABLE = 2002,
        IAM_ONLINE = 2003,
        BET = 2004,
        BANKER_LIST = 2005,
        APPLY_BANKER = 2006,
        ADD_MONEY = 2007,
        OFF_BANKER = 2008,
        SYNC_MONEY = 2009,
        SYNC_TABLE_INFO = 2010,
        CHECK_USER_IS_EXIST = 2011,
        VIEW_HIS = 2012,
    }
}
