/*
 * Translates between the socket layer and the bull game client for one table mode. Parse reads a
 * frame's header, maps unknown commands to -1 and decodes the payload by command in ParsePayload.
 * The result is the (header, payload) array that every registered handler receives as objs.
 * Handlers split the text payloads, map the server's bet-area index to a Variety and forward typed
 * results to the IBullClient, and most of them drop messages until OnTableInfo sets
 * IsRecieveTableInfo. Outgoing requests build a header from user_id and game_id, so game_id, set
 * by RequestSitTable, must be in place before other requests are built.
 */
using UnityEngine;
using com.brabenor.socket;
using com.brabenor.protocol.fish;
using static com.brabenor.niuniu.common.Poker;
using com.brabenor.commonality;
using com.brabenor.ui;
using com.brabenor.tool;
using System.Collections.Generic;
using com.brabenor.niuniu.protocal;
using System;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.common.bullstate;

namespace com.brabenor.niuniu.game4
{
    public class BullServer :ISocketLisenterProcess, IBullServer
    {
        public const int M4_TABLE_STATE_WAIT = 100;
        public const int M4_TABLE_STATE_BET = 200;
        public const int M4_TABLE_STATE_RESULT = 300;

        SocketListener listener;
        IBullClient client;
        UserID user_id;
        CommonalityCallback_Mode4 m_callback;
        ICommonality commonality;
        public UserID game_id;
        public string banker_id;
        private SocketThread socket;
        /// <summary>
        /// Gate for most handlers: set when TABLE_INFO arrives and never cleared anywhere in this
        /// class, so gated messages received before the table snapshot are dropped.
        /// </summary>
        private bool IsRecieveTableInfo=false;


        /// <summary>
        /// Indexed by a Variety's numeric value to get the server's bet-area index for outgoing
        /// bets in RequestBaccarat.
        /// </summary>
        int[] Varity_Int = { 3, 2, 1, 0 };
        /// <summary>
        /// Opposite direction: maps the server's area index 0..3 to a Variety, so 0 is Diamond and
        /// 3 is Spade; an index outside 0..3 throws IndexOutOfRangeException.
        /// </summary>
        Variety[] Int_Varity = { Variety.Diamond, Variety.Flower, Variety.Heart, Variety.Spade };
        public BullServer(IBullClient client, SocketThread socket, UserID user_id)
        {
            this.client = client;
            this.socket = socket;
            this.user_id = user_id;

            listener = new SocketListener(socket, this);
            commonality = GlobalUI.instance.com;
            m_callback = new CommonalityCallback_Mode4();

            // A socket that has already reported an event only forwards it to the callback; in
            // that case no callback or handler is registered.
            if (socket.GetLastEvent() != SocketEvent.E_NONE)
            {
                m_callback.OnConnect(socket.GetLastEvent());
            }
            else
            {
                m_callback.SetBullClient(client);
                GlobalUI.instance.com.RegistCallback(m_callback);
                // Each handler receives the array built by Parse: objs[0] is the PayloadHead and
                // objs[1] is the payload from ParsePayload, which is null for header-only frames.
                Regist(M4_S2CCMD.TABLE_INFO, OnTableInfo, false);
                Regist(M4_S2CCMD.TABLE_LEFT, OnTableLeft, false);
                Regist(M4_S2CCMD.TABLE_NOT_EXISTS, OnTableNotExsit, false);
                Regist(M4_S2CCMD.TABLE_UNDERWATER, OnTableUnderWater, false);
                Regist(M4_S2CCMD.TABLE_INVALID_STATE, OnTableInvalid, false);
                Regist(M4_S2CCMD.PLAYER_NOT_VIP, OnPlayerNotVip, false);
                Regist(M4_S2CCMD.NEW_BANKER_MONEY, OnNewBankerMoney, false);
                Regist(M4_S2CCMD.TABLE_NO_MORE_BET, OnTableNoMoreBet, false);
               

                Regist(M4_S2CCMD.SHOW_BANK_QUEUE, OnBankerQueue, false);
                Regist(M4_S2CCMD.STATE_WAIT, OnStateWait, false);
                Regist(M4_S2CCMD.STATE_BET, OnStateBet, false);
                Regist(M4_S2CCMD.STATE_RESULT, OnStateResult, false);
                Regist(M4_S2CCMD.APPLY_BANKER_RESULT, OnApplayBanker, false);
                Regist(M4_S2CCMD.OFF_BANKER_RESULT, OnOffBanker, false);
                Regist(M4_S2CCMD.ADD_MONEY_RESULT, OnBankerCoin, false);
                Regist(M4_S2CCMD.BANKER_QUEUE_REMOVED, OnBankerQueueRemove, false);
                Regist(M4_S2CCMD.BANKER_CHANGED, OnBankerChange, false);
                Regist(M4_S2CCMD.BET_AMOUNT, OnBetAmount, false);
                Regist(M4_S2CCMD.BET_AMOUNT_ALLUSER, OnBetAmountAllUser, false);
                Regist(M4_S2CCMD.SYNC_TABLE_INFO, OnHIS, false);
            }
        }

