/*
 * Runs the client side of one table: holds the current round state, answers server events and
 * forwards UI actions to the server. Server responses such as ResponseWaitForGame,
 * ResponseBetStart and ResponseBaccaratResult move the client between state objects through
 * SetState, and Update drives the current one each frame. The table object holds seats, the banker
 * and the banker queue, and many methods read it. Two things must arrive before most handlers run:
 * RequestStart, which sets request, and ResponseRoom, which sets room and its banker limits. The
 * local player's shown coin leaves out the banker stake whenever that player is the banker.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.common.bullstate;
using com.brabenor.niuniu.protocal;

namespace com.brabenor.niuniu.game4
{
    public class BullClient : IBullState, IBullClient
    {
        /// <summary>
        /// Each round phase has its own state object, built once in the constructor and reused
        /// every round; NewTurn resets them all.
        /// </summary>
        StateBaccaratIdle state_idle;
        StateBaccaratDeal state_deal;
        StateBaccaratBet state_bet;
        StateWaitForGame state_wait_for_game;
        StateStart state_start;
        StateBaccaratComporision state_comporision;
        StateBaccaratResult state_result;
        /// <summary>
        /// Current phase; the constructor sets it to the idle state, so Update can call it without
        /// a null check.
        /// </summary>
        StateBase state = null;
        /// <summary>
        /// Seconds since the last state change; SetState resets it to zero, and Update uses it
        /// against kasiTime to detect a stalled connection.
        /// </summary>
        float kasiClock;
        float kasiTime = 30f;
        BullGame game;
        BullUIRequest ui;
        BullTable table;
        /// <summary>
        /// Assigned only in RequestStart; until then every handler that sends a request would be
        /// calling through null.
        /// </summary>
        BullServerRequest request;
        bool game_lock;
        /// <summary>
        /// Room limits (banker_least, bet_vip, chips), set by ResponseRoom; banker and button
        /// methods read it and need it to be set first.
        /// </summary>
        RoomInfo4 room;
        /// <summary>
        /// Stake chosen on the banker slider, read by OnBankerAction for the on and change
        /// requests.
        /// </summary>
        int select_banker_coin;
        /// <summary>
        /// True only from ResponseWaitForGame until the next bet or result response; passed to the
        /// UI to say whether the player may leave now.
        /// </summary>
        bool canoff = false;

        #region Meilivs
        public BullClient(BullGame game, BullUIRequest ui)
        {
            this.ui = ui;
            this.game = game;
            table = new BullTable(this);

            // The later states take earlier ones as arguments, so this order is needed: state_bet
            // before state_result, state_result before state_comporision, and state_comporision
            // before state_deal.
            state_idle = new StateBaccaratIdle(this, table);
            state_bet = new StateBaccaratBet(this, table);
            state_wait_for_game = new StateWaitForGame(this, table);
            state_result = new StateBaccaratResult(this, state_bet, table);
            state_comporision = new StateBaccaratComporision(state_result, state_bet, this, table);
            state_deal = new StateBaccaratDeal(state_comporision, this, table);
            state_start = new StateStart(this, table);

            //state ctrl flow
            SetState(state_idle);
            //ui listener region
            ui.RegistStat(OnStat);
            ui.RegistQuit(OnQuitReqest);
            ui.RegistBanker(OnBanker, OnBankerUser, OnBankerSlider, OnBankerAction);
        }

        #endregion

        #region lisener
        public void ResponseNotVip()
        {
            // Formats the message with the room's bet_vip value, and the callback opens the money
            // store.
            GlobalUI.instance.ShowSingleMessage(string.Format(DatasetText.GetText("Baccarat_Bet_NotVip"), room.bet_vip), new CallbackSingle(OpenStoreCallback, new object[0]));
        }

        void OpenStoreCallback(MessageBox box, object[] objs)
        {
            GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
            box.Destroy();
        }

        /// <summary>
        /// Maps the banker panel's action codes: 0 joins the queue, 1 changes the stake, 2 leaves,
        /// 3 only shows the minimum-stake message; any other code is ignored.
        /// </summary>
        void OnBankerAction(int act)
        {
            switch (act)
            {
                case 0:
                    {
                        request.RequestBaccaratBankerOn(select_banker_coin);
                        break;
                    }
                case 1:
                    {
                        request.RequestBaccaratBankerChange(select_banker_coin);
                        break;
                    }
                case 2:
                    {
                        request.RequestBaccaratBankerOff();
                        break;
                    }
                case 3:
                    {
                        GlobalUI.instance.ShowSingleMessage(string.Format(DatasetText.GetText("Baccarat_Banker_Limited"), room.banker_least.GetCoinText(false)), new CallbackSingle(CloseMsgBox, new object[0]));
                        break;
                    }
            }
        }

        /// <summary>
        /// Turns slider position t into a stake between a lower bound and an upper bound. The lower
        /// bound is the current banker stake when the player is the banker, otherwise
        /// room.banker_least. The upper bound is the larger of the player's coin and banker_least.
        /// Example: banker_least 1000, coin 5000, not banker, t 0.5 gives Lerp(1000, 5000, 0.5) =
        /// 3000.
        /// </summary>
        void OnBankerSlider(float t)
        {
            var local = table.GetPlayer().GetCoin() >= room.banker_least ?
                table.GetPlayer().GetCoin() : room.banker_least;
            int local_min;
            if (table.IsBanker(table.GetPlayer().GetID()))
                local_min = table.GetBanker().coin;
            else
                local_min = room.banker_least;

            // Mathf.Lerp clamps t to 0..1, and the int cast truncates any fraction.
            select_banker_coin = (int)Mathf.Lerp(local_min, local, t);
            // The ends are pinned exactly, so float rounding cannot move t == 0 off the minimum or
            // t == 1 off the maximum.
            if (t == 0)
                select_banker_coin = local_min;
            if (select_banker_coin >= local || t == 1)
                select_banker_coin = local;
            // The stake label changes only when the player can afford the minimum; otherwise the
            // slider keeps the limit text set elsewhere.
            if (table.GetPlayer().GetCoin() >= room.banker_least)
                ui.BaccaratSetBankerDairu(string.Format(DatasetText.GetText("Baccarat_Banker_Coin"), select_banker_coin.GetCoinText(false)));
        }

        void OnBankerUser()
        {
            UserID user = table.GetBankerID();
            if (user != null)
            {
            }
        }

        /// <summary>
        /// Asks for the banker queue and opens the panel; ResponseBankerQueue later fills it in.
        /// </summary>
        void OnBanker()
        {
            request.RequestBankerQueue();
            ui.BaccaratBankerShow();
        }

        void OnStat()
        {
            request.RequestBaccaratStat();
        }

        public void OnQuitReqest(bool b)
        {
            if (b)
            {
                GetServerRequest().RequestQuit();
            }
        }

        void OnQuitCheck(SelectMessageBox box, bool b, object[] objs)
        {
            box.Destroy();
            if (b)
            {
                GetServerRequest().RequestQuit();
            }
        }
        #endregion

        // Game Controller
        public void SetState(StateBase state_new)
        {
            // Setting the same state again is a no-op, so OnStateEnter does not run twice and the
            // stall timer keeps counting.
            if (state == state_new)
                return;
            if (state != null)
                state.OnStateLeave();
            state = state_new;
            // Any state change restarts the stall timer.
            kasiClock = 0f;
            if (state != null)
                state.OnStateEnter();
        }

        public void ResposeQuit()
        {
            GlobalObject.instance.BackToMenu();
            GlobalObject.instance.sound.StopBGM();
            HideRollScreen();
        }

        #region unity region
        internal void Update(float p)
        {
            // The state gets the caller's p, while the stall timer adds Time.deltaTime directly.
            state.Update(p);
            kasiClock += Time.deltaTime;
            // After kasiTime seconds with no state change, the error is shown only if
            // GlobalObject.isOnConnect is set. Clearing the flag and the clock stops it repeating
            // each frame. While the flag is false the clock keeps growing and the check runs every
            // frame.
            if (kasiClock >= kasiTime)
            {
                if (GlobalObject.isOnConnect)
                {
                    GlobalObject.isOnConnect = false;
                    kasiClock = 0;
                    GlobalUI.instance.ShowSingleMessage("网络不给力 >_<，请重新登录", new CallbackSingle(OnConnectError, new object[0]));
                }
            }
        }

        /// <summary>
        /// Runs when the player confirms the connection error: logs out, quits the connection, then
        /// returns to the menu.
        /// </summary>
        void OnConnectError(com.brabenor.ui.MessageBox box, object[] objs)
        {
            box.Destroy();
            GlobalUI.instance.com.RequestLogout();
            GlobalUI.instance.com.Quit();
            GlobalObject.instance.BackToMenu();
        }
        #endregion

        #region 操作
        /// <summary>
        /// Hides the loading screen, then puts the local player into the table seats and shows
        /// their name and coin.
        /// </summary>
        public void ResponseTableInfo(BullPlayer player)
        {
            GlobalUI.instance.com.HideLoading();
            table.UpdateSeats(player);
            ui.BaccaratUserName(player.GetName());
            ui.BaccaratUserCoin(player.GetCoin());
        }
        /// <summary>
        /// Starts a round: every state is reset before the wait state gets its countdown and
        /// becomes current. Leaving is allowed only in this phase.
        /// </summary>
        public void ResponseWaitForGame(float time)
        {
            NewTurn();
            state_wait_for_game.SetClock(time);
            SetState(state_wait_for_game);
            canoff = true;
            SetTuichuOrXiazhuang();
        }

        void NewTurn()
        {
            state_comporision.OnNewTurn();
            state_deal.OnNewTurn();
            state_idle.OnNewTurn();
            state_start.OnNewTurn();
            state_wait_for_game.OnNewTurn();
            state_bet.OnNewTurn();
            state_result.OnNewTurn();
        }

        public IBullUIRequest GetUIRequest()
        {
            return ui;
        }

        /// <summary>
        /// The time argument is not used; only the state changes.
        /// </summary>
        public void ResponseGameStart(float time)
        {
            SetState(state_start);
        }

        public IBullServerRequest GetServerRequest()
        {
            return request;
        }

        /// <summary>
        /// Must run before any request goes out, because it is the only place request is set. It
        /// then sends the sit-table request at once.
        /// </summary>
        internal void RequestStart(BullServerRequest bullServerRequest)
        {
            request = bullServerRequest;
            GetServerRequest().RequestSitTable(new UserID(8), "shanghai");
        }

        public void GameLock(bool p)
        {
            if (game_lock == p)
                return;
            game_lock = p;
        }

        public void ResponseBankerChangeTable()
        {
            SetState(state_idle);
            GameLock(false);
        }

        public void ResponseBetBaccarat(UserID id, Poker.Variety varity, int bet, BaccaratBetType type)
        {
            state_bet.ResponseBetBaccarat(id, varity, bet, type);
        }

        /// <summary>
        /// Stores the room before anything else, since banker and button methods read room.
        /// </summary>
        public void ResponseRoom(int[] bet_chips, int table_least, int banker_least, int max_percent, string tableid, int bet_vip)
        {
            room = new RoomInfo4(bet_chips, table_least, banker_least, max_percent, tableid, bet_vip);
            state_bet.ResponseRoom(bet_chips, max_percent);
            ui.BaccaratFlowBetChip(bet_chips);
        }

        public void ResponseBetStart(float clock)
        {
            state_bet.SetClock(clock);
            SetState(state_bet);
            canoff = false;
            SetTuichuOrXiazhuang();
        }

        /// <summary>
        /// The result is stored in the comparison state and dealing is prepared before the deal
        /// state becomes current, so both are ready when it is entered.
        /// </summary>
        public void ResponseBaccaratResult(BaccaratResult result, float time)
        {
            state_deal.StartDeal();
            state_comporision.ResponseResult(result, time);
            SetState(state_deal);
            canoff = false;
            SetTuichuOrXiazhuang();
        }

        public void ResponseBankerQueueRemove()
        {
            table.SetBankerQueue(false);
        }

        public void ResponseStat(StateHis[][] stat)
        {
            table.SetStat(stat);
            ui.BaccaratStat(stat);
        }

        /// <summary>
        /// Resets the in-queue flag, then sets it if any queue entry matches the local user id;
        /// duplicate entries give the same result.
        /// </summary>
        public void ResponseBankerQueue(DataNameCoinAvatar[] banker)
        {
            int min = room.banker_least;
            int cur = table.GetPlayer().GetCoin();
            table.SetBankerQueue(false);
            for (int i = 0; i < banker.Length; i++)
            {
                if (banker[i].userid == table.GetPlayer().GetID().GetValue())
                {
                    table.SetBankerQueue(true);
                }
            }

            ui.BaccaratBankerOperate(banker, table.IsInBankerQueue());

            // When the player's coin is below banker_least the slider is disabled with the limit
            // text. Otherwise the slider is reset to t = 0, which sets select_banker_coin to its
            // minimum, and the buttons are refreshed.
            if (min > cur)
            {
                ui.BaccaratBankerSlide(false, string.Format(DatasetText.GetText("Baccarat_Banker_Limited"), min.GetCoinText(false)));
            }
            else
            {
                OnBankerSlider(0);
                SetTuichuOrXiazhuang();
            }
        }

        /// <summary>
        /// Works out the banker slider and the leave/banker button flags. b is true when coin &gt;=
        /// banker_least and, if the player is the banker, coin is greater than the current banker
        /// stake. Example: banker_least 1000, coin 3000 and stake 2000 give true; the same coin
        /// with stake 3000 gives false.
        /// </summary>
        public void SetTuichuOrXiazhuang()
        {
            BullPlayer p = table.GetPlayer();
            bool b = true;
            bool bankerCoin = true;
            bool bankerOn = true;
            bankerCoin = p.GetCoin() >= room.banker_least;

            bool isbanker = table.IsBanker(p.GetID());
            if (isbanker)
            {
                bankerOn = p.GetCoin() > table.GetBanker().coin;
            }
            b = bankerCoin && bankerOn;
            if (!bankerCoin)
            {
                ui.BaccaratBankerSlide(false, string.Format(DatasetText.GetText("Baccarat_Banker_Limited"), room.banker_least.GetCoinText(false)));
            }
            else
            {
                // Once the player can afford the minimum, the slider text shows their own stake if
                // they are banker, otherwise the room minimum.
                if (isbanker)
                {
                    ui.BaccaratBankerSlide(true, string.Format(DatasetText.GetText("Baccarat_Banker_Coin"), table.GetBanker().coin.GetCoinText(false)));
                }
                else
                {
                    ui.BaccaratBankerSlide(true, string.Format(DatasetText.GetText("Baccarat_Banker_Limited"), room.banker_least.GetCoinText(false)));
                }
            }

            ui.TuichuOrXiazhuang(isbanker, canoff, b);
        }

        /// <summary>
        /// Records the new banker on the table and in the bet state. It then shows the local coin
        /// less the stake when the local player is the banker, for example 5000 - 2000 = 3000.
        /// </summary>
        public void ResponseBanker(UserID id, string name, int coin, string icon)
        {
            DataNameCoinAvatar banker = new DataNameCoinAvatar(name, coin, icon, 0);
            table.SetBanker(id);
            table.SetBanker(banker);
            state_bet.SetBanker(table.IsBanker(table.GetPlayerID()));
            ui.BaccaratBanker(name, coin, icon);
            BullPlayer p = table.GetPlayer();
            this.ui.SetBtnBankerSprite(table.IsBanker(p.GetID()));
            if (table.IsBanker(p.GetID()))
                GetUIRequest().BaccaratUserCoin(p.GetCoin() - coin);
            else
                GetUIRequest().BaccaratUserCoin(p.GetCoin());
            SetTuichuOrXiazhuang();
        }

        /// <summary>
        /// A flag of 0 means success; only then is the player marked as queued and the queue
        /// redrawn.
        /// </summary>
        public void ResponseBankerOn(int flag, DataNameCoinAvatar[] queue)
        {
            if (flag == 0)
            {
                table.SetBankerQueue(true);
                ui.BaccaratBankerOperate(queue, table.IsInBankerQueue());
                ui.BaccaratBankerHint(DatasetText.GetText("Baccarat_Banker_On"));
            }
            else
            {
                ui.BaccaratBankerHint(DatasetText.GetText("Baccarat_Banker_On_Error"));
            }
        }

        /// <summary>
        /// A change of stake leaves queue membership as it is, and the buttons are refreshed
        /// whether the change worked or failed.
        /// </summary>
        public void ResponseBankerChange(int flag, DataNameCoinAvatar[] queue)
        {
            if (flag == 0)
            {
                ui.BaccaratBankerOperate(queue, table.IsInBankerQueue());
                ui.BaccaratBankerHint(DatasetText.GetText("Baccarat_Banker_Change"));
            }
            else
            {
                ui.BaccaratBankerHint(DatasetText.GetText("Baccarat_Banker_Change_Error"));
            }
            SetTuichuOrXiazhuang();
        }

        /// <summary>
        /// A flag of 0 means success, and the player is then marked out of the queue.
        /// </summary>
        public void ResponseBankerOff(int flag, DataNameCoinAvatar[] queue)
        {
            if (flag == 0)
            {
                table.SetBankerQueue(false);
                ui.BaccaratBankerOperate(queue, table.IsInBankerQueue());
                ui.BaccaratBankerHint(DatasetText.GetText("Baccarat_Banker_Off"));
            }
            else
            {
                ui.BaccaratBankerHint(DatasetText.GetText("Baccarat_Banker_Off_Error"));
            }
        }

        public void ResponseSitKick()
        {
            var p = table.GetPlayer();
            int index = table.GetSeatIndex(p);
            GlobalUI.instance.ShowSingleMessage(DatasetText.GetText("Table_Idle_Kick"), new CallbackSingle(QuitTable, new object[0]));
        }

        /// <summary>
        /// This and the table-invalid, under-water and not-exist replies all hide loading and show
        /// a message whose confirm goes back to the menu through QuitTable.
        /// </summary>
        public void ResponseTableFull()
        {
            GlobalUI.instance.com.HideLoading();
            GlobalUI.instance.ShowSingleMessage(DatasetText.GetText("Baccarat_Table_Full"), new CallbackSingle(QuitTable, new object[0]));
        }

        void OnFullQuit(MessageBox box, object[] objs)
        {
            GlobalObject.instance.BackToMenu();
            HideRollScreen();
        }

        public void ReponseNoMoreBet()
        {
            ui.ShowTableHint(DatasetText.GetText("Baccarat_Table_NoMoreBet"), hintPos.mid);
        }

        /// <summary>
        /// Updates the stored banker stake, and if the local player is the banker, shows their coin
        /// minus the new stake.
        /// </summary>
        public void ResponseBankerMoney(int p)
        {
            var banker = table.GetBanker();
            banker.coin = p;
            ui.BaccaratBankerMoney(p);
            var local = table.GetPlayer();
            if (table.IsBanker(local.GetID()))
            {
                GetUIRequest().BaccaratUserCoin(local.GetCoin() - p);
            }
        }

        void QuitTable(MessageBox box, object[] objs)
        {
            GlobalObject.instance.BackToMenu();
            HideRollScreen();
        }

        void CloseMsgBox(MessageBox box, object[] objs)
        {
            box.Destroy();
        }

        public void ResponseTableInvalid()
        {
            GlobalUI.instance.com.HideLoading();
            GlobalUI.instance.ShowSingleMessage(DatasetText.GetText("Table_Invalid_State"), new CallbackSingle(QuitTable, new object[0]));
        }

        public void ResponseTableUnderWater()
        {
            GlobalUI.instance.com.HideLoading();
            GlobalUI.instance.ShowSingleMessage(DatasetText.GetText("Table_Under_Water"), new CallbackSingle(QuitTable, new object[0]));
        }

        public void ResponseTableNotExsit()
        {
            GlobalUI.instance.com.HideLoading();
            GlobalUI.instance.ShowSingleMessage(DatasetText.GetText("Table_Not_Exsit"), new CallbackSingle(QuitTable, new object[0]));
        }
        #endregion

        #region Sync Data
        /// <summary>
        /// Rebuilds the client view when joining a table mid-round, based on the server's table
        /// state.
        /// </summary>
        public void ReponseGameSyncState(PayloadNNM4TableInfo tableInfo)
        {
            switch (tableInfo.state)
            {
                case BullServer.M4_TABLE_STATE_WAIT:
                    ResponseWaitForGame(ProtocolEx.GetTime(tableInfo.timestamp));
                    break;
                // For each of the four suits, first the player's own bet with the suit total, then
                // the total alone. Clubs map to Poker.Variety.Flower.
                case BullServer.M4_TABLE_STATE_BET:
                    //自己的信息
                    GetUIRequest().BaccaratBetCoin(Poker.Variety.Spade, tableInfo.me.betSPADES, tableInfo.SPADES_bets);
                    GetUIRequest().BaccaratBetCoin(Poker.Variety.Heart, tableInfo.me.betHEARTS, tableInfo.HEARTS_bets);
                    GetUIRequest().BaccaratBetCoin(Poker.Variety.Flower, tableInfo.me.betCLUBS, tableInfo.CLUBS_bets);
                    GetUIRequest().BaccaratBetCoin(Poker.Variety.Diamond, tableInfo.me.betDIAMONDS, tableInfo.DIAMONDS_bets);
                    //其他人信息
                    GetUIRequest().BaccaratSyncCoin(Poker.Variety.Spade, tableInfo.SPADES_bets);
                    GetUIRequest().BaccaratSyncCoin(Poker.Variety.Heart, tableInfo.HEARTS_bets);
                    GetUIRequest().BaccaratSyncCoin(Poker.Variety.Flower, tableInfo.CLUBS_bets);
                    GetUIRequest().BaccaratSyncCoin(Poker.Variety.Diamond, tableInfo.DIAMONDS_bets);
                    // The bet state becomes current here, and its per-suit bet records are filled
                    // only after that switch.
                    ResponseBetStart(ProtocolEx.GetTime(tableInfo.timestamp));
                    state_bet.SyncDic(Poker.Variety.Spade, tableInfo.SPADES_bets, tableInfo.me.betSPADES);
                    state_bet.SyncDic(Poker.Variety.Heart, tableInfo.HEARTS_bets, tableInfo.me.betHEARTS);
                    state_bet.SyncDic(Poker.Variety.Flower, tableInfo.CLUBS_bets, tableInfo.me.betCLUBS);
                    state_bet.SyncDic(Poker.Variety.Diamond, tableInfo.DIAMONDS_bets, tableInfo.me.betDIAMONDS);
                    break;
                // In the result phase nothing is rebuilt; only a wait-for-next-round hint is
                // shown, and unknown states are ignored.
                case BullServer.M4_TABLE_STATE_RESULT:
                    ui.ShowTableHint(DatasetText.GetText("Bull_Wait_For_Next_Round"), hintPos.top);
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Refreshes the bet buttons for the new coin and passes the change to the result state.
        /// </summary>
        public void CoinChangeUpdateButton(int moneyChange)
        {
            state_bet.CoinChangeUpdateButton();
            state_result.StateResultSyncAddMoney(moneyChange);
        }

        public void TimerUpdate(float clock)
        {
            ui.TimerUpdate(clock);
        }

        /// <summary>
        /// The money change is applied only when b is true; otherwise the UI is told and nothing
        /// else happens.
        /// </summary>
        public void OnReguarGiftValue(bool b, int p)
        {
            ui.OnReguarGiftValue(b, p);
            if (b)
                Sync_Money(p);
        }

        /// <summary>
        /// Adds the deltas to the local player, then redraws the banker and user coin. A banker's
        /// shown coin leaves out their stake. It then asks the server to sync money and refreshes
        /// the dependent buttons.
        /// </summary>
        public void Sync_Money(int moneyChange, int rmbChange = 0, int couponChange = 0)
        {
            var local = table.GetPlayer();
            local.AddCoin(moneyChange);
            local.AddDiamond(rmbChange);
            local.AddCoupon(couponChange);
            if (table.IsBanker(local.GetID()))
            {
                var banker = table.GetBanker();
                ui.BaccaratBanker(local.GetName(), banker.coin, local.GetIcon());
            }
            if (table.GetPlayer().GetID() == local.GetID())
            {
                if (table.IsBanker(local.GetID()))
                    ui.BaccaratUserCoin(local.GetCoin() - table.GetBanker().coin);
                else
                    ui.BaccaratUserCoin(local.GetCoin());
            }
            GetServerRequest().RequestSyncMoney();
            CoinChangeUpdateButton(moneyChange);
        }

        /// <summary>
        /// Sets the coin to the server's absolute value rather than adding to it. The bet buttons
        /// are refreshed only when the local player is not the banker.
        /// </summary>
        public void SyncMyMoney(GameMoney user_money)
        {
            request.RequestSyncMoney();
            var local = table.GetPlayer();
            local.SetCoin(user_money.money);
            state_result.StateResultSyncSetMoney(local.GetCoin());
            if (table.IsBanker(local.GetID()))
            {
                GetUIRequest().BaccaratUserCoin(local.GetCoin() - table.GetBanker().coin);
            }
            else
            {
                GetUIRequest().BaccaratUserCoin(local.GetCoin());
                state_bet.CoinChangeUpdateButton();
            }
        }
        #region Get Sets

        /// <summary>
        /// Exposes the table through its interface.
        /// </summary>
        public IBullTable tableItf { get { return table; } }

        public void SetRollScreenText(string text)
        {
            ui.SetRollScreenText(text);
        }
        public void SetRollScreenTextLs(string text)
        {
            ui.SetRollScreenTextLs(text);
        }

        public void HideRollScreen()
        {
            ui.HideRollScreen();
        }

        public void SyncSpeaker(int speaker)
        {
            ui.SyncLoadSpeaker(speaker);
        }

        #endregion
    }
}
