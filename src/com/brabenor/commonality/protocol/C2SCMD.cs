namespace com.brabenor.commonality.protocol
{
    public enum C2SCMD
    {
        /// <summary>
        /// 补发未完成的支付订单; the same command as SDKCMD_REQ.PAY_REQ, answered by PAY_RESP
        /// </summary>
        C2S_PAY_GOOGLE_REQ = (int)SDKCMD_REQ.PAY_REQ,
    }
}