        /// <summary>
        /// Decodes the history text "flags\nvalues". The first line holds '|'-separated rounds of
        /// four characters, where 'W' marks a win at that position and any other character does
        /// not. The second line holds matching '|' entries of four comma-separated values. For
        /// example "WxxW|xWxx\n1,2,3,4|5,6,7,8" yields two rows, the first with wins at positions 0
        /// and 3 and values 1 to 4. Unlike most handlers, it is not gated by IsRecieveTableInfo.
        /// </summary>
        private void OnHIS(object[] objs)
        {
            PayloadStringN s = objs[1] as PayloadStringN;
            StateHis[][] his_array;
            // A null or empty payload sends an empty history to the client.
            if (string.IsNullOrEmpty(s.p))
            {
                his_array = new StateHis[0][];
            }
            else
            {
                string[] his = s.p.Split('\n');
                string[] v = his[0].Split('|');
                string[] m = his[1].Split('|');
                // The row count comes from the flags line. The values line needs at least as many
                // entries, and each flag entry needs at least four characters, or indexing throws.
                his_array = new StateHis[v.Length][];
                for (int i = 0; i < his_array.Length; i++)
                {
                    StateHis[] h = new StateHis[4];
                    string[] varity_multiple = m[i].Split(',');
                    h[0] = new StateHis(v[i][0] == 'W', varity_multiple[0]);
                    h[1] = new StateHis(v[i][1] == 'W', varity_multiple[1]);
                    h[2] = new StateHis(v[i][2] == 'W', varity_multiple[2]);
                    h[3] = new StateHis(v[i][3] == 'W', varity_multiple[3]);
                    his_array[i] = h;
                }
            }
            client.ResponseStat(his_array);
        }

        private void OnTableNotExsit(object[] objs)
        {
            if (!IsRecieveTableInfo)
            {
                return;
            }
            client.ResponseTableNotExsit();
        }

        private void OnBankerQueueRemove(object[] objs)
        {
            if (!IsRecieveTableInfo)
            {
                return;
            }
            client.ResponseBankerQueueRemove();
        }

        private void OnNewBankerMoney(object[] objs)
        {
            if (!IsRecieveTableInfo)
            {
                return;
            }
            // ParsePayload decodes NEW_BANKER_MONEY as a PayloadInt, so its value is the new
            // banker money.
            PayloadInt payload = objs[1] as PayloadInt;

            client.ResponseBankerMoney(payload.p);
        }

        private void OnTableNoMoreBet(object[] objs)
        {
            if (!IsRecieveTableInfo)
            {
                return;
            }
            client.ReponseNoMoreBet();

        }

        private void OnTableEntered(object[] objs)
        {
        }

