using System.Collections;
using LitJson;
using com.brabenor.account;
using com.brabenor.commonality;

/// <summary>
/// The signed-in player's data that the race and web requests send.
/// </summary>
public class PlayerMsg
{
    public static PlayerMsg instance;
    public static int PlayerId;
    public static string PlayerName = string.Empty;
    public static string PlayerIcon = string.Empty;
    public static string Token = string.Empty;
    public static string Rules = string.Empty;
    public static VIPType Viptype = VIPType.None;

    /// <summary>
    /// The game id from config_account (key "game").
    /// </summary>
    public static int GameID
    {
        get { return AccountManager.instance.game_config.game; }
    }

    public static PlayerMsg GetInstance()
    {
        if (instance == null)
            instance = new PlayerMsg();
        return instance;
    }

    /// <summary>
    /// Reads the GET_MATCH_LIST reply, {status, data:{list:[{raceTag, raceID, status, beginTime,
    /// finishTime}]}}, into MenuUIManager.GetMatchInfo(); raceTag 1, 2 and 3 are the daily, week
    /// and VIP match. A reply with a non-zero status changes nothing.
    /// </summary>
    public void AnalysisJson(string json)
    {
        JsonData o = JsonMapper.ToObject(json);
        if ((int)o["status"] != 0) return;
        JsonData list = o["data"]["list"];
        for (int i = 0; i < list.Count; i++)
        {
            JsonData race = list[i];
            GameInfo.Mode mode;
            switch (race["raceTag"].ToString())
            {
                case "1": mode = GameInfo.Mode.ROOM_TYPE_DAILYMATCH; break;
                case "2": mode = GameInfo.Mode.ROOM_TYPE_WEEKMATCH; break;
                case "3": mode = GameInfo.Mode.ROOM_TYPE_VIPMATCH; break;
                default: continue;
            }
            if (!MenuUIManager.GetMatchInfo().ContainsKey(mode))
                MenuUIManager.GetMatchInfo().Add(mode, new MatchInfo());
            MatchInfo info = MenuUIManager.GetMatchInfo()[mode];
            info.game_id = int.Parse(race["raceID"].ToString());
            info.game_status = int.Parse(race["status"].ToString());
            info.begin_time = ((IDictionary)race).Contains("beginTime") ? (string)race["beginTime"] : null;
            info.finish_time = ((IDictionary)race).Contains("finishTime") ? (string)race["finishTime"] : null;
        }
    }
}
