/// <summary>
/// cmd ids of the race server requests (KOWebRequest.RACE_HOST_URI); 330 is the score upload.
/// </summary>
public static class RequestCmdConfig
{
    public const int RACE_DATA = 331;           //赛事状态与排名
    public const int RACE_TOP_TIME = 332;       //服务器时间
    public const int RACE_REWARD_LIST = 333;    //奖励列表
}