        /// <summary>
        /// The payload is "flag^queue". Unlike OnApplayBanker, it requires the '^' part to be
        /// present.
        /// </summary>
        private void OnBankerCoin(object[] objs)
        {
            if (!IsRecieveTableInfo)
            {
                return;
            }
            PayloadHead head = objs[0] as PayloadHead;
            PayloadStringN r = objs[1] as PayloadStringN;
            // The first field is the result flag (0 on success) and the second is the banker queue
            // in the form that GetDataCoinAvatar reads.
            string[] s = r.p.Split('^');
            int flag = int.Parse(s[0]);
            DataNameCoinAvatar[] queue = GetDataCoinAvatar(s[1]);
            client.ResponseBankerChange(flag, queue);
        }

        private void OnStateBet(object[] objs)
        {
                if (!IsRecieveTableInfo)
                {
                    return;
                }
                PayloadHead head = objs[0] as PayloadHead;
                PayloadInt pl = objs[1] as PayloadInt;
                // The countdown value is converted through ProtocolEx.GetTime, as in OnStateWait.
                client.ResponseBetStart(ProtocolEx.GetTime(pl.p));
           
        }
        private void OnBetAmount(object[] objs)
        {
                if (!IsRecieveTableInfo)
                {
                    return;
                }
                PayloadStringN payload = objs[1] as PayloadStringN;
                // The payload is "userid|area|value" for one bet, and the area index goes through
                // Int_Varity. For example, "42|2|100" becomes a bet of 100 on Heart by user 42,
                // tagged BaccaratBetType.me.
                string[] m_fis = payload.p.Split('|');
                UserID user = new UserID(int.Parse(m_fis[0]));

                int varity = int.Parse(m_fis[1]);
                int muptiple = int.Parse(m_fis[2]);

                client.ResponseBetBaccarat(user, Int_Varity[varity], muptiple, BaccaratBetType.me);
                // The sound plays once for each BET_AMOUNT message.
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/gold", false);
        }

        private void OnBetAmountAllUser(object[] objs)
        {
                if (!IsRecieveTableInfo)
                {
                    return;
                }
                PayloadStringN payload = objs[1] as PayloadStringN;
                // Several bets arrive as comma-separated "userid|area|value" entries. Entries
                // whose user ID equals the local user's are skipped, and the rest are tagged
                // BaccaratBetType.others. With local ID 42, "7|0|10,42|1|5" forwards only user 7's
                // bet of 10 on Diamond.
                string[] fis = payload.p.Split(',');
                for (int i = 0; i < fis.Length; i++)
                {
                    string[] m_fis = fis[i].Split('|');
                    if (int.Parse(m_fis[0]) == user_id.GetValue())
                    {
                        continue;
                    }
                    UserID user = new UserID(int.Parse(m_fis[0]));
                    int varity = int.Parse(m_fis[1]);
                    int muptiple = int.Parse(m_fis[2]);
                    client.ResponseBetBaccarat(user, Int_Varity[varity], muptiple, BaccaratBetType.others);
                }
                // The sound plays once per batch, even when every entry was skipped.
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/gold", false);
        }

        private void OnTableFull(object[] objs)
        {

            client.ResponseTableFull();
        }

        private void OnOffBanker(object[] objs)
        {
                if (!IsRecieveTableInfo)
                {
                    return;
                }
                PayloadHead head = objs[0] as PayloadHead;
                PayloadStringN r = objs[1] as PayloadStringN;
                // Uses the same "flag^queue" layout as OnBankerCoin; without a '^', reading s[1]
                // throws IndexOutOfRangeException.
                string[] s = r.p.Split('^');
                int flag = int.Parse(s[0]);
                DataNameCoinAvatar[] queue = GetDataCoinAvatar(s[1]);
                client.ResponseBankerOff(flag,queue);
            
        }

        private void OnBankerChange(object[] objs)
        {
                if (!IsRecieveTableInfo)
                {
                    return;
                }
                PayloadNNM4Player payload = objs[1] as PayloadNNM4Player;
                // The new banker arrives as a full player record, which is unpacked into ID, name,
                // banker money and avatar.
                client.ResponseBanker(new UserID(payload.userid), payload.name, payload.banker_money, payload.avater);

        }

