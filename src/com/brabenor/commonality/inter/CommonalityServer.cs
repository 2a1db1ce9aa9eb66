/*
 * Runs the client side of a command-based socket protocol with a game platform server and forwards
 * every decoded reply to an IComminalityResponse. Requests go through SendRequest. It builds a
 * PayloadHead from whichever account is known, serializes head and payload with ProtocolEx, sends
 * them, and registers a handler for the matching response code on the SocketListener. Incoming
 * bytes are split by Parse into a two-element array: the head, then a typed payload picked by
 * command. Every handler reads the payload from index 1. Login works in stages: RequestHandShake
 * stores the pending account and connects, OnConnect sends the handshake, and the LOGIN_OK handler
 * promotes the pending account to the current one. Payment runs through PlatformProcess in a
 * prepare, SDK pay, then report chain, and Update resubmits any order the platform still holds.
 */
using com.brabenor.account;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.platform;
using com.brabenor.socket;
using com.brabenor.tool;
using System;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    class CommonalityServer : ISocketLisenterProcess
    {
        /// <summary>
        /// Dispatch table from response command to handler. Handlers registered with once true are
        /// added per request; the three registered in the constructor stay for every push.
        /// </summary>
        SocketListener listener;

        SocketThread socket;
        /// <summary>
        /// Receives every decoded response, notification and connection event that this class
        /// passes on.
        /// </summary>
        IComminalityResponse imp;

        /// <summary>
        /// Platform payment bridge. It supplies the prepare data, launches the SDK payment and
        /// holds unfinished orders between sessions.
        /// </summary>
        PlatformProcess process;

        /// <summary>
        /// Set only when a handshake succeeds and cleared on disconnect or Destroy. Update,
        /// RequestPay and OnConnect need it to be non-null to act.
        /// </summary>
        GameAccount account_curr;
        /// <summary>
        /// Holds the account between RequestHandShake and the LOGIN_OK reply, or until a
        /// disconnect. GetC2SCMD prefers it over account_curr, so requests sent during a handshake
        /// carry this account's id.
        /// </summary>
        GameAccount account_hand;
        /// <summary>
        /// Set by RequestHandShake. Every request that reads game_config.game, including the
        /// Knapsack overload of SendRequest, needs a handshake to have been started first.
        /// </summary>
        GameConfig game_config;
        KnapsackServer knapsack;

        /// <summary>
        /// Non-null while a pending order is being resubmitted. Its presence stops Update from
        /// resending the same order every tick until OnOrderExsitPayResp clears it.
        /// </summary>
        PayorderCache exsit_order;

        /// <summary>
        /// Registers the push handlers with once false so each broadcast, item notification or
        /// event is handled every time it arrives, not just the first time.
        /// </summary>
        public CommonalityServer(
            IComminalityResponse imp, 
            com.brabenor.socket.SocketThread socket,
            PlatformProcess process)
        {
            TestTool.Log("Commonality", "MenuClient Start");
            this.socket = socket;
            this.imp = imp;
            this.process = process;

            listener = new SocketListener(socket, this);
            listener.Regist((int)SDKCMD_RESP.GIFT_BROADCAST_NOTIFY_RESP, OnBroadCast, false);
            listener.Regist((int)SDKCMD_RESP.ITEM_NOTIFY_RESP, OnItemNotify, false);
            listener.Regist((int)SDKCMD_RESP.GAME_BROADCAST_EVENT_RESP, OnBroadcastEvent, false);

            // The knapsack helper is given this instance. Parse routes Knapsack_RESP codes to the
            // helper's own ParsePayload.
            knapsack = new KnapsackServer(this);
        }

        private void OnItemNotify(object[] head)
        {
            // The as cast yields null if Parse produced another type or no payload, and that null
            // is passed on to imp unchanged.
            PayloadItemNotify notyfy = head[1] as PayloadItemNotify;
            Debug.Log("OnItemNotify");
            imp.ResponseItemNotify(notyfy);
        }

        /// <summary>
        /// When neither account is set, GetC2SCMD returns null and the request is dropped: nothing
        /// is sent and no handler is registered. The handler is one-shot, so each call covers one
        /// reply. The game_id default of 0 goes into the head unless a caller passes a game.
        /// </summary>
        private void SendRequest(SDKCMD_REQ req, ISerializableJson payload, SDKCMD_RESP res, SocketListener.Recieve recievefun, int game_id = 0)
        {
            TestTool.Log("Commonality", "SendRequest:"+req + "  " + payload + "  " + res + "  " + recievefun);
            PayloadHead head = GetC2SCMD((ushort)req, game_id);
            if (head != null)
            {
                SendData(head, payload);
                listener.Regist((int)res, recievefun, true);
            }
        }
        /// <summary>
        /// The head is always built with game_config.game, so this overload fails with a null
        /// config before a handshake. Like the private overload, it sends nothing without an
        /// account.
        /// </summary>
        public void SendRequest(Knapsack_REQ req, ISerializableJson payload, Knapsack_RESP res, SocketListener.Recieve recievefun, int game_id = 0)
        {
            TestTool.Log("Commonality", "SendRequest:" + req + "  " + payload + "  " + res + "  " + recievefun);
            PayloadHead head = GetC2SCMD((ushort)req, game_config.game);
            if (head != null)
            {
                SendData(head, payload);
                listener.Regist((int)res, recievefun, true);
            }
        }

        /// <summary>
        /// Lets callers such as the knapsack helper listen for a Knapsack_RESP code without sending
        /// anything, either once or persistently.
        /// </summary>
        public void RegistFun(Knapsack_RESP res, SocketListener.Recieve recievefun, bool once)
        {
            listener.Regist((int)res, recievefun, once);
        }
        private void OnBroadCast(object[] head)
        {
            PayloadBroadcast notyfy = head[1] as PayloadBroadcast;

            imp.ResponseBroadCast(notyfy);
        }

        private void OnBroadcastEvent(object[] head)
        {
            PayloadPriateEvent notyfy = head[1] as PayloadPriateEvent;

            imp.ResponsePirateBroadCast(notyfy);
        }

        /// <summary>
        /// Chains a second request, so one RequestGameInfo call produces two imp callbacks in
        /// order: game info, then regular gift info.
        /// </summary>
        private void OnGameInfoResp(object[] head)
        {

            PayloadGameInfo payload = head[1] as PayloadGameInfo;
            imp.ResponseGameInfo(payload);

            SendRequest(SDKCMD_REQ.GIFT_REGULAR_INFO_REQ, null, SDKCMD_RESP.GIFT_REGULAR_INFO_RESP, OnReguarInfoResp);
        }

        void OnReguarInfoResp(object[] head)
        {
            PayloadGiftReguarInfo reguar = head[1] as PayloadGiftReguarInfo;
            imp.OnReguarInfoResp(reguar);
        }
        /// <summary>
        /// Clears the accounts first, so any later SendRequest finds no account in GetC2SCMD and
        /// sends nothing. The listener and socket are then torn down and nulled, so the instance
        /// cannot be reused.
        /// </summary>
        public void Destroy()
        {
            account_curr = null;
            account_hand = null;

            if (listener != null)
            {
                listener.Destory();
                listener = null;
            }
            if (this.socket != null)
            {
                this.socket.DisConnect();
                this.socket = null;
            }

            if (knapsack != null)
            {
                knapsack = null;
            }
        }

        /// <summary>
        /// Maps a defined response code to its payload type and decodes the whole message with
        /// ProtocolEx. Several codes share a type: GIFT_DAILY, MAIL_READ and USER_SYNC_MONEY all
        /// give PayloadSyncMoney. Defined codes missing from the switch fall back to
        /// PayloadDictionary. Codes not defined in SDKCMD_RESP return null.
        /// </summary>
        object ParsePayload(int cmd, byte[] data)
        {
            TestTool.Log("Commonality", "ParsePayload:" + cmd);
            if (Enum.IsDefined(typeof(SDKCMD_RESP), cmd))
            {
                SDKCMD_RESP res = (SDKCMD_RESP)cmd;
                TestTool.Log("Commonality", "ParsePayload:" + res);
                switch (res)
                {
                    case SDKCMD_RESP.GAME_INFO_RESP:
                        {

                            return ProtocolEx.ParsePayload<PayloadGameInfo>(data);
                        }
                    case SDKCMD_RESP.GIFT_CDKEY_RESP:
                        return ProtocolEx.ParsePayload<PayloadResult>(data);
                    case SDKCMD_RESP.GIFT_DAILY_RESP:
                        return ProtocolEx.ParsePayload<PayloadSyncMoney>(data);
                    case SDKCMD_RESP.GIFT_REGULAR_APPLY_RESP:
                        return ProtocolEx.ParsePayload<PayloadGiftReguarApply>(data);
                    case SDKCMD_RESP.GIFT_REGULAR_INFO_RESP:
                        return ProtocolEx.ParsePayload<PayloadGiftReguarInfo>(data);
                    case SDKCMD_RESP.MAIL_BOX_RESP:
                        return ProtocolEx.ParsePayload<PayloadMailbox>(data);
                    case SDKCMD_RESP.MAIL_READ_RESP:
                        return ProtocolEx.ParsePayload<PayloadSyncMoney>(data);
                    case SDKCMD_RESP.MALL_ITEM_BUY_HISTORY_RESP:
                        return ProtocolEx.ParsePayload<PayloadMallItemBuyHistory>(data);
                    case SDKCMD_RESP.MALL_ITEM_BUY_RESP:
                        return ProtocolEx.ParsePayload<PayloadUserMoneyResult>(data);
                    case SDKCMD_RESP.MALL_ITEM_LIST_RESP:
                        return ProtocolEx.ParsePayload<PayloadMallItemList>(data);
                    case SDKCMD_RESP.PAY_ITEM_LIST_RESP:
                        return ProtocolEx.ParsePayload<PayloadPayItemList>(data);
                    case SDKCMD_RESP.PAY_RESP:
                        return ProtocolEx.ParsePayload<PayloadPayItemBuyResult>(data);
                    case SDKCMD_RESP.GAME_BROADCAST_NOTIFY_RESP:
                        return ProtocolEx.ParsePayload<PayloadBroadcast>(data);
                    case SDKCMD_RESP.GIFT_QIONGBI_QUERY_RESP:
                        return ProtocolEx.ParsePayload<PayloadReliefQuery>(data);
                    case SDKCMD_RESP.GIFT_QIONGBI_RESP:
                        return ProtocolEx.ParsePayload<PayloadRelief>(data);
                    case SDKCMD_RESP.MAIL_BOX_COUNT_RESP:
                        return ProtocolEx.ParsePayload<PayloadMailBoxCount>(data);
                    case SDKCMD_RESP.USER_MODIFY_INFO_RESP:
                        return ProtocolEx.ParsePayload<PayloadErrorMsg>(data);

                    case SDKCMD_RESP.PAY_PREPARE_RESP:
                        return ProtocolEx.ParsePayload<PayloadPayPrepareResult>(data);
                    case SDKCMD_RESP.USER_SYNC_MONEY_RESP:
                        return ProtocolEx.ParsePayload<PayloadSyncMoney>(data);

                    // Both handshake outcomes decode to the same result type, so a handler can
                    // read either from the same field.
                    case SDKCMD_RESP.LOGIN_OK:
                    case SDKCMD_RESP.NEED_UPDATE:
                        {
                            return ProtocolEx.ParsePayload<PayloadHandshackResult>(data);
                        }
                     
                    case SDKCMD_RESP.GIFT_FIRST_PAY_QUERY_RESP:
                        {
                            return ProtocolEx.ParsePayload<PayloadFirstPayQuery>(data);
                        }
                    case SDKCMD_RESP.GIFT_FIRST_PAY_RESP:
                        {
                            return ProtocolEx.ParsePayload<PayloadUserMoneyResult>(data);
                        }
                    case SDKCMD_RESP.ITEM_NOTIFY_RESP:
                        {
                            return ProtocolEx.ParsePayload<PayloadItemNotify>(data);
                        }
                    case SDKCMD_RESP.EXCHANGE_ITEM_LIST_RESP:
                        return ProtocolEx.ParsePayload<PayloadExchangeItemList>(data);
                    case SDKCMD_RESP.EXCHANGE_RESP:
                        return ProtocolEx.ParsePayload<PayloadPayItemBuyResult>(data);
                    case SDKCMD_RESP.USER_BROADCAST_RESP:
                        return ProtocolEx.ParsePayload<PayloadUserBroadcastResult>(data);
                    case SDKCMD_RESP.TASK_LIST_RESP:
                        return ProtocolEx.ParsePayload<PayloadTaskInfo>(data);
                    case SDKCMD_RESP.TASK_APPLY_RESP:
                        return ProtocolEx.ParsePayload<PayloadTaskInfo.AwardAndTaskInfo>(data);
                    case SDKCMD_RESP.TASK_GIFT_APPLY_RESP:
                        return ProtocolEx.ParsePayload<PayloadTaskInfo.TaskGiftResult>(data);
                    case SDKCMD_RESP.TASK_DONE_NOTICE:
                        return ProtocolEx.ParsePayload<PayloadTaskInfo.TaskDoneNotice>(data);
                    // No body is decoded for this error. OnRespoundGetAwardFail reacts to the
                    // command alone and never reads the payload.
                    case SDKCMD_RESP.TASK_APPLY_RESP_ERROR:
                        return null;
                    case SDKCMD_RESP.E8_APPLY_VIP_GIFT_RESP:
                        return ProtocolEx.ParsePayload<PayloadVipGiftResult>(data);
                    case SDKCMD_RESP.CMD_E8_DAILY_SIGN_IN_RESP:
                        return ProtocolEx.ParsePayload<PayloadUserMoneyResult>(data);
                    case SDKCMD_RESP.CMD_E8_GIFT_DAILY_RESP:
                        return ProtocolEx.ParsePayload<PayloadAttendanceState>(data);
                    case SDKCMD_RESP.CMD_E8_MIRACLE_CARD_DEAL_V3_RESP:
                        return ProtocolEx.ParsePayload<PayloadMiracleCardDeal>(data);
                    case SDKCMD_RESP.CMD_E8_QUERY_WEAPON_RESP:
                        return ProtocolEx.ParsePayload<PayloadQueryWeapon>(data);
                    case SDKCMD_RESP.CMD_E8_SET_WEAPON_RESP:
                        return ProtocolEx.ParsePayload<PayloadResult>(data);
                    case SDKCMD_RESP.CMD_E8_TRADE_WEAPON_RESP:
                        return ProtocolEx.ParsePayload<PayloadTradeWeapon>(data);
                    case SDKCMD_RESP.CMD_SEND_OUT_GOODS_RESP:
                        return ProtocolEx.ParsePayload<PayloadRepairOrder>(data);
                    case SDKCMD_RESP.USER_MOBILE_SEND_VERIFY_RESP:
                        return ProtocolEx.ParsePayload<PayloadDictionary>(data);
                    case SDKCMD_RESP.USER_MOBILE_BIND_RESP:
                        return ProtocolEx.ParsePayload<PayloadDictionary>(data);
                    case SDKCMD_RESP.GAME_BROADCAST_EVENT_RESP:
                        return ProtocolEx.ParsePayload<PayloadPriateEvent>(data);
                        
                    // The catch-all means any defined but unlisted command, for example
                    // CMD_E8_MAGIC_SIMPLE_RESP, reaches its handler as a PayloadDictionary.
                    default:
                        return ProtocolEx.ParsePayload<PayloadDictionary>(data);
                }
            }

            return null;
        }
        void Regist(SDKCMD_RESP cmd, SocketListener.Recieve fun, bool once)
        {
            listener.Regist((int)cmd, fun, once); 
        }
        /// <summary>
        /// Head and payload are serialized together into one buffer and sent as a single write.
        /// Payload is null for requests that carry only a command.
        /// </summary>
        public void SendData(PayloadHead head, ISerializableJson payload)
        {

            byte[] data = ProtocolEx.GetData(head, payload);
            this.socket.SendData(data);
        }

        /// <summary>
        /// Prefers the logged-in account and returns 0 when no account is known, which Update
        /// treats as "not logged in". This is the opposite order to GetC2SCMD.
        /// </summary>
        int GetUserID()
        {
            if (account_curr != null)
            {
                return account_curr.id;
            }
            if (account_hand != null)
            {
                return account_hand.id;
            }
            return 0;
        }
        /// <summary>
        /// game_id is truncated to ushort, so 65536 becomes 0 and 65537 becomes 1. Returns null
        /// when no account is held, which is how SendRequest skips requests before login.
        /// </summary>
        PayloadHead GetC2SCMD(ushort cmd, int game_id)
        {
            if (account_hand != null)
            {
                return new PayloadHead(account_hand.id, (ushort)game_id, cmd);
            }
            if (account_curr != null)
            {
                return new PayloadHead(account_curr.id, (ushort)game_id, cmd);
            }
            return null;
        }
        /// <summary>
        /// Fills objs[0] with the head and objs[1] with the payload, or leaves it null. It also
        /// writes the command back through cmd. SDKCMD_RESP is checked first, so a value defined in
        /// both enums goes to the main parser. A code in neither enum sets cmd to -1 and leaves the
        /// payload null.
        /// </summary>
        public object[] Parse(byte[] data, ref int cmd)
        {
            object[] objs = new object[2];
            PayloadHead head = ProtocolEx.ParseHead(data);
            cmd = head.cmd;
            objs[0] = head;

            // The body is decoded only when the message is longer than 8 bytes. Shorter messages
            // keep a null payload, which is why several handlers check head[1] for null.
            if (Enum.IsDefined(typeof(SDKCMD_RESP), cmd))
            {
                // 解析payload
                if (data.Length > 8)
                {
                    objs[1] = ParsePayload(cmd, data);
                }
            }

            else if (Enum.IsDefined(typeof(Knapsack_RESP), cmd))
            {
                // 解析payload
                if (data.Length > 8)
                {
                    objs[1] = knapsack.ParsePayload(cmd, data);
                }
                
            }
            else
            {
                cmd = -1;
            }

            return objs;
        }
        /// <summary>
        /// Called each tick. It looks for an unfinished platform order only while connected, logged
        /// in and not already resubmitting one. A found order is resent as C2S_PAY_GOOGLE_REQ under
        /// the order's own user_id with game 0, and a one-shot PAY_RESP handler finishes it. If
        /// none is found, the platform is asked again on the next tick.
        /// </summary>
        public void Update(float p)
        {
            if (this.socket != null && this.socket.IsConnect())
            {
                if (exsit_order == null)
                {
                    //检测是否存在没有处理过的切换充值订单
                    int user_id = GetUserID();
                    if(user_id!=0 && account_curr != null)
                    {
                        exsit_order = process.GetExsitOrder(account_curr.id);
                        if(exsit_order!=null)
                        {
                            PayloadPayItemBuy item_buy = new PayloadPayItemBuy(exsit_order.order_id, true, exsit_order.pay_str, exsit_order.receipt);

                            PayloadHead head = new PayloadHead(exsit_order.user_id, 0, (ushort)C2SCMD.C2S_PAY_GOOGLE_REQ);
                            if (head != null)
                            {
                                SendData(head, item_buy);
                                listener.Regist((int)SDKCMD_RESP.PAY_RESP, OnOrderExsitPayResp, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores the reply's content. Any PAY_RESP ends the resubmission; clearing exsit_order
        /// afterwards lets Update pick up the next pending order.
        /// </summary>
        void OnOrderExsitPayResp(object[] head)
        {
            this.process.ProcessExsitOver(exsit_order);
            exsit_order = null;
        }
        /// <summary>
        /// imp hears about connection events only once logged in. A connect with a pending account
        /// starts the handshake. A disconnect reports a pending handshake as failed and clears both
        /// accounts, so requests are dropped until the next handshake.
        /// </summary>
        public void OnConnect(SocketEvent evt)
        {
            if (account_curr != null)
            {
                imp.OnConnect(evt);
            }

            if (evt == SocketEvent.ON_CONNECT)
            {
                if (account_hand != null)
                {
                    HandShakeOnConnect();
                }
            }
            else
            if (evt == SocketEvent.DISCONNECT)
            {
                if (account_hand != null)
                {
                    imp.ResponseHandShakeFail();
                    account_hand = null;
                }
                account_curr = null;
            }
        }

        /// <summary>
        /// Logging out is a full teardown. The instance disconnects and cannot send again.
        /// </summary>
        public void RequestLogout()
        {
            Destroy();
        }
        internal void RequestGiftReguar()
        {
            SendRequest(SDKCMD_REQ.GIFT_REGULAR_APPLY_REQ, null, SDKCMD_RESP.GIFT_REGULAR_APPLY_RESP, OnReguarApplyResp);
        }

        /// <summary>
        /// account.agent must look like "host:9000"; it becomes host "host" and port 9000. A
        /// missing port throws IndexOutOfRangeException and a non-numeric one throws
        /// FormatException. The handshake itself is sent later, from OnConnect, once the socket
        /// reports ON_CONNECT.
        /// </summary>
        public void RequestHandShake(GameAccount account, GameConfig config)
        {

            account_hand = account;
            game_config = config;

            string[] addrs = account.agent.Split(new char[] { ':' });
            string adr = addrs[0];
            int port = Int32.Parse(addrs[1]);

            TestTool.Log("Commonality", "Login Agent:" + adr + "  " + port);

            this.socket.SetIP(adr, port, GlobalObject.instance.GetHead());
            this.socket.StartConnect();
            this.socket.RegistConnect(OnConnect);


        }

        /// <summary>
        /// Registers NOT_LOGIN and ANOTHER_LOGIN one-shot and the task error and task notice
        /// handlers persistently, then sends the handshake. It needs account_hand and game_config,
        /// both set by RequestHandShake. Only LOGIN_OK gets a reply handler here.
        /// </summary>
        private void HandShakeOnConnect()
        {
            Regist(SDKCMD_RESP.NOT_LOGIN, OnRequestNotLogin, true);

            Regist(SDKCMD_RESP.ANOTHER_LOGIN, OnRequestAnotherLogin, true);

            Regist(SDKCMD_RESP.TASK_APPLY_RESP_ERROR, OnRespoundGetAwardFail, false);

            Regist(SDKCMD_RESP.TASK_DONE_NOTICE, OnRspoundTaskNotice, false);

            PayloadHandshack payload = new PayloadHandshack(account_hand.token,
                game_config.ProcotolVersion, game_config.ClientVersion, game_config.agent);


            SendRequest(SDKCMD_REQ.HANDSHAKE, payload, SDKCMD_RESP.LOGIN_OK, OnRequestHankShakeOver);
        }

        /// <summary>
        /// Tells imp first, then drops the connection.
        /// </summary>
        private void OnRequestAnotherLogin(object[] head)
        {

            imp.ResponseAnotherLogin();
            this.socket.DisConnect();
        }

        private void OnRequestNotLogin(object[] objs)
        {

            imp.ResponseNotLogin();
        }

        /// <summary>
        /// imp gets the result while account_hand is still set, and only then is the account
        /// promoted to account_curr. A GamePing is created for the new user id with game 0; the
        /// instance is not kept in a field.
        /// </summary>
        private void OnRequestHankShakeOver(object[] objs)
        {

            PayloadHandshackResult result = objs[1] as PayloadHandshackResult;
            imp.ResponseHankShake(result, account_hand);

            account_curr = account_hand;
            account_hand = null;

            new GamePing(this.socket, account_curr.id, 0);
        }

        void OnReguarApplyResp(object[] head)
        {
            PayloadGiftReguarApply reguar = head[1] as PayloadGiftReguarApply;
            imp.ResponseReguarApply(reguar);
        }

        /// <summary>
        /// offset and size select the page of mail returned in PayloadMailbox.
        /// </summary>
        internal void RequestMailbox(int offset, int size)
        {
            PayloadMailBoxRequest r = new PayloadMailBoxRequest(offset, size);
            SendRequest(SDKCMD_REQ.MAIL_BOX_REQ, r, SDKCMD_RESP.MAIL_BOX_RESP, OnMailBoxResp);
        }

        void OnMailBoxResp(object[] head)
        {
            PayloadMailbox payload = head[1] as PayloadMailbox;
            imp.ResponseMailbox(payload);
        }


        /// <summary>
        /// Sends no category, unlike RequestStoreItemList, which uses the same command with a
        /// PayloadCategory. Both replies go to OnPayItemListResp.
        /// </summary>
        internal void RequestStoreDiamond()
        {
            SendRequest(SDKCMD_REQ.PAY_ITEM_LIST_REQ, null, SDKCMD_RESP.PAY_ITEM_LIST_RESP, OnPayItemListResp);
        }
        void OnPayItemListResp(object[] head)
        {
            PayloadPayItemList list = head[1] as PayloadPayItemList;
            imp.ResponseStoreItemList(list);
        }
        /// <summary>
        /// Exchange list replies go to the same imp method name as pay item lists, with a
        /// PayloadExchangeItemList argument.
        /// </summary>
        void OnExchangeItemListResp(object[] head)
        {
            imp.ResponseStoreItemList(head[1] as PayloadExchangeItemList);
        }
        internal void RequestStoreItemList(int val)
        {
            PayloadCategory category = new PayloadCategory(val);
            SendRequest(SDKCMD_REQ.PAY_ITEM_LIST_REQ, category, SDKCMD_RESP.PAY_ITEM_LIST_RESP, OnPayItemListResp);
        }

        internal void RequestExchangeItemList(int val)
        {
            PayloadCategory category = new PayloadCategory(val);
            SendRequest(SDKCMD_REQ.EXCHANGE_ITEM_LIST_REQ, category, SDKCMD_RESP.EXCHANGE_ITEM_LIST_RESP, OnExchangeItemListResp);
        }

        /// <summary>
        /// Only the mail id is sent. The reply is decoded as PayloadSyncMoney because reading mail
        /// can change the user's money.
        /// </summary>
        internal void RequestReadMail(PayloadMailbox.Mail mail)
        {
            PayloadMailBoxRead r = new PayloadMailBoxRead(mail.id);
            SendRequest(SDKCMD_REQ.MAIL_READ_REQ, r, SDKCMD_RESP.MAIL_READ_RESP, OnMailReadResp);
        }

        /// <summary>
        /// Only user_money is passed on, so a reply without a payload makes money null here.
        /// </summary>
        void OnMailReadResp(object[] head)
        {
            PayloadSyncMoney money = head[1] as PayloadSyncMoney;
            imp.ResponseMailRead(money.user_money);
        }



        /// <summary>
        /// Copies the pay item's id, name, description and price into RequestPay; p2 and cps pass
        /// through unchanged.
        /// </summary>
        internal void RequestBuyItem( PayloadPayItemList.PayItem info ,int p2, string cps)
        {
            RequestPay(info.id, info.name, info.desc, info.price, p2, cps);
        }
        /// <summary>
        /// First step of the payment chain, and it needs account_curr. An empty body is replaced by
        /// the subject. process.Prepare returns JSON whose Pay_Str and Pay_EX values, together with
        /// cps, form the PAY_PREPARE_REQ.
        /// </summary>
        public void RequestPay(string item_id, string item_subject, string item_body, float item_price, int p2, string cps)
        {
            if (string.IsNullOrEmpty(item_body))
            {
                item_body = item_subject;
            }
            JSONOutput json = process.Prepare(account_curr.id, item_id, item_subject, item_body, item_price, p2);

            string pay_str = json.GetData<string>("Pay_Str");
            string pay_ex = json.GetData<string>("Pay_EX");
            PayloadPayPrepare payload = new PayloadPayPrepare(item_id, pay_str, pay_ex, cps);
            SendRequest(SDKCMD_REQ.PAY_PREPARE_REQ, payload, SDKCMD_RESP.PAY_PREPARE_RESP, OnPayPrepareResp);
        }

        public void RequestExchange(string item_id)
        {

            PayloadExchange payload = new PayloadExchange(item_id);
            SendRequest(SDKCMD_REQ.EXCHANGE_REQ, payload, SDKCMD_RESP.EXCHANGE_RESP, OnExchangeResp);
        }
        void OnExchangeResp(object[] head)
        {
            PayloadPayItemBuyResult result = head[1] as PayloadPayItemBuyResult;

            imp.ResponseExchange(result);
        }
        /// <summary>
        /// imp always hears the prepare result. The SDK payment starts only on success, using the
        /// server's order id and extra parameters, and OnThirdPayOver is the callback handed to the
        /// platform.
        /// </summary>
        void OnPayPrepareResp(object[] head)
        {
            PayloadPayPrepareResult result = head[1] as PayloadPayPrepareResult;
            TestTool.Log("Commonality", "OnPayPrepareResp:" + result.result);
            imp.ResponsePayPrepare(result.result);
            if (result.result)
            {
                TestTool.Log("Commonality", "OnPayPrepareResp:" + result.order_id + "  " + result.extra_param);
                process.CallSDKPay(result.order_id, result.extra_param, OnThirdPayOver);
            }
        }

        /// <summary>
        /// The order is reported with PAY_REQ whether the SDK payment succeeded or not, since
        /// order_result is sent in the payload. imp is told to show the connecting state while
        /// waiting.
        /// </summary>
        void OnThirdPayOver(bool order_result, string item_id,string order_id, string receipt, string paystr)
        {
            imp.ShowConnect(true);
            PayloadPayItemBuy payload = new PayloadPayItemBuy(order_id, order_result, paystr, receipt);
            
            SendRequest(SDKCMD_REQ.PAY_REQ, payload, SDKCMD_RESP.PAY_RESP, OnPayResp);
        }
        /// <summary>
        /// process.GetPayOrder is read for imp before ProcessOver ends the platform-side order.
        /// </summary>
        void OnPayResp(object[] head)
        {
            PayloadPayItemBuyResult result = head[1] as PayloadPayItemBuyResult;
            imp.ResponsePay(result, process.GetPayOrder());
            process.ProcessOver();
        }
        public void RequestReliefQuery()
        {
            SendRequest(SDKCMD_REQ.GIFT_QIONGBI_QUERY_REQ, null, SDKCMD_RESP.GIFT_QIONGBI_QUERY_RESP, OnReliefQuery);
        }
        void OnReliefQuery(object[] head)
        {
            PayloadReliefQuery result = head[1] as PayloadReliefQuery;
            imp.ResponseReliefQuery(result);
        }
        /// <summary>
        /// Sends a request with no payload; the reply comes back as PayloadRelief.
        /// </summary>
        public void ReliefBankruptcy()
        {
            SendRequest(SDKCMD_REQ.GIFT_QIONGBI_REQ, null, SDKCMD_RESP.GIFT_QIONGBI_RESP, OnRelief);
        }

        void OnRelief(object[] head)
        {
            PayloadRelief result = head[1] as PayloadRelief;
            imp.ResponseBankrupt(result);
        }

        /// <summary>
        /// Shares MAIL_BOX_COUNT_REQ with RequestMailQuery. This variant sends no body, and the two
        /// are told apart only by which handler is registered.
        /// </summary>
        internal void RequestMailCount()
        {
            SendRequest(SDKCMD_REQ.MAIL_BOX_COUNT_REQ, null, SDKCMD_RESP.MAIL_BOX_COUNT_RESP, OnMailboxCountResp);
        }

        /// <summary>
        /// Sends a query payload built with 0 on the same command as RequestMailCount. The reply
        /// has the same PayloadMailBoxCount type but goes to ResponseMailQuery.
        /// </summary>
        internal void RequestMailQuery()
        {
            PayloadMailBoxQuery query = new PayloadMailBoxQuery(0);
            SendRequest(SDKCMD_REQ.MAIL_BOX_COUNT_REQ, query, SDKCMD_RESP.MAIL_BOX_COUNT_RESP, OnMailboxQueryResp);
        }

        void OnMailboxQueryResp(object[] head)
        {
            PayloadMailBoxCount result = head[1] as PayloadMailBoxCount;
            imp.ResponseMailQuery(result);
        }

        void OnMailboxCountResp(object[] head)
        {
            PayloadMailBoxCount result = head[1] as PayloadMailBoxCount;
            imp.ResponseMailCount(result);
        }
        public void RequestSyncMoney()
        {
            SendRequest(SDKCMD_REQ.USER_SYNC_MONEY_REQ, null, SDKCMD_RESP.USER_SYNC_MONEY_RESP, OnSyncMoney);
        }

        void OnSyncMoney(object[] head)
        {
            PayloadSyncMoney result = head[1] as PayloadSyncMoney;
            imp.ResponseSyncMoney(result);
        }
        /// <summary>
        /// Shares USER_MODIFY_INFO_REQ with RequestModifyInfo; only the payload constructor
        /// differs. Both replies are PayloadErrorMsg.
        /// </summary>
        internal void RequestModifyPassword(string password)
        {
            PayloadUserModifyInfo info = new PayloadUserModifyInfo(password);
            SendRequest(SDKCMD_REQ.USER_MODIFY_INFO_REQ, info, SDKCMD_RESP.USER_MODIFY_INFO_RESP, OnModifyPassword);
        }

        private void OnModifyPassword(object[] head)
        {
            PayloadErrorMsg msg = head[1] as PayloadErrorMsg;
            imp.ResponseModifyPassword(msg);
        }
        internal void RequestModifyInfo(string nickname, string avatar, int sex, string mobile)
        {
            PayloadUserModifyInfo info = new PayloadUserModifyInfo(nickname, avatar, sex, mobile);
            SendRequest(SDKCMD_REQ.USER_MODIFY_INFO_REQ, info, SDKCMD_RESP.USER_MODIFY_INFO_RESP, OnModifyInfo);
        }

        private void OnModifyInfo(object[] head)
        {
            PayloadErrorMsg msg = head[1] as PayloadErrorMsg;
            imp.ResponseModifyInfo(msg);
        }

        /// <summary>
        /// The reply handler chains a regular gift info request, see OnGameInfoResp.
        /// </summary>
        internal void RequestGameInfo()
        {
            SendRequest(SDKCMD_REQ.GAME_INFO_REQ, null, SDKCMD_RESP.GAME_INFO_RESP, OnGameInfoResp);
        }


        internal void RequestFirstPayQuery()
        {
            SendRequest(SDKCMD_REQ.GIFT_FIRST_PAY_QUERY_REQ, null, SDKCMD_RESP.GIFT_FIRST_PAY_QUERY_RESP, OnFirstPayQuery);
        }

        private void OnFirstPayQuery(object[] objs)
        {

            PayloadFirstPayQuery payload = objs[1] as PayloadFirstPayQuery;
            imp.ResponseFirstPayQuery(payload);
        }

        internal void UserBroadcast(string content)
        {
            PayloadUserBroadcast payload = new PayloadUserBroadcast(content);
            SendRequest(SDKCMD_REQ.USER_BROADCAST_REQ, payload, SDKCMD_RESP.USER_BROADCAST_RESP, OnUserBroadcastResult);
        }

        private void OnUserBroadcastResult(object[] head)
        {
            PayloadUserBroadcastResult result = head[1] as PayloadUserBroadcastResult;
            imp.ResponseUserBroadcastResult(result);
        }

        /// <summary>
        /// Takes the game id from AccountManager's config instead of this.game_config.
        /// </summary>
        public void RequestTaskList()
        {
            GameConfig game_conf = AccountManager.instance.game_config;

            SendRequest(SDKCMD_REQ.TASK_LIST_REQ, null, SDKCMD_RESP.TASK_LIST_RESP, OnRespondTaskList, game_conf.game);
        }



        /// <summary>
        /// The hard cast throws InvalidCastException if another type arrives. A missing payload is
        /// logged and dropped.
        /// </summary>
        public void OnRespondTaskList(object[] head)
        {
            PayloadTaskInfo payload = (PayloadTaskInfo)head[1];

            if (payload == null)
            {
                TestTool.LogWarning("PayloadTaskInfo is NULL");
                return;
            }

            imp.RespondTaskList(payload);
        }


        /// <summary>
        /// Registered persistently in HandShakeOnConnect, so every task completion notice arrives
        /// here.
        /// </summary>
        public void OnRspoundTaskNotice(object[] head)
        {
            PayloadTaskInfo.TaskDoneNotice task_done = head[1] as PayloadTaskInfo.TaskDoneNotice;
            if (task_done == null)
            {
                TestTool.LogWarning("TaskDoneNotice is NULL");
                return;
            }

            imp.RespondTaskNotice(task_done);

        }


        /// <summary>
        /// index identifies the task gift to claim and is passed straight into the request payload.
        /// </summary>
        public void RequestTaskGift(int index)
        {
            PayloadTaskInfo.TaskGiftReq payload = new PayloadTaskInfo.TaskGiftReq(index);

            GameConfig game_conf = AccountManager.instance.game_config;

            SendRequest(SDKCMD_REQ.TASK_GIFT_APPLY_REQ, payload, SDKCMD_RESP.TASK_GIFT_APPLY_RESP, OnRespoundGetTaskGift, game_conf.game);
        }


        public void OnRespoundGetTaskGift(object[] head)
        {
            PayloadTaskInfo.TaskGiftResult gift_result = head[1] as PayloadTaskInfo.TaskGiftResult;
            if (gift_result == null)
            {
                TestTool.LogWarning("gift_result is NULL");
                return;
            }

            imp.RespoundGetTaskGift(gift_result);

        }



        /// <summary>
        /// The reply can come as TASK_APPLY_RESP on success or as TASK_APPLY_RESP_ERROR, which is
        /// handled persistently by OnRespoundGetAwardFail.
        /// </summary>
        public void RequestGetAward(string taskID)
        {
            PayloadTaskInfo.TaskAwardReq payload = new PayloadTaskInfo.TaskAwardReq(taskID);

            GameConfig game_conf = AccountManager.instance.game_config;
            SendRequest(SDKCMD_REQ.TASK_APPLY_REQ, payload, SDKCMD_RESP.TASK_APPLY_RESP, OnRespoundGetAwardSuccess, game_conf.game);
        }

        public void OnRespoundGetAwardSuccess(object[] head)
        {
            PayloadTaskInfo.AwardAndTaskInfo task_and_award = head[1] as PayloadTaskInfo.AwardAndTaskInfo;
            if (task_and_award == null)
            {
                TestTool.LogWarning("AwardAndTaskInfo is NULL");
                return;
            }

            imp.RespoundTaskAward(true, task_and_award);


        }

        /// <summary>
        /// Removes the pending one-shot success handler so a later TASK_APPLY_RESP is not matched
        /// to this failed request, then reports failure with no data.
        /// </summary>
        public void OnRespoundGetAwardFail(object[] head)
        {
            listener.Remove((int)SDKCMD_RESP.TASK_APPLY_RESP, OnRespoundGetAwardSuccess);
            imp.RespoundTaskAward(false, null);
        }

        internal void RequestVipGift(int level)
        {
            PayloadVipState.VipGiftReq payload = new PayloadVipState.VipGiftReq(level);

            GameConfig game_conf = AccountManager.instance.game_config;
            SendRequest(SDKCMD_REQ.E8_APPLY_VIP_GIFT_REQ, payload, SDKCMD_RESP.E8_APPLY_VIP_GIFT_RESP, OnApplyVipGiftResp, game_conf.game);
        }

        private void OnApplyVipGiftResp(object[] head)
        {
            PayloadVipGiftResult result = head[1] as PayloadVipGiftResult;
            imp.RespoundApplyVipGift(result);
        }

        /// <summary>
        /// The bool is passed into the sign-in payload. The reply is a PayloadUserMoneyResult,
        /// since signing in can change money.
        /// </summary>
        internal void RequestAttendance(bool p)
        {
            PayloadAttendance ap = new PayloadAttendance(p);
            SendRequest(SDKCMD_REQ.CMD_E8_DAILY_SIGN_IN_REQ, ap, SDKCMD_RESP.CMD_E8_DAILY_SIGN_IN_RESP, OnAttendance, this.game_config.game);
        }

        private void OnAttendance(object[] head)
        {
            PayloadUserMoneyResult payload = head[1] as PayloadUserMoneyResult;
            imp.ResponseAttendance(payload);
        }


        internal void RequestAttendanceState()
        {
            SendRequest(SDKCMD_REQ.CMD_E8_GIFT_DAILY_REQ, null, SDKCMD_RESP.CMD_E8_GIFT_DAILY_RESP, OnAttendanceState, this.game_config.game);
        }

        private void OnAttendanceState(object[] head)
        {
            PayloadAttendanceState payload = head[1] as PayloadAttendanceState;
            imp.ResponseAttendanceState(payload);
        }




        /// <summary>
        /// The payload carries the card type and a continues flag taken from ten.
        /// </summary>
        internal void RequestMiracleCard(string p, bool ten)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("type", p);
            dict.Add("continues", ten);


            SendRequest(SDKCMD_REQ.CMD_E8_MIRACLE_CARD_DEAL_V3_REQ, dict, SDKCMD_RESP.CMD_E8_MIRACLE_CARD_DEAL_V3_RESP, OnMircaleDeal, this.game_config.game);
        }

        private void OnMircaleDeal(object[] head)
        {
            PayloadMiracleCardDeal payload = head[1] as PayloadMiracleCardDeal;
            imp.ResponseMircaleDeal(payload);
        }


        /// <summary>
        /// The caller supplies the handler, which finds a PayloadQueryWeapon in head[1].
        /// </summary>
        internal void RequestQueryWeapon(SocketListener.Recieve fun)
        {
            SendRequest(SDKCMD_REQ.CMD_E8_QUERY_WEAPON_REQ, null, SDKCMD_RESP.CMD_E8_QUERY_WEAPON_RESP, fun, this.game_config.game);
        }

        /// <summary>
        /// Weapon ids are 1-based strings built from a 0-based index: 0 becomes "p1" and 2 becomes
        /// "p3". RequestSetWeapon uses the same mapping.
        /// </summary>
        internal void RequestBuyWeapon(int index)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("id", "p" + (index + 1));


            SendRequest(SDKCMD_REQ.CMD_E8_TRADE_WEAPON_REQ, dict, SDKCMD_RESP.CMD_E8_TRADE_WEAPON_RESP, OnTradeWeaponOver, this.game_config.game);

        }

        void OnTradeWeaponOver(object[] head)
        {
            PayloadTradeWeapon payload = head[1] as PayloadTradeWeapon;
            imp.ResponseTradeWeapon(payload);
        }


        internal void RequestSetWeapon(int index)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("id", "p" + (index + 1));


            SendRequest(SDKCMD_REQ.CMD_E8_SET_WEAPON_REQ, dict, SDKCMD_RESP.CMD_E8_SET_WEAPON_RESP, OnSetWeaponOver, this.game_config.game);
        }

        private void OnSetWeaponOver(object[] head)
        {
            PayloadResult result = head[1] as PayloadResult;
            imp.ResponseSetWeapon(result);
        }

        /// <summary>
        /// Sends no payload; the reply is decoded as PayloadRepairOrder.
        /// </summary>
        internal void RequestReapirOrder()
        {
            SendRequest(SDKCMD_REQ.CMD_SEND_OUT_GOODS_REQ, null, SDKCMD_RESP.CMD_SEND_OUT_GOODS_RESP, OnRepearOrderOver, this.game_config.game);
        }

        private void OnRepearOrderOver(object[] head)
        {
            PayloadRepairOrder order = head[1] as PayloadRepairOrder;
            imp.ResponseRepairOrder(order);
        }

        /// <summary>
        /// Sends the mobile number; the reply is a generic PayloadDictionary.
        /// </summary>
        internal void RequestSendVerify(string mobile)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("mobile", mobile);
            SendRequest(SDKCMD_REQ.USER_MOBILE_SEND_VERIFY_REQ,
                dict, 
                SDKCMD_RESP.USER_MOBILE_SEND_VERIFY_RESP, OnSendVerify, this.game_config.game);
        }

        

        private void OnSendVerify(object[] head)
        {
            PayloadDictionary result = head[1] as PayloadDictionary;
            imp.ResponseSendVerify(result);
        }

        /// <summary>
        /// The request dictionary carries only the verification code.
        /// </summary>
        internal void RequestBindMobile(string mobile, string verify)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("verify", verify);
            SendRequest(SDKCMD_REQ.USER_MOBILE_BIND_REQ,
                dict,
                SDKCMD_RESP.USER_MOBILE_BIND_RESP, OnBindMobile, this.game_config.game);
        }

        private void OnBindMobile(object[] head)
        {
            PayloadDictionary result = head[1] as PayloadDictionary;
            imp.ResponseBindMobile(result);
        }

        public KnapsackServer GetKnapsack()
        {
            return knapsack;
        }

        /// <summary>
        /// The caller's handler receives the reply. This response code is not listed in
        /// ParsePayload, so its body arrives through the PayloadDictionary fallback.
        /// </summary>
        internal void RequestMagicSimple(string p, SocketListener.Recieve fun)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("cmd", p);
            SendRequest(SDKCMD_REQ.CMD_E8_MAGIC_SIMPLE_REQ, dict, SDKCMD_RESP.CMD_E8_MAGIC_SIMPLE_RESP, fun, this.game_config.game);
        }
        /// <summary>
        /// Uses the same command as RequestMagicSimple, with "newbee" as the cmd value and v as an
        /// extra value.
        /// </summary>
        internal void RequestNewbee(int v, SocketListener.Recieve fun)
        {
            PayloadDictionary dict = new PayloadDictionary();
            dict.Add("cmd", "newbee");
            dict.Add("value", v);
            SendRequest(SDKCMD_REQ.CMD_E8_MAGIC_SIMPLE_REQ, dict, SDKCMD_RESP.CMD_E8_MAGIC_SIMPLE_RESP, fun, this.game_config.game);
        }
    }
}
