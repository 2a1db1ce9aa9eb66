/*
 * Drives the fish game's lobby menu. On wake it wires the logo, lobby, race and mode-selection
 * views, then switches between the login, lobby and race screens. Each mode button leads either to
 * a money or level check before entering a room, or to a race status lookup. Choosing a race posts
 * two web requests with this object as callback. onSuccess fills the static match_info entry for
 * the last selected race type, then shows the race view at once or first chains a reward-list
 * request, depending on the returned match status. Room entry goes through GameIntoTest, which
 * either starts the game through Menu or shows a message whose callback, NotIntoHome, may open the
 * store.
 */
using NewbeeState = com.brabenor.commonality.protocol.PayloadGameInfo.NewBeeState;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.fish.ui;
using com.brabenor.account;
using com.brabenor.config;
using com.brabenor.game.fish;
using com.brabenor.lobby;
using com.brabenor.protocol.fish;
using com.brabenor.ui;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using Antares.QRCode;
using UnityEngine.UI;
using LitJson;
public class MenuUIManager : UIManager, RequestCallback
{
    /// <summary>
    /// Pairs a marker object with a per-entry switch. SetActive only reaches the object when
    /// is_switch is set, so entries with is_switch false keep the state the scene gave them,
    /// whatever SetSuperscript asks for.
    /// </summary>
    [Serializable]
    public class UISuperscript
    {
        public GameObject go;
        public bool is_switch;
        public void SetActive(bool active)
        {
            if (go != null && is_switch)
                go.SetActive(active);
        }
    }

    public LobbyAnimManager anim_lobby;
    public UISelectGameButtonView select_btn;
    public UISelectRaceButtonView race_btns;
    public LobbyHomeModeUIView view_homebtn;
    [SerializeField]
    private LookingForStimulusUIView stimulus_btn;
    public ArrowGuideUIView view_guide;
    [SerializeField]
    private GameObject toturial_hint;

    public FlagData flags;

    public MenuMoneyIconAnim money_anim;

    [SerializeField]
    private LogoUIView view_logo;
    [SerializeField]
    private LobbyUIView view_lobby;

    public RaceUIView view_race;
    [SerializeField]
    private AccountInfoView view_info;

    /// <summary>
    /// Marker entries driven together by SetSuperscript. A null array or null entries are skipped
    /// there.
    /// </summary>
    [SerializeField]
    private UISuperscript[] ui_superscript;
    /// <summary>
    /// Race type from the most recent ShowRace call. onSuccess and onFailed read it to pick the
    /// match_info entry and the view to update. If a second race is chosen before the first reply
    /// arrives, that reply is stored and shown under the second race's mode.
    /// </summary>
    private UISelectGameButtonView.SelectType selecttype = UISelectGameButtonView.SelectType.Race_Daily;

    private System.Action<GameInfo.Mode> fun;

    public LobbyUIController controller_lobby;
    public RaceUIController controller_race;

    /// <summary>
    /// Reset to false whenever the lobby or the race menu is shown.
    /// </summary>
    [NonSerialized]
    public bool miraclecard_ing;

    /// <summary>
    /// Lets InitButtonState do its work once per lobby or race entry. ShowLobby and
    /// ShowRaceAndHideOther set it back to true, and InitButtonState clears it.
    /// </summary>
    private bool initbutton_state = true;

    public bool upToVip = false;

    /// <summary>
    /// Static, so the last value from SwitchForIsShiledPlayForPhone outlives this object and is
    /// applied again in OnAwake.
    /// </summary>
    private static bool is_shieled = false;

    /// <summary>
    /// Static flag that tells OnHandBackLogin the race view is open. It is set when a race view is
    /// shown and cleared by BackToRaceButtons and BackToLobbyHomeButtons.
    /// </summary>
    private static bool israceviewshow = false;

    /// <summary>
    /// Filled on the first IsFirstUpToVip call, because it is built from
    /// Application.persistentDataPath.
    /// </summary>
    private static string VIPDATAPATH = null;

    /// <summary>
    /// Set in OnAwake; getInstance returns it. Callers that run before this object wakes get null.
    /// </summary>
    public static MenuUIManager instance;
    /// <summary>
    /// Shared across instances and keyed by match mode. The entry for a race mode, with its
    /// game_id, must exist before ShowRace runs, because ShowRace reads it through the indexer.
    /// </summary>
    public static Dictionary<GameInfo.Mode, MatchInfo> match_info;
    /// <summary>
    /// Creates the dictionary on first use, so callers never get null. No shown code removes
    /// entries.
    /// </summary>
    public static Dictionary<GameInfo.Mode, MatchInfo> GetMatchInfo()
    {
        if (match_info == null)
            match_info = new Dictionary<GameInfo.Mode, MatchInfo>();
        return match_info;
    }
    protected override void OnStart()
    {

    }
    protected override void OnUpdateS1()
    {

    }
    /// <summary>
    /// Initialises the child views before registering callbacks on them and creates both
    /// controllers hidden. It ends by showing the logo screen, so the menu starts in the Login
    /// state.
    /// </summary>
    protected override void OnAwake()
    {
        instance = this;
        // Called only to create the shared instances; the returned objects are discarded.
        PlayerMsg.GetInstance();
        GameTimeHelper.GetInstance();
        money_anim.Init();
        select_btn.Init();
        race_btns.Init();
        stimulus_btn.Init();
        view_homebtn.Init(HomeModeSelectButton);

        // Each controller receives its view and this manager and is hidden right away, so neither
        // lobby nor race is visible until ShowLobby or a race reply shows it.
        controller_lobby = new LobbyUIController(view_lobby, this);
        controller_lobby.Hide();

        controller_race = new RaceUIController(view_race, this);
        controller_race.Hide();

        // The logo's buttons route to OpenCommonalityUI and ShowHelp, and its terms link routes to
        // OpenWebview.
        view_logo.RegistBtn(OpenCommonalityUI, ShowHelp);

        view_logo.RegistTermsOfService(OpenWebview);

        select_btn.RegistClickFun(SelectButton);
        race_btns.RegistClickFun(SelectButton);
        // The stimulus view gets the one-argument OnGameSelect for picking a mode and
        // CloseStimulus for closing.
        stimulus_btn.RegistClickFun(OnGameSelect, CloseStimulus);

        ShowLogo();

        // These are the starting button and flag states. ShowLobby applies the home button and
        // lock state again through ExchangeSwitchTest.
        view_homebtn.SetLockJingjiState(false);
        view_homebtn.DianWanChengBtnActive(true);

        flags.FlagExerciseActive(true);

        flags.FlagTaskActive(GlobalUI.flag_switch.switch_task);

        flags.FlagMailActive(GlobalUI.flag_switch.switch_mail);

        ToturialHintActive(false);

        // Restores the last selected game on both button rows. InitButtonState can override this
        // once per lobby entry.
        select_btn.InitButtonState(GlobalUI.pre_select_game);
        race_btns.InitButtonState(GlobalUI.pre_select_game);

        if (view_guide)
        {
            view_guide.InitData();
        }

        // Through LobbyAnimCallBack, a paused lobby animation shows the arrow guide and a playing
        // one hides it.
        anim_lobby.RegistCallBack(LobbyAnimCallBack);

        //是否开启小喇叭
        GlobalUI.instance.SetTrumpetFlagActive(flags.flag_trumpet, GlobalUI.flag_switch.switch_trumpet);
        // Applies the static shield flag again, since SwitchForIsShiledPlayForPhone may have set
        // it before this object woke.
        SetShieldPlayForPhone(is_shieled);
    }
    /// <summary>
    /// Maps the three race modes to their button types; any other mode falls back to Race_Daily.
    /// For those three pairs it is the inverse of SwithSelectTypeToMode.
    /// </summary>
    public UISelectGameButtonView.SelectType GetSelectType(GameInfo.Mode mode)
    {
        switch (mode)
        {
            case GameInfo.Mode.ROOM_TYPE_DAILYMATCH:
                return UISelectGameButtonView.SelectType.Race_Daily;
            case GameInfo.Mode.ROOM_TYPE_WEEKMATCH:
                return UISelectGameButtonView.SelectType.Race_Week;
            case GameInfo.Mode.ROOM_TYPE_VIPMATCH:
                return UISelectGameButtonView.SelectType.Race_Vip;
        }
        return UISelectGameButtonView.SelectType.Race_Daily;
    }
    // 绘制循环 每帧执行