        private void OnApplayBanker(object[] objs)
        {
                if (!IsRecieveTableInfo)
                {
                    return;
                }
                PayloadHead head = objs[0] as PayloadHead;
                PayloadStringN r = objs[1] as PayloadStringN;
                // When there is no '^', s[0] is the whole payload and must parse as an int, and
                // the queue is empty.
                string[] s=r.p.Split('^');
                int flag = int.Parse(s[0]);
                DataNameCoinAvatar[] queue = GetDataCoinAvatar(s.Length > 1 ? s[1] : null);
                client.ResponseBankerOn(flag, queue);
            
        }

        private void OnBankerQueue(object[] objs)
        {
                if (!IsRecieveTableInfo)
                {
                    return;
                }
                PayloadStringN s = objs[1] as PayloadStringN;
                // The whole payload is the queue string, so an empty payload gives the client an
                // empty queue.
                client.ResponseBankerQueue(GetDataCoinAvatar(s.p));

        }

        //avatar#name#coin[#vip]|avatar#name#coin[#vip]
        private DataNameCoinAvatar[] GetDataCoinAvatar(string p)
        {
            // Null or empty input, which OnApplayBanker passes when there is no queue part, gives
            // a zero-length array.
            if(string.IsNullOrEmpty(p))
            {
                return new DataNameCoinAvatar[0];
            }
            
            string[] ar = p.Split('|');
            DataNameCoinAvatar[] result = new DataNameCoinAvatar[ar.Length];
            for (int i = 0; i < ar.Length; i++)
            {
                // Fields come avatar first, then name and coin. For example,
                // "a1#n1#500|a2#n2#20#3" gives two entries: the first with vip 0 and the second
                // with vip 3. An entry with fewer than three fields throws
                // IndexOutOfRangeException, and a non-numeric coin or vip throws FormatException.
                string[] nca = ar[i].Split('#');
                string name = nca[1];
                string avatar = nca[0];
                int coin = int.Parse(nca[2]);
                
                if (nca.Length > 3)
                {
                    int vip = int.Parse(nca[3]);
                    result[i] = new DataNameCoinAvatar(name, coin, avatar, vip);
                }
                else
                {
                    result[i] = new DataNameCoinAvatar(name, coin, avatar,0);
                }
            }
            return result;
        }

        private void OnSitKick(object[] objs)
        {
            client.ResponseSitKick();
        }

        Dictionary<UserID, PokerGroup> GetPokerDic(PayloadPlayerCards payload)
        {
            // If two entries' IDs compare equal as dictionary keys, Add throws ArgumentException.
            Dictionary<UserID, PokerGroup> dic = new Dictionary<UserID, PokerGroup>();
            List<PayloadPlayerCards.PlayerCards> li = payload.player_cards;
            for (int i = 0; i < li.Count; i++)
            {
                PokerGroup pokers = PokerGroup.GetPokerGroup(li[i].cards.cards);
                dic.Add(new UserID(li[i].userid), pokers);
            }
            return dic;
        }


        /// <summary>
        /// Not gated: leave, invalid-state, not-VIP and underwater notices reach the client even
        /// before table info arrives.
        /// </summary>
        private void OnTableLeft(object[] objs)
        {
            client.ResposeQuit();
        }

        private void OnTableInvalid(object[] objs)
        {

            client.ResponseTableInvalid();
        }

        private void OnPlayerNotVip(object[] objs)
        {
            client.ResponseNotVip();
        }

        private void OnTableUnderWater(object[] objs)
        {
            client.ResponseTableUnderWater();
        }

        private void OnStateWait(object[] objs)
        {
            //退出桌子后，会额外收到这个的，参考最后一局（倒计时死以后断线）
            if (!IsRecieveTableInfo)
            {
                return;
            }
            PayloadHead head = objs[0] as PayloadHead;
            PayloadInt time = objs[1] as PayloadInt;

            client.ResponseWaitForGame(ProtocolEx.GetTime(time.p));
            
        }

