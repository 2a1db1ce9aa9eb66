namespace com.brabenor.tool
{
    /// <summary>
    /// 游戏协议包头: int userid, ushort gameid, ushort cmd, 共 PayloadHeadSize 字节 (ProtocolEx 读写)
    /// </summary>
    public class PayloadHead
    {
        public const int PayloadHeadSize = 8;

        public int userid;
        public ushort gameid;
        public ushort cmd;

        public PayloadHead(int userid, ushort gameid, ushort cmd)
        {
            this.userid = userid;
            this.gameid = gameid;
            this.cmd = cmd;
        }
    }
}