    public void onUpdateS()
    {

        // Polled once per call. The lobby view decides what the back key does.
        if (GamePadUtils.IsBackKeyDown())
        {
            //退出
            view_lobby.onBackKeyDown();
        }

    }

    /// <summary>
    /// True only while the stimulus view is active.
    /// </summary>
    public bool haseBoxShown()
    {
        if (stimulus_btn.activeSelf)
        {
            return true;
        }
        return false;
    }

    public void closeBox()
    {
        if (stimulus_btn.activeSelf)
        {
            stimulus_btn.closeView();
        }
    }

    // 菜单动画 播放 和 暂停
    private void LobbyAnimCallBack(bool play)
    {
        // play false means the lobby animation is stopped, so the guide arrow shows; play true
        // hides it. Nothing happens when no guide view is assigned.
        if (view_guide)
        {
            if (!play)
                view_guide.Show();
            else
                view_guide.Hide();
        }
    }

    // 关闭 激情开抢界面
    private void CloseStimulus(bool show_stimulus)
    {
        // Registered as the stimulus view's close callback. With show_stimulus false the home row
        // returns; otherwise only the animation state changes.
        anim_lobby.Play(show_stimulus);
        if (!show_stimulus)
            view_homebtn.Show();
    }

    // 菜单 update
    internal void OnUpdate(float deltaTime)
    {
        select_btn.OnUpdate(deltaTime);
        race_btns.OnUpdate(deltaTime);
    }

    // 是否显示新手引导提示

    internal void ToturialHintActive(bool active)
    {
    }

    // 设置 红点显示激活
    internal void SetSuperscript(bool active)
    {
        // A null array or null entries are skipped, and each entry still applies its own is_switch
        // check.
        if (ui_superscript != null)
            foreach (UISuperscript us in ui_superscript)
                if (us != null) us.SetActive(active);
    }

    // 进入账号前界面
    internal void ShowAccountLogin()
    {
        // Showing the logo first puts the state into Login before the controllers are hidden and
        // the account screen opens.
        ShowLogo();

        Menu.instance.ReFishAnim();// 播放 菜单 鱼盘 动画

        GlobalObject.isStartGame = false;// 停止游戏

        GlobalUI.instance.CloseAllBox();

        controller_lobby.Hide();
        controller_race.Hide();
        GlobalUI.instance.FreeAllDigital();// 释放所有赚金币动画对象到对象池

        // Login and connect results are delivered to Menu, not to this class.
        AccountManager.instance.Show(Menu.instance.OnLogin, GlobalUI.instance.com.GetPlatform(), Menu.instance.OnLoginConnect);
    }

    private void ShowLogo()
    {
        // A level start is recorded only when leaving the lobby state, because the next line
        // overwrites the state with Login.
        if (GlobalObject.fish_game_state == FishGameState.Menu)
            GameAnalytics.LevelStart((30).ToString());

        GlobalObject.fish_game_state = FishGameState.Login;// 设置 界面状态为登陆状态
        view_logo.SetLogo();// 显示 登陆背景
        view_logo.Show();
        // Turns on the server buttons drawn in OnGUI while the login screen is up; ShowLobby turns
        // them off again.
        login_open_ip = true;
    }

    // 进入大厅界面
    internal void ShowLobby(GameAccount account)
    {
        // Resets the per-visit flags so InitButtonState runs again on this lobby entry, then moves
        // the state to Menu.
        GlobalUI.is_receive_relie = true;// 发射小鱼界面 不改变outmap的状态

        miraclecard_ing = false;

        initbutton_state = true;

        anim_lobby.ResumePoint();// 恢复动画状态

        GlobalUI.instance.CloseAllBox();

        GlobalObject.instance.SetCurrentAccount(account);

        view_logo.Hide();

        // From here on, socket replies are routed as menu events, matching the Menu state set
        // next.
        GlobalObject.fsb_evt = FishSocketBackEvent.Menu;

        GlobalObject.fish_game_state = FishGameState.Menu;

        GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Mailbox_Query);// 进入大厅邮箱查状态

        GameAnalytics.LevelStart((20).ToString());

        // Applies the server switches from the game info. When payload_gameinfo is false, the
        // exchange, mail, ranking and first-pay items are hidden whatever the other switches say.
        ExchangeSwitchTest(GlobalObject.g_switch.payload_gameinfo);

        Menu.instance.SendActivityGifiNottce();

        YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby);

        login_open_ip = false;

        // The controller is shown before the config files are read, and the files are read again
        // on every lobby entry.
        controller_lobby.Show();

        //进入大厅读取游戏配置信息
        com.brabenor.config.GameConfig.ReadText();
        TreasureConfig.ReadText();
        BuildPathPoint.PathConfig.ReadText("path_treasure.xml");
    }

    /// <summary>
    /// 进入比赛
    /// </summary>
    internal void ShowRace(UISelectGameButtonView.SelectType type)
    {
        // Stored first, because both replies handled in onSuccess use selecttype to find their
        // match_info entry.
        selecttype = type;

        UICommonality.instance.ShowConnect(true, string.Empty);

        //请求比赛的状态
        Dictionary<string, object> mypara = new Dictionary<string, object>();
        mypara.Add("user_id", PlayerMsg.PlayerId);
        mypara.Add("game_id", PlayerMsg.GameID);
        // Reads match_info through the indexer, so the mode mapped from this race type must
        // already have an entry with its game_id.
        mypara.Add("match_id", GetMatchInfo()[SwithSelectTypeToMode(type)].game_id);
        // Posts with this object as RequestCallback. The reply arrives in onSuccess under
        // RACE_DATA, or in onFailed.
        KOWebRequest.instance.requestKoServerPost(RequestCmdConfig.RACE_DATA, KOWebRequest.RACE_HOST_URI, mypara, this);

        //请求准点比赛开始发射的时间
        Dictionary<string, object> mypara1 = new Dictionary<string, object>();
        mypara1.Add("user_id", PlayerMsg.PlayerId);
        mypara1.Add("match_id", GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_id);
        // A second request for server time. onSuccess stores its offset from the local clock in
        // difference.
        KOWebRequest.instance.requestKoServerPost(RequestCmdConfig.RACE_TOP_TIME, KOWebRequest.RACE_HOST_URI, mypara1, this);
    }

    //显示赛程比赛菜单
    public void ShowRaceAndHideOther(UISelectGameButtonView.SelectType type,RaceUIController.PlayerState state)
    {
        // Does the same reset as ShowLobby but hides the lobby controller and shows the race
        // controller in the given player state. Setting israceviewshow makes the back key return
        // to the race buttons.
        GlobalUI.is_receive_relie = true;// 发射小鱼界面 不改变outmap的状态

        miraclecard_ing = false;
        GlobalObject.fish_game_state = FishGameState.Menu;

        initbutton_state = true;

        anim_lobby.ResumePoint();// 恢复动画状态

        GlobalUI.instance.CloseAllBox();

        view_logo.Hide();
        controller_lobby.Hide();
        controller_race.ShowRace(type, state);
        israceviewshow = true;
    }
   

    //网络请求回调
    public void onSuccess(int cmd_id, string response)
    {
        // Three commands are handled in separate if blocks, and a cmd_id that matches none of them
        // is ignored. Each block reads status and treats any value other than 0 as failure.
        UnityEngine.Debug.LogWarning("cmd_id" + cmd_id + "response:" + response);
        if (cmd_id == RequestCmdConfig.RACE_DATA)
        {
            // Fields are read with direct casts, so every key read below must be present and hold
            // the cast type.
            JsonData o = JsonMapper.ToObject(response);
            int status = (int)o["status"];
            if (status == 0)
            {
                JsonData data = o["data"];
                int errno = (int)data["errno"];
                string game_rule = (string)data["rules"];
                int game_status = (int)data["status"];
                int is_received= (int)data["is_received"];
                JsonData my_rank = data["my_rank"];
                int value = (int)my_rank["value"];
                int rank = (int)my_rank["rank"];
                JsonData reward = my_rank["reward"];
                // The rank info and reward are replaced on each reply, so reward data from an
                // earlier reply does not carry over. The award fields stay null when the reward
                // array is empty.
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo = new MatchInfo.RankInfo();
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.reward = new MatchInfo.Reward();
                if (reward.Count > 0)
                {
                    GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.reward.award_name = (string)reward[0]["elementName"];
                    GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.reward.url_pic = (string)reward[0]["img"];
                }

                if (GetMatchInfo().ContainsKey(SwithSelectTypeToMode(selecttype)))
                {
                    // game_status chooses the path below. Status 0 or 1, or 2 without a rank,
                    // fetches rewards first. Status 2 with a rank, or 3 or 4, shows the race view
                    // at once.
                    GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status = game_status;
                }
                else
                {
                    MatchInfo info = new MatchInfo();
                    info.game_status = game_status;
                    GetMatchInfo().Add(SwithSelectTypeToMode(selecttype), info);
                }

                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_rule = game_rule;
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].is_received = is_received;
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.UserID = PlayerMsg.PlayerId;
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.username = PlayerMsg.PlayerName;
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.avatar = PlayerMsg.PlayerIcon;
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.rank = rank;
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.value = value;

                // A rank of 0 marks the player as not joined in this match.
                if (rank == 0)
                    GetMatchInfo()[SwithSelectTypeToMode(selecttype)].userisjoin = false;
                else
                    GetMatchInfo()[SwithSelectTypeToMode(selecttype)].userisjoin = true;

                // With status 1 the entry keeps whatever top-player list it already had; any other
                // status rebuilds the list from rank_list.
                if (GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status != 1)
                {
                    GetMatchInfo()[SwithSelectTypeToMode(selecttype)].topplayer = new List<MatchInfo.RankInfo>();
                    JsonData topranklist = data["rank_list"];
                    for (int i = 0; i < topranklist.Count; i++)
                    {
                        int user_id = (int)topranklist[i]["user_id"];
                        string username = (string)topranklist[i]["nickname"];
                        string avatar = (string)topranklist[i]["avatar"];
                        int _rank = (int)topranklist[i]["rank"];
                        int _value = (int)topranklist[i]["value"];
                        // A reward is optional per row, and rows without one use the constructor
                        // that takes no Reward.
                        if (topranklist[i]["reward"].Count > 0)
                        {
                            string _award_name = (string)topranklist[i]["reward"][0]["elementName"];
                            string _url_pic = (string)topranklist[i]["reward"][0]["img"];
                            GetMatchInfo()[SwithSelectTypeToMode(selecttype)].topplayer.Add(new MatchInfo.RankInfo(user_id, username, avatar, _rank, _value, new MatchInfo.Reward(_award_name, _url_pic)));
                        }
                        else
                        {
                            GetMatchInfo()[SwithSelectTypeToMode(selecttype)].topplayer.Add(new MatchInfo.RankInfo(user_id, username, avatar, _rank, _value));
                        }
                       
                    }
                }
                if (GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status == 0 || GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status == 1)
                {
                    // Example: status 0 stores RaceBefore and posts RACE_REWARD_LIST. The race
                    // view opens only when that reply arrives, using the race_state stored here.
                    race_state = RaceUIController.PlayerState.RaceBefore;
                    Dictionary<string, object> mypara1 = new Dictionary<string, object>();
                    mypara1.Add("user_id", PlayerMsg.PlayerId);
                    mypara1.Add("match_id", GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_id);
                    KOWebRequest.instance.requestKoServerPost(RequestCmdConfig.RACE_REWARD_LIST, KOWebRequest.RACE_HOST_URI, mypara1, this);
                }
                else if (GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status == 2)
                {
                    // With status 2, rank 5 shows Race_DuringJoin now. Rank 0 stores Race_During
                    // and waits for the reward list.
                    if (rank != 0)
                    {
                        race_state = RaceUIController.PlayerState.Race_DuringJoin;
                        ShowRaceAndHideOther(selecttype, race_state);
                    }
                    else
                    {
                        race_state = RaceUIController.PlayerState.Race_During;
                        Dictionary<string, object> mypara1 = new Dictionary<string, object>();
                        mypara1.Add("user_id", PlayerMsg.PlayerId);
                        mypara1.Add("match_id", GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_id);
                        KOWebRequest.instance.requestKoServerPost(RequestCmdConfig.RACE_REWARD_LIST, KOWebRequest.RACE_HOST_URI, mypara1, this);
                        
                    }
                    
                }
                else if (GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status == 3 || GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status == 4)
                {
                    // Status 3 or 4 shows the view at once: Race_AfterJoin for a ranked player,
                    // Race_After otherwise. Any other status shows nothing from this reply.
                    if (rank != 0)
                        race_state = RaceUIController.PlayerState.Race_AfterJoin;
                    else
                        race_state = RaceUIController.PlayerState.Race_After;
                    ShowRaceAndHideOther(selecttype, race_state);
                }

                UnityEngine.Debug.Log("cmd_id:" + cmd_id + "MatchInfo:" + JsonConvert.SerializeObject(GetMatchInfo()));
            }
            else
            {
                // On a non-zero status the race view still opens, as Race_During.
                UICommonality.instance.ShowHint("抱歉!获取用户排名状态异常.");
                UnityEngine.Debug.LogError("获取用户排名状态异常异常");
                ShowRaceAndHideOther(selecttype, RaceUIController.PlayerState.Race_During);
            }
        }
        if(cmd_id == RequestCmdConfig.RACE_REWARD_LIST)
        {
            JsonData o = JsonMapper.ToObject(response);
            int status = (int)o["status"];
            if (status == 0)
            {
                JsonData data = o["data"];
                int errno = (int)data["errno"];
                UnityEngine.Debug.LogWarning("cmd_id:" + cmd_id + "errno:" + errno);
                JsonData points_details = data["points_details"];
                JsonData rewards = points_details["rewards"];
                // Rebuilt on each reply, so rewards reflect the last RACE_REWARD_LIST reply for
                // the current race type.
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].rewards = new List<MatchInfo.Reward>();
                GetMatchInfo()[SwithSelectTypeToMode(selecttype)].rewards.Clear();
                for (int i = 0; i < rewards.Count; i++)
                {
                    int rank = (int)rewards[i]["rank"];
                    string myawardname = (string)rewards[i]["elementName"];
                    string myurlpic = (string)rewards[i]["img"];
                    GetMatchInfo()[SwithSelectTypeToMode(selecttype)].rewards.Add(new MatchInfo.Reward(rank, myawardname, myurlpic));
                }
                UnityEngine.Debug.Log("cmd_id:" + cmd_id + "MatchInfo:" + JsonConvert.SerializeObject(GetMatchInfo()));
                // The view is shown only for the cases that waited for this reply: status 0 or 1,
                // or 2 with rank 0. In other cases RACE_DATA has already shown it.
                if (GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status == 0 || GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status == 1)
                {
                    ShowRaceAndHideOther(selecttype, race_state);
                }
                else if (GetMatchInfo()[SwithSelectTypeToMode(selecttype)].game_status == 2 && GetMatchInfo()[SwithSelectTypeToMode(selecttype)].myrankinfo.rank==0)
                {
                    ShowRaceAndHideOther(selecttype, race_state);
                }

                
            }
            else
            {
                UICommonality.instance.ShowHint("抱歉!获取赛事奖励列表状态异常.");
                UnityEngine.Debug.LogError("获取用户排名状态异常异常");
                // On failure the view opens with whatever race_state the RACE_DATA handling
                // stored.
                ShowRaceAndHideOther(selecttype, race_state);
            }
        }
        if (cmd_id == RequestCmdConfig.RACE_TOP_TIME)
        {
            JsonData o = JsonMapper.ToObject(response);
            int status = (int)o["status"];
            if (status == 0)
            {
                JsonData data = o["data"];
                // servertime is parsed from its string form, so both a JSON number and a numeric
                // string are accepted.
                long servertime = long.Parse(data["servertime"].ToString());
                long localtime = GameTimeHelper.GetTimeStamp();
                UnityEngine.Debug.Log("服务器时间为" + GameTimeHelper.instance.UnixTimestampToDateTime(default(DateTime), servertime).ToString("yyyy/MM/dd hh:mm:ss") + "本地时间为" + GameTimeHelper.instance.UnixTimestampToDateTime(default(DateTime), localtime).ToString("yyyy/MM/dd hh:mm:ss"));
                // Positive when the server is ahead. Server 1000 and local 990 give difference 10,
                // in the units of the timestamps.
                difference = servertime - localtime;
            }
            else
            {
                UnityEngine.Debug.LogError("获取服务器时间异常");
            }
        }
    }
    /// <summary>
    /// Player state chosen while handling RACE_DATA and reused when the reward-list reply arrives.
    /// </summary>
    private RaceUIController.PlayerState race_state;
    /// <summary>
    /// Server minus local timestamp from the last successful RACE_TOP_TIME reply; it stays 0 until
    /// one succeeds.
    /// </summary>
    public long difference = 0;
    /// <summary>
    /// Any failed request, whatever its cmd_id, shows the hint and opens the race view as
    /// RaceBefore for the last selected race type.
    /// </summary>
    public void onFailed(int cmd_id, int status, string error)
    {
        UnityEngine.Debug.LogError("获取赛事状态异常");
        UICommonality.instance.ShowHint("抱歉!获取赛事状态异常.");
        controller_race.ShowRace(selecttype, RaceUIController.PlayerState.RaceBefore);
        israceviewshow = true;
    }

    //得到合法mode
    public GameInfo.Mode SwithSelectTypeToMode(UISelectGameButtonView.SelectType type)
    {
        // Types that are not races, such as Game1 or Race_More, map to ROOM_TYPE_DAILYMATCH.
        GameInfo.Mode mode=GameInfo.Mode.ROOM_TYPE_DAILYMATCH;
        switch (type)
        {
            case UISelectGameButtonView.SelectType.Race_Daily:
                mode = GameInfo.Mode.ROOM_TYPE_DAILYMATCH;
                break;
            case UISelectGameButtonView.SelectType.Race_Week:
                mode = GameInfo.Mode.ROOM_TYPE_WEEKMATCH;
                break;
            case UISelectGameButtonView.SelectType.Race_Vip:
                mode = GameInfo.Mode.ROOM_TYPE_VIPMATCH;
                break;
        }
        return mode;
    }

    /// <summary>
    /// Leaves the race view with the race row visible. BackToLobbyHomeButtons shows the home row
    /// instead, and both clear israceviewshow.
    /// </summary>
    public void BackToRaceButtons()
    {
        controller_lobby.Show();
        controller_race.Hide();
        race_btns.Show();
        view_homebtn.Hide();
        israceviewshow = false;
    }
    public void BackToLobbyHomeButtons()
    {
        controller_lobby.Show();
        controller_race.Hide();
        race_btns.Hide();
        view_homebtn.Show();
        israceviewshow = false;
    }
    /// <summary>
    /// 大厅的选择界面
    /// </summary>
    /// <param name="type"></param>
    internal void HomeModeSelectButton(LobbyHomeModeUIView.ButtonType type)
    {
        // Each home button swaps the home row for another view. The click sound at the end plays
        // for every type, including unlisted ones.
        switch (type)
        {
            case LobbyHomeModeUIView.ButtonType.JingJiChang:// 第一个 按钮
                view_homebtn.Hide();
                race_btns.Show();
                break;
            case LobbyHomeModeUIView.ButtonType.JingDianMoshi:// 第二个按钮
                view_homebtn.Hide();
                select_btn.Show();
                // Newbee progress picks the focused mode and tutorial. Below Join0 it focuses
                // Game1 with the NBL tutorial; below Join3 it focuses Game2 with Normal. Past
                // that, the arrow guide appears only when the turret level is at least 1.
                if (GlobalUI.instance.NewbeeState < NewbeeState.Join0)
                {
                    select_btn.InitButtonState(UISelectGameButtonView.SelectType.Game1);
                    TutorialUIManager.ShowTutorialBack(Menu.instance.OnTutorialCallBack, TutorialType.NBL);
                }
                else if (GlobalUI.instance.NewbeeState < NewbeeState.Join3)
                {
                    select_btn.InitButtonState(UISelectGameButtonView.SelectType.Game2);
                    TutorialUIManager.ShowTutorialBack(Menu.instance.OnTutorialCallBack, TutorialType.Normal);
                }
                else
                {
                    // DuanWeiLevel is pao_mul / 1000, so a pao_mul of 1000 or more passes. Game3
                    // is focused only while the guide flag is not yet set.
                    if (DuanWeiLevel()  >= 1)
                    {
                        if (!GlobalUI.instance.ArrowGuideHasFlag(ArrowGuideType.ZhenZhuHaiWan))
                            select_btn.InitButtonState(UISelectGameButtonView.SelectType.Game3);

                        if (view_guide) view_guide.ShowGuide(ArrowGuideType.ZhenZhuHaiWan);
                    }
                }
                break;
            case LobbyHomeModeUIView.ButtonType.DanTouChang:// 第三个按钮
                ShowKnapsack(31);
                break;
            case LobbyHomeModeUIView.ButtonType.DianWancheng:// 第四个按钮
                ShowLookingForStimulus();
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Stimulus);
                break;
        }

        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
    }

    // 兑换 开关控制
    internal void ExchangeSwitchTest(bool active)
    {
        // With the switch off, every optional lobby item is hidden whatever the other flags say.
        // With it on, each item follows its own flag in g_switch. Both branches clear the Jingji
        // lock; they differ in what sets the DianWanCheng button.
        if (!active)
        {
            SetSuperscript(false);

            view_lobby.HideFirstPay();

            view_lobby.ExchangeBtnActive(false);

            view_lobby.MailActive(false);

            view_lobby.RankingListActive(false);

            view_homebtn.DianWanChengBtnActive(true);

            view_homebtn.SetLockJingjiState(false);
        }
        else
        {
            SetSuperscript(GlobalObject.g_switch.app_switch);

            view_lobby.MailActive(GlobalObject.g_switch.app_switch);
            view_lobby.RankingListActive(GlobalObject.g_switch.app_switch);
            controller_lobby.SetFirstPlayState(GlobalUI.first_pay_state);

            view_lobby.ExchangeBtnActive(GlobalObject.g_switch.exchange_switch);

            view_homebtn.DianWanChengBtnActive(GlobalObject.g_switch.stimulation_switch);

            view_homebtn.SetLockJingjiState(false);
        }
    }