        private void OnStateResult(object[] objs)
        {
                if (!IsRecieveTableInfo)
                {
                    return;
                }
                PayloadNNM4TableResult result = objs[1] as PayloadNNM4TableResult;
                // The raw result payload is wrapped in BaccaratResult before it reaches the
                // client.
                BaccaratResult m_result = new BaccaratResult(result);
                client.ResponseBaccaratResult(m_result, 20f);
            
        }

        private void OnTableInfo(object[] objs)
        {
            // The gate opens before anything else, and the snapshot is then forwarded in a fixed
            // order: room settings, the local player, the current banker and finally the game
            // state.
            IsRecieveTableInfo = true;

            PayloadNNM4TableInfo info = objs[1] as PayloadNNM4TableInfo;

            // info.param is a comma-separated list of integers, so "100,500,1000" becomes {100,
            // 500, 1000}; any non-numeric entry throws FormatException.
            string[] betMoneyParam1 = info.param.Split(',');
            int[] betMoneyParam = new int[betMoneyParam1.Length];
            for (int i = 0; i < betMoneyParam.Length; i++)
            {
                betMoneyParam[i] = int.Parse(betMoneyParam1[i]);
            }

            client.ResponseRoom(betMoneyParam, info.least, info.bet, 33, info.tableid, info.bet_vip);

            BullPlayer me = new BullPlayer(info.me);

            client.ResponseTableInfo(me);

            PayloadNNM4Player banker_fis = info.banker;

            client.ResponseBanker(new UserID(banker_fis.userid), banker_fis.name, banker_fis.banker_money, banker_fis.avater);

            client.ReponseGameSyncState(info);
        }

        #region implements

        public void Regist(M4_S2CCMD cmd, SocketListener.Recieve fun, bool b)
        {
            // The command enum is cast to its int code for the listener, and the bool is passed
            // through unchanged.
            listener.Regist((int)cmd, fun, b);
        }

        public void OnConnect(SocketEvent evt)
        {

        }

        public bool IsCmdValid(int cmd)
        {
            // Accepts only codes that are defined members of M4_S2CCMD; Parse turns any other code
            // into -1.
            if (Enum.IsDefined(typeof(M4_S2CCMD), cmd))
            {
                return true;
            }
            return false;
        }

        public object ParsePayload(int cmd, byte[] data)
        {
            if (!Enum.IsDefined(typeof(M4_S2CCMD), cmd))
            {
                return null;
            }

            M4_S2CCMD c=(M4_S2CCMD)cmd;
            // Chooses the payload type by command. Table info and results have their own types.
            // Banker, bet and history messages carry text (PayloadStringN). Countdowns and banker
            // money carry a PayloadInt. Header-only table notices return null, and a defined
            // command with no case also falls through to null.
            switch (c)
            {

                case M4_S2CCMD.TABLE_INFO:
                    return ProtocolEx.ParsePayload<PayloadNNM4TableInfo>(data);

                case M4_S2CCMD.STATE_RESULT:
                    return ProtocolEx.ParsePayload<PayloadNNM4TableResult>(data);

                case M4_S2CCMD.SHOW_BANK_QUEUE:
                case M4_S2CCMD.APPLY_BANKER_RESULT:
                case M4_S2CCMD.ADD_MONEY_RESULT:
                case M4_S2CCMD.OFF_BANKER_RESULT:
                    return ProtocolEx.ParsePayload<PayloadStringN>(data);

                case M4_S2CCMD.TABLE_LEFT:
                case M4_S2CCMD.TABLE_INVALID_STATE:
                case M4_S2CCMD.TABLE_NOT_EXISTS:
                case M4_S2CCMD.TABLE_NO_MORE_BET:
                    return null;

                case M4_S2CCMD.BANKER_CHANGED:
                    return ProtocolEx.ParsePayload<PayloadNNM4Player>(data);

                case M4_S2CCMD.NEW_BANKER_MONEY:
                    return ProtocolEx.ParsePayload<PayloadInt>(data);

                case M4_S2CCMD.BET_AMOUNT:
                case M4_S2CCMD.BET_AMOUNT_ALLUSER:
                    return ProtocolEx.ParsePayload<PayloadStringN>(data);


                case M4_S2CCMD.SYNC_TABLE_INFO:
                    return ProtocolEx.ParsePayload<PayloadStringN>(data);
                case M4_S2CCMD.STATE_BET:
                    return ProtocolEx.ParsePayload<PayloadInt>(data);
                case M4_S2CCMD.STATE_WAIT:
                    return ProtocolEx.ParsePayload<PayloadInt>(data);

            }

