/*
 * Runs a race-betting scene in one of two room modes and keeps it in step with messages arriving
 * over the shared global socket. Start builds the player and banker records from the current
 * account and registers one handler set for the current mode. It then sends an enter or sync
 * request, whose replies drive the betting timer, the bet areas, the history line and the race.
 * Handlers take their payload from objs[1], either as a delimited PayloadString or as a
 * dictionary, and write into the shared player_info, banker_info and game_state. They mirror money
 * changes into the UI manager's result_data. Through ICommonalityCallback it also handles money,
 * account and connection events, returning to the menu on loss and re-requesting state on resume.
 */
using com.brabenor.account;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.FishRunning2.config;
using com.brabenor.FishRunning2.ui;
using com.brabenor.fish.protocal;
using com.brabenor.fish.ui;
using com.brabenor.socket;
using com.brabenor.protocol.fish;
using com.brabenor.tool;
using com.brabenor.FishRunning;
using com.brabenor.ui;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.FishRunning2
{
    /// <summary>
    /// Needs run_game and run_ui assigned in the inspector, because Awake calls both without a null
    /// check; roll_screen may stay empty, since OnBroadcast tests it first.
    /// </summary>
    public class FishRunning : MonoBehaviour, ICommonalityCallback
    {

        /// <summary>
        /// Logging tag passed to every TestTool call here; Start turns it on only on the
        /// GlobalObject.isTest path.
        /// </summary>
        public const string tag_fishrunning2 = "tag_fishrunning2";
        /// <summary>
        /// Created in Start only on the non-test path with an open socket, which is why OnDestroy
        /// checks it for null before destroying it.
        /// </summary>
        private SocketListener listener;
        /// <summary>
        /// Holds GlobalObject.instance.socket once Start reaches the non-test path; SendData
        /// dereferences it, so Start assigns it before the first FaccEnter.
        /// </summary>
        private SocketThread socket;
        /// <summary>
        /// Account id written into every outgoing PayloadHead. FaccOtherBet also compares against
        /// it, so the local user's own bets are totalled but not animated as coins.
        /// </summary>
        private int curr_acconut_id;

        [SerializeField] private RunningGame run_game;
        [SerializeField] private RunningUIManager run_ui;

        [SerializeField] private com.brabenor.ui.UIRollScreen roll_screen;

        /// <summary>
        /// Filled by run_ui.InitData through ref in Awake, so it is usable from Start onward but
        /// not before Awake has run.
        /// </summary>
        private FishRunningUIManager fishrun_ui_mngr;

        /// <summary>
        /// Starts as None in Start, then becomes AmountBet or AnoumBet_Wait from the sync and
        /// state-bet handlers.
        /// </summary>
        [System.NonSerialized] public FishRunningState game_state;

        /// <summary>
        /// When true, the room-closed and invalid-room handlers skip their popups but still start
        /// the exit timer.
        /// </summary>
        [System.NonSerialized] public bool isBackMenu;
        /// <summary>
        /// Created in Awake as a non-banker record; holds the seated player's name, avatar, money
        /// and rmb as handlers update them.
        /// </summary>
        private FaccGamePlayerInfo player_info;
        /// <summary>
        /// Created in Awake as a banker record; in 1v1 it is refreshed from sync and racing
        /// messages, and it receives the local user's data when that user is the banker.
        /// </summary>
        private FaccGamePlayerInfo banker_info;

        /// <summary>
        /// One-shot flag: only the first sync-state reply in either mode hides the loading screen,
        /// so later syncs from ResumeGame do not call HideLoading again.
        /// </summary>
        private bool is_hide_loading = true;
        /// <summary>
        /// Latched true by Update once the on-screen keyboard has been seen, and cleared by
        /// OnResume, which then skips one ResumeGame.
        /// </summary>
        private bool touch_screen_keyboard;

        [Serializable]
        public class TestData
        {
            public int player_win;
            public FaccGamePlayerInfo player_info;
            public FaccGamePlayerInfo banker_info;
            public bool banker;
            /// <summary>
            /// Passed to the ResultData constructor, the same path FaccStateRacing uses for its
            /// topWin string.
            /// </summary>
            public string winning_player_info = "adf,2,100|打法,5,10000";
            public int player_bet = 1000;
            public string result = "1";
            public GameInfo.Mode mode = GameInfo.Mode.ROOM_TYPE_TEN_THOUSAND;
            /// <summary>
            /// Handed unchanged to SetLineData, the same call FaccHistory makes with the received
            /// history string.
            /// </summary>
            public string history = "1|2|3|D|1|1";
        }

        [SerializeField] private TestData test_data;

        void ICommonalityCallback.OnUnreadMessage(int unread_msg)
        {
        }


        /// <summary>
        /// Does nothing under GlobalObject.isTest. Otherwise it wraps the text in a PayloadHead
        /// carrying the account id, the global Game_ID and the command, and writes the bytes from
        /// ProtocolEx.GetData to the socket.
        /// </summary>
        public void SendData(string data, ushort cmd)
        {
            if (GlobalObject.isTest) return;
            TestTool.Log(tag_fishrunning2, "---data=" + data + "----cmd=" + cmd);
            PayloadHead head = new PayloadHead(curr_acconut_id, GlobalObject.instance.Game_ID, cmd);
            PayloadString ps = new PayloadString(data);
            socket.SendData(ProtocolEx.GetData(head, ps));
        }

        /// <summary>
        /// Same framing as the string overload, but the raw bytes go to ProtocolEx.GetData directly
        /// and nothing is logged.
        /// </summary>
        public void SendData(byte[] data, ushort cmd)
        {
            if (GlobalObject.isTest) return;
            PayloadHead head = new PayloadHead(curr_acconut_id, GlobalObject.instance.Game_ID, cmd);
            socket.SendData(ProtocolEx.GetData(head, data));
        }

        void Awake()
        {
            // Configuration text is read here only in test mode.
            if (GlobalObject.isTest) { FishRunningConfig.ReadText(); }
            // Both records must exist before Start and any handler runs, since handlers write into
            // them directly.
            player_info = new FaccGamePlayerInfo(false);
            banker_info = new FaccGamePlayerInfo(true);
            run_game.Init(this);
            // After this call fishrun_ui_mngr is set, which Start relies on in both its test and
            // live branches.
            run_ui.InitData(this, ref fishrun_ui_mngr);
        }

        void Start()
        {
            // The test branch fills the UI from test_data and returns early. Listener, socket and
            // curr_acconut_id stay unset, which SendData tolerates because it returns first under
            // isTest.
            if (GlobalObject.isTest)
            {
                fishrun_ui_mngr.SetPlayerInfo(test_data.player_info);
                fishrun_ui_mngr.SetPlayerInfo(test_data.banker_info);
                TestTool.SetTag(tag_fishrunning2, true);
                fishrun_ui_mngr.SetLineData(test_data.history);
                // Built the same way the racing handlers build result data, so the results panel
                // can be exercised offline.
                ResultData rd = new ResultData(test_data.winning_player_info);
                rd.player_bet = test_data.player_bet;
                rd.player_win = test_data.player_win;
                rd.ResumePlayerInfo(test_data.player_info);
                rd.ResumePlayerInfo(test_data.banker_info);
                rd.result = test_data.result;
                rd.banker = test_data.banker;
                rd.game_mode = test_data.mode;
                fishrun_ui_mngr.result_data = rd;
                return;
            }


            GlobalObject.fish_game_state = FishGameState.Game;
            // If the socket is not open, OnConnect decides what happens: Error, Logout, LoginFail
            // and Destroy return to the menu, while Close and SendTimeOut leave the scene idle
            // with no handlers registered.
            SocketEvent evt = GlobalObject.instance.socket.GetLastEvent();
            if (evt != SocketEvent.Open)
            {
                OnConnect(evt);
                return;
            }

            game_state = FishRunningState.None;
            GameAccount account = GlobalObject.instance.GetCurrentAccount();
            GameMoney money = new GameMoney(GlobalUI.instance.UerMoney);
            // The local user's role comes from facc1v1_bandker, and the local banker record takes
            // the opposite flag. For example, true makes player.banker true and banker.banker
            // false.
            FaccGamePlayerInfo player = new FaccGamePlayerInfo(GlobalObject.g_switch.facc1v1_bandker);
            FaccGamePlayerInfo banker = new FaccGamePlayerInfo(!player.banker);
            player.nickname = account.nickname;
            player.avatar = account.avatar;
            player.money = money.money;
            player.rmb = money.rmb;
            // A banker user is copied into banker_info. Otherwise the local banker record gets
            // fixed system avatar, name and amounts, and the user is copied into player_info. Only
            // the user's side of the shared records is written here.
            if (player.banker)
            {
                banker_info.ResumeInfo(player);
            }
            else
            {
                banker.avatar = "7";
                banker.nickname = GlobalUI.instance.GetText("FishRun_MMD_Sys");
                banker.rmb = 888888888;
                banker.money = 88888888;
                player_info.ResumeInfo(player);
            }
            fishrun_ui_mngr.SetPlayerInfo(banker);
            fishrun_ui_mngr.SetPlayerInfo(player);
            fishrun_ui_mngr.SetHomeNumber(GlobalObject.g_switch.facc1v1_home_number);
            // Set before FaccEnter below, so the first request already carries the right account
            // id in its header.
            curr_acconut_id = account.id;
            GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_betbgmusie);
            GlobalUI.instance.RegistCallback(this);
            // Handlers are registered per mode, so only the commands of the current mode reach
            // this component.
            listener = new SocketListener(GlobalObject.instance.socket, new FishRunSocketManager());
            // TEN_THOUSAND shows the line-people counter and uses the FACC handlers; every other
            // mode hides it and uses the FACC1V1 handlers.
            if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_TEN_THOUSAND)
            {
                fishrun_ui_mngr.LinePeopleActive(true);
                FaccListener();
            }
            else
            {
                fishrun_ui_mngr.LinePeopleActive(false);
                Facc1v1Listener();
            }
            // Must be assigned before FaccEnter, whose SendData writes to this field.
            socket = GlobalObject.instance.socket;
            GameAnalytics.LevelStart(((int)GlobalObject.instance.GameMode).ToString());
            // Sent last, after the handlers are registered, so the sync reply already has a
            // handler waiting.
            FaccEnter();
            TestTool.Log(tag_fishrunning2, account.sex + "," + account.nickname + "," + account.mobile + "," + account.id + "," + account.avatar + "," + account.agent);
        }

        /// <summary>
        /// Before showing or hiding results, re-pushes player_info, and in FACC1v1 also
        /// banker_info, but only when result data exists. Under test the mode comes from test_data
        /// instead of the global mode.
        /// </summary>
        public void ResultActive(bool is_active)
        {
            if (fishrun_ui_mngr.result_data != null)
            {
                fishrun_ui_mngr.SetPlayerInfo(player_info);
                if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_FACC1v1)
                {
                    fishrun_ui_mngr.SetPlayerInfo(banker_info);
                }
            }
            if (GlobalObject.isTest)
            {
                fishrun_ui_mngr.ResultActive(test_data.mode, is_active);
            }
            else
            {
                fishrun_ui_mngr.ResultActive(GlobalObject.instance.GameMode, is_active);
            }
        }

        void Update()
        {
            // Latches only: once the keyboard has been visible the flag stays true until OnResume
            // clears it, even after the keyboard closes.
            if (!touch_screen_keyboard) touch_screen_keyboard = TouchScreenKeyboard.visible;
            // run_ui advances before run_game each frame with the same delta time.
            run_ui.OnUpdate(Time.deltaTime);
            run_game.OnUpdate(Time.deltaTime);
        }

        public bool TimerEnabled()
        {
            return run_ui.TimerEnabled();
        }

        /// <summary>
        /// Sends the leave command for the current mode, skipping the send when socket is unset.
        /// TEN_THOUSAND sends an empty FACC_LEAVE; otherwise the room number goes with BANK_LEAVE
        /// or PLAYER_LEAVE depending on the local user's role.
        /// </summary>
        public void FaccLeaveTable()
        {
            if (socket)
            {
                if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_TEN_THOUSAND)
                {
                    this.SendData(string.Empty, (ushort)C2SCMD_FISH.FACC_LEAVE);
                }
                else
                {
                    if (GlobalObject.g_switch.facc1v1_bandker)
                    {
                        this.SendData(GlobalObject.g_switch.facc1v1_home_number, (ushort)C2SCMD_FISH.FACC1V1_BANK_LEAVE);
                    }
                    else
                    {
                        this.SendData(GlobalObject.g_switch.facc1v1_home_number, (ushort)C2SCMD_FISH.FACC1V1_PLAYER_LEAVE);
                    }
                }
            }
            TestTool.LogWarning(tag_fishrunning2, "FaccLeaveTable");
        }


        #region  FishRunning2接口

        /// <summary>
        /// Handlers for the TEN_THOUSAND mode; each receives the decoded message as objs, with the
        /// payload at index 1.
        /// </summary>
        private void FaccListener()
        {
            listener.Regist((int)S2CCMD_FISH.FACC_SYNC_STATE, FaccSyncState);
            listener.Regist((int)S2CCMD_FISH.FACC_LEAVED, FaccLeaved);
            listener.Regist((int)S2CCMD_FISH.FACC_BET_RESULT, FaccBetResult);
            listener.Regist((int)S2CCMD_FISH.FACC_OTHER_BET, FaccOtherBet);
            listener.Regist((int)S2CCMD_FISH.FACC_HISTORY, FaccHistory);
            listener.Regist((int)S2CCMD_FISH.FACC_STATE_BET, FaccStateBet);
            listener.Regist((int)S2CCMD_FISH.FACC_STATE_RACING, FaccStateRacing);
            TestTool.Log(tag_fishrunning2, "---FaccListener");
        }

        /// <summary>
        /// Payload is "state|time|people|a0,a1,a2,a3|money|rmb". For example,
        /// "100|15|3|0,50,0,0|2000|300" starts a 15 AmountBet timer, shows 3 people and sets the
        /// player to 2000 money and 300 rmb. Bet areas "0" to "3" then get amounts 0, 50, 0, 0 in
        /// the third argument.
        /// </summary>
        private void FaccSyncState(object[] objs)
        {
            if (is_hide_loading)
            {
                is_hide_loading = false;
                TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs--FaccSyncState()-----is_hide_loading");
                GlobalUI.instance.HideLoading();
            }
            // Every sync also asks for the history line, whose reply arrives in FaccHistory.
            SendData(string.Empty, (ushort)C2SCMD_FISH.FACC_HISTORY);
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs--FaccSyncState()-str:" + ps.p);
            string[] param = ps.p.Split('|');
            // Fewer than six fields drops the message; a non-numeric field makes int.Parse throw.
            if (param.Length < 6) return;
            int state = int.Parse(param[0]);
            int time = int.Parse(param[1]);
            int number = int.Parse(param[2]);
            string[] money = param[3].Split(',');
            int itemp = int.Parse(param[4]);
            int rtemp = int.Parse(param[5]);

            SetPlayerMoney(false, itemp, rtemp);
            fishrun_ui_mngr.SetLinePeople(number);
            fishrun_ui_mngr.SetPlayerMoney(false, itemp);
            fishrun_ui_mngr.SetPlayerRMB(false, rtemp);

            // Only 100 and 200 are handled; any other state leaves game_state and the timer
            // unchanged.
            switch (state)
            {
                case 100:
                    game_state = FishRunningState.AmountBet;
                    fishrun_ui_mngr.StartTimer(FishRunningState.AmountBet, time);
                    run_ui.PlayAnim(false);
                    break;
                case 200:
                    game_state = FishRunningState.AnoumBet_Wait;
                    fishrun_ui_mngr.StartTimer(FishRunningState.AnoumBet_Wait, time);
                    GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_betbgmusie);
                    break;
            }
            // Here the bet ids are the plain indices "0" to "3", while FaccOtherBet maps indices
            // through FishRunningConfig.GetBetID.
            int count = 4;
            // With fewer than four amounts, the bet areas are left alone, but the money and people
            // updates above have already been applied.
            if (money.Length < count) return;
            for (int i = 0; i < count; i++)
            {
                string bet_id = i.ToString();
                fishrun_ui_mngr.SetMyAmountMoeny(bet_id, 0, int.Parse(money[i]));
            }
        }

        /// <summary>
        /// The leave is confirmed: the connection flag is cleared and run_ui returns to the menu.
        /// </summary>
        private void FaccLeaved(object[] objs)
        {
            GlobalObject.isOnConnect = false;
            run_ui.BackMenu(true);
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccLeaved()");
        }

        /// <summary>
        /// Payload is "result|bet_id|bet|rmb|myRmb". Result 0 applies the bet, -1 and unknown codes
        /// are ignored, and 1 to 3 show messages. The five-field check applies to every code, so
        /// failure replies must also carry five fields.
        /// </summary>
        private void FaccBetResult(object[] objs)
        {
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccBetResult()--str=" + ps.p);
            string[] param = ps.p.Split('|');
            if (param.Length < 5) return;

            int result = int.Parse(param[0]);
            switch (result)
            {
                case -1:
                    break;
                case 0:
                    string bet_id = param[1];
                    int bet_score = int.Parse(param[2]);
                    int rmb_score = int.Parse(param[3]);
                    int mySocre = int.Parse(param[4]);
                    // Only rmb changes in player_info here, and result_data is not refreshed.
                    player_info.rmb = mySocre;
                    fishrun_ui_mngr.SetMyAmountMoeny(bet_id, bet_score, rmb_score);
                    fishrun_ui_mngr.SetPlayerRMB(false, mySocre);
                    fishrun_ui_mngr.ShowFishCoinAction(true, bet_id, bet_score);
                    break;
                case 1:
                    GlobalUI.instance.ShowSelectMessage(GlobalUI.instance.GetText("Bet_Fail_Rmb_Not_Enough"), new CallbackSelect(OpenStroe));
                    break;
                case 2:
                    GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Bet_Fail_Finish"));
                    break;
                case 3:
                    GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Bet_Fail_Upper_Limit"));
                    break;
            }
        }

        /// <summary>
        /// Opens the store only when the user confirms, and destroys the box either way.
        /// </summary>
        private void OpenStroe(SelectMessageBox box, bool b, object[] objs)
        {
            if (b) { GlobalUI.instance.OpenCommonalityStore(StoreTag.icon); }
            box.Destroy();
        }

        /// <summary>
        /// Payload is "t0,t1,t2,t3|id#b0,b1,b2,b3|…". With "100,0,50,0|7#10,0,0,0|9#5,0,20,0" and
        /// curr_acconut_id 7, the totals become 100, 0, 50, 0 and score_add 15, 0, 20, 0. Coins
        /// animate only for account 9, one call per area including zeros. The sound plays once
        /// because 5 &gt; 0.
        /// </summary>
        private void FaccOtherBet(object[] objs)
        {
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccOtherBet()--str=" + ps.p);
            string[] param = ps.p.Split('|');
            if (param.Length < 1) return;
            string[] history_param = param[0].Split(',');
            bool is_audio = false;
            int count = 4;
            if (history_param.Length >= count)
            {
                for (int i = 0; i < count; i++)
                {
                    string bid = FishRunningConfig.GetBetID(i);
                    fishrun_ui_mngr.SetOtherAmountMoeny(bid, 0, int.Parse(history_param[i]));
                }
            }
            // Sums every listed account's amounts per area, the local user's included.
            int[] score_add = new int[count];
            for (int i = 1; i < param.Length; i++)
            {
                string[] other_param = param[i].Split('#');
                if (other_param.Length < 2) continue;
                int account_id = int.Parse(other_param[0]);
                string[] bet_param = other_param[1].Split(',');
                // Entries without exactly four amounts are skipped; a non-numeric account id or
                // amount throws.
                if (bet_param.Length != count) continue;
                for (int j = 0; j < count; j++)
                {
                    string id = FishRunningConfig.GetBetID(j);
                    int t = int.Parse(bet_param[j]);
                    score_add[j] += t;
                    // The local user's own entries are counted above but not animated.
                    if (account_id != curr_acconut_id)
                    {
                        if (t > 0 && !is_audio)
                        {
                            is_audio = true;
                        }
                        fishrun_ui_mngr.ShowFishCoinAction(false, id, t);
                    }
                }
            }
            for (int i = 0; i < count; i++)
            {
                string bid = FishRunningConfig.GetBetID(i);
                fishrun_ui_mngr.ShowAmountScore(false, bid, score_add[i]);
            }
            // Plays at most one sound per message, and only while GlobalObject.instance exists.
            if (is_audio && GlobalObject.instance)
            {
                GlobalObject.instance.PlaySound(SoundGroupType.FishRun, 0);
            }
        }

        private void FaccHistory(object[] objs)
        {
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccHistory()--str=" + ps.p);
            fishrun_ui_mngr.SetLineData(ps.p);
        }

        /// <summary>
        /// Starts a new betting round. It reports online and requests history before parsing, so
        /// both are sent even if the payload "time|people" is too short. It then resets the race
        /// via ResultEnd and clears the bet amounts.
        /// </summary>
        private void FaccStateBet(object[] objs)
        {
            SendData(string.Empty, (ushort)C2SCMD_FISH.FACC_IAM_ONLINE);
            SendData(string.Empty, (ushort)C2SCMD_FISH.FACC_HISTORY);
            game_state = FishRunningState.AmountBet;
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccStateBet()--str=" + ps.p);
            string[] param = ps.p.Split('|');
            if (param.Length < 2) return;
            int time = int.Parse(param[0]);
            int number = int.Parse(param[1]);
            fishrun_ui_mngr.StartTimer(FishRunningState.AmountBet, time);
            fishrun_ui_mngr.SetLinePeople(number);
            run_ui.PlayAnim(false);
            run_game.ResultEnd();
            fishrun_ui_mngr.BetMoneyClear();
            GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_betbgmusie);
        }

        /// <summary>
        /// The payload is a dictionary; each cast throws if a key is missing or holds another type.
        /// StartTimer receives the raw time, while GameReady gets it converted by
        /// MillisecondToSecond. The "detail" value drives the race, and "result" is only stored in
        /// the result data.
        /// </summary>
        private void FaccStateRacing(object[] objs)
        {
            var param = objs[1] as Dictionary<string, object>;
            int time = (int)param["time"];
            string result = param["detail"] as string;
            string top_win = param["topWin"] as string;
            ResultData rd = new ResultData(top_win);
            rd.player_bet = (int)param["myBet"];
            rd.player_win = (int)param["myWin"];
            player_info.rmb = (int)param["rmb"];
            rd.result = param["result"] as string;
            fishrun_ui_mngr.result_data = rd;
            // Runs after player_info.rmb is updated, so the result data carries the new rmb.
            rd.ResumePlayerInfo(player_info);

            run_ui.PlayAnim(true);
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccStateRacing()--" + time + "|" + top_win + "|" + rd.player_win + "|" + rd.player_info.rmb + "|" + rd.result + "|" + result);
            fishrun_ui_mngr.StartTimer(FishRunningState.AnoumBet_Wait, time);
            run_game.GameReady(result, MyMath.MillisecondToSecond(time));
            fishrun_ui_mngr.Ready();
            GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_runbgmusie);
            // Also plays race music and frees digital effects via GlobalUI.
            GlobalUI.instance.FreeAllDigital();
        }
        #endregion

        #region FISH_FaceBanker

        /// <summary>
        /// Handlers for the FACC1v1 mode; unlike FaccListener these include enter, close,
        /// invalid-room and player seat events.
        /// </summary>
        private void Facc1v1Listener()
        {
            listener.Regist((int)S2CCMD_FISH.FACC1V1_ENTER, Facc1v1Enter);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_SYNC_STATE, Facc1v1SyncState);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_LEAVED, Facc1v1Leaved);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_BET_RESULT, Facc1v1BetResult);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_OTHER_BET, Facc1v1OtherBet);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_HISTORY, Facc1v1History);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_CLOSED, Facc1v1Closed);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_INVALID_ROOM, Facc1v1Invalid);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_PLAYER_ENTER, Facc1v1PlayerEnter);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_PLAYER_LEAVE, Facc1v1PlayerLeave);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_STATE_BET, Facc1v1StateBet);
            listener.Regist((int)S2CCMD_FISH.FACC1V1_STATE_RACING, Facc1v1StateRacing);
        }

        /// <summary>
        /// Only logs the enter payload; no state changes.
        /// </summary>
        private void Facc1v1Enter(object[] objs)
        {
            var ps = objs[1] as PayloadString;

            TestTool.Log(tag_fishrunning2, "str=" + ps.p);
        }

        /// <summary>
        /// Dictionary payload. Player keys are read only when "player_name" is present, and then
        /// all four player keys must exist; the four banker keys are required every time. States
        /// 100 and 200 behave as in FaccSyncState.
        /// </summary>
        private void Facc1v1SyncState(object[] objs)
        {
            if (is_hide_loading)
            {
                is_hide_loading = false;
                TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------is_hide_loading--");
                GlobalUI.instance.HideLoading();
            }

            SendData(string.Empty, (ushort)C2SCMD_FISH.FACC1V1_HISTORY);
            var ps = objs[1] as Dictionary<string, object>;
            int state = (int)ps["state"];
            int time = (int)ps["time"];
            if (ps.ContainsKey("player_name"))
            {
                player_info.nickname = ps["player_name"] as string;
                player_info.avatar = ps["player_avatar"] as string;
                player_info.rmb = (int)ps["player_rmb"];
                player_info.money = (int)ps["player_money"];
                fishrun_ui_mngr.SetPlayerInfo(player_info);
            }
            banker_info.nickname = ps["banker_name"] as string;
            banker_info.avatar = ps["banker_avatar"] as string;
            banker_info.rmb = (int)ps["banker_rmb"];
            banker_info.money = (int)ps["banker_money"];
            fishrun_ui_mngr.SetPlayerInfo(banker_info);

            switch (state)
            {
                case 100:
                    game_state = FishRunningState.AmountBet;
                    fishrun_ui_mngr.StartTimer(FishRunningState.AmountBet, time);
                    run_ui.PlayAnim(false);
                    break;
                case 200:
                    game_state = FishRunningState.AnoumBet_Wait;
                    fishrun_ui_mngr.StartTimer(FishRunningState.AnoumBet_Wait, time);
                    GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_betbgmusie);
                    break;
            }
            foreach (string k in ps.Keys)
            {
                TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccStateRacing()----" + k + "=" + ps[k].ToString());
            }
        }

        /// <summary>
        /// Same as FaccLeaved: clears the connection flag and returns to the menu.
        /// </summary>
        private void Facc1v1Leaved(object[] objs)
        {
            GlobalObject.isOnConnect = false;
            run_ui.BackMenu(true);
        }

        /// <summary>
        /// Same layout and result codes as FaccBetResult, except there is no -1 case. Any code
        /// other than 0 to 3 is ignored.
        /// </summary>
        private void Facc1v1BetResult(object[] objs)
        {
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------Facc1v1OtherBet()--str=" + ps.p);
            string[] param = ps.p.Split('|');
            if (param.Length < 5) return;
            int res = int.Parse(param[0]);
            switch (res)
            {
                case 0:
                    string id = param[1];
                    int bet = int.Parse(param[2]);
                    int rmb = int.Parse(param[3]);
                    int my_rmb = int.Parse(param[4]);
                    player_info.rmb = my_rmb;
                    fishrun_ui_mngr.SetMyAmountMoeny(id, bet, rmb);
                    fishrun_ui_mngr.ShowFishCoinAction(true, id, bet);
                    fishrun_ui_mngr.SetPlayerRMB(false, my_rmb);
                    break;
                case 1:
                    GlobalUI.instance.ShowSelectMessage(GlobalUI.instance.GetText("Bet_Fail_Rmb_Not_Enough"),
                        new CallbackSelect(OpenStroe));
                    break;
                case 2:
                    GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Bet_Fail_Finish"));
                    break;
                case 3:
                    GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Bet_Fail_Upper_Limit"));
                    break;
            }
        }

        /// <summary>
        /// Payload is comma-separated "id,bet,rmb,money,userRmb". For example, "2,100,500,3000,40"
        /// sets player_info to 3000 and 40, and shows 100 and 500 on area 2. Coins animate only
        /// when the local user is the banker.
        /// </summary>
        private void Facc1v1OtherBet(object[] objs)
        {
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------Facc1v1OtherBet()--str=" + ps.p);
            string[] param = ps.p.Split(',');
            if (param.Length < 5) return;
            string id = param[0];
            int s = int.Parse(param[1]);
            int r = int.Parse(param[2]);
            int i = int.Parse(param[3]);
            int d = int.Parse(param[4]);
            SetPlayerMoney(false, i, d);
            fishrun_ui_mngr.SetOtherAmountMoeny(id, s, r);
            fishrun_ui_mngr.ShowAmountScore(false, id, s);
            if (GlobalObject.g_switch.facc1v1_bandker)
            {
                fishrun_ui_mngr.ShowFishCoinAction(false, id, s);
            }
            fishrun_ui_mngr.SetPlayerMoney(false, i);
            fishrun_ui_mngr.SetPlayerRMB(false, d);
        }

        private void Facc1v1History(object[] objs)
        {
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------Facc1v1History()--str=" + ps.p);
            fishrun_ui_mngr.SetLineData(ps.p);
        }

        /// <summary>
        /// When the room is closed, the exit timer is started with 5 whether or not the popup was
        /// shown.
        /// </summary>
        private void Facc1v1Closed(object[] objs)
        {
            if (!isBackMenu)
            {
                GlobalUI.instance.ShowConnect(true);
                GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Room_Fail_Closed"));
            }
            run_ui.EnabledExitTimer(5);
        }

        /// <summary>
        /// Same as the closed handler, but with the invalid-room text and a timer of 3.
        /// </summary>
        private void Facc1v1Invalid(object[] objs)
        {
            if (!isBackMenu)
            {
                GlobalUI.instance.ShowConnect(true);
                GlobalUI.instance.ShowMessage(GlobalUI.instance.GetText("Room_Fail_Invalid_System_Error"));
            }
            run_ui.EnabledExitTimer(3);
        }

        /// <summary>
        /// Payload is "name|avatar|money|rmb"; fewer than four fields drops it, and non-numeric
        /// amounts throw.
        /// </summary>
        private void Facc1v1PlayerEnter(object[] objs)
        {
            PayloadString ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs--FaccSyncState()-str:" + ps.p);
            string[] param = ps.p.Split('|');
            if (param.Length < 4) return;
            player_info.nickname = param[0];
            player_info.avatar = param[1];
            player_info.money = int.Parse(param[2]);
            player_info.rmb = int.Parse(param[3]);
            // Refreshes existing result data so a results panel shows the new player.
            if (fishrun_ui_mngr.result_data != null)
            {
                fishrun_ui_mngr.result_data.ResumePlayerInfo(player_info);
            }
            fishrun_ui_mngr.SetPlayerInfo(player_info);
        }

        /// <summary>
        /// A non-banker user is sent back to the menu. A banker user instead blanks player_info
        /// with a fresh non-banker record and re-sends the room sync through FaccEnter.
        /// </summary>
        private void Facc1v1PlayerLeave(object[] objs)
        {
            if (!GlobalObject.g_switch.facc1v1_bandker)
            {
                GlobalObject.isOnConnect = false;
                run_ui.BackMenu(true);
            }
            else
            {
                player_info.ResumeInfo(new FaccGamePlayerInfo(false));
                fishrun_ui_mngr.SetPlayerInfo(player_info);
                FaccEnter();
            }
            TestTool.LogWarning(tag_fishrunning2, "Facc1v1PlayerLeave");
        }

        /// <summary>
        /// The 1v1 bet-state payload is only the time, which int.Parse must read whole. The online
        /// report carries the room number, the history request does not.
        /// </summary>
        private void Facc1v1StateBet(object[] objs)
        {
            SendData(GlobalObject.g_switch.facc1v1_home_number, (ushort)C2SCMD_FISH.FACC1V1_IAM_ONLINE);
            SendData(string.Empty, (ushort)C2SCMD_FISH.FACC1V1_HISTORY);
            game_state = FishRunningState.AmountBet;
            var ps = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccStateBet()--str=" + ps.p);
            int time = int.Parse(ps.p);
            fishrun_ui_mngr.StartTimer(FishRunningState.AmountBet, time);
            run_ui.PlayAnim(false);
            run_game.ResultEnd();
            fishrun_ui_mngr.BetMoneyClear();
            GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_betbgmusie);
        }

        /// <summary>
        /// Like FaccStateRacing, but both sides' money and rmb are written before ResumePlayerInfo.
        /// The mode is fixed to FACC1v1, and rd.banker follows the local user's role.
        /// </summary>
        private void Facc1v1StateRacing(object[] objs)
        {
            var param = objs[1] as Dictionary<string, object>;
            int time = (int)param["time"];
            string result = param["detail"] as string;
            ResultData rd = new ResultData();
            rd.player_bet = (int)param["playerBet"];
            rd.player_win = (int)param["playerWin"];
            player_info.money = (int)param["player_money"];
            player_info.rmb = (int)param["player_rmb"];
            banker_info.money = (int)param["banker_money"];
            banker_info.rmb = (int)param["banker_rmb"];
            rd.banker = GlobalObject.g_switch.facc1v1_bandker;
            rd.game_mode = GameInfo.Mode.ROOM_TYPE_FACC1v1;
            rd.ResumePlayerInfo(player_info);
            rd.ResumePlayerInfo(banker_info);
            rd.result = param["result"] as string;
            fishrun_ui_mngr.result_data = rd;

            run_ui.PlayAnim(true);
            foreach (string k in param.Keys)
            {
                TestTool.LogWarning(tag_fishrunning2, "FishRunning.cs------FaccStateRacing()----" + k + "=" + param[k].ToString());
            }
            fishrun_ui_mngr.StartTimer(FishRunningState.AnoumBet_Wait, time);
            run_game.GameReady(result, MyMath.MillisecondToSecond(time));
            fishrun_ui_mngr.Ready();
            GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_runbgmusie);
            GlobalUI.instance.FreeAllDigital();
        }

        #endregion


        /// <summary>
        /// Resets the 1v1 role and room number so a later entry starts as non-banker, unregisters
        /// the GlobalUI callback, and destroys the listener only if Start created it.
        /// </summary>
        public void OnDestroy()
        {
            GlobalObject.g_switch.facc1v1_bandker = false;
            GlobalObject.g_switch.facc1v1_home_number = string.Empty;
            GameAnalytics.LevelEnd(((int)GlobalObject.instance.GameMode).ToString());
            GlobalUI.instance.RegistCallback(null);
            if (listener != null) listener.Destory();
        }

        /// <summary>
        /// Deltas are taken against GlobalUI.UerMoney before SetUerMoney overwrites it, so this
        /// order must hold. For example, 1000/20 moving to 1500/20 gives i = 500 and r = 0, so only
        /// the money float shows. Every sync ends with ResumeGame, which re-sends the enter or sync
        /// request.
        /// </summary>
        public void OnSyncMoney(GameMoney user_money, SyncType type)
        {
            GlobalUI.instance.OpenExerciseSwitch(type);
            int i = user_money.money - GlobalUI.instance.UerMoney.money;
            int r = user_money.rmb - GlobalUI.instance.UerMoney.rmb;
            // InverseTransformVector converts the info position as a vector into the score
            // transform's local space, and 640 and 360 are then added to x and y.
            Vector3 i_pos = GlobalUI.instance.GetShowScoreTransform.InverseTransformVector(fishrun_ui_mngr.GetInfoPos());
            i_pos.x = 640 + i_pos.x;
            i_pos.y = 360 + i_pos.y;
            Vector3 r_pos = i_pos;
            // The rmb float sits 300 to the right for a banker user, otherwise 60 below the money
            // float.
            if (GlobalObject.g_switch.facc1v1_bandker)
            {
                r_pos.x += 300;
            }
            else
            {
                r_pos.y -= 60;
            }
            if (i > 0)
            {
                GlobalUI.instance.ShowScore(i_pos, i);
            }
            if (r > 0)
            {
                GlobalUI.instance.ShowScore(r_pos, r);
            }
            // The role flag picks banker_info or player_info, so the local user's own record is
            // updated.
            SetPlayerMoney(GlobalObject.g_switch.facc1v1_bandker, user_money.money, user_money.rmb);
            fishrun_ui_mngr.SetPlayerMoney(GlobalObject.g_switch.facc1v1_bandker, user_money.money);
            fishrun_ui_mngr.SetPlayerRMB(GlobalObject.g_switch.facc1v1_bandker, user_money.rmb);
            TestTool.Log(tag_fishrunning2, "user_money.money=" + user_money.money + "-----user_money.rmb=" + user_money.rmb);
            GlobalUI.instance.SetUerMoney(user_money);
            GlobalUI.instance.SetTrumpetMessageNumber(user_money.rmb);
            ResumeGame();
        }

        public void OnReguarGiftClock(float clock, bool end)
        {

        }

        public void OnReguarGiftValue(bool b, int p)
        {

        }

        /// <summary>
        /// Both the roll screen and the trumpet message are updated only when roll_screen is
        /// assigned.
        /// </summary>
        public void OnBroadcast(string broadcast, string param)
        {
            if (roll_screen)
            {
                roll_screen.InsertText(broadcast);
                GlobalUI.instance.SetTrumpetMessage(broadcast, param);
            }
        }

        /// <summary>
        /// Only the avatar is copied, into whichever record holds the local user; a null account is
        /// ignored.
        /// </summary>
        public void OnSyncAccount(GameAccount account)
        {
            if (account != null)
            {
                TestTool.Log(tag_fishrunning2, "------menu-----OnSyncAccount-----------account.nickname= " + account.nickname + "---account.avatar=" + account.avatar);
                if (GlobalObject.g_switch.facc1v1_bandker)
                {
                    banker_info.avatar = account.avatar;
                    fishrun_ui_mngr.SetPlayerInfo(banker_info);
                }
                else
                {
                    player_info.avatar = account.avatar;
                    fishrun_ui_mngr.SetPlayerInfo(player_info);
                }
            }
        }

        public void OnReliefQuery(bool p)
        {
        }

        public void OnRelief(bool p)
        {
        }

        public void OnFirstGift(FirstPayState first_gift)
        {
        }

        public void OnOptionChange()
        {
        }

        /// <summary>
        /// Sets the back event before routing through OnConnect, whose Destroy case returns to the
        /// menu.
        /// </summary>
        public void OnLogout()//玩家登出
        {
            GlobalObject.fsb_evt = FishSocketBackEvent.OnLogout;
            OnConnect(SocketEvent.Destroy);
        }

        public void OnLoginFail()//登录失败
        {
            OnConnect(SocketEvent.LoginFail);
        }

        public void OnHankShake(GameAccount account_hand)
        {
        }

        /// <summary>
        /// Open sets the connection flag, Close and SendTimeOut change nothing, and the error-type
        /// events clear it and return to the menu.
        /// </summary>
        public void OnConnect(SocketEvent evt)
        {
            TestTool.LogWarning(tag_fishrunning2, "----FishRunning-------OnConnect-----------evt =" + evt);
            switch (evt)
            {
                case SocketEvent.SendTimeOut:
                    break;
                case SocketEvent.Open:
                    GlobalObject.isOnConnect = true;
                    break;
                case SocketEvent.Close:
                    break;
                case SocketEvent.Error:
                case SocketEvent.Logout:
                case SocketEvent.LoginFail:
                case SocketEvent.Destroy:
                    GlobalObject.isOnConnect = false;
                    run_ui.BackMenu(true);
                    break;
            }
        }

        /// <summary>
        /// Goes back to the menu first, then records the back event and clears the connection flag.
        /// </summary>
        public void OnAnotherLogin()
        {
            run_ui.BackMenu(true);
            GlobalObject.fsb_evt = FishSocketBackEvent.OnAnotherLogin;
            GlobalObject.isOnConnect = false;
        }

        public void OnHankShakeFail()
        {
            OnConnect(SocketEvent.LoginFail);
        }

        public void OnPause()
        {

        }

        /// <summary>
        /// If the keyboard was seen since the last resume, this resume only clears the flag;
        /// otherwise it re-syncs via ResumeGame.
        /// </summary>
        public void OnResume()
        {
            TestTool.Log(tag_fishrunning2, "FishRunning.cs-OnResume()");
            if (touch_screen_keyboard) { touch_screen_keyboard = false; } else { ResumeGame(); }
        }

        /// <summary>
        /// Hides the ready display, re-requests room state, restores run_ui and stops the ready
        /// sequence. is_hide_loading is already false by then, so the loading screen is not
        /// touched.
        /// </summary>
        private void ResumeGame()
        {
            fishrun_ui_mngr.ReadyHide();
            FaccEnter();
            run_ui.ResumePoint();
            fishrun_ui_mngr.StopReady();
        }

        public void OnNewGamer(bool p)
        {

        }

        public void OnReliefQuery(bool result, bool claimed, int watermark)
        {
        }

        /// <summary>
        /// Ignores the speaker count and asks GlobalUI to open its money-sync view.
        /// </summary>
        public void OnSyncSpeaker(int speaker)
        {
            GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Sync_Money);
        }

        /// <summary>
        /// FACC1v1 sends the room number with FACC1V1_SYNC_STATE; every other mode sends an empty
        /// FACC_ENTER.
        /// </summary>
        private void FaccEnter()
        {
            if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_FACC1v1)
            {
                TestTool.Log(tag_fishrunning2, "FaccEnter()---facc1v1_home_number = " + GlobalObject.g_switch.facc1v1_home_number + "------C2SCMD_FISH.FACC_SYNC_STATE");
                SendData(GlobalObject.g_switch.facc1v1_home_number, (ushort)C2SCMD_FISH.FACC1V1_SYNC_STATE);
            }
            else
            {
                TestTool.Log(tag_fishrunning2, "------C2SCMD_FISH.FACC_ENTER");
                SendData("", (ushort)C2SCMD_FISH.FACC_ENTER);
            }
        }


        /// <summary>
        /// Writes money and rmb into the chosen record and copies it into result_data when it
        /// exists, so the results panel never shows stale amounts.
        /// </summary>
        private void SetPlayerMoney(bool banker, int money, int rmb)
        {
            if (banker)
            {
                banker_info.money = money;
                banker_info.rmb = rmb;
                if (fishrun_ui_mngr.result_data != null)
                {
                    fishrun_ui_mngr.result_data.ResumePlayerInfo(banker_info);
                }
            }
            else
            {
                player_info.money = money;
                player_info.rmb = rmb;
                if (fishrun_ui_mngr.result_data != null)
                {
                    fishrun_ui_mngr.result_data.ResumePlayerInfo(player_info);
                }
            }
        }

        public void OnGameInfo(PayloadGameInfo gameinfo)
        {
        }

        /// <summary>
        /// Stores the task-finish flag globally; nothing else in this scene reacts to it.
        /// </summary>
        public void OnTaskFinishCheck(bool p)
        {
            GlobalUI.flag_switch.switch_task = p;
        }

        public void OnSyncTurret(string turret)
        {

        }

        public void OnSyncExtConfig(PayloadGameInfo.ExtConfig ext_config)
        {
        }

        public void OnUIViewState(bool b, CommonalityAction ation, GameMoney user_money)
        {

        }

        public void OnPirateBroadCast(PriateEvent priate_event)
        {
        }

        public void OnTutorialCallBack(TutorialType type, int id)
        {
        }

        public void OnSyncPower(bool guizu)
        {
        }

        public void OnTreasureGame(string id)
        {

        }

        public void OnPearlTableGame(int time)
        {

        }

        public void OnSyncTurretRank(SyncTurretRankEvent event_, int pao_mul)
        {
        }

        public void SetGuideActive(ArrowGuideType type, bool active)
        {
        }
    }
}