internal void SelectButton(UISelectGameButtonView.SelectType type)
    {
        // Click callback for both button rows; a click is never treated as guided.
        SelectButton(type, false);
    }

    internal void SelectButton(UISelectGameButtonView.SelectType type, bool guide)
    {
        // Room types go to OnGameSelect with their mode and race types go to ShowRace. Race_More
        // does nothing.
        switch(type)
        {
            case UISelectGameButtonView.SelectType.Game1:
                OnGameSelect(GameInfo.Mode.ROOM_TYPE_PRACTISE, guide);
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Practise);
                break;
            case UISelectGameButtonView.SelectType.Game2:
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Normal);
                OnGameSelect(GameInfo.Mode.ROOM_TYPE_NORMAL, guide);
                break;
            case UISelectGameButtonView.SelectType.Game3:
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Thousand);
                OnGameSelect(GameInfo.Mode.ROOM_TYPE_THOUSAND, guide);
                break;
            case UISelectGameButtonView.SelectType.Game4:
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Thethousand);
                OnGameSelect(GameInfo.Mode.ROOM_TYPE_10000, guide);
                break;
            case UISelectGameButtonView.SelectType.Race_Daily:
                ShowRace(type);
                break;
            case UISelectGameButtonView.SelectType.Race_Week:
                ShowRace(type);
                break;
            case UISelectGameButtonView.SelectType.Race_Vip:
                ShowRace(type);
                break;
            case UISelectGameButtonView.SelectType.Race_More:
                break;
        }
    }

    private void OnGameSelect(GameInfo.Mode mode)
    {
        // One-argument form, registered with the stimulus view in OnAwake; it is never guided.
        OnGameSelect(mode, false);
    }

    public void OpenWhatCanPlayMode()
    {
        // Picks a room by money. For example, 30000 tries practice (range 0 to 50000) and 80000
        // tries normal. Negative money matches neither branch, so only the click sound plays.
        GameMoney gm = new GameMoney(GlobalUI.instance.UerMoney);

        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);

        if (gm == null)
            return;

        if (gm.money >= 0 && gm.money < 5 * 10000)
            GameIntoTest(gm.money, 0, 5 * 10000, GameInfo.Mode.ROOM_TYPE_PRACTISE);
        else if (gm.money >= 5 * 10000)
            GameIntoTest(gm.money, 0, int.MaxValue, GameInfo.Mode.ROOM_TYPE_NORMAL);
    }

    internal void OnGameSelect(GameInfo.Mode mode, bool guide)
    {
        // Each mode has its own entry rule. FACC1v1, and any mode not listed, do nothing beyond
        // the click sound.
        GameMoney gm = new GameMoney(GlobalUI.instance.UerMoney);

        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);

        if (gm == null)
        {
            return;
        }

        switch (mode)
        {
            case GameInfo.Mode.ROOM_TYPE_PRACTISE:
                // Practice accepts 0 to 50000. More than that shows the too-much message.
                GameIntoTest(gm.money, 0, 5 * 10000, mode, guide);
                break;
            case GameInfo.Mode.ROOM_TYPE_DAILYMATCH:
            case GameInfo.Mode.ROOM_TYPE_WEEKMATCH:
            case GameInfo.Mode.ROOM_TYPE_VIPMATCH:
                // Race modes mark the player as in game and initialise arena data before the money
                // check. The range widens to unlimited from 50000 up, so any non-negative amount
                // enters.
                GameUIManager.isInGame = true;
                ArenaDataManager.getInstance().Init(mode);
                if (gm.money >= 0 && gm.money < 5 * 10000)
                    GameIntoTest(gm.money, 0, 5 * 10000, mode, guide);
                else if (gm.money >= 5 * 10000)
                    GameIntoTest(gm.money, 0, int.MaxValue, mode, guide);
                break;
            case GameInfo.Mode.ROOM_TYPE_NORMAL:
                    GameIntoTest(gm.money, 0, int.MaxValue, mode, guide);
                break;
            case GameInfo.Mode.ROOM_TYPE_THOUSAND:
                // Needs a pao_mul of at least 1000. Otherwise the message's NotIntoHome callback
                // opens the turret screen.
                if (GlobalUI.instance.com.GetGameInfo().ext_config.pao_mul / 1000 >= 1)
                    GameIntoTest(gm.money, 0, int.MaxValue, mode, guide);
                else
                    GlobalUI.instance.ShowSingleMessage(string.Format(GlobalUI.instance.GetText("Need_TurretRank"), com.brabenor.config.GameConfig.GetTurretRankName(1)), new CallbackSingle(NotIntoHome, new object[] { true, StoreTag.TurretSkin, mode }));
                break;
            case GameInfo.Mode.ROOM_TYPE_10000:
                // Needs e8_vip of 3 or more; lower values show the IAOD tutorial instead.
                if (GlobalUI.instance.com.GetGameInfo().ext_config.e8_vip >= 3)
                {
                    Menu.instance.SetGameMode(mode);
                    Menu.instance.StartGame();
                }
                else
                {
                    TutorialUIManager.ShowTutorialBack(Menu.instance.OnTutorialCallBack, TutorialType.IAOD);
                }
                break;
            case GameInfo.Mode.ROOM_TYPE_TEN_THOUSAND:
                Menu.instance.SetGameMode(mode);
                Menu.instance.StartGame();
                break;
            case GameInfo.Mode.ROOM_TYPE_FACC1v1:
                break;
            case GameInfo.Mode.ROOM_TYPE_ZHAJINHUA:
                Menu.instance.SetGameMode(mode);
                Menu.instance.StartGame();
                break;
            case GameInfo.Mode.ROOM_TYPE_TREASURE:
                // A treasure room is opened by sending the current treasure id to the server; with
                // no id nothing happens.
                if (!string.IsNullOrEmpty(GlobalObject.instance.curr_treasure_id))
                    Menu.instance.SendData(GlobalObject.instance.curr_treasure_id, (ushort)C2SCMD_FISH.CBTTABLE_OPEN);
                break;
            case GameInfo.Mode.ROOM_TYPE_PEARL_TABLE:
                Menu.instance.SetGameMode(mode);
                Menu.instance.StartGame();
                break;
            case GameInfo.Mode.ROOM_TYPE_SLOT:
                Menu.instance.SetGameMode(mode);
                Menu.instance.StartGame();
                break;
        }
    }

    private void GameIntoTest(int curr_money, int less, int many, GameInfo.Mode mode, bool guide = false)
    {
        // box_params follows the {bool, StoreTag, mode} layout that NotIntoHome casts, and each
        // branch sets index 0. guide skips the money check. Example: 60000 in practice with range
        // 0 to 50000 shows the too-much message with open_store false. Other modes above their
        // range show no message.
        object[] box_params = new object[3];
        box_params[1] = StoreTag.Money;
        box_params[2] = mode;
        if (guide)
        {
            Menu.instance.SetGameMode(mode);
            Menu.instance.StartGame();
        }
        else if (curr_money < less)
        {
            box_params[0] = true;
            GlobalUI.instance.ShowSingleMessage(GlobalUI.instance.GetText("Room_Fail_Money_Not_Enough"), new CallbackSingle(NotIntoHome, box_params));
        }
        else if (curr_money > many)
        {
            box_params[0] = false;
            if (mode == GameInfo.Mode.ROOM_TYPE_PRACTISE)
                GlobalUI.instance.ShowSingleMessage(string.Format(GlobalUI.instance.GetText("Room_Fail_Money_To_Much_Game1"), MyMath.ToChangTenThousand(50000)), new CallbackSingle(NotIntoHome, box_params));
            else if (mode == GameInfo.Mode.ROOM_TYPE_NORMAL)
                GlobalUI.instance.ShowSingleMessage(GlobalUI.instance.GetText("Room_Fail_Money_To_Much_Game2"), new CallbackSingle(NotIntoHome, box_params));
        }
        else
        {
            Menu.instance.SetGameMode(mode);
            Menu.instance.StartGame();
        }
    }

    private void DiamondsTest(GameInfo.Mode mode)
    {

    }

    /// <summary>
    /// objs must hold {bool, StoreTag, GameInfo.Mode}, each cast directly.
    /// </summary>
    private void NotIntoHome(MessageBox box, object[] objs)
    {
        // The box is destroyed first. With null objs, as QucklyGame passes, nothing else happens.
        // Turret mode always opens the turret screen; otherwise the store opens only when
        // open_store is true.
        box.Destroy();
        if (objs != null)
        {
            bool open_store = (bool)objs[0];
            StoreTag stag = (StoreTag)objs[1];
            GameInfo.Mode mode = (GameInfo.Mode)objs[2];
            if (mode == GameInfo.Mode.ROOM_TYPE_PRACTISE)
            {
                // Returns hover focus to the practice button after the practice message.
                GameObject btn = select_btn.getButtonByMode(mode);
                if (btn != null)
                    UICamera.hoveredObject = btn;
            }

            if (mode == GameInfo.Mode.ROOM_TYPE_THOUSAND)
            {
                GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Turret);
            }
            else if (open_store)
                GlobalUI.instance.OpenCommonalityStore(stag);
        }
    }

    /// <summary>
    /// 开始一个房间
    /// </summary>
    public void QucklyGame()
    {
        // Money of zero or less shows the not-enough message with no store action. Any positive
        // amount below int.MaxValue reaches the first range test and chooses ROOM_TYPE_NORMAL.
        GameInfo.Mode game_mode = GameInfo.Mode.ROOM_TYPE_PRACTISE;
        int curr_money = GlobalUI.instance.UerMoney.money;
        if (curr_money <= 0)
        {
            GlobalUI.instance.ShowSingleMessage(GlobalUI.instance.GetText("Room_Fail_Money_Not_Enough"), new CallbackSingle(NotIntoHome, null));
            return;
        }
        else if (curr_money >= 0 && curr_money < int.MaxValue)
            game_mode = GameInfo.Mode.ROOM_TYPE_NORMAL;
        else if (curr_money >= 0 && curr_money < int.MaxValue)
            game_mode = GameInfo.Mode.ROOM_TYPE_THOUSAND;
        else if (curr_money >= 1000000)
            game_mode = GameInfo.Mode.ROOM_TYPE_10000;

        Menu.instance.SetGameMode(game_mode);
        Menu.instance.StartGame();
    }

    /// <summary>
    /// 打开各种界面
    /// </summary>
    /// <param name="ation"></param>
    internal void OpenCommonalityUI(CommonalityAction ation)
    {
        Menu.instance.OpenCommonalityUI(ation);
    }

    /// <summary>
    /// 按下返回键
    /// </summary>
    internal void OnHandBackLogin()
    {
        // Closes the innermost open layer first: the mode row, then the race view, then the race
        // row. Only when none is open does it exit, and agent 130 then gets a tutorial screen when
        // gamed_switch is off.
        if (select_btn.activeSelf)
        {
            select_btn.Hide();
            view_homebtn.Show();
        }
        else if (israceviewshow)
        {
            BackToRaceButtons();
        }
        else if (race_btns.activeSelf)
        {
            race_btns.Hide();
            view_homebtn.Show();
        }
        else if (!GlobalObject.g_switch.gamed_switch)
        {
            GlobalUI.instance.com.DestroyAllBox();
            com.brabenor.account.GameConfig gamecfg = AccountManager.instance.game_config;
            // Trim makes the agent comparison ignore surrounding whitespace.
            if (gamecfg.agent.Trim().Equals("130"))//该渠道免带对话框
            {
                TutorialUIManager.ShowTutorialBack(Menu.instance.OnTutorialCallBack, TutorialType.ExitNeverGame);
            }
            else
            {
                GlobalUI.instance.ExitGame();
            }
        }
        else
        {
            GlobalUI.instance.ExitGame();
        }
    }

    private void CloseSingleBox(MessageBox box, object[] objs = null)
    {
        // Message callback that closes the box and then starts a quick game.
        box.Destroy();

        QucklyGame();
    }

    /// <summary>
    /// 回到登陆界面
    /// </summary>
    /// <param name="b"></param>
    internal void BackLogin(bool b)
    {
        // Acts only on true. ShowAccountLogin hides both controllers again and sets the state to
        // Login, and the socket disconnects after the login screen is up.
        if (b)
        {
            controller_lobby.Hide();
            controller_race.Hide();
            GlobalObject.g_switch.newbee_gameback = false;
            GlobalUI.instance.com.RequestLogout();
            ShowAccountLogin();

            GlobalObject.instance.socket.DisConnect();

            GameAnalytics.LevelEnd((20).ToString());
        }
    }

    /// <summary>
    /// 显示帮助 动画
    /// </summary>
    internal void ShowHelp()
    {
        // Hands anim_lobby.Play to Menu so the lobby animation can be driven while help is shown.
        Menu.instance.ShowHelp(anim_lobby.Play);
    }

    /// <summary>
    /// 显示 小喇叭界面
    /// </summary>
    internal void ShowTrumpet()
    {
        // Starts the lobby animation while the trumpet view is open. HideTrumpet, passed as its
        // close callback, stops it again.
        anim_lobby.Play(true);
        GlobalUI.instance.ShowTrumpet(HideTrumpet);

        //大厅里小鱼UI层过场效果的显示
        Menu.instance.LobbyEffectRemuse();
    }

    /// <summary>
    /// 显示 商场界面
    /// </summary>
    /// <param name="tag"></param>
    internal void ShowStore(StoreTag tag)
    {
        GlobalUI.instance.OpenCommonalityStore(tag);
    }

    /// <summary>
    /// 显示 激情开抢界面
    /// </summary>
    internal void ShowLookingForStimulus()
    {
        // Hides the home row. CloseStimulus brings it back when the view closes with show_stimulus
        // false.
        view_homebtn.Hide();
        anim_lobby.Play(true);
        stimulus_btn.ShowView();//播放开抢界面动画 在界面 open 在界面显示加载 background texture

        //大厅里小鱼UI层过场效果的显示
        Menu.instance.LobbyEffectRemuse();
    }
    // 关闭小喇叭
    private void HideTrumpet()
    {
        anim_lobby.Play(false);
    }

    /// <summary>
    /// 设置 VIP 属性
    /// </summary>
    /// <param name="type"></param>
    internal void SetVipData(VIPType type)
    {
        // Pushes the VIP type to the lobby and to both account views, and converts it to a number
        // for the lock state of both button rows.
        view_lobby.SetVipData(type);
        view_info.SetVipData(type);
        SetButtonLockVipActive(VipType2Int(type));

        controller_race.GetAccountViewInfo().SetVipData(type);
        GlobalUI.instance.brokeContactus.setIsShowBrokeContactUs(type);
    }

    public int VipType2Int(VIPType type)
    {
        // Vip1 to Vip7 map to 1 to 7; None and any other value give 0.
        int vip_level = 0;

        switch (type)
        {
            case VIPType.None: vip_level = 0; break;
            case VIPType.Vip1: vip_level = 1; break;
            case VIPType.Vip2: vip_level = 2; break;
            case VIPType.Vip3: vip_level = 3; break;
            case VIPType.Vip4: vip_level = 4; break;
            case VIPType.Vip5: vip_level = 5; break;
            case VIPType.Vip6: vip_level = 6; break;
            case VIPType.Vip7: vip_level = 7; break;
        }

        return vip_level;
    }

    /// <summary>
    /// 设置 贵族级别
    /// </summary>
    /// <param name="rich"></param>
    internal void SetGuizuData(int rich)
    {
        // Both account views are updated, so the lobby and race headers stay in step; the same
        // holds for the account, icon, money and scale-animation setters below.
        view_info.SetGuiZuData(rich);
        controller_race.GetAccountViewInfo().SetGuiZuData(rich);
    }

    /// <summary>
    /// 设置账号名字 ID 头像
    /// </summary>
    /// <param name="account"></param>
    internal void SetAccount(GameAccount account)
    {
        view_info.SetAccount(account);
        controller_race.GetAccountViewInfo().SetAccount(account);
    }

    public void ChanngeUserIcon(string avater)
    {
        view_info.PlayerIcon = avater;
        controller_race.GetAccountViewInfo().PlayerIcon = avater;
    }

    /// <summary>
    /// 设置 钱 优惠券 钻石 
    /// </summary>
    /// <param name="game_money"></param>
    internal void SetGameMoney(GameMoney game_money)
    {
        view_info.SetAccountMoney(game_money);
        controller_race.GetAccountViewInfo().SetAccountMoney(game_money);
    }

    internal void SetFirstPay(FirstPayState state)
    {
        controller_lobby.SetFirstPlayState(state);
    }

    internal void SetFristPayEffect(bool show_effect)
    {
        // true shows the first-pay effect and false hides it.
        if (show_effect)
            view_lobby.ShowFirstPayEffect();
        else
            view_lobby.HideFirstPayEffect();
    }

    /// <summary>
    /// 金币图标获得动画
    /// </summary>
    public void MoneyIconAnimEnd()
    {
        //三个图标动态获取动画
        money_anim.StopMoneyAnim();
    }
    //金币图标获得动画
    public void CouponIconAnimEnd()
    {
        //三个图标动态获取动画
        money_anim.StopCouponAnim();
    }
    //金币图标获得动画
    public void RBMIConAnimEnd()
    {
        //三个图标动态获取动画
        money_anim.StopRMBAnim();
    }

    private void OpenWebview()
    {
        GlobalUI.instance.ShowWebViewTOS();
    }
    /// <summary>
    /// 设置海盗任务显示绿点
    /// </summary>
    public void ShowPirateWandted()
    {
        select_btn.SetPirateWandtedActive(true);
    }

    public void PlayScaleAnim(AwardType type)
    {
        view_info.PlayScaleAnim(type);
        controller_race.GetAccountViewInfo().PlayScaleAnim(type);
    }

    public void SetButtonLockNormalActive(GameMoney gm)
    {
        select_btn.SetButtonLockNormalActive(gm);
    }
    public void SetRaceButtonLockNormalActive(GameMoney gm)
    {
        race_btns.SetRaceButtonLockNormalActive(gm);
    }

    public void SetButtonLockVipActive(int vip)
    {
        select_btn.SetButtonLockVipActive(vip);
        race_btns.SetRaceButtonLockVipActive(vip);
    }

    public void InitButtonState(int moeny)
    {
        // Runs once per lobby or race entry. A newbee value of 0 focuses Game1 and any other value
        // focuses Game2; without game info it focuses Game1. The race row always focuses
        // Race_Week.
        if (initbutton_state)
        {
            initbutton_state = false;
            if (GlobalUI.instance.com != null && GlobalUI.instance.com.GetGameInfo() != null)
            {
                int curnewbee = GlobalUI.instance.GetNewBee;

                if (curnewbee == 0)
                {
                    select_btn.InitButtonState(UISelectGameButtonView.SelectType.Game1);
                }
                else
                {
                    select_btn.InitButtonState(UISelectGameButtonView.SelectType.Game2);
                }
            }
            else
            {
                select_btn.InitButtonState(UISelectGameButtonView.SelectType.Game1);
            }
            race_btns.InitButtonState(UISelectGameButtonView.SelectType.Race_Week);
        }
    }

    public void LoadStimulationTexture(Dictionary<string, object> some_config)
    {
        stimulus_btn.LoadStimulationTexture(some_config);
    }

    public void HideStimulation()
    {
        // After the stimulus view is hidden, focus returns to whichever row is open. With neither
        // row open, the home row shows, both rows are hidden, and an open tutorial gets its focus
        // back.
        if (stimulus_btn.activeSelf)
        {
            stimulus_btn.Hide();
        }

        if (select_btn.activeSelf)
        {
            select_btn.reSetFocus();
        }
        else if (race_btns.activeSelf)
        {
            race_btns.reSetFocus();
        }
        else
        {
            view_homebtn.showView();
            HideSelectButton();
            HideRaceSelectButton();
            if (TutorialUIManager.isShown())
            {
                TutorialUIManager.reSetFocus();
            }
        }
    }

    /// <summary>
    /// 隐藏游戏模式界面
    /// </summary>
    public void HideSelectButton()
    {
        if (select_btn.activeSelf)
            select_btn.Hide();
    }

    /// <summary>
    /// 隐藏比赛模式界面
    /// </summary>
    public void HideRaceSelectButton()
    {
        if (race_btns.activeSelf)
            race_btns.Hide();
    }

    // 炮台段位等级
    private int DuanWeiLevel()
    {
        // Any exception on the chain, such as missing game info, gives 0. With pao_mul 2500,
        // integer division gives 2.
        try
        {
            return GlobalUI.instance.com.GetGameInfo().ext_config.pao_mul / 1000;
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// 打开背包界面
    /// </summary>
    public void ShowKnapsack(int hand_select_icon = -1)
    {
        // Opens the knapsack on its first tab. The default of -1 is passed through when no icon is
        // given.
        GlobalUI.instance.OpenCommonalityKnapsack(0, hand_select_icon);
    }

    // 测试 登录界面ip地址切换 GUI
    [SerializeField]
    bool login_open_ip = false;
    void OnGUI()
    {
        // Draws three stacked server buttons, each a tenth of the screen in size. They appear only
        // while the account manager allows it and login_open_ip is set by the login screen.
        if ((AccountManager.instance != null) && (AccountManager.instance.test_open_ip_set) && (login_open_ip)) 
        {
            if (!create_font)
            {
                create_font = true;
                // Font size scales with screen width: 1920 wide gives ceil(1.5 × 32) = 48, and
                // 1280 gives 32.
                GUI.skin.font = Font.CreateDynamicFontFromOSFont("test", Mathf.CeilToInt((Screen.width / 1280f) * 32));
            }

            Rect n = new Rect(0, 0, Screen.width * .1f, Screen.height * .1f);

            if (GUI.Button(n, "77服"))
            {
                AccountManager.instance.SetIP("192.168.1.77");
            }

            // Each button sits directly below the previous one.
            n.y += n.height;
            if (GUI.Button(n, "91服"))
            {
                AccountManager.instance.SetIP("192.168.1.91");
            }

            n.y += n.height;
            if (GUI.Button(n, "88服"))
            {
                AccountManager.instance.SetIP("192.168.1.88");
            }
        }
    }
    /// <summary>
    /// Keeps OnGUI from creating the font on every call.
    /// </summary>
    private bool create_font = false;

    public static MenuUIManager getInstance()
    {
        return instance;
    }

    public void SwitchForIsShiledPlayForPhone(string code)
    {
        // A code of "1" clears the shield flag; any other value, including null, sets it.
        if ("1".Equals(code))
        {
            is_shieled = false;
        }
        else
        {
            is_shieled = true;
        }
        SetShieldPlayForPhone(is_shieled);
    }

    public  void SetShieldPlayForPhone(bool is_shieled)
    {
    }
    public bool IsFirstUpToVip(VIPType currtype)
    {
        // Keeps the last seen VIP type as text in a file. Returns true only when the stored value
        // is None and the current type differs, for example None to Vip1, and then shows the hint.
        // The first run writes the file and returns false, and a change between two types other
        // than None rewrites the file but returns false.
        if (VIPDATAPATH == null)
            VIPDATAPATH = Application.persistentDataPath + "/VipData.txt";
        String readstring = RWFileTools.ReadStringFromFile(VIPDATAPATH);
        if (readstring == null)
        {
            RWFileTools.WriteStringToFile(VIPDATAPATH, currtype.ToString());
        }
        else if (!readstring.Equals(currtype.ToString()))
        {
            RWFileTools.WriteStringToFile(VIPDATAPATH, currtype.ToString());
            if ("None".Equals(readstring))
            {
                // The hint is delayed by half a second through a coroutine started on this object,
                // while true is returned at once.
                StartCoroutine(DelayToInvoke.DelayToInvokeDo(() => {
                    UICommonality.instance.ShowHintDownload(HintDownloadView.BGTYPE.Uptovip);
                   
                }, 0.5f));
                return true;
            }
        }
        return false;
    }
}
