/*
 * Runs the client side of a fish race betting room: it opens the session, turns server race
 * messages into UI and race updates, and sends requests back. Awake wires up the race and UI
 * managers. Start either plays a fixed demo in test mode, or checks the socket and registers one
 * handler per server command through a SocketListener built with FishRunSocketManager. It then
 * sends PRETURN while a timeout timer waits for the first sync. Handlers split pipe-, comma- and
 * hash-separated payloads and switch game_state between the bet and wait phases. The
 * ICommonalityCallback members route login, connection and money events back to the menu or to
 * ResumeGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality;
using com.brabenor.socket;
using com.brabenor.tool;
using com.brabenor.fish.protocal;
using com.brabenor.FishRunning.ui;
using com.brabenor.protocol.fish;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using LitJson;
using com.brabenor.FishRunning.config;
using com.brabenor.account;
using com.brabenor.tool.timer;
using com.brabenor.fish.ui;

namespace com.brabenor.FishRunning
{
    /// <summary>
    /// Room phases; handlers set AmountBet when betting opens and AnoumBet_Wait while the race
    /// plays, and Start resets to None.
    /// </summary>
    public enum FishRunningState
    {
        None,
        AmountBet,
        AnoumBet_Wait,
        SettlementScore,
    }
    
    public class FishRunning : MonoBehaviour, ICommonalityCallback
    {
        /// <summary>
        /// Log tag under which this game's TestTool output is filed; Start enables it in test mode.
        /// </summary>
        public const string tag_fishrunning = "tag_fishrunning";

        #region 变量
        [NonSerialized]
        public FishRunningState game_state;

        private SocketListener listener;
        /// <summary>
        /// Null until Start assigns it after the connected check; LeaveTable checks for that before
        /// sending.
        /// </summary>
        private SocketThread socket;
        /// <summary>
        /// True until the first RaceSyncState, which uses it to hide the loading screen and stop
        /// the entry timer only once.
        /// </summary>
        private bool is_hide_loading = true;

        /// <summary>
        /// Account id stamped into every outgoing header, set in Start from the current account.
        /// </summary>
        int curr_acconut_id;
        [NonSerialized]
        public bool isBackMenu=false;

        [SerializeField]
        private RunningGame run_game;
        [SerializeField]
        private RunningUIManager run_ui;
        [SerializeField]
        private UIRollScreen roll_screen;

        private FishRunningUIManager fishrun_ui_mngr;

        /// <summary>
        /// Entry timeout timer; created in Start outside test mode and enabled only after the
        /// handlers are registered and PRETURN is sent.
        /// </summary>
        private MyTimer timer_into;
        #endregion

        #region ICommonalityCallback 成员

        void ICommonalityCallback.OnUnreadMessage(int unread_msg)
        {
        }

        #endregion

        #region 公共函数
        /// <summary>
        /// Wraps a string payload in a header carrying the account id, game id and command; in test
        /// mode nothing is sent.
        /// </summary>
        public void SendData(string data, ushort cmd)
        {
            if (GlobalObject.isTest)
                return;

            PayloadHead h = new PayloadHead(curr_acconut_id, GlobalObject.instance.Game_ID, cmd);
            PayloadString ps = new PayloadString(data);

            socket.SendData(ProtocolEx.GetData(h, ps));
        }

        /// <summary>
        /// Same as the string overload, but appends already-encoded bytes after the header.
        /// </summary>
        public void SendData(byte[] data, ushort cmd)
        {
            if (GlobalObject.isTest)
                return;
                
            PayloadHead h = new PayloadHead(curr_acconut_id, GlobalObject.instance.Game_ID, cmd);
            socket.SendData(ProtocolEx.GetData(h, data));
        }
        #endregion

        #region unity3d内置函数
        private void Awake()
        {
            if (GlobalObject.isTest)
                FishRunningConfig.ReadText();

            // fishrun_ui_mngr is passed by reference to the UI manager here, the only place this
            // class can obtain it before the handlers use it.
            run_game.Init(this, 10);
            run_ui.InitData(this,ref fishrun_ui_mngr);
        }

        // 初始化消息句柄
        private void Start()
        {
            // Test mode plays a canned sequence of history line data, the wait timer and a race
            // detail, then returns before any socket setup.
            if (GlobalObject.isTest)
            {
                TestTool.SetTag(tag_fishrunning, true);

                fishrun_ui_mngr.SetLineData("1-5|2-5|3-4|4-3|5-2|2-6|5-4|3-6|3-4");
                run_ui.PlayAnim(true);
                fishrun_ui_mngr.StartTimer(FishRunningState.AnoumBet_Wait, 18000);

                run_game.GameReady("2500, 2500, 2500, 2500 | 3000, 2100, 2000, 3000 | 2230, 3300, 2500, 2150| 2230, 3300, 2500, 2150| 2230, 3300, 2500, 2150| 2230, 3300, 2500, 2150");
                fishrun_ui_mngr.Ready();
                return;
            }

            timer_into = new MyTimer(IntoFail, 18, MyTimer.TimerType.Normal);

            GlobalObject.fish_game_state = FishGameState.Game;

            // A socket that is not already connected is handed to OnConnect, which returns to the
            // menu for failure states; in that case no handlers are registered and the entry timer
            // never starts.
            SocketEvent evt = GlobalObject.instance.socket.GetLastEvent();
            if (evt != SocketEvent.Connected)
            {
                OnConnect(evt);
                return;
            }

            GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_betbgmusie);

            game_state = FishRunningState.None;
            GlobalUI.instance.com.RegistCallback(this);

            GameAccount account = GlobalObject.instance.GetCurrentAccount();
            int money = GlobalUI.instance.UerMoney.money;

            fishrun_ui_mngr.SetPlayerInfo(account.nickname, account.avatar, money);

            // FishRunSocketManager.Parse supplies each handler's objs, with the header at index 0
            // and the decoded payload at index 1.
            listener = new SocketListener(GlobalObject.instance.socket, new FishRunSocketManager());
            listener.Regist((int)S2CCMD_FISH.RACE_SYNCSTATE, RaceSyncState);
            listener.Regist((int)S2CCMD_FISH.RACE_LEAVED, RaceLeaved);
            listener.Regist((int)S2CCMD_FISH.RACE_BET_RESULT, RaceBetResult);
            listener.Regist((int)S2CCMD_FISH.RACE_OTHER_BET, RaceOtherBet);
            listener.Regist((int)S2CCMD_FISH.RACE_HISTORY, RaceHistory);

            listener.Regist((int)S2CCMD_FISH.RACE_STATE_BET, RaceStateBet);
            listener.Regist((int)S2CCMD_FISH.RACE_STATE_RACING, RaceStateRacing);

            curr_acconut_id = account.id;

            TestTool.Log(tag_fishrunning, account.sex + "," + account.nickname + "," + account.mobile + "," + account.id + "," + account.avatar + "," + account.agent);

            // socket must be assigned before the SendData below, which sends through it.
            this.socket = GlobalObject.instance.socket;

            // The entry timer stays running until a RaceSyncState arrives.
            SendData(string.Empty, (ushort)S2CCMD_FISH.PRETURN);

            GameAnalytics.LevelStart(((int)GlobalObject.instance.GameMode).ToString());
            timer_into.TimerEnabled = true;
        }

        //18秒还没进入游戏场景则断开连接
        private void IntoFail()
        {
            // Stops the timer so the timeout fires once, records the timeout reason globally, then
            // leaves through the same path as a dropped connection.
            timer_into.TimerEnabled = false;
            GlobalObject.fsb_evt = FishSocketBackEvent.Connect_Timeout;
            OnConnect(SocketEvent.Disconnect);
        }

        public void ResultActive(bool is_active)
        {
            fishrun_ui_mngr.ResultActive(is_active);
        }

        private void Update()
        {
            run_ui.OnUpdate(Time.deltaTime);
            run_game.OnUpdate(Time.deltaTime);
        }

        public void LeaveTable()
        {
            // Announces leaving with an empty payload; nothing is sent when socket was never
            // assigned, as in test mode or a failed start.
            PayloadHead h = new PayloadHead(curr_acconut_id, GlobalObject.instance.Game_ID, (ushort)S2CCMD_FISH.RACE_LEAVE);
            if (this.socket)
                this.socket.SendData(ProtocolEx.GetData(h, (ISerializableJson)null));
        }


        #region 消息
        // socket 
        private void RaceSyncState(object[] objs)
        {

            if (is_hide_loading)
            {
                is_hide_loading = false;
                GlobalUI.instance.com.HideLoading();
                timer_into.TimerEnabled = false;
            }

            // Every sync is answered with PWELCOME before its payload is read.
            SendData(string.Empty, (ushort)S2CCMD_FISH.PWELCOME);

            PayloadString p = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning, "FishRunning.cs--RaceSyncState()-str:" + p.p);

            // Payload is 'state|remaining time|online count'; for example '100|15|42' opens
            // betting with the timer at 15 and shows 42 online, while fewer than three fields stop
            // here.
            string[] str_arr = p.p.Split('|');
            if (str_arr.Length < 3)
                return;

            int state = int.Parse(str_arr[0]);      //状态
            int time = int.Parse(str_arr[1]);       //状态剩余时间
            int userCount = int.Parse(str_arr[2]);  //在线人数

            fishrun_ui_mngr.SetLinePeople(userCount);

            // States other than 100 and 200 only update the people count.
            switch (state)
            {
                case 100:
                    game_state = FishRunningState.AmountBet;
                    fishrun_ui_mngr.StartTimer(game_state, time);
                    run_ui.PlayAnim(false);
                    break;
                case 200:
                    game_state = FishRunningState.AnoumBet_Wait;
                    fishrun_ui_mngr.StartTimer(game_state, time);
                    GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_betbgmusie);
                    break;
            }
        }

        private void RaceLeaved(object[] objs)
        {
            // The leave was confirmed, so the connection flag drops and the UI goes back to the
            // menu.
            GlobalObject.isOnConnect = false;
            run_ui.BackMenu(true);
            TestTool.LogWarning(tag_fishrunning, "FishRunning.cs------RaceLeaved()");
        }


        private void RaceBetResult(object[] objs)
        {
            PayloadString p = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning, "FishRunning.cs------RaceBetResult()--str=" + p.p);

            // All five fields are required even for error codes; for example '0|3-5|100|600|9400'
            // records a 100 bet on 3-5 with 600 as the current total and 9400 left.
            string[] str_arr = p.p.Split('|');
            if (str_arr.Length < 5)
                return;

            int result = int.Parse(str_arr[0]);             //结果，-1.错误,0.成功,1.金钱不足,2.封盘,3.超出单项上限
            switch (result)
            {
                case -1:
                    break;
                case 0:
                    string id = str_arr[1];                         //下注
                    int bet_amount = int.Parse(str_arr[2]);         //下注金额
                    int total_amount = int.Parse(str_arr[3]);       //当前下注总额
                    int money = int.Parse(str_arr[4]);              //余额

                    fishrun_ui_mngr.SetMyAmountMoeny(id, bet_amount, total_amount);
                    fishrun_ui_mngr.SetPlayerMoney(money);
                    break;
                case 1:
                    GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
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
        /// 竞猜，筹码
        /// </summary>
        /// <param name="objs"></param>
        private void RaceOtherBet(object[] objs)
        {
            PayloadString p = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning, "FishRunning.cs------RaceOtherBet()--str=" + p.p);

            // Format is 'total#id,amount|id,amount...'; for example '900#1-2,100|3-4,200' updates
            // two options against a total of 900 and shows their amounts, and entries with fewer
            // than two comma fields are skipped.
            string[] str_arr = p.p.Split('#');
            if (str_arr.Length < 2)
                return;

            int total_amout = int.Parse(str_arr[0]);

            string[] some_someone_bet_arr = str_arr[1].Split('|');

            foreach (string some_someone_bet in some_someone_bet_arr)
            {
                string[] str_id_amout = some_someone_bet.Split(',');
                if (str_id_amout.Length < 2)
                    continue;

                string id = str_id_amout[0];            // 竞猜人下注的虚拟鱼ID
                int amount = int.Parse(str_id_amout[1]);   // 下注的金额

                fishrun_ui_mngr.SetOtherAmountMoeny(id, amount,total_amout); 
                fishrun_ui_mngr.ShowAmountScore(id, amount);
            }


        }
        //  5-1|4-2|3-4|2-6|1-6|3-2|5-2|2-3|1-8|3-7|

        /// <summary>
        /// 赛场数据
        /// </summary>
        /// <param name="objs"></param>
        private void RaceHistory(object[] objs)
        {
            PayloadString p = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning, "FishRunning.cs------RaceHistory()--str=" + p.p);

            fishrun_ui_mngr.SetLineData(p.p);
        }

        private void RaceStateBet(object[] objs)
        {
            
            // Betting has opened, so presence and welcome are reported first; then state is
            // updated and the previous race display and bet amounts are reset.
            SendData(string.Empty, (ushort)C2SCMD_FISH.RACE_IAM_ONLINE);
            SendData(string.Empty, (ushort)S2CCMD_FISH.PWELCOME);
            
            game_state = FishRunningState.AmountBet;

            PayloadString p = objs[1] as PayloadString;
            TestTool.LogWarning(tag_fishrunning, "FishRunning.cs------RaceStateBet()--str=" + p.p);

            string[] str_arr = p.p.Split('|');
            // Payload is 'remaining time|online count'.
            if (str_arr.Length < 2)
                return;

            int time = int.Parse(str_arr[0]);       // 下注剩余时间

            int userCount = int.Parse(str_arr[1]);  // 在线人数

            fishrun_ui_mngr.StartTimer(game_state,time);
            fishrun_ui_mngr.SetLinePeople(userCount);

            run_ui.PlayAnim(false);
            run_game.ResultEnd();
            fishrun_ui_mngr.BetMoneyClear();

            GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_betbgmusie);
        }


        private void RaceStateRacing(object[] objs)
        {

            // The racing payload arrives as a JSON object from FishRunSocketManager; each key is
            // read with the indexer, so a missing key throws KeyNotFoundException.
            Dictionary<string, object> dic = objs[1] as Dictionary<string, object>;
            int time = (int)dic["time"];

            string detail = dic["detail"] as string;

            ResultData r = new ResultData();
            r.big_win = (int)dic["bigWin"];
            r.big_win_name = dic["bigWinName"] as string;
            r.my_bet = (int)dic["myBet"];
            r.my_win = (int)dic["myWin"];
            r.money = (int)dic["money"];
            r.result = dic["result"] as string;

            // result is passed through ResultTest before it is handed to the UI manager.
            r.result = ResultTest(r.result, detail);

            fishrun_ui_mngr.result_data = r;

            run_ui.PlayAnim(true);

            TestTool.LogWarning(tag_fishrunning, "FishRunning.cs------RaceStateRacing()--" + time + "|" + r.big_win + "|" + r.big_win_name + "|" + r.my_win + "|" + r.money + "|" + r.result + "|" + detail);

            // The wait timer and the race both start from this payload before the race music
            // switches in.
            fishrun_ui_mngr.StartTimer(FishRunningState.AnoumBet_Wait, time);

            run_game.GameReady(detail);
            fishrun_ui_mngr.Ready();

            GlobalObject.instance.PlayGameBgMusic(BackGrourdType.pm_runbgmusie);
        }

        /// <summary>
        /// 把结果倒过来判断
        /// </summary>
        /// <param name="id"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        private string ResultTest(string id, string detail)
        {
            // Takes a result 'i-j' of 1-based racer numbers, sums each racer's comma-separated
            // times from its '|' group in detail, and puts the racer with the larger total second.
            // For example, with detail '2500,2500|3000,1000' and result '1-2', racer 1 totals 5000
            // and racer 2 totals 4000, so it returns '2-1'. A result without '-', a detail under 6
            // characters, or a number below 1 comes back unchanged.
            string result = id;

            string[] str_id = id.Split('-');
            string[] str_time = detail.Split('|');

            if (detail.Length < 6 || str_id.Length < 2)
                return result;

            int i = int.Parse(str_id[0]);
            int j = int.Parse(str_id[1]);

            if (i < 1 || j < 1)
                return result;

            string[] i_time = str_time[i - 1].Split(',');
            string[] j_time = str_time[j - 1].Split(',');

            int i_total = 0;
            int j_total = 0;

            foreach (string i_t in i_time)
            {
                i_total += int.Parse(i_t);
            }

            foreach (string j_t in j_time)
            {
                j_total += int.Parse(j_t);
            }

            // Ties keep the original order.
            if (i_total > j_total)
                result = str_id[1] + "-" + str_id[0];  // 将位置反过来

            return result;
        }
        #endregion

        private object DictionaryTest(Dictionary<string, object> dict, string key)
        {
            // Returns null when the key is absent instead of throwing like the indexer.
            if (dict.ContainsKey(key))
                return dict[key];

            return null;
        }
        #endregion

        #region GlobalInterface
        public void OnDestroy()
        {
            // Ends the analytics level started in Start, clears the callback registration and
            // destroys the listener if Start created one.
            GameAnalytics.LevelEnd(((int)GlobalObject.instance.GameMode).ToString());
            GlobalUI.instance.com.RegistCallback(null);

            if (listener != null)
            {
                listener.Destory();
            }
        }

        public void OnSyncMoney(GameMoney user_money, SyncType type)
        {
            GlobalUI.instance.OpenExerciseSwitch(type);

            // The gain must be computed before SetUerMoney overwrites the stored balance; for
            // example 5000 stored and 5300 received shows a popup of 300, while a loss shows none.
            int sub_value = user_money.money - GlobalUI.instance.UerMoney.money;
            if (sub_value > 0)
            {
                GlobalUI.instance.ShowScore(fishrun_ui_mngr.GetInfoLocalPos(),sub_value);
            }
            fishrun_ui_mngr.SetPlayerMoney(user_money.money);

            GlobalUI.instance.SetUerMoney(user_money);
            GlobalUI.instance.SetTrumpetMessageNumber(user_money.rmb);
            GlobalUI.instance.OpenExerciseSwitch(type);
            // Finishes by asking the server for room state again through ResumeGame.
            ResumeGame();
        }

        public void OnReguarGiftClock(float clock, bool end)
        {
        }

        public void OnReguarGiftValue(bool b, int p)
        {
        }

        public void OnBroadcast(string broadcast, string param)
        {
            // Broadcasts are dropped entirely when no roll screen is assigned.
            if(roll_screen)
            {
                roll_screen.InsertText(broadcast);
                GlobalUI.instance.SetTrumpetMessage(broadcast, param);
            }
        }

        public void OnSyncAccount(GameAccount account)
        {
        }

        public void OnReliefQuery(bool p, bool claim, int watermark)
        {

        }

        public void OnRelief(bool p)
        {
        }
        public void OnFirstGift(FirstPayState first_gift)
        {
        }


        #region 角色链接状态
        /// <summary>
        /// 主选项改变
        /// </summary>
        public void OnOptionChange()
        {
        }

        /// <summary>
        /// 退出登陆
        /// </summary>
        public void OnLogout()
        {
            GlobalObject.fsb_evt = FishSocketBackEvent.OnLogout;
            OnConnect(SocketEvent.Disconnect);
        }
        /// <summary>
        /// 登录失败
        /// </summary>
        public void OnLoginFail()
        {
            OnConnect(SocketEvent.ConnectFailed);
        }
        public void OnHankShake(GameAccount account_hand)
        { }
        public void OnConnect(SocketEvent evt)
        {
            TestTool.LogWarning(tag_fishrunning, "----FishRunning-------OnConnect-----------evt =" + evt);
            // Only Connected sets the connection flag; ReConnected is handled like the failure
            // states and sends the UI back to the menu, while Message and ReConnecting do nothing.
            switch (evt)
            {
                case SocketEvent.Message:
                    break;
                case SocketEvent.Connected:
                    GlobalObject.isOnConnect = true;
                    break;
                case SocketEvent.ReConnecting:
                    break;
                case SocketEvent.ConnectFailed:
                case SocketEvent.Disconnect:
                case SocketEvent.ReConnectFailed:
                case SocketEvent.ReConnected:
                    GlobalObject.isOnConnect = false;
                    run_ui.BackMenu(true);
                    break;
            }
        }

        /// <summary>
        /// 异地登录
        /// </summary>
        public void OnAnotherLogin()
        {
            // Unlike OnLogout, this goes to the menu directly instead of through OnConnect, then
            // records the reason and clears the connection flag.
            run_ui.BackMenu(true);
           
            GlobalObject.fsb_evt = FishSocketBackEvent.OnAnotherLogin;
            GlobalObject.isOnConnect = false;
        }

        /// <summary>
        /// 握手失败
        /// </summary>
        public void OnHankShakeFail()
        {
            OnConnect(SocketEvent.ConnectFailed);
        }
        #endregion

        public void OnPause()
        {
        }

        public void OnResume()
        {
            TestTool.Log(tag_fishrunning, "FishRunning.cs-OnResume()");

            //告诉服务器，数据可接收
            ResumeGame();
        }

        /// <summary>
        /// Shared by OnResume and OnSyncMoney: hides the ready display, sends PRETURN again, resets
        /// the race UI point and stops the ready state.
        /// </summary>
        private void ResumeGame()
        {
            fishrun_ui_mngr.ReadyHide();

            SendData(string.Empty, (ushort)S2CCMD_FISH.PRETURN);

            run_ui.ResumePoint();

            fishrun_ui_mngr.StopReady();
        }

        public void OnNewGamer(bool p)
        {
        }

        public void OnSyncSpeaker(int speaker)
        {
            GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Sync_Money);
        }

        public void OnGameInfo(PayloadGameInfo gameinfo)
        {
        }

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
            // Only the money-not-enough tutorial step with id 0 opens the VIP panel.
            if (type == TutorialType.FunFishMoneyNotEnough)
                if (id == 0)
                {
                    GlobalUI.instance.OpenCommonalityUI(CommonalityAction.VIP);
                }
        }

        public void OnSyncPower(bool guizu)
        { }

        public void OpenStroe(SelectMessageBox box, bool b, object[] objs)
        {
            // The box is destroyed whichever answer was given; only true opens the store.
            if (b)
                GlobalUI.instance.OpenCommonalityStore(StoreTag.icon);
            box.Destroy();
        }

        public void OnTreasureGame(string id)
        { }
        public void OnPearlTableGame(int time)
        { }

        public void OnSyncTurretRank(SyncTurretRankEvent event_, int pao_mul) { }

        public void SetGuideActive(ArrowGuideType type, bool active) { }
        #endregion

    }
}