            return null;
        }

        public void Update()
        {
        }

        public void SendData(PayloadHead message, ISerializableJson payload)
        {
            // Serializes the header and the optional payload (null for header-only requests) into
            // one frame and writes it to the socket.
            byte[] b = ProtocolEx.GetData(message, payload);

            this.socket.SendData(b);
        }

        private PayloadHead GetC2SHead(M4_C2SCMD cmd)
        {
            // game_id is narrowed to ushort, so it must be set by RequestSitTable first, and only
            // its low 16 bits are sent.
            return new PayloadHead(user_id.GetValue(), (ushort)game_id.GetValue(), (ushort)cmd);
        }
        #endregion

        #region IBullServer

        public void RequestQuit()
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.LEAVE_TABLE);

            SendData(head, null);
        }

        public void RequestSitTable(UserID game_id, string table_id)
        {
            // Stores the game ID that every later request header carries.
            this.game_id = game_id;
            PayloadHead head = GetC2SHead(M4_C2SCMD.ENTER_TABLE);
            SendData(head, null);
        }

        public void RequestOnline()
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.IAM_ONLINE);
            SendData(head, null);
        }

        public void Destroy()
        {
            // The null check keeps repeated calls from destroying the listener twice, while the
            // global callback is cleared on every call.
            if (listener != null)
            {
                listener.Destory();
                listener = null;
            }
            commonality.RegistCallback(null);
        }

        public void RequestSyncMoney()
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.SYNC_MONEY);
            SendData(head, null);
        }

        public object[] Parse(byte[] data, ref int cmd)
        {
            // Always returns two slots: the header in objs[0], and in objs[1] a payload only when
            // the command is valid and the frame is longer than 8 bytes, otherwise null. An
            // invalid command is reported back through cmd as -1.
            object[] objs = new object[2];
            PayloadHead head = ProtocolEx.ParseHead(data);
            cmd = head.cmd;
            objs[0] = head;
            if (!IsCmdValid(cmd))
            {
                cmd = -1;
            }
            else
            {
                if (data.Length > 8)
                {
                    objs[1] = ParsePayload(cmd, data);
                }
            }
            return objs;
        }

        public void RequestBaccarat(UserID user_id, Variety index, int p)
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.BET);
            // The Variety's numeric value indexes Varity_Int to get the server's area index, and p
            // is sent as the bet value.
            PayloadBet bet = new PayloadBet(Varity_Int[(int)index], p);
            SendData(head, bet);
        }



        public void RequestBankerQueue()
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.BANKER_LIST);
            SendData(head, null);
        }

        public void RequestBaccaratBankerOn(UserID user_id, int coin)
        {

            PayloadHead head = GetC2SHead(M4_C2SCMD.APPLY_BANKER);
            PayloadInt ask = new PayloadInt(coin);
            SendData(head, ask);
        }

        public void RequestBaccaratBankerChange(UserID user_id, int coin)
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.ADD_MONEY);
            PayloadInt change = new PayloadInt(coin);
            SendData(head, change);
        }

        public void RequestBaccaratBankerOff(UserID user_id)
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.OFF_BANKER);
            SendData(head, null);
        }

        public void RequestSyncTableInfo()
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.SYNC_TABLE_INFO);
            SendData(head, null);
        }
        public void RequestBaccaratStat()
        {
            PayloadHead head = GetC2SHead(M4_C2SCMD.VIEW_HIS);
            SendData(head, null);
        }
       
        #endregion
    }
}
