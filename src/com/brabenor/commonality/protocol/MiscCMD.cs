namespace com.brabenor.commonality.protocol
{
    public static class MiscCMD
    {
        /// <summary>
        /// 心跳, SDKCMD_REQ.LIVEPING
        /// </summary>
        public const ushort PING = (ushort)SDKCMD_REQ.LIVEPING;
    }
}
