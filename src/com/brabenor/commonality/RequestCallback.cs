namespace com.brabenor.commonality
{
    /// <summary>
    /// HTTP 请求 (KOWebRequest) 的结果回调
    /// </summary>
    public interface RequestCallback
    {
        void onSuccess(int cmd_id, string response);
        void onFailed(int cmd_id, int status, string error);
    }
}
