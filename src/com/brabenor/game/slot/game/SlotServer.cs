/*
 * Connects the slot scene to the shared game socket and the common UI layer. On Start it either
 * passes an earlier socket event straight to OnConnect, or it registers for common callbacks,
 * sends the player's current coins to SlotClient, links itself to that client, and creates a
 * SocketListener with itself as the ISocketLisenterProcess. Outgoing requests (spin, leave table)
 * are framed with a head built from the stored account id, the global game id and a command.
 * Replies are decoded by Parse and ParsePayload and handed to SlotClient. A connection failure,
 * logout, login failure or login elsewhere sends SlotClient back to the menu.
 */
using com.brabenor.tool;
using com.brabenor.socket;
using com.brabenor.protocol.fish;
using com.brabenor.protocol;
using com.brabenor.account;
using UnityEngine;
using com.brabenor.commonality;
using com.brabenor.commonality.protocol;
using com.brabenor.game.slot.protocal;
using com.brabenor.game.slot.ui;
using com.brabenor.fish.ui;
using com.brabenor.tool.timer;
using com.brabenor.ui;

namespace com.brabenor.game.slot.game
{
    public class SlotServer : MonoBehaviour, ISocketLisenterProcess, ICommonalityCallback , ISlotServer
    {
        /// <summary>
        /// Created only on the full setup path of Start; OnDestroy uses its null state to decide
        /// whether a leave-table request must be sent.
        /// </summary>
        SocketListener listener;

        SocketThread socket;

        /// <summary>
        /// Account id captured in Start and written into every outgoing head by GetC2SHead.
        /// </summary>
        int curr_acconut_id;

        [SerializeField]
        UIRollScreen roll_screen;
        [SerializeField]
        SlotClient slot_client;
        /// <summary>
        /// Timer whose callback is IntoFail; IntoFail disables it before reporting the timeout.
        /// </summary>
        MyTimer timer_into;

        void ICommonalityCallback.OnUnreadMessage(int unread_msg) { }  

        void Awake()
        {

        }

        void Start()
        {
            GlobalObject.fish_game_state = FishGameState.Game;
            SocketEvent evt = GlobalObject.instance.socket.GetLastEvent();
            if (evt != SocketEvent.OnConnect)  // 非第一次进来则直接将界面显示出来 
            {
                // The early return skips callback registration, socket and listener setup, so
                // listener stays null for the life of this object on this path.
                OnConnect(evt);
                return;
            }


            GlobalUI.instance.com.RegistCallback(this);
            // IntoFail is the timer callback; on expiry it records a connect timeout and treats it
            // as a disconnect.
            timer_into = new MyTimer(IntoFail, 18, MyTimer.TimerType.Normal);
            GameAccount account = GlobalObject.instance.GetCurrentAccount();
    
            // 帐号ID
            curr_acconut_id = account.id;
   

            // Table info has to reach SlotClient before the server link and the socket listener
            // exist, so the client shows the coins as soon as possible.
            ResponseTableInfo(account);
            slot_client.SetSlotServer(this);
            this.socket = GlobalObject.instance.socket;
            listener = new SocketListener(socket, this);

            // Must run after the listener is created because Regist forwards to it; a null
            // listener would throw here.
            Regist(SLOT_S2CCMD.E8_WATER_TIGER_RESP, ResponseSlotResult, false);
       
        }
        // 超时  
        private void IntoFail()
        {
            timer_into.TimerEnabled = false;
            // The reason is stored globally before OnConnect sends the player back to the menu, so
            // the menu can tell a timeout from other disconnects.
            GlobalObject.fsb_evt = FishSocketBackEvent.Connect_Timeout;
            OnConnect(SocketEvent.OnDisConnect);
        }

        public void Regist(SLOT_S2CCMD cmd, SocketListener.Recieve fun, bool b)
        {
            listener.Regist((int)cmd, fun, b);
        }
        public void SendData(PayloadHead message, ISerializableJson payload)
        {
            // ProtocolEx serializes the head and the optional payload into one frame; RequestQuit
            // passes a null payload for a head-only message.
            byte[] data = ProtocolEx.GetData(message, payload);
            socket.SendData(data);
        }
        public void RequestQuit()
        {
            PayloadHead message = GetC2SHead(SLOT_C2SCMD.LEAVE_TABLE);
            SendData(message, null);
        }

        public bool IsCmdValid(int cmd)
        {
            // Accepts only integers that are defined members of SLOT_S2CCMD; Parse uses this to
            // mark unknown commands.
            if (System.Enum.IsDefined(typeof(SLOT_S2CCMD), cmd))
            {
                return true;
            }
            return false;
        }
        PayloadHead GetC2SHead(SLOT_C2SCMD cmd)
        {
            return new PayloadHead(curr_acconut_id, GlobalObject.instance.Game_ID, (ushort)cmd);
        }

        void Update()
        {
      
        }
        public void OnDestroy()
        {
            // Unregisters from the common callbacks first, so no callback reaches this destroyed
            // object.
            GlobalUI.instance.com.RegistCallback(null);
            if (listener != null)
            {
                // The leave-table request is sent only when Start went through full setup, which
                // is when the listener exists.
                RequestQuit();
                listener.Destory();
            }
        }

        void ResponseTableInfo(GameAccount account)
        {
            // The starting coin count comes from the global UI money, not from a server message.
            int money = GlobalUI.instance.UerMoney.money;
            SlotPlayer self = new SlotPlayer(money);

            slot_client.ResponseTableInfo(self);
        }
        void ResponseSlotResult(object[] objs)
        {
            // objs[1] is the payload slot that Parse filled; the as cast yields null when no
            // PayloadSlotResult was parsed.
            PayloadSlotResult payload = objs[1] as PayloadSlotResult;
            SlotResult result = new SlotResult(payload);

            slot_client.ResponseSlotResult(result);
        }

