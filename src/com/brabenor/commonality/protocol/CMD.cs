namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 渔场内的通用请求 (GameScene), numbered as C2SCMD_FISH
    /// </summary>
    public enum CMD
    {
        LEAVE = 1002,       //LEAVE_TABLE
        RELIEF = 1008,      //SYNC_MONEY, after a money change outside the table
        LINE = 1011,        //IMONLINE
        SyncTurret = 1100,  //V2_SWITCH_PAO
        SyncPower = 1103,   //V2_SYNC_VIPPAO
    }
}