        /// <summary>
        /// mul_array_idx is sent as it is in PayloadSlotReq, with no range check on this side.
        /// </summary>
        public void RequestStartSlot(int mul_array_idx)
        {
            PayloadHead message = GetC2SHead(SLOT_C2SCMD.E8_WATER_TIGER_REQ);
            PayloadSlotReq payload = new PayloadSlotReq(mul_array_idx);
            SendData(message, payload);
        }

        public object[] Parse(byte[] data, ref int cmd)
        {
            // Slot 0 always holds the parsed head; slot 1 holds the payload or stays null.
            object[] result = new object[2];
            var message = ProtocolEx.ParseHead(data);
            cmd = message.cmd;
            result[0] = message;
            if (!IsCmdValid(cmd))
            {
                // -1 tells the caller the command is not a slot server command; no payload is
                // parsed in that case.
                cmd = -1;
            }
            else
            {
                // A payload is decoded only when the frame is longer than 8 bytes; shorter frames
                // keep result[1] null.
                if (data.Length > 8)
                {
                    result[1] = ParsePayload(cmd, data);
                }
            }
            return result;
        }
        public object ParsePayload(int cmd, byte[] data)
        {
            if (!System.Enum.IsDefined(typeof(SLOT_S2CCMD), cmd))
            {
                return null;
            }

            SLOT_S2CCMD scmd = (SLOT_S2CCMD)cmd;


            // Only the water tiger response has a payload type; any other defined command returns
            // null.
            switch (scmd)
            {
                case SLOT_S2CCMD.E8_WATER_TIGER_RESP:
                    return ProtocolEx.ParsePayload<PayloadSlotResult>(data);
            }
            return null;
        }

        /// <summary> 同步金币 </summary>
        public void OnSyncMoney(GameMoney user_money, SyncType type)
        {    
            GlobalUI.instance.OpenExerciseSwitch(type);
            int offset = user_money.money - GlobalUI.instance.UerMoney.money;
            // The slot coin display is updated before the global money is replaced with the synced
            // value.
            SlotCoinUI.instance.SetPlayerNowCoin(user_money.money);
            GlobalUI.instance.SetUerMoney(user_money);
            GlobalUI.instance.SetTrumpetMessageNumber(user_money.rmb);
            GlobalUI.instance.OpenExerciseSwitch(type);
        }

        /// <summary> 定时礼包倒计时 </summary>
        public void OnReguarGiftClock(float clock, bool end)
        {

        }

      

        /// <summary> 定时礼包领取 </summary>
        public void OnReguarGiftValue(bool b, int p)
        {

        }

        public void OnBroadcast(string broadcast , string param)
        {
            // Without an assigned roll_screen, both the scrolling text and the trumpet message are
            // skipped.
            if (roll_screen)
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

        public void OnOptionChange()
        {
            GlobalObject.instance.sound.SetVolume(GameOption.bgm, GameOption.sfx);
        }

        /// <summary> 登出 </summary>
        public void OnLogout()
        {
            GlobalObject.fsb_evt = FishSocketBackEvent.OnLogout;
            OnConnect(SocketEvent.OnDisConnect);
        }

        /// <summary> 登录错误 </summary>
        public void OnLoginFail()
        {
            OnConnect(SocketEvent.OnError);
        }

        public void OnHankShake(GameAccount account_hand)
        {

        }

        /// <summary> socket 连接状态的反馈 </summary>
        public void OnConnect(SocketEvent evt)
        {       
            TestTool.LogWarning("slotmachine" , "----slotmachine-------OnConnect-----------evt ="  + evt);
            // OnAnotherLogin does nothing here; the OnAnotherLogin method handles that case. The
            // four failure events clear the connected flag and return to the menu.
            switch (evt)
            {
                case SocketEvent.OnConnect:
                    GlobalObject.isOnConnect = true;
                    break;
                case SocketEvent.OnAnotherLogin:
                    break;
                case SocketEvent.OnConnectFail:
                case SocketEvent.OnDisConnect:
                case SocketEvent.OnError:
                case SocketEvent.OnRelogin:
                    GlobalObject.isOnConnect = false;
                    slot_client.BackMenu(true); 
                    break;
            }
        }

        public void OnAnotherLogin()
        {
            slot_client.BackMenu(true); 
            // The global back event is set after BackMenu is requested; the connected flag is
            // cleared last.
            GlobalObject.fsb_evt = FishSocketBackEvent.OnAnotherLogin;
            GlobalObject.isOnConnect = false;
        }

        public void OnHankShakeFail()
        {
            OnConnect(SocketEvent.OnError);
        }
        public void OnPause()
        {

        }
        public void OnResume()
        {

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

        public void OnTutorialCallBack(commonality.inter.TutorialType type, int id)
        {
            // Only the money-not-enough tutorial with id 0 opens the VIP page; any other type or
            // id is ignored.
            if (type == commonality.inter.TutorialType.FunFishMoneyNotEnough && id == 0)
            {
                GlobalUI.instance.OpenCommonalityUI(CommonalityAction.VIP);
            }
        }

        //是否是贵族VIP
        public void OnSyncPower(bool guizu) { }

        //检查寻宝
        public void OnTreasureGame(string id) { }
 

        //检查珍珠
        public void OnPearlTableGame(int time)
        { }

        public void OnSyncTurretRank(SyncTurretRankEvent event_, int pao_mul)
        { }

        public void SetGuideActive(ArrowGuideType type, bool active)
        {
        }

    }
}
