/*
 * Connects the lobby's shared features (store and payment, mail, attendance, tasks, knapsack,
 * turrets, broadcasts, account edits) between a UI object, a platform layer and a socket server
 * wrapper. The constructor builds the shared GameAssets, initialises the platform and creates two
 * nested helpers: a request object that the UI calls, which forwards to CommonalityServer, and a
 * response object that the server calls back, which updates GameAssets and the cached
 * PayloadGameInfo and notifies the registered ICommonalityCallback. RequestHandShack must run
 * before any call that reaches the server, because it creates the server and hands it to the
 * request object. Data that several steps need lives in the response object: the game info, the
 * regular-gift countdown, the task list, the first-pay state and the pending purchase callback.
 * Some calls go over HTTP through KOWebRequest, with numeric request codes routed back to the
 * onSuccess/onFailed of whichever object passed itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using com.brabenor.tool;
using com.brabenor.platform;
using com.brabenor.socket;
using com.brabenor.commonality.protocol;
using com.brabenor.account;
using com.brabenor.ui;
using com.brabenor.plugin;
using com.brabenor.fish.ui;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// Facade held by the rest of the game. It is also the IUIUtil whose GetText the response
    /// object uses, and the RequestCallback for the race-record HTTP call. It owns the server, the
    /// request/response pair and the GameAssets.
    /// </summary>
    public class CommonalityImp : RequestCallback, IPlatformCallback, IUIUtil, ICommonality
    {
        /// <summary>
        /// Name passed to ConfigPresident in the constructor.
        /// </summary>
        const string file = "commonality";
        /// <summary>
        /// Stays null until RequestHandShack runs, and each handshake replaces it after destroying
        /// the previous one. Update and Destroy check it for null, but Action, OnThirdLogout,
        /// UserBroadcast and the task methods use it directly.
        /// </summary>
        CommonalityServer server;
        UICommonality ui;
        /// <summary>
        /// Outgoing half: the UI is bound to this object in the constructor and calls it for every
        /// user action. Most methods raise the connecting indicator and forward to the server or
        /// its knapsack; the replies arrive in CommonalityResponse.
        /// </summary>
        class ComminalityRequest : RequestCallback, IComminalityRequest
        {
            UICommonality ui;
            PlatformProcess platform;
            CommonalityServer server;
            CommonalityResponse response;
            ICommonalityCallback callback;
            /// <summary>
            /// Scratch list for the two-step weapon/rank query: index 0 holds the weapon payload
            /// and index 1 the rank payload. Both query chains share it, so one chain must finish
            /// before another starts, because the next chain's first step clears it.
            /// </summary>
            List<object> objs_temp;
            /// <summary>
            /// The server is not known yet; SetServer must be called before any method that
            /// forwards to it.
            /// </summary>
            public ComminalityRequest(UICommonality ui, PlatformProcess platform, CommonalityResponse response)
            {
                this.ui = ui;
                this.platform = platform;
                this.response = response;
                objs_temp = new List<object>();
            }
 
            public void RequestRepairOrder()
            {
                server.RequestReapirOrder();
            }

            /// <summary>
            /// Raises or lowers the blocking "connecting" overlay. Request methods pass true, and
            /// the matching response handler usually passes false.
            /// </summary>
            public void ShowConnect(bool b, string text = "")
            {
                TestTool.Log("Commonality", "Show Contecting:" + b);
                ui.ShowConnect(b, text);
            }

            /// <summary>
            /// Called on every handshake with the new server. Registering the give-item
            /// notification here means each new server sends that push to
            /// response.OnGiveItemNotify.
            /// </summary>
            public void SetServer(CommonalityServer server)
            {
                this.server = server;
                server.RegistFun(Knapsack_RESP.CMD_BAGITEM_GIVE_ITEM_NOTIFY, response.OnGiveItemNotify, false);
            }

            public PayloadGameInfo GetGameInfo()
            {
                // Game info is cached on the response side and stays null until the server's first
                // game-info reply.
                return response.GetGameInfo();
            }

            public ICommonalityCallback GetCallback()
            {
                return callback;
            }

            /// <summary>
            /// The overlay stays up until ResponseModifyPassword lowers it.
            /// </summary>
            public void RequestModifyPassword(string password)
            {
                ShowConnect(true);
                server.RequestModifyPassword(password);
            }

            /// <summary>
            /// Holds the arguments of the last RequestModifyInfo until the HTTP step succeeds, when
            /// onSuccess sends them on to the socket server.
            /// </summary>
            string nickname;
            string avatar;
            int sex;
            string mobile;
            string cps;

            /// <summary>
            /// Two-stage update: first an HTTP GET with the avatar, nickname, PlayerMsg user id and
            /// token plus fixed channel and version values, then, only if that succeeds, the socket
            /// request built from the cached fields. Request code 1 is passed but the handlers
            /// below do not look at it.
            /// </summary>
            public void RequestModifyInfo(string nickname, string avatar, int sex, string mobile)
            {			
                ShowConnect(true);
                this.nickname = nickname;
                this.avatar = avatar;
                this.sex = sex;
                this.mobile = mobile;
                // The mobile number and sex are not sent in this HTTP step; they go only to the
                // socket request in onSuccess.
                Dictionary<string, object> parms = new Dictionary<string,object>();
                parms.Add("headimg",avatar);
                parms.Add("channel","KOBOX");
                parms.Add("nickname",nickname);
                parms.Add("pid",14);
                parms.Add("versionName",3.3);
                parms.Add("version",20170804);
                parms.Add("userid",PlayerMsg.PlayerId);
                parms.Add("token",PlayerMsg.Token);
                KOWebRequest.instance.requestKoServerGet(1, KOWebRequest.GET_MODIFY_USERINFO, parms, this);
            }

            /// <summary>
            /// Any HTTP success, whatever the code or body, sends the cached profile to the socket
            /// server. The connecting overlay raised earlier stays up until ResponseModifyInfo
            /// arrives.
            /// </summary>
            public void onSuccess(int requestCode, string response)
            {
                server.RequestModifyInfo(nickname, avatar, sex, mobile);
            }

            /// <summary>
            /// The error text is treated as a server error code and mapped to a user hint. Codes
            /// not listed, including an empty string, fall to the generic unknown-error hint, and
            /// status is ignored. For example, error "18" gives the sensitive-word hint.
            /// </summary>
            public void onFailed(int requestCode, int status, string error)
            {
                string hint = string.Empty;
                switch (error)
                {
                    case "12":
                        hint = "抱歉,昵称长度过长!"; break;
                    case "13":
                        hint = "抱歉,用户不存在!"; break;
                    case "15":
                        hint = "抱歉,授权失败!"; break;
                    case "16":
                        hint = "抱歉,账户信息过期,请重新登录!"; break;
                    case "18":
                        hint = "抱歉,昵称包含敏感词汇!"; break;
                    case "110":
                        hint = "Sorry,You are not from the current country!"; break;
                    case "200":
                        hint = "抱歉,服务器出错!"; break;
                    default:
                        hint = "抱歉,发生未知错误!"; break;
                }
                // Uses the UICommonality singleton rather than the ui field passed to the
                // constructor.
                UICommonality.instance.ShowHint(hint);
            }

            public void RequestMailContent(PayloadMailbox.Mail mail)
            {
                // Purely local: it displays a mail already held by the client without contacting
                // the server.
                ui.ShowMailContent(mail);
            }

            public void RequestReadMail(PayloadMailbox.Mail mail)
            {
                ShowConnect(true);
                server.RequestReadMail(mail);
            }

            /// <summary>
            /// param is a comma-separated "id,name,desc,price" string; for example
            /// "fp1,Pack,Desc,6" gives id "fp1" and price 6. Fewer than four parts throws
            /// IndexOutOfRangeException, and a non-integer price throws FormatException from
            /// int.Parse.
            /// </summary>
            public void RequestFirstPay(string param)
            {
                string[] info = param.Split(',');
                PayloadPayItemList.PayItem item = new PayloadPayItemList.PayItem();
                item.id = info[0];
                item.name = info[1];
                item.desc = info[2];
                item.coupon = 0;
                item.money = 0;
                item.icon = 0;
                item.flag = 1;
                item.remark = "+0%";
                item.rmb = 0;
                item.time = 0;
                // Every other numeric field is zeroed and the flag set to 1, so only id, name,
                // desc and price come from the caller.
                item.price = int.Parse(info[3]);
                // Passing OnFirstPayOver as the completion routes the result to the response side,
                // which moves the first-pay state forward.
                RequestBuyItem(item, OnFirstPayOver);
            }

            void OnFirstPayOver(bool b, PayloadPayItemBuyResult result, Payorder order)
            {
                response.OnFirstPayOver(b, result, order);
            }

            /// <summary>
            /// select_tap is not used. Pay and Gift tabs share the store item list request, Ex asks
            /// for the exchange list, and any other StoreType sends nothing. value is forwarded as
            /// the list selector.
            /// </summary>
            public void RequestStoreTap(int select_tap, StoreType type, int value)
            {
                switch (type)
                {
                    case StoreType.Pay:
                    case StoreType.Gift:
                        server.RequestStoreItemList(value); break;
                    case StoreType.Ex:
                        server.RequestExchangeItemList(value); break;
                }
            }

            public void RequestGiftReguar()
            {
                server.RequestGiftReguar();
            }

            public void RequestMailCount()
            {
                // Mail features are gated by the exchange switch; when it is off, nothing is
                // requested and the overlay is not raised.
                if (response.exchange_enable)
                {
                    ShowConnect(true);
                    server.RequestMailCount();
                }
            }

            /// <summary>
            /// Order: clear the local regular-gift countdown, tell the server, sign the user off in
            /// analytics, then log out of the platform.
            /// </summary>
            public void RequestLogout()
            {
                response.OnLogout();
                server.RequestLogout();
                GameAnalytics.SignOff();
                platform.Logout();
            }

            /// <summary>
            /// Only 1 and 3 are handled; any other i does nothing. Prices come from ext_config, so
            /// game info must already be loaded or GetGameInfo() is null.
            /// </summary>
            public void RequestPayRich(int i)
            {
                if (i == 1)
                {
                    PayloadPayItemList.PayItem item = new PayloadPayItemList.PayItem();
                    item.id = "rich1"; item.name = "贵族1个月"; item.desc = "贵族1个月"; item.coupon = 0; item.money = 0; item.icon = 0;
                    item.flag = 1; item.remark = "+0%"; item.rmb = 0; item.time = 0;
                    item.price = GetGameInfo().ext_config.e8_rich1_price;
                    // Goes through the pay-type selection of RequestBuyItem(info) with
                    // OnBuyItemOver as the completion; because the id contains "rich",
                    // OnBuyItemOver does not close the store on success.
                    RequestBuyItem(item);
                }
                else if (i == 3)
                {
                    PayloadPayItemList.PayItem item = new PayloadPayItemList.PayItem();
                    item.id = "rich3"; item.desc = "贵族3个月(送3月)"; item.name = "贵族3个月(送3月)"; item.coupon = 0; item.money = 0; item.icon = 0;
                    item.flag = 1; item.remark = "+0%"; item.rmb = 0; item.time = 0;
                    item.price = GetGameInfo().ext_config.e8_rich3_price;
                    RequestBuyItem(item);
                }
            }

            public void RequestModifyMobile(string mobile, string verify)
            {
                server.RequestBindMobile(mobile, verify);
            }

            public void RequestSendVerify(string mobile)
            {
                server.RequestSendVerify(mobile);
            }

            /// <summary>
            /// p2 is the payment channel argument sent to the server; the Default pay-type path
            /// passes 1 for items flagged SMS and 0 otherwise.
            /// </summary>
            public void RequestBuyItem(PayloadPayItemList.PayItem info, int p2)
            {
                BuyItemInter(info, p2, OnBuyItemOver);
            }

            public void RequestBuyItem(PayloadPayItemList.PayItem info, int p2, Commonality.OnPayOver over)
            {
                BuyItemInter(info, p2, over);
            }

            /// <summary>
            /// The completion is stored in the response before the request goes out so ResponsePay
            /// or ResponsePayPrepare can call it. Only one completion is held, so a second purchase
            /// started before the first replies replaces it. cps is whatever SetCPS last stored and
            /// may be null.
            /// </summary>
            void BuyItemInter(PayloadPayItemList.PayItem info, int p2, Commonality.OnPayOver over)
            {
                ShowConnect(true);
                response.SetPayOver(over);
                server.RequestBuyItem(info, p2, cps);
            }

            /// <summary>
            /// Exchange purchases use the server exchange call with the item id only, and show the
            /// "Connet_Pay" text from the config on the overlay.
            /// </summary>
            public void RequestBuyItem(PayloadExchangeItemList.ExchangeItem obj)
            {
                ShowConnect(true, ui.GetUIUtil().GetText("Connet_Pay"));
                server.RequestExchange(obj.id);
            }

            public void RequestAttendanceFirst()
            {
                ShowConnect(true);
                // Marks the coming attendance-state reply as the automatic after-login check, so
                // ResponseAttendanceState takes its first-time branch and clears the flag.
                response.attendance_first = true;
                server.RequestAttendanceState();
            }

            public void RequestAttendance(bool p)
            {
                // p is forwarded as is to the server's attendance call.
                server.RequestAttendance(p);
            }

            public void RequestMiracleDeal(string p, bool ten)
            {
                // p and ten are forwarded to the server's miracle-card call without checks.
                server.RequestMiracleCard(p, ten);
            }

            public void RequestBuyWeapon(int buy_index)
            {
                ShowConnect(true);
                server.RequestBuyWeapon(buy_index);
            }

            public void RequestSetWeapon(int buy_index)
            {
                // Unlike RequestBuyWeapon, this does not raise the connecting overlay.
                server.RequestSetWeapon(buy_index);
            }

            /// <summary>
            /// offset and mails_per_page are forwarded unchanged for paging.
            /// </summary>
            public void RequestMailboxPage(int offset, int mails_per_page)
            {
                ShowConnect(true);
                server.RequestMailbox(offset, mails_per_page);
            }

            public void RequestBuyItem(PayloadPayItemList.PayItem info)
            {
                // Default entry point for store purchases, completing in OnBuyItemOver.
                RequestBuyItem(info, OnBuyItemOver);
            }
     
            /// <summary>
            /// On success the UI shows the result; the store action is closed only when the item id
            /// contains neither "vip" nor "rich". For example "gold100" closes it, while "vip2" or
            /// "rich1" leave the store open. A false result does nothing here, so order may be null
            /// then.
            /// </summary>
            void OnBuyItemOver(bool b, PayloadPayItemBuyResult payload, Payorder order)
            {
                if (b)
                {
                    ui.ResponsePayResult(payload, GetGameInfo().ext_config);
                    if (!order.item_id.Contains("vip"))
                    {
                        if (!order.item_id.Contains("rich"))
                        {
                            ui.ResponseStoreActionOver();
                        }
                    }
                }
                else
                {

                }
            }

            /// <summary>
            /// Asks the platform for its user data with query type "pay" and reads the pay type as
            /// an int cast to PlatformPayType. It returns Default when there is no platform
            /// instance or no output.
            /// </summary>
            PlatformPayType GetPlatformPayType()
            {
                IPlatformInstance platform_ins = platform.GetPlatformInstance();
                if (platform_ins != null)
                {
                    JSONInput input = new JSONInput();
                    input.Add(InputKey.Query_Type, "pay");
                    JSONOutput output = platform.GetUserData(input);
                    if (output != null)
                    {
                        PlatformPayType data = (PlatformPayType)output.GetData<int>(JSONOutput.Key.Pay_Type);
                        return data;
                    }
                }
                return PlatformPayType.Default;
            }

            /// <summary>
            /// Default pays straight through the server. Online and Offline open the pay-select UI
            /// with the completion, so the purchase continues from the UI. Any other pay type does
            /// nothing.
            /// </summary>
            public void RequestBuyItem(PayloadPayItemList.PayItem info, Commonality.OnPayOver over)
            {
                PlatformPayType pay_type = GetPlatformPayType();
                TestTool.Log("On Pay Type:" + pay_type);
                switch (pay_type)
                {
                    case PlatformPayType.Default:
                        // SMS-flagged items use channel 1; all others use 0.
                        if (info.HasFlg(PayloadPayItemList.PayItem.Flag.SMS))
                        {
                            RequestBuyItem(info, 1, over);
                        }
                        else
                        {
                            RequestBuyItem(info, 0, over);
                        }
                        break;
                    case PlatformPayType.Online:
                        ui.ShowPaySelect(info, over, pay_type);
                        break;
                    case PlatformPayType.Offline:
                        ui.ShowPaySelect(info, over, pay_type);
                        break;
                }
            }

            public void RequestApplyVipGift(int level)
            {
                server.RequestVipGift(level);
            }

            /// <summary>
            /// Stores the callback locally only; CommonalityImp.RegistCallback also gives it to the
            /// response side.
            /// </summary>
            internal void RegistCallback(ICommonalityCallback callback)
            {
                this.callback = callback;
            }

            /// <summary>
            /// Stored and sent with every later purchase from BuyItemInter.
            /// </summary>
            internal void SetCPS(string cps)
            {
                this.cps = cps;
            }

            /// <summary>
            /// The knapsack requests below pass a response method as the reply handler. Each
            /// handler receives an object[] whose element 1 holds the payload.
            /// </summary>
            public void RequestSendQuery(int query_id)
            {
                server.GetKnapsack().RequestSendQuery(query_id, response.ResponseSendQuery);
            }

            public void RequestSendItem(string item_id, int send_num, int user_id)
            {
                server.GetKnapsack().RequestSendItem(item_id, send_num, user_id, response.ResponseSendItem);
            }

            public void RequestQueryCBTSweep(string p)
            {
                server.GetKnapsack().RequestQueryCBTSweep(p, response.ResponseCBTSweepQuery);
            }

            public void RequestSweep(string id)
            {
                server.GetKnapsack().RequestSweep(id, response.ResponseCBTSweep);
            }

            public void RequestBoxOpen(string item_id)
            {
                server.GetKnapsack().RequestBoxOpen(item_id, response.ResponseBoxOpen);
            }

            public void RequestBuyPea(string p)
            {
                server.GetKnapsack().RequestBuyPea(p, response.ResponseBuyPea);
            }

            public void RequestBuyItem(string p)
            {
                server.GetKnapsack().RequestBuyItem(p, response.ResponseBuyItem);
            }

            public void RequestSellPea(string p)
            {
                server.GetKnapsack().RequestSellPea(p, response.ResponseSellPea);
            }

            /// <summary>
            /// Takes a caller-supplied handler rather than a response method, so the in-game caller
            /// handles the reply itself.
            /// </summary>
            public void RequestUseDantou(string p, SocketListener.Recieve fun)
            {
                server.GetKnapsack().RequestSellPea(p, fun);
            }

            public void RequestEXWeapon(string p)
            {
                server.GetKnapsack().RequestEXWeapon(p, response.ResponseEXWeapon);
            }

            public void RequestEXRich(string p)
            {
                server.GetKnapsack().RequestEXRich(p, response.ResponseEXRich);
            }

            public void RequestIdentify(string p, bool ten)
            {
                server.GetKnapsack().RequestIdentify(p, ten, response.ResponseIdentify);
            }

            public void RequestCompound(string p)
            {
                server.GetKnapsack().RequestCompound(p, response.ResponseCompound);
            }

            public void RequestKnapsack()
            {
                server.GetKnapsack().RequestKnapsack(response.ResponseKnapsackItemList);
            }

            public void RequestFlashKnapsack()
            {
                server.GetKnapsack().RequestKnapsack(response.ResponseFlashKnapsack);
            }

            /// <summary>
            /// Returns the raw knapsack reply to the caller's handler instead of updating the item
            /// manager.
            /// </summary>
            public void RequestKnapsackData(SocketListener.Recieve fun)
            {
                server.GetKnapsack().RequestKnapsack(fun);
            }

            /// <summary>
            /// Has no body; calling it sends nothing.
            /// </summary>
            public void RequestTreasureGame(string id)
            {

            }

            /// <summary>
            /// First step of the turret-panel chain: weapon query, then rank query, then
            /// response.OnQueryWeaponKnapsackOver, which opens the turret UI.
            /// </summary>
            public void RequestQueryWeapon()
            {
                server.RequestQueryWeapon(OnQueryWeaponOver);
            }

            /// <summary>
            /// Same chain as RequestQueryWeapon, but it ends in OnQueryWeaponKnapsackOver2, which
            /// refreshes turret data in an open panel.
            /// </summary>
            public void RequestQueryWeapon2()
            {
                server.RequestQueryWeapon(OnQueryWeaponOver2);
            }

            /// <summary>
            /// Chain step two: start fresh, keep the weapon payload (head[1]) at index 0, then ask
            /// the knapsack for the rank.
            /// </summary>
            internal void OnQueryWeaponOver(object[] head)
            {
                objs_temp.Clear();
                objs_temp.Add(head[1]);
                server.GetKnapsack().RequestRank(OnQueryRankOver);
            }

            internal void OnQueryWeaponOver2(object[] head)
            {
                objs_temp.Clear();
                objs_temp.Add(head[1]);
                server.GetKnapsack().RequestRank(OnQueryRankOver2);
            }

            /// <summary>
            /// Chain step three: append the rank payload, hand over [weapon, rank] as an array,
            /// then clear for the next chain.
            /// </summary>
            void OnQueryRankOver(object[] head)
            {
                objs_temp.Add(head[1]);
                response.OnQueryWeaponKnapsackOver(objs_temp.ToArray());
                objs_temp.Clear();
            }

            void OnQueryRankOver2(object[] head)
            {
                objs_temp.Add(head[1]);
                response.OnQueryWeaponKnapsackOver2(objs_temp.ToArray());
                objs_temp.Clear();
            }

            public void RequestRankUp(bool use_pea, SocketListener.Recieve fun)
            {
                server.GetKnapsack().RequestRankUp(use_pea, fun);
            }

            public void RequestMagicSimple(string p, SocketListener.Recieve fun)
            {
                server.RequestMagicSimple(p, fun);
            }

            public void RequestNewbee(int v, SocketListener.Recieve fun)
            {
                server.RequestNewbee( v, fun);
            }

            /// <summary>
            /// The rank is stored as p*1000 in ext_config.pao_mul; for example p = 3 gives 3000.
            /// The callback must already be registered and game info loaded, since neither is
            /// checked.
            /// </summary>
            public void SyncRank(int p)
            {
                PayloadGameInfo.ExtConfig config = response.GetGameInfo().ext_config;
                config.pao_mul = p * 1000;
                callback.OnSyncTurretRank(SyncTurretRankEvent.SyncTurretRank, config.pao_mul);
            }
        }

        /// <summary>
        /// Incoming half: the server calls these methods with decoded payloads. It holds the cached
        /// game info, the regular-gift countdown, the task list, the first-pay state and the
        /// pending purchase completion, and pushes changes to GameAssets, the UI and the registered
        /// callback, usually checking the callback for null. It is also the RequestCallback for the
        /// match-rank HTTP request used by broadcasts.
        /// </summary>
        class CommonalityResponse : RequestCallback, IComminalityResponse
        {
            /// <summary>
            /// Static copy of the "rich" flag from the last attendance-state reply, read through
            /// CommonalityImp.getUserIsRich.
            /// </summary>
            public static bool user_isRich = false;
            UICommonality ui;
            ICommonalityCallback callback;
            IUIUtil txt_util;
            /// <summary>
            /// Stays null until a match-rank HTTP call succeeds; while null, each broadcast
            /// triggers that call.
            /// </summary>
            List<HistoryRaceInfo> historylist;


            /// <summary>
            /// Set only by ResponseGameInfo. Many handlers read GetGameInfo().ext_config without
            /// checking, so they assume the game info reply came first.
            /// </summary>
            PayloadGameInfo gameinfo;
            /// <summary>
            /// Switch for mail, mail query and announcements, set through
            /// CommonalityImp.SetExchangeSwitch.
            /// </summary>
            public bool exchange_enable = true;
            /// <summary>
            /// Current regular-gift state. Update counts next_at down while it is set; it is
            /// cleared on connection failure and logout, and replaced after a successful claim.
            /// </summary>
            public PayloadGiftReguarInfo reguar_info;
            PlatformProcess platform;
            ICommonality com;
            /// <summary>
            /// True between RequestAttendanceFirst and the next attendance-state reply.
            /// </summary>
            public bool attendance_first;
            PayloadTaskInfo m_taskList;

            /// <summary>
            /// Completion of the purchase in progress, set by SetPayOver before each buy request.
            /// </summary>
            Commonality.OnPayOver on_pay;
            static bool isSipublicgn;
            /// <summary>
            /// Static flag meaning the play-on-phone box still has to be shown, read through
            /// CommonalityImp.getShouldShowedPhoneBox.
            /// </summary>
            public static bool shouldShowedPhoneBox = false;
            public static bool isSign = false;
            /// <summary>
            /// Last server broadcast, kept so the HTTP replies can append race text to it after the
            /// rank list arrives.
            /// </summary>
            PayloadBroadcast broadcast;

            /// <summary>
            /// Last first-pay query result. ResponsePay reads state 0, OnFirstPayOver moves it to
            /// 2, and Action.FirstPay shows it when content is set.
            /// </summary>
            public PayloadFirstPayQuery first_pay_state;
            public CommonalityResponse(UICommonality ui, ICommonality com, PlatformProcess platform, IUIUtil txt_util)
            {
                this.ui = ui;
                this.com = com;
                this.platform = platform;
                this.txt_util = txt_util;
            }

            public void RegistCallback(ICommonalityCallback callback)
            {
                this.callback = callback;
            }

            public PayloadTaskInfo GetTaskList()
            {
                return m_taskList;
            }

            /// <summary>
            /// Hides the overlay before forwarding the socket event. On SERVER_ESTABLISH_FAIL the
            /// regular-gift state is dropped so the countdown and its pause-time notification stop.
            /// </summary>
            public void OnConnect(SocketEvent evt)
            {
                ui.ShowConnect(false, string.Empty);
                
                if (callback != null)
                {
                    callback.OnConnect(evt);
                }
                if (evt == SocketEvent.SERVER_ESTABLISH_FAIL)
                {
                    reguar_info = null;
                }
            }

            public void OnReguarInfoResp(PayloadGiftReguarInfo info)
            {
                reguar_info = info;
            }

            /// <summary>
            /// On success the server's speaker count replaces the bag's count and is pushed to the
            /// callback. On failure the server's err_msg, when not empty, replaces the config fail
            /// text.
            /// </summary>
            public void ResponseUserBroadcastResult(PayloadUserBroadcastResult result)
            {
                if (result.result)
                {
                    GameAccount account = com.GetGameAssets().GetGameAccount();
                    string text = GetText("User_Broadcast_Sucess");
                    int speaker = result.speakers;
                    account.GetBag().SetSpeaker(speaker);
                    ui.ShowHint(text);
                    if (callback != null)
                    {
                        callback.OnSyncSpeaker(speaker);
                    }
                }
                else
                {
                    string text = GetText("User_Broadcast_Fail");
                    if (!string.IsNullOrEmpty(result.err_msg))
                    {
                        text = result.err_msg;
                    }
                    ui.ShowHint(text);
                }
            }

            /// <summary>
            /// The callback is told first, then the platform session is logged out.
            /// </summary>
            public void ResponseAnotherLogin()
            {
                if (callback != null)
                {
                    callback.OnAnotherLogin();
                }
                platform.Logout();
            }

            /// <summary>
            /// Cached so RespoundTaskAward can patch entries and CheckTaskCanFinish can scan them;
            /// the callback gets a "nothing to finish" signal.
            /// </summary>
            public void RespondTaskList(PayloadTaskInfo taskList)
            {
                m_taskList = taskList;
                ui.ShowTaskList(taskList, true);
                if (callback != null)
                {
                    callback.OnTaskFinishCheck(false);
                }
            }

            /// <summary>
            /// Only a notice for the current account's id raises the task-finish signal; notices
            /// for other users are ignored.
            /// </summary>
            public void RespondTaskNotice(PayloadTaskInfo.TaskDoneNotice notice)
            {
                GameAccount account = com.GetGameAssets().GetGameAccount();
                if (account.id == notice.userid)
                {
                    if (callback != null)
                    {
                        callback.OnTaskFinishCheck(true);
                    }
                }
            }

            /// <summary>
            /// A failed result changes nothing and is not shown.
            /// </summary>
            public void ResponseAttendance(PayloadUserMoneyResult result)
            {
                if (result.result)
                {
                    SyncMoney(result.user_money, SyncType.Attendance);
                    ui.ResponseAttendance(result);
                }
            }

            /// <summary>
            /// Copies the rich fields from the purchase result into ext_config, refreshes the UI
            /// badge, and tells the callback.
            /// </summary>
            void SyncGuizu(PayloadPayItemBuyResult payload)
            {
                PayloadGameInfo.ExtConfig config = GetGameInfo().ext_config;
                config.e8_rich = payload.e8_rich;
                config.e8_rich_due = payload.e8_rich_due;
                ui.SyncGuizu(GetGameInfo().ext_config);
                if (callback != null)
                {
                    callback.OnSyncExtConfig(config);
                }
            }

            /// <summary>
            /// Copies the three VIP fields from a purchase result into ext_config and tells the
            /// callback; the overload below does the same for a repair-order result.
            /// </summary>
            void SyncVIP(PayloadPayItemBuyResult payload)
            {
                PayloadGameInfo.ExtConfig config = GetGameInfo().ext_config;
                config.e8_vip = payload.e8_vip;
                config.e8_vip_money = payload.e8_vip_money;
                config.e8_vip_to_charge = payload.e8_vip_to_charge;
                if (callback != null)
                {
                    callback.OnSyncExtConfig(config);
                }
            }

            void SyncVIP(PayloadRepairOrder payload)
            {
                PayloadGameInfo.ExtConfig config = GetGameInfo().ext_config;
                config.e8_vip = payload.e8_vip;
                config.e8_vip_money = payload.e8_vip_money;
                config.e8_vip_to_charge = payload.e8_vip_to_charge;
                if (callback != null)
                {
                    callback.OnSyncExtConfig(config);
                }
            }

            public void ResponseTradeWeapon(PayloadTradeWeapon payload)
            {
                ShowConnect(false);
                SyncMoney(payload.user_money, SyncType.Spend);
                ui.ResponseTradeWeapon(payload);
            }

            public void ResponseSetWeapon(PayloadResult payload)
            {
                ui.ResponseSetWeapon(payload);
            }

            /// <summary>
            /// On success the overlay is lowered unless the platform keeps it locked during
            /// payment. On failure the completion gets (false, null, null), so completions must
            /// accept nulls when the flag is false, as OnBuyItemOver does.
            /// </summary>
            public void ResponsePayPrepare(bool sucess)
            {
                if (sucess)
                {
                    if (!platform.IsLockOnPay())
                    {
                        ShowConnect(false);
                    }
                }
                else
                {
                    on_pay(false, null, null);
                }
            }

            public void ResponseSendVerify(PayloadDictionary dic)
            {
                ui.ResponseSendVerify(dic);
            }

            public void ResponseBindMobile(PayloadDictionary dic)
            {
                ui.ResponseBindMobile(dic);
            }

            public void ResponseMircaleDeal(PayloadMiracleCardDeal miracle)
            {
                SyncMoney(miracle.user_money, SyncType.Spend);
                ui.ResponseMiracleDeal(miracle);
            }

            /// <summary>
            /// The three balance fields are copied into the cached game-info money object, which is
            /// then synced as a Task change.
            /// </summary>
            public void RespoundGetTaskGift(PayloadTaskInfo.TaskGiftResult taskGiftResult)
            {
                ShowConnect(false);
                if (taskGiftResult.result)
                {
                    //活力
                    PayloadUserMoney user_money = GetGameInfo().user_money;
                    user_money.money = taskGiftResult.user_money.money;
                    user_money.rmb = taskGiftResult.user_money.rmb;
                    user_money.coupon = taskGiftResult.user_money.coupon;
                    SyncMoney(user_money, SyncType.Task);

                    ui.ResponseTaskGift();

                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 3);
                }
            }

            public void ResponseReliefQuery(PayloadReliefQuery payload)
            {
                if (callback != null)
                {
                    // Forwards the relief-query fields to the callback only; nothing is cached
                    // here.
                    callback.OnReliefQuery(payload.result, payload.claimed, payload.watermark);
                }
            }

            /// <summary>
            /// Money is synced only on success, but the callback hears the result either way.
            /// </summary>
            public void ResponseBankrupt(PayloadRelief payload)
            {
                if (payload.result)
                {
                    SyncMoney(payload.user_money, SyncType.Bankrupt);
                }
                if (callback != null)
                {
                    callback.OnRelief(payload.result);
                }
            }

            /// <summary>
            /// Handles the final purchase result. On success it syncs money and VIP, reports
            /// analytics on platforms other than Mine, shows the phone prompt unless this purchase
            /// is the first VIP upgrade, announces the first gift while the first-pay state is 0,
            /// and syncs rich status for items whose id contains "rich". On failure it reports
            /// PayFail analytics.
            /// </summary>
            public void ResponsePay(PayloadPayItemBuyResult payload, Payorder order)
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                values.Add("order_id", order.order_id);
                values.Add("item_id", order.item_id);
                ShowConnect(false);
                if (payload.result)
                {
                    SyncMoney(payload.user_money, SyncType.Pay);
                    SyncVIP(payload);
                    IPlatformInstance platform_ins = platform.GetPlatformInstance();
                    if (platform_ins != null)
                    {
                        Platform pl = (Platform)platform_ins.GetPlatformType();
                        if (pl != Platform.Mine)
                        {
                            GameAnalytics.Pay(order.order_id, order.item_price, pl, order.pay_type2, 0);
                            GameAnalytics.Event("PaySucess", values);

                            //boll 是否为升级VIP
                            bool isNotShow = MenuUIManager.instance.IsFirstUpToVip((VIPType)payload.e8_vip);
                            if(!isNotShow)
                            {
                                ui.ShowNotifyPhone();
                            }
                        }
                    }
                    if (first_pay_state != null && first_pay_state.state == 0)
                    {
                        if (callback != null)
                        {
                            callback.OnFirstGift((FirstPayState)first_pay_state.state);
                        }
                    }

                    if (order.item_id.Contains("rich"))
                    {
                        SyncGuizu(payload);
                    }
                }
                else
                {
                    IPlatformInstance platform_ins = platform.GetPlatformInstance();
                    if (platform_ins != null)
                    {
                        Platform pl = (Platform)platform_ins.GetPlatformType();
                        if (pl != Platform.Mine)
                        {
                            GameAnalytics.Event("PayFail", values);
                        }
                    }
                }
                // The completion gets true even when payload.result is false, so completions must
                // check payload.result themselves, as OnFirstPayOver does.
                if (on_pay != null) on_pay(true, payload, order);
            }

            /// <summary>
            /// The first broadcast, with no history yet, starts the match-rank HTTP call (code 1)
            /// and returns; the HTTP handlers then append a race line to the stored broadcast and
            /// forward it. Later broadcasts build the line from the cached history straight away.
            /// </summary>
            public void ResponseBroadCast(PayloadBroadcast broadcast)
            {
                this.broadcast = broadcast;
                if (historylist == null)
                {
                    // The query asks for match type 2 with length 3 for the current game and
                    // player.
                    Dictionary<string,object> parms = new Dictionary<string,object>();
                    parms.Add("gameid",PlayerMsg.GameID);
                    parms.Add("matchType",2);
                    parms.Add("length",3);
                    parms.Add("userid",PlayerMsg.PlayerId);
                    KOWebRequest.instance.requestKoServerGet(1, KOWebRequest.GET_MATCH_RANK_LIST, parms, this);
                }
                else if( callback != null)
                {
                    
                    //中奖广播
                    System.Text.StringBuilder historyBroadStr = new System.Text.StringBuilder();
                    if (historylist.Count > 0)
                    {
                        // GetRandomNum's upper bound is exclusive, so both indexes stay in range
                        // while the lists are non-empty; a race with no winners would throw here.
                        HistoryRaceInfo raceInfo = historylist[GetRandomNum(0,historylist.Count)];
                        HistoryRaceInfo.Winner winner = raceInfo.winners[GetRandomNum(0, raceInfo.winners.Count)];
                        // The bracketed hex codes are colour tags in the form [RRGGBB]text[-] for
                        // the UI label.
                        historyBroadStr.Append("玩家[1EFF00]“"+winner.nickname+"”[-]");
                        // raceType 1, 2 and 3 each add their own phrase; other values add none and
                        // the rank text follows the nickname.
                        if (raceInfo.raceType == 1)
                        {
                            historyBroadStr.Append("日常赛中荣获");
                        }
                        else if (raceInfo.raceType == 2)
                        {
                            historyBroadStr.Append("周赛中荣获");
                        }
                        else if (raceInfo.raceType == 3)
                        {
                            historyBroadStr.Append("VIP赛中荣获");
                        }
                        historyBroadStr.Append("[FF0000]第"+winner.rank+"名[-],获得");
                        historyBroadStr.Append("[FFFF00]"+winner.rewardname+"[-]");
                    }
                    if (historyBroadStr != null)
                    {
                        // The race line is appended after fixed spacing, so the final text is the
                        // server message followed by the race line; with no history only the
                        // spacing is added.
                        broadcast.content = broadcast.content + "           " + historyBroadStr.ToString();
                        callback.OnBroadcast(broadcast.content, broadcast.param);
                    }
                    else
                    {
                        broadcast.content = broadcast.content ;
                        callback.OnBroadcast(broadcast.content, broadcast.param);
                    }
                }
            }

            /// <summary>
            /// Replaces the history with a new list before checking the code or status, so even a
            /// failed parse or a non-zero status stops later broadcasts from refetching. With
            /// status 0 it reads every match under "data" with its rank list.
            /// </summary>
            public void onSuccess(int requestcode, string response)
            {
                historylist = new List<HistoryRaceInfo>();
                if (requestcode == 1)
                {
                    JsonData result = LitJson.JsonMapper.ToObject(response);
                    int status = (int)result["status"];
                    if (status == 0)
                    {
                        JsonData data = result["data"]; //拿到返回对象
                        // "data" is read as an object whose values are the matches; the keys are
                        // ignored.
                        System.Collections.IDictionary match_dic =  (System.Collections.IDictionary)data;                      
                        foreach (object key in match_dic.Values)
                        {
                            JsonData iteminfo = key as JsonData;
                            HistoryRaceInfo historyInfo = new HistoryRaceInfo();
                            historyInfo.matchID = (int)iteminfo["matchID"];
                            try{
                                // A missing or non-numeric "slogon" is caught and the race is
                                // treated as type 1.
                                historyInfo.raceType = int.Parse((string)iteminfo["slogon"]);
                            }catch(System.Exception){
                                historyInfo.raceType = 1;
                            }                            
                            historyInfo.winners = new List<HistoryRaceInfo.Winner>();
                            //遍历排名列表
                            JsonData rankListinfo = iteminfo["rankList"];
                            System.Collections.IDictionary rank_dic =  (System.Collections.IDictionary)rankListinfo;
                            foreach (object rankkeys in rank_dic.Values)
                            {
                                JsonData rankiteminfo = rankkeys as JsonData;
                                HistoryRaceInfo.Winner item = new HistoryRaceInfo.Winner();
                                // "nickname", "value" and "reward" are optional, but "rank" is
                                // read without a check and throws if absent.
                                if(((System.Collections.IDictionary)rankiteminfo).Contains("nickname")){
                                    item.nickname = (string)rankiteminfo["nickname"];
                                }
                                item.rank = (int)rankiteminfo["rank"];
                                if (((System.Collections.IDictionary)rankiteminfo).Contains("value")){
                                    item.score = (int)rankiteminfo["value"];
                                }
                                if (((System.Collections.IDictionary)rankiteminfo).Contains("value"))
                                {
                                    item.score = (int)rankiteminfo["value"];
                                }
                                // The reward is a JSON string inside the JSON; only the first
                                // element's "elementName" is used as the reward name.
                                if (((System.Collections.IDictionary)rankiteminfo).Contains("reward") && (string)rankiteminfo["reward"] != null)
                                {
                                    JsonData rewardInfo = LitJson.JsonMapper.ToObject((string)rankiteminfo["reward"]);
                                    if (rewardInfo != null && rewardInfo.Count > 0)
                                    {
                                        item.rewardname = (string)rewardInfo[0]["elementName"];
                                    }
                                }
                                historyInfo.winners.Add(item);
                            }
                            historylist.Add(historyInfo);
                        }
                    }

                    // Finishes the broadcast deferred by ResponseBroadCast, using the stored
                    // broadcast and the freshly parsed list.
                    if (callback != null)
                    {
                        System.Text.StringBuilder historyBroadStr = new System.Text.StringBuilder();
                        if (historylist.Count > 0)
                        {
                            HistoryRaceInfo raceInfo = historylist[GetRandomNum(0, historylist.Count)];
                            HistoryRaceInfo.Winner winner = raceInfo.winners[GetRandomNum(0, raceInfo.winners.Count)];
                            historyBroadStr.Append("玩家[1EFF00]“" + winner.nickname + "”[-]");
                            if (raceInfo.raceType == 1)
                            {
                                historyBroadStr.Append("日常赛中荣获");
                            }
                            else if (raceInfo.raceType == 2)
                            {
                                historyBroadStr.Append("周赛中荣获");
                            }
                            else if (raceInfo.raceType == 3)
                            {
                                historyBroadStr.Append("VIP赛中荣获");
                            }
                            historyBroadStr.Append("[FF0000]第" + winner.rank + "名[-],获得");
                            historyBroadStr.Append("[FFFF00]" + winner.rewardname + "[-]");
                        }
                        if (historyBroadStr != null)
                        {
                            broadcast.content = broadcast.content + "           " + historyBroadStr.ToString();
                            callback.OnBroadcast(broadcast.content, broadcast.param);

                        }
                        else
                        {
                            broadcast.content = broadcast.content ;
                            callback.OnBroadcast(broadcast.content, broadcast.param);

                        }
                    }
                  }
                

            }

            /// <summary>
            /// The history stays null, so the next broadcast tries the HTTP call again; this one
            /// gets a fixed winner line appended.
            /// </summary>
            public void onFailed(int requestcode, int status, string error)
            {
                if (requestcode == 1)
                {
                    if (callback != null)
                    {
                        broadcast.content = broadcast.content + "           玩家[1EFF00]“幸运玩家”[-]在日常赛中荣获[FF0000]第一名[-],获得[FFFF00]电玩游戏手柄[-]!";
                        callback.OnBroadcast(broadcast.content, broadcast.param);
                    }
                }
            }

            /// <summary>
            /// A new System.Random is created per call; max is exclusive, so GetRandomNum(0, 3)
            /// returns 0, 1 or 2.
            /// </summary>
            public int GetRandomNum(int min, int max)
            {
                System.Random ran = new System.Random();
                return ran.Next(min, max);

            }

            public void ResponsePirateBroadCast(PayloadPriateEvent pirate_event)
            {
                if (callback != null)
                {
                    PriateEvent pe = (PriateEvent)pirate_event.type;
                    callback.OnPirateBroadCast(pe);
                }
            }

            /// <summary>
            /// After updating the count, Mailbox_Query makes the server send the unread-count
            /// query, which ResponseMailQuery handles.
            /// </summary>
            public void ResponseMailCount(PayloadMailBoxCount payload)
            {
                ui.SetMailboxCount(payload);
                com.Action(CommonalityAction.Mailbox_Query);
            }

            public void ResponseSyncMoney(PayloadSyncMoney payload)
            {
                SyncMoney(payload.user_money, SyncType.Manual);
            }

            public void ResponseNotLogin()
            {
                // The message box's button runs OnLoginFail, which closes the box and then tells
                // the callback.
                ui.ShowSingleMessage(GetText("Login_Fail"), new CallbackSingle(OnLoginFail, new object[0]));
            }

            string GetText(string p)
            {
                return txt_util.GetText(p);
            }

            void OnLoginFail(MessageBox box, object[] objs)
            {
                box.Destroy();
                if (callback != null)
                {
                    callback.OnLoginFail();
                }
            }

            /// <summary>
            /// Automatic after-login path: it decides on the play-on-phone box unless the
            /// attendance panel was opened by a button, clears the flag, then opens the attendance
            /// UI if the user has not signed in yet. If already signed in, it drops the overlay and
            /// shows the NE tutorial when rich was bought but is not active (e8_rich 0). The
            /// explicit path shows the attendance panel and reports it as open.
            /// </summary>
            public void ResponseAttendanceState(PayloadAttendanceState attendance)
            {
                user_isRich = attendance.rich;
                if (attendance_first)
                {
                    if (!LobbyUIView.isFromButtonClickOpenAtten)
                    {
                        Debug.LogWarning("attendance.sign_in:" + attendance.sign_in);
                        isShowPlayOnPhoneBox(attendance.sign_in);
                    }
                    attendance_first = false;

                    if (!attendance.sign_in)
                    {
                        GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Attendance);
                    }
                    else
                    {
                        ShowConnect(false);
                        if (gameinfo != null && gameinfo.ext_config.e8_rich_bought)
                        {
                            if (gameinfo.ext_config.e8_rich == 0)
                            {
                                TutorialUIManager.ShowTutorialBack(OnTutorialCallBack, TutorialType.NE, 0);
                            }
                        }
                    }
                }
                else
                {
                    ui.ShowAttendance(attendance);
                    OnUIViewState(true, CommonalityAction.Attendance);
                }
            }
            /// <summary>
            /// Passes a fixed JSON string with image_url and is_show keys to the notice panel, when
            /// the UI singleton exists.
            /// </summary>
            public void ShowNoticePanelAfterAttendance(){
                if(UICommonality.instance!=null){
                    string json = "{\"image_url\": \"http://192.168.8.76/notice_test.png\",\"is_show\":\"1\"}";
                    UICommonality.instance.ShowNoticePanel(json);
                }
               
            }
            /// <summary>
            /// The parameter hides the static isSign field. When signed in, the first box is shown
            /// now and the pending flag cleared, but only if the UI singleton exists. When not
            /// signed in, the flag is set so the box can be shown later.
            /// </summary>
            public void isShowPlayOnPhoneBox(bool isSign)
            {
                if (isSign == true)
                {
                    if (UICommonality.instance != null)
                    {
                        Debug.LogWarning("UICommonality.instance::"+UICommonality.instance.gameObject.name);
                        UICommonality.instance.ShowFirst();
                        shouldShowedPhoneBox = false;
                    }
                   
                }
                else
                {
                    shouldShowedPhoneBox = true;
                }
            }

            /// <summary>
            /// notify.param is an avatar id for unlock_avatar and an integer speaker count for
            /// speaker; a non-numeric count throws FormatException. Other notify types are ignored.
            /// </summary>
            public void ResponseItemNotify(PayloadItemNotify notify)
            {
                GameAssets assets = com.GetGameAssets();
                GameAccount account = assets.GetGameAccount();
                switch (notify.type)
                {
                    case PayloadItemNotify.NotifyType.unlock_avatar:
                        account.AddBagAvatar(notify.param);
                        if (callback != null)
                        {
                            callback.OnSyncAccount(account);
                        }
                        break;
                    case PayloadItemNotify.NotifyType.speaker:
                        int speaker = int.Parse(notify.param);
                        account.GetBag().SetSpeaker(speaker);
                        if (callback != null)
                        {
                            callback.OnSyncSpeaker(speaker);
                        }
                        break;
                }
            }

            public void ResponseStoreItemList(PayloadPayItemList payload)
            {
                ShowConnect(false);
                ui.UpdateStoreItemList(payload);
            }

            public void ResponseStoreItemList(PayloadExchangeItemList payload)
            {
                ShowConnect(false);
                ui.UpdateStoreItemList(payload);
            }

            /// <summary>
            /// Order matters: analytics registration for new users (newbee 0), then the game info
            /// cache, avatars, speakers and item config, then the callbacks, so they can already
            /// read GetGameInfo. After the guide ends it shows the announcement or starts the
            /// automatic attendance check. Money sync with Start skips the analytics event.
            /// </summary>
            public void ResponseGameInfo(PayloadGameInfo gameinfo)
            {
                GameAssets assets = this.com.GetGameAssets();
                GameAccount account = assets.GetGameAccount();
                if (gameinfo.newbee == 0)
                {
                    GameAnalytics.RegiestIn(account.id.ToString());//////////////////////////数据统计
                }
                GameAnalytics.SignIn(account.id.ToString());///////////////////////////数据统计

                PayloadGameInfo.Annoucement announ = gameinfo.annoucement;
                this.gameinfo = gameinfo;
                PayloadUserMoney user_money = gameinfo.user_money;
                if (!string.IsNullOrEmpty(gameinfo.ext_avatar))
                {
                    // ext_avatar is a comma-separated list of unlocked avatars; an empty value
                    // leaves the bag's avatars untouched.
                    string[] avatars = gameinfo.ext_avatar.Split(',');
                    account.GetBag().InitAvatars(avatars);
                }
                account.GetBag().SetSpeaker(gameinfo.speakers);
                ItemManager itemManager = assets.GetItemManager();
                itemManager.ParseConfig(gameinfo.ext_config.e8_bagitem);
                if (callback != null)
                {
                    callback.OnSyncSpeaker(gameinfo.speakers);
                    callback.OnNewGamer(gameinfo.newbee == 0);
                    callback.OnTaskFinishCheck(gameinfo.task_state == 0 ? false : true);
                }
                if (callback != null)
                {
                    // The VIP level is copied into PlayerMsg only when a callback is registered.
                    PlayerMsg.Viptype = (VIPType)gameinfo.ext_config.e8_vip;
                    callback.OnGameInfo(gameinfo);
                }
                if (gameinfo.guide_state.newbee_state == PayloadGameInfo.NewBeeState.NewBeeEnd)
                {
                    // With no announcement, or with exchange switched off, the attendance check
                    // starts directly; with one, the announcement UI is shown instead.
                    if (announ != null && exchange_enable)
                    {
                        ui.ShowAnnoucement(announ, gameinfo, true);
                    }
                    else
                        this.com.ShowAttendanceFirst();
                }
                SyncMoney(user_money, SyncType.Start);
                ui.SetTaskRmbBonus(gameinfo.ext_config.task_gift);

                TutorialUIManager.TutorialTypeState(TutorialType.JingDianChang,gameinfo.guide_state.newbee_state == PayloadGameInfo.NewBeeState.NewBeeEnd);
                // A player who stopped during practice has the newbee flow resumed through
                // GlobalUI.
                if (gameinfo.guide_state.newbee_state == PayloadGameInfo.NewBeeState.PractisepStart)
                {
                    GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.PractisepStart;
                    GlobalUI.instance.InGameRequestNewbee();

                }
                TutorialUIManager.ShowTutorialBack(OnTutorialCallBack, TutorialType.JingDianChang, 0);
                ui.ClearInfo();
            }

            /// <summary>
            /// Exchange results are shown with the current ext_config. Money is synced whether or not the
            /// exchange succeeded.
            /// </summary>
            public void ResponseExchange(PayloadPayItemBuyResult payload)
            {
                ShowConnect(false);
                ui.ResponsePayResult(payload, GetGameInfo().ext_config);
                if (payload.result)
                {
                    ui.ResponseStoreActionOver();
                }
                SyncMoney(payload.user_money, SyncType.Pay);
            }

            /// <summary>
            /// The cached money object gets the new balances before syncing, and the VIP gift
            /// states from the reply replace the cached ones and go to the UI. A failed result
            /// changes nothing.
            /// </summary>
            public void RespoundApplyVipGift(PayloadVipGiftResult payload)
            {
                if (payload.result)
                {
                    PayloadUserMoney user_money = GetGameInfo().user_money;
                    user_money.money = payload.user_money.money;
                    user_money.rmb = payload.user_money.rmb;
                    user_money.coupon = payload.user_money.coupon;
                    SyncMoney(user_money, SyncType.VIP);
                    GetGameInfo().ext_config.e8_vip_states = payload.states;
                    ui.ResponseApplyVipGift(GetGameInfo().ext_config.e8_vip_states);
                }
            }

            public void ResponseMailbox(PayloadMailbox mailbox)
            {
                ui.SetMailbox(mailbox);
                ShowConnect(false);
            }

            public void ResponseMailRead(PayloadUserMoney user_money)
            {
                ShowConnect(false);
                ui.OnMailReadOver();
                SyncMoney(user_money, SyncType.Mailbox);
            }

            /// <summary>
            /// Only runs when a callback is registered. The player id in PlayerMsg is filled only
            /// if still 0, while name and avatar are always refreshed. It then calls the Android
            /// activity's modifUserNickName through Unity's Java bridge with the nickname and
            /// avatar.
            /// </summary>
            public void ResponseHankShake(PayloadHandshackResult payload, GameAccount account_hand)
            {
                if (callback != null)
                {
                     
                    callback.OnHankShake(account_hand);

                    if (PlayerMsg.PlayerId == 0)
                    {
                        PlayerMsg.PlayerId = account_hand.id;
                    }
                    PlayerMsg.PlayerName = account_hand.nickname;
                    PlayerMsg.PlayerIcon = account_hand.avatar;
                    MenuUIManager.instance.ChanngeUserIcon(account_hand.avatar);

                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("modifUserNickName", new object[] {account_hand.nickname , account_hand.avatar });
                }
            }

            public void ResponseHandShakeFail()
            {
                TestTool.LogWarning("Commonality", "HandShakeFail");
                if (callback != null)
                {
                    callback.OnHankShakeFail();
                }
            }

            /// <summary>
            /// Lowers the overlay raised by RequestModifyInfo and records a ModifyInfo analytics
            /// event.
            /// </summary>
            public void ResponseModifyInfo(PayloadErrorMsg payload)
            {
                ShowConnect(false);
                ui.ResponseModifyInfo(payload);
                GameAnalytics.Event("ModifyInfo");
            }

            /// <summary>
            /// The callback hears the state before it is cached; the cached query is what
            /// ResponsePay and Action.FirstPay read later.
            /// </summary>
            public void ResponseFirstPayQuery(PayloadFirstPayQuery query)
            {
                
                FirstPayState state = (FirstPayState)query.state;
                if (callback != null)
                {
                    callback.OnFirstGift(state);
                }
                first_pay_state = query;
            }

            /// <summary>
            /// Money and VIP are synced only on success, but the UI gets the result in both cases.
            /// </summary>
            public void ResponseRepairOrder(PayloadRepairOrder payload)
            {
                if (payload.result)
                {
                    SyncMoney(payload.user_money, SyncType.Manual_Repair);
                    SyncVIP(payload);
                }
                ui.ResponseRepairOrder(payload, GetGameInfo().ext_config);
            }

            /// <summary>
            /// The unread count goes to both the callback and the UI.
            /// </summary>
            public void ResponseMailQuery(PayloadMailBoxCount payload)
            {
                if (callback != null)
                {
                    callback.OnUnreadMessage(payload.count);
                }
                ui.ResponseMailQuery(payload.count);
            }

            /// <summary>
            /// On success it adds the bonus to the balance, adds the activity points, replaces the
            /// matching task in place so the list order stays the same, and redraws. For example a
            /// Gold bonus of 50 with 1000 local gold syncs 1050. It needs m_taskList from an
            /// earlier RespondTaskList.
            /// </summary>
            public void RespoundTaskAward(bool success, PayloadTaskInfo.AwardAndTaskInfo awardAndTaskInfo)
            {
                ShowConnect(false);
                if (success)
                {
                    Sysnc_Award((AwardType)awardAndTaskInfo.bonus_type, awardAndTaskInfo.bonus);

                    m_taskList.p_act += awardAndTaskInfo.act;

                    for (int i = 0; i < m_taskList.taskList.Count; i++)
                    {
                        if (m_taskList.taskList[i].id.Equals(awardAndTaskInfo.taskInfo.id))
                        {
                            m_taskList.taskList.RemoveAt(i);

                            m_taskList.taskList.Insert(i, awardAndTaskInfo.taskInfo);
                            break;
                        }
                    }
                    ui.ShowTaskList(m_taskList, false);
                    // The activity animation plays only when points were actually gained.
                    if (awardAndTaskInfo.act > 0)
                    {
                        ui.PlayActTween();
                    }

                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 3);
                }
            }

            /// <summary>
            /// Starts from the local GameMoney balances, not the cached ones, adds num to the
            /// chosen currency, writes the result into the cached money object and syncs it as a
            /// Task change. Award types other than Gold, RMB and Coupon sync the balances
            /// unchanged.
            /// </summary>
            void Sysnc_Award(AwardType type, int num)
            {
                PayloadUserMoney user_money = GetGameInfo().user_money;
                GameAssets assets = this.com.GetGameAssets();
                GameMoney money = assets.GetGameMoney();
                user_money.money = money.money; user_money.coupon = money.coupon; user_money.rmb = money.rmb;
                if (type == AwardType.Gold) { user_money.money = user_money.money + num; }
                else if (type == AwardType.RMB) { user_money.rmb = user_money.rmb + num; }
                else if (type == AwardType.Coupon) { user_money.coupon = user_money.coupon + num; }
                SyncMoney(user_money, SyncType.Task);
            }

            /// <summary>
            /// The payload is the second element of the reply array; the item manager is refilled
            /// and the UI gets true, unlike ResponseFlashKnapsack.
            /// </summary>
            public void ResponseKnapsackItemList(object[] head)
            {
                PayloadKnapsackItemList payload = head[1] as PayloadKnapsackItemList;
                ShowConnect(false);
                ItemManager manager = com.GetGameAssets().GetItemManager();
                manager.ParseItems(payload);
                ui.ResponseKnapsackItemList(manager, true);
            }

            public void ResponseModifyPassword(PayloadErrorMsg payload)
            {
                ShowConnect(false);
                ui.ResponseModifyPassword(payload);
                GameAnalytics.Event("ModifyPassword");
            }

            /// <summary>
            /// The callback is given next_money from the previous state before that state is
            /// replaced by the one in the reply, so reguar_info must be set when a claim succeeds.
            /// </summary>
            public void ResponseReguarApply(PayloadGiftReguarApply payload)
            {
                if (payload.result)
                {
                    if (callback != null)
                    {
                        callback.OnReguarGiftValue(payload.result, reguar_info.next_money);
                    }
                    reguar_info = null;
                    PayloadUserMoney user_money = payload.user_money;
                    SyncMoney(user_money, SyncType.Reguar);
                    reguar_info = payload.reguar_info;
                    ui.SetGiftRegularData(reguar_info, GetGameInfo().ext_config.e8_rich == 1);
                }
            }

            /// <summary>
            /// Before pausing push, if a regular gift is still counting down, a local notification
            /// is scheduled next_at seconds from now; for example next_at = 90 schedules it 90
            /// seconds later.
            /// </summary>
            public void OnPause()
            {
                if (callback != null)
                {
                    callback.OnPause();
                }
                if (reguar_info != null)
                {
                    if (reguar_info.next_at > 0f)
                    {
                        float time = reguar_info.next_at;
                        System.DateTime now = System.DateTime.Now;
                        now = now.AddSeconds(time);
                        JPush.AddLocalNotification(514541, 0,
                            GetText("Gift_Reguar_Title"), GetText("Gift_Reguar_Content"), now);
                    }
                }
                JPush.OnPause();
            }

            public void OnResume()
            {
                if (callback != null)
                {
                    callback.OnResume();
                }
                JPush.OnResume();
            }

            public void ShowConnect(bool b)
            {
                TestTool.Log("Commonality", "Show Contecting:" + b);
                ui.ShowConnect(b, string.Empty);

            }

            /// <summary>
            /// A null balance is ignored. Differences against the local balances are taken before
            /// they are overwritten. Analytics skips Start and Attendance syncs and only records
            /// non-negative differences: going from rmb 100 to 80 gives -20, which is left out,
            /// while money 500 to 600 records "100".
            /// </summary>
            void SyncMoney(PayloadUserMoney user_money, SyncType type)
            {
                if (user_money == null) return;
                GameAssets assets = this.com.GetGameAssets();
                GameMoney money = assets.GetGameMoney();
                int add_rmb = user_money.rmb - money.rmb;
                int add_money = user_money.money - money.money;
                int add_coupon = user_money.coupon - money.coupon;
                GameMoneyS money_inter = assets.GetGameMoneyInter();
                money_inter.SetAll(user_money.money, user_money.rmb, user_money.coupon);
                if (callback != null)
                {
                    callback.OnSyncMoney(assets.GetGameMoney(), type);
                }
                if (type != SyncType.Start && type != SyncType.Attendance)
                {
                    Dictionary<string, string> values = new Dictionary<string, string>();
                    values.Add("sync_type", type.ToString());
                    if (add_rmb >= 0) values.Add("rmb", add_rmb.ToString());
                    if (add_money >= 0) values.Add("money", add_money.ToString());
                    // The analytics key is spelled "counp", as other reports may expect.
                    if (add_coupon >= 0) values.Add("counp", add_coupon.ToString());
                    GameAnalytics.Event("SyncMoney", values);
                }
            }

            public PayloadGameInfo GetGameInfo()
            {
                return gameinfo;
            }

            /// <summary>
            /// Sets balances directly and reports them as Manual, without the analytics event
            /// SyncMoney sends.
            /// </summary>
            public void UpdateGameMoney(int money, int rmb, int coupon)
            {
                GameAssets assets = this.com.GetGameAssets();
                GameMoneyS money_inter = assets.GetGameMoneyInter();
                money_inter.SetAll(money, rmb, coupon);
                if (callback != null)
                {
                    callback.OnSyncMoney(assets.GetGameMoney(), SyncType.Manual);
                }
            }



            /// <summary>
            /// first_pay_state must be set, since the log line reads it even on failure. Only a
            /// successful result moves the state to 2, which the UI and the callback then reflect.
            /// </summary>
            public void OnFirstPayOver(bool b, PayloadPayItemBuyResult result, Payorder order)
            {
                Debug.Log("ResponseFirstPay:"+b+ "  "+(result != null ? result.result.ToString() : "null")+ first_pay_state.state);
                if (b && result.result)
                {
                    first_pay_state.state = 2;
                    Debug.Log("ResponseFirstPayOver State:" + first_pay_state.state);
                    ui.ResponseFirstPayOver(result.result);
                    if (callback != null)
                    {
                        callback.OnFirstGift((FirstPayState)first_pay_state.state);
                    }
                }
            }

            internal void SetPayOver(Commonality.OnPayOver over)
            {
                on_pay = over;
            }

            /// <summary>
            /// Tutorial completions are passed straight to the callback.
            /// </summary>
            void OnTutorialCallBack(TutorialType type, int id)
            {
                if (callback != null)
                {
                    callback.OnTutorialCallBack(type, id);
                }

            }

            /// <summary>
            /// Closing the attendance panel re-checks the NE tutorial rule used by the automatic
            /// attendance path: rich bought but not active.
            /// </summary>
            public void OnUIViewState(bool show, CommonalityAction ation)
            {
                if (callback != null)
                {
                    callback.OnUIViewState(show, ation, com.GetGameAssets().GetGameMoney());
                }
                PayloadGameInfo game_info = GetGameInfo();
                if ((!show) && ation == CommonalityAction.Attendance)
                {
                    if (game_info != null)
                    {
                        if (game_info.ext_config.e8_rich_bought && game_info.ext_config.e8_rich == 0)
                        {
                            TutorialUIManager.ShowTutorialBack(OnTutorialCallBack, TutorialType.NE, 0);
                        }
                    }
                }
            }

            public void SetGuideActive(ArrowGuideType type, bool active)
            {
                if (callback != null)
                {
                    callback.SetGuideActive(type, active);
                }
            }

            /// <summary>
            /// Uses Time.unscaledDeltaTime rather than step, so the countdown ignores time scale.
            /// It stops decreasing once end is true, can go below zero, and the callback is told
            /// every frame while the state exists.
            /// </summary>
            internal void Update(float step)
            {
                if (reguar_info != null)
                {
                    if (!reguar_info.end)
                    {
                        reguar_info.next_at -= Time.unscaledDeltaTime;
                    }
                    if (callback != null)
                    {
                        callback.OnReguarGiftClock(reguar_info.next_at, reguar_info.end);
                    }
                }
            }

            internal void OnLogout()
            {
                reguar_info = null;
            }

            /// <summary>
            /// The handlers from here on take object[] replies with the payload at index 1.
            /// </summary>
            public void ResponseSendQuery(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                ui.ResponseSendQuery(payload);
            }
            public void ResponseSendItem(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                ui.ResponseSendItem(payload);
            }

            public void ResponseCBTSweepQuery(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                ui.ResponseCBTSweepQuery(payload);
            }

            /// <summary>
            /// On success the reply's money is added to the balance as a gain; for example 1000
            /// gold plus a reply money of 200 gives 1200. The UI is told in either case.
            /// </summary>
            public void ResponseCBTSweep(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                Dictionary<string, object> map = payload.Serialize();
                if (CheckPayload(map))
                {
                    int money = (int)map["money"];
                    GameAssets assets = this.com.GetGameAssets();
                    GameMoneyS money_inter = assets.GetGameMoneyInter();
                    money_inter.AddMoney(money);
                    if (callback != null)
                    {
                        callback.OnSyncMoney(assets.GetGameMoney(), SyncType.CBT);
                    }
                }
                ui.ResponseCBTSweep(payload);
            }

            /// <summary>
            /// On success all three reply amounts are added as gains before the sync.
            /// </summary>
            public void ResponseBoxOpen(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                Dictionary<string, object> map = payload.Serialize();
                if (CheckPayload(map))
                {
                    int money = (int)map["money"];
                    int coupon = (int)map["coupon"];
                    int rmb = (int)map["rmb"];
                    GameMoneyS money_inter = this.com.GetGameAssets().GetGameMoneyInter();
                    money_inter.AddMoney(money);
                    money_inter.AddCoupon(coupon);
                    money_inter.AddDiamond(rmb);
                    if (callback != null)
                    {
                        callback.OnSyncMoney(this.com.GetGameAssets().GetGameMoney(), SyncType.Box);
                    }
                }
                ui.ResponseBoxOpen(payload);
            }

            /// <summary>
            /// Here the reply money is the new absolute balance, set rather than added; for example
            /// a reply of 800 leaves exactly 800.
            /// </summary>
            public void ResponseSellPea(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                Dictionary<string, object> map = payload.Serialize();
                if (CheckPayload(map))
                {
                    int money = (int)map["money"];
                    GameAssets assets = this.com.GetGameAssets();
                    GameMoneyS money_inter = assets.GetGameMoneyInter();
                    money_inter.SetMoney(money);
                    if (callback != null)
                    {
                        callback.OnSyncMoney(assets.GetGameMoney(), SyncType.Box);
                    }
                }
                ui.ResponseSellPearl(payload);
            }

            /// <summary>
            /// err_code 0 means success; a reply without err_code throws KeyNotFoundException.
            /// </summary>
            bool CheckPayload(Dictionary<string, object> dic)
            {
                int err_code = (int)dic["err_code"];
                if (err_code == 0)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// The UI is updated before the balance, and the reply money replaces the balance on
            /// success.
            /// </summary>
            public void ResponseBuyPea(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                Dictionary<string, object> map = payload.Serialize();
                ui.ResponseBuyPearl(payload);
                if (CheckPayload(map))
                {
                    int money = (int)map["money"];
                    GameAssets assets = this.com.GetGameAssets();
                    GameMoneyS money_inter = assets.GetGameMoneyInter();
                    money_inter.SetMoney(money);
                    if (callback != null)
                    {
                        callback.OnSyncMoney(assets.GetGameMoney(), SyncType.Box);
                    }
                }
            }

            /// <summary>
            /// On success the reply rmb replaces the diamond balance.
            /// </summary>
            public void ResponseBuyItem(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                Dictionary<string, object> map = payload.Serialize();
                ui.ResponseBuyItem(payload);
                if (CheckPayload(map))
                {
                    int rmb = (int)map["rmb"];
                    GameAssets assets = this.com.GetGameAssets();
                    GameMoneyS money_inter = assets.GetGameMoneyInter();
                    money_inter.SetDiamond(rmb);
                    if (callback != null)
                    {
                        callback.OnSyncMoney(assets.GetGameMoney(), SyncType.Box);
                    }
                }
            }

            public void ResponseCompound(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                ui.ResponseCompound(payload);
            }

            public void ResponseEXWeapon(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                Dictionary<string, object> map = payload.Serialize();
                ui.ResponseEXWeapon(payload);
                if (CheckPayload(map))
                {
                    int rmb = (int)map["rmb"];
                    GameAssets assets = this.com.GetGameAssets();
                    GameMoneyS money_inter = assets.GetGameMoneyInter();
                    money_inter.SetDiamond(rmb);
                    if (callback != null)
                    {
                        callback.OnSyncMoney(assets.GetGameMoney(), SyncType.ExWeapon);
                    }
                }
            }

            /// <summary>
            /// On success rich becomes active (e8_rich 1) with the due text from the reply.
            /// </summary>
            public void ResponseEXRich(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                Dictionary<string, object> map = payload.Serialize();
                ui.ResponseEXRich(payload);
                if (CheckPayload(map))
                {
                    string rich_due = (string)map["rich_due"];
                    PayloadGameInfo.ExtConfig config = GetGameInfo().ext_config;
                    config.e8_rich = 1;
                    config.e8_rich_due = rich_due;
                    if (callback != null)
                    {
                        callback.OnSyncExtConfig(config);
                    }
                }
            }

            public void ResponseIdentify(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                Dictionary<string, object> map = payload.Serialize();
                ui.ResponseIdentify(payload);
            }

            internal void OnGiveItemNotify(object[] head)
            {
                PayloadDictionary payload = head[1] as PayloadDictionary;
                ui.ResponseGiveItem(payload);
            }

            /// <summary>
            /// Same as ResponseKnapsackItemList, but the UI gets false.
            /// </summary>
            internal void ResponseFlashKnapsack(object[] head)
            {
                PayloadKnapsackItemList payload = head[1] as PayloadKnapsackItemList;
                ShowConnect(false);
                ItemManager manager = com.GetGameAssets().GetItemManager();
                manager.ParseItems(payload);
                ui.ResponseKnapsackItemList(manager, false);
            }

            /// <summary>
            /// objs is the array built by the weapon/rank chain: weapon at 0, rank at 1.
            /// </summary>
            internal void OnQueryWeaponKnapsackOver(object[] objs)
            {
                PayloadQueryWeapon pqw = objs[0] as PayloadQueryWeapon;
                PayloadDictionary rank = objs[1] as PayloadDictionary;
                ui.ShowTurret(pqw, rank);
            }

            internal void OnQueryWeaponKnapsackOver2(object[] objs)
            {
                PayloadQueryWeapon pqw = objs[0] as PayloadQueryWeapon;
                PayloadDictionary rank = objs[1] as PayloadDictionary;
                ui.UpdateTurretData(pqw, rank);
            }
        }

        /// <summary>
        /// Text table loaded from Data/config_commonality; GetText reads it.
        /// </summary>
        com.brabenor.tool.Config config;
        ResourceCache resource_cahe;
        PlatformProcess platform;
        com.brabenor.tool.ConfigPresident config_president;
        CommonalityResponse response;
        ComminalityRequest request;
        GameAssets data;
        /// <summary>
        /// Last value passed to SetRelease.
        /// </summary>
        bool release;
        /// <summary>
        /// Order: the assets are given to the UI before it is shown and closed again, the platform
        /// is initialised with this object as its callback, the response is created with this
        /// object as ICommonality and text source, and the request is bound to the UI. No server
        /// exists until RequestHandShack.
        /// </summary>
        public CommonalityImp(UICommonality ui, ResourceCache resource_cahe, PlatformProcess platform)
        {
            data = new GameAssets();
            config = com.brabenor.tool.Config.CreateConfigWithFile("Data/config_commonality");
            this.ui = ui;
            ui.setGameAssets(data);
            ui.Show();
            ui.OnClose();
            this.platform = platform;
            platform.Init(this, PlatformFactory.CreatePlatform(com.brabenor.tool.Config.CreateConfigWithFile("Data/config_platform")));
            response = new CommonalityResponse(ui, this, platform, this);
            request = new ComminalityRequest(ui, platform, response);
            ui.BindCommonality(request, this, this);
            this.resource_cahe = resource_cahe;
            resource_cahe.SetAssetDirectory("cache");
            config_president = new com.brabenor.tool.ConfigPresident(file);

            ui.RegisterTaskClickBtn(OnTaskClick, RequestTaskGift);

        }

        public void RequestSource(string p, ResourceCache.OnRequestOver over)
        {
            resource_cahe.RequestSource(p, over);
        }

        /// <summary>
        /// Ticks the server if one exists, then the regular-gift countdown.
        /// </summary>
        public void Update(float step)
        {
            if (server != null)
            {
                server.Update(step);
            }
            response.Update(step);
        }

        public void Destroy()
        {
            if (server != null)
            {
                server.Destroy();
            }
        }

        public void ShowConnect(bool b, string text = "")
        {
            TestTool.Log("Commonality", "Show Contecting:" + b);
            this.ui.ShowConnect(b, text);
        }

        public bool hasBoxShown()
        {
            return this.ui.hasBoxShown(); 
        }
        public void closeBox()
        {
            this.ui.closeBox(); 
        }
        /// <summary>
        /// Raises the overlay, which the store-list reply lowers, and reads ext_config, so game
        /// info must be loaded.
        /// </summary>
        public void ShowStore(int tap, OnStoreClose close)
        {
            ShowConnect(true);
            string title = GetText("Config_Store_Tap");
            ui.ShowStoreMoney(title, tap, request.GetGameInfo().ext_config, close);
            OnUIViewState(true, CommonalityAction.Store);
        }

        /// <summary>
        /// Dispatches UI actions. Branches that use server assume a handshake has happened, and
        /// branches that read GetGameInfo assume the game info reply has arrived.
        /// </summary>
        public void Action(CommonalityAction action)
        {
            switch (action)
            {
                case CommonalityAction.Gift_Reguar:
                    {
                        if (response.reguar_info != null)
                        {
                            // The big panel opens only while a regular-gift state exists.
                            ui.ShowGiftRegularBig();
                            ui.SetGiftRegularData(response.reguar_info, GetGameInfo().ext_config.e8_rich == 1);
                        }
                    }
                    break;
                // Opens the mailbox and asks for the count; ResponseMailCount then fires
                // Mailbox_Query, which sends the unread query.
                case CommonalityAction.Mailbox:
                    {
                        if (response.exchange_enable)
                        {
                            ShowConnect(true);
                            ui.ShowMailbox();
                            server.RequestMailCount();
                        }
                    }
                    break;
                case CommonalityAction.Mailbox_Query:
                    {
                        if (response.exchange_enable)
                        {
                            server.RequestMailQuery();
                        }
                    }

                    break;
                case CommonalityAction.ModifyInfo:
                    {
                        Debug.LogWarning("ModifyInfoModifyInfoModifyInfoModifyInfo");
                        ui.ShowModifyInfo(data.GetGameAccount(), platform);
                        OnUIViewState(true, CommonalityAction.ModifyInfo);
                        break;
                    }
                case CommonalityAction.Sync_Money:
                    {
                        server.RequestSyncMoney();
                    }
                    break;
                case CommonalityAction.Relief:
                    {
                        server.ReliefBankruptcy();
                    }
                    break;
                case CommonalityAction.Relief_Query:
                    {
                        server.RequestReliefQuery();
                    }
                    break;
                // Shown only when a first-pay query with content has been received.
                case CommonalityAction.FirstPay:
                    {
                        if (response.first_pay_state != null && response.first_pay_state.content != null)
                        {
                            ui.ShowFirstPay(response.first_pay_state, response.exchange_enable, true);
                        }
                    }
                    break;
                case CommonalityAction.Option:
                    ui.ShowOption(); break;
                // Both requests go out together; their replies arrive through ResponseGameInfo and
                // ResponseFirstPayQuery.
                case CommonalityAction.GameInfo:
                    server.RequestGameInfo();
                    server.RequestFirstPayQuery();
                    break;
                case CommonalityAction.Task:
                    server.RequestTaskList();
                    break;
                case CommonalityAction.VIP:
                    ui.ShowVIPBuy(GetGameInfo());
                    break;
                // Recognised but does nothing.
                case CommonalityAction.Sync_vip:
                    break;
                case CommonalityAction.Guizu:
                    ui.ShowGuizuBuy(GetGameInfo().ext_config);
                    break;
                case CommonalityAction.Attendance:
                    ShowConnect(true);
                    server.RequestAttendanceState();
                    break;
                case CommonalityAction.Miracle:
                    ui.ShowMiracle(GetGameInfo().ext_config);
                    break;
                case CommonalityAction.Turret:
                    ShowConnect(true);
                    request.RequestQueryWeapon();
                    break;
                case CommonalityAction.PlayOnPhone:
                    ui.ShowPlayOnPhone();
                    break;
                case CommonalityAction.GetTVAccount:
                    ui.ShowGetTVAccount(GetGameInfo().ext_config);
                    break;
                case CommonalityAction.ContactUs:
                    ui.ShowContactUs(GetGameInfo().ext_config);
                    break;
                case CommonalityAction.TurretData:
                    request.RequestQueryWeapon2();
                    break;
                // Opens the record window with no data first, then requests the record over HTTP
                // with code 0; onSuccess fills the window with the reply JSON. The channel,
                // version and pid values are fixed.
                case CommonalityAction.RecordWin:
                    ui.ShowRecordWin(null);
                    Dictionary<string, object> parms = new Dictionary<string,object>();
                    parms.Add("gameID", PlayerMsg.GameID);
                    parms.Add("userID", PlayerMsg.PlayerId);
                    parms.Add("token", PlayerMsg.Token);
                    parms.Add("version", 1800);
                    parms.Add("channel", "baidu");
                    parms.Add("pid", 13);
                    parms.Add("versionName", "1.8.0.3");
                    KOWebRequest.instance.requestKoServerGet(0, KOWebRequest.GET_USER_RACE_RECORD, parms, this);
                    break;
                case CommonalityAction.ReceivePrizes:
                    // The race id comes from the result button of the lobby race view.
                    ui.ShowPrizesWin(MenuUIManager.instance.view_race.View_result_button.raceid);
                    break;
                case CommonalityAction.RankingList:
                    ui.ShowRankingListDialogView();
                    break;
                case CommonalityAction.RuleWin:
                    ui.ShowRuleWin();
                    break;
            }

        }
        /// <summary>
        /// Only request code 0, the race record, is handled; other codes are ignored.
        /// </summary>
        public void onSuccess(int requestCode, string json)
        {
            if (requestCode == 0)
            {
                ui.ShowRecordWin(json);
            }
        }
        /// <summary>
        /// Any failure shows the same ranking-status hint, whatever the code.
        /// </summary>
        public void onFailed(int requestCode, int status, string error)
        {
            UICommonality.instance.ShowHint("抱歉!获取用户排名状态异常.");
        }

        /// <summary>
        /// Sends the flag to the platform as 1 or 0 under Release_Enable.
        /// </summary>
        public void SetRelease(bool b)
        {
            this.release = b;
            JSONInput input = new JSONInput();
            input.Add(InputKey.Release_Enable, release ? 1 : 0);
            platform.SetUserData(input);
        }

        public string GetText(string p)
        {
            return config.GetValue(p);        
        }

        public void ShowMessage(string p)
        {
            ui.ShowHint(p);
        }

        /// <summary>
        /// Closing the UI also reports the action as hidden, which for Attendance can show the NE
        /// tutorial.
        /// </summary>
        public void Close(CommonalityAction ation)
        {
            ui.OnClose();
            OnUIViewState(false, ation);
        }

        public void OnUIViewState(bool show, CommonalityAction action)
        {
            response.OnUIViewState(show, action);
        }

        public void SetGuideActive(ArrowGuideType type, bool active)
        {
            response.SetGuideActive(type, active);
        }

        /// <summary>
        /// Message box handler: closes the box first, then tells the callback the user logged out.
        /// </summary>
        void OnLogoutCheck(MessageBox box, object[] objs)
        {
            box.Destroy();
            ICommonalityCallback callback = request.GetCallback();
            if (callback != null)
            {
                callback.OnLogout();
            }
        }

        public void ShowSingleMessage(string text, CallbackSingle callback)
        {
            ui.ShowSingleMessage(text, callback);
        }

        public void ShowSelectMessage(string text, CallbackSelect callback , bool tip_active = false)
        {
            ui.ShowSelectMessage(text, callback, tip_active);
        }

        public void ShowSelectMessageOtherLogin(string text, CallbackSelect callback, bool tip_active = false)
        {
            ui.ShowSelectMessageOtherLogin(text, callback, tip_active);
        }

        public void DoIsExitGame(CallbackSelect callback, bool exit)
        {
            ui.DoIsExitGame(callback, exit);
        }

        public bool isMessageBoxShown()
        {
            return ui.isMessageBoxShown();
        }

        /// <summary>
        /// Order: store the account, give the platform the user id and name, destroy any earlier
        /// server, build a new one, rebind the request object (which also registers the give-item
        /// push), then send the handshake.
        /// </summary>
        public void RequestHandShack(SocketThread socket, GameAccount account, GameConfig game_config)
        {
            data.SetAccount(account);
            platform.SetUserInfo(account.id, account.nickname);
            if (server != null)
            {
                server.Destroy();
            }
            server = new CommonalityServer(response, socket, platform);
            request.SetServer(server);
            server.RequestHandShake(account, game_config);
        }

        /// <summary>
        /// Both halves share one callback, so request-side reads such as GetCallback and
        /// response-side notifications reach the same listener.
        /// </summary>
        public void RegistCallback(ICommonalityCallback callback)
        {
            request.RegistCallback(callback);
            response.RegistCallback(callback);
        }

        public void InGameUseHorn(string p, SocketListener.Recieve fun)
        {
            request.RequestMagicSimple(p, fun);
        }

        public void InGameUseDantou(string p, SocketListener.Recieve fun)
        {
            request.RequestUseDantou(p, fun);
        }

        public void InGameRequestKnapsackData(SocketListener.Recieve fun)
        {
            request.RequestKnapsackData(fun);
        }

        public void InGameRequestNewbee(int v, SocketListener.Recieve fun)
        {
            request.RequestNewbee(v, fun);
        }

        /// <summary>
        /// objs[0] must be a boxed int holding a SocketEvent value; the box is closed before the
        /// callback hears the event.
        /// </summary>
        void OnConnectCheck(MessageBox box, object[] objs)
        {
            box.Destroy();
            SocketEvent evt = (SocketEvent)(int)objs[0];
            ICommonalityCallback callback = request.GetCallback();
            if (callback != null)
            {
                callback.OnConnect(evt);
            }
        }

        public void DestroyAllBox()
        {
            ui.DestroyAllBox();
        }

        public void ShowLoading(GameObject b)
        {
            ui.ShowLoading(b);
        }

        public void HideLoading()
        {
            ui.HideLoading();
        }

        public PlatformProcess GetPlatform()
        {
            return platform;
        }

        /// <summary>
        /// One switch sets both music and effects to 100 or 0, saves the options, then tells the
        /// callback.
        /// </summary>
        public void OnMusicEnable(bool p)
        {
            int v = p ? 100 : 0;
            GameOption.bgm = v;
            GameOption.sfx = v;
            GameOption.SaveOption();

            ICommonalityCallback callback = request.GetCallback();
            if (callback != null)
            {
                callback.OnOptionChange();
            }
        }

        /// <summary>
        /// Third-party login results go to the account manager; only the error path checks that it
        /// exists.
        /// </summary>
        public void OnThirdToken(string token, string sugg_nick)
        {
            Debug.LogWarning("0701:" + "sugg_nick" + sugg_nick);
            AccountManager.instance.LoginThird(token, sugg_nick);
        }

        public void OnThirdLoginError(string param)
        {
            if (AccountManager.instance != null)
            {
                AccountManager.instance.LoginThirdError(param);
            }
        }

        public bool Exit()
        {
            return platform.Exit();
        }

        public void MoreGame()
        {
            platform.ShowMoreGame();
        }

        public bool IsMoreGameEnable()
        {
            return platform.IsMoreGameEnable();
        }

        public bool IsExitEnable()
        {
            return platform.IsExitEnable();
        }

        /// <summary>
        /// Requires a server from an earlier handshake. The message box's button runs
        /// OnLogoutCheck.
        /// </summary>
        public void OnThirdLogout()
        {
            server.RequestLogout();
            ui.ShowSingleMessage(GetText("User_Logout"), new CallbackSingle(OnLogoutCheck, new object[0]));
        }

        public void SetExchangeSwitch(bool p)
        {
            response.exchange_enable = p;
        }

        public void Evalute()
        {
            platform.Evaluate();
        }

        public bool IsBackToLogin()
        {
            return platform.IsBackToLogin();
        }

        public void UserBroadcast(string content)
        {
            server.UserBroadcast(content);
        }

        /// <summary>
        /// Shown only when the game info has an announcement and exchange is switched on; game info
        /// must already be loaded.
        /// </summary>
        public void ShowAnnoucement()
        {
            PayloadGameInfo.Annoucement announ = GetGameInfo().annoucement;
            if (announ != null && response.exchange_enable)
            {
                ui.ShowAnnoucement(announ, null, false);
                OnUIViewState(true, CommonalityAction.Annoucement);
            }
        }

        public void ShowTask()
        {
        }

        /// <summary>
        /// Registered with the UI in the constructor as the task-gift button handler.
        /// </summary>
        void RequestTaskGift(int index)
        {
            ShowConnect(true);
            server.RequestTaskGift(index);
        }

        void RequestGetAward(string taskID)
        {
            // A null task id sends nothing and leaves the overlay down.
            if (taskID != null)
            {
                ShowConnect(true);
                server.RequestGetAward(taskID);
            }
        }

        /// <summary>
        /// Type 0 closes the task panel and re-checks the finish marker; type 1 claims the task's
        /// award. Other types are ignored.
        /// </summary>
        void OnTaskClick(int type, string m_taskID)
        {
            switch (type)
            {
                case 0: OnCheckTask(); OnUIViewState(false, CommonalityAction.Task); break;
                case 1: RequestGetAward(m_taskID); break;
            }
        }

        void OnCheckTask()
        {
            if (response.GetTaskList() == null)
            {
                return;
            }
            ICommonalityCallback callback = request.GetCallback();
            if (callback != null)
            {
                callback.OnTaskFinishCheck(CheckTaskCanFinish());
            }
        }

        /// <summary>
        /// A task with state 1 counts as finishable; for example states [0, 2, 1] return true. No
        /// task list yet returns false.
        /// </summary>
        public bool CheckTaskCanFinish()
        {
            PayloadTaskInfo taskInfo = response.GetTaskList();
            if (taskInfo == null) return false;
            for (int i = 0; i < taskInfo.taskList.Count; i++)
            {
                if (taskInfo.taskList[i].state == 1)
                {
                    return true;
                }
            }
            return false;
        }

        internal void SetCPS(string cps)
        {
            request.SetCPS(cps);
        }

        public void MobileActive(bool active)
        {
            ui.MobileActive(active);
        }

        public void Quit()
        {
            platform.Quit();
        }

        public void ShowKnapsack(int tap ,int hand_select_icon)
        {
            string title = GetText("config_knapsack_tap");
            ui.ShowKnapsack(title,tap, hand_select_icon);
            OnUIViewState(true, CommonalityAction.Knapsack);
        }

        internal void OnPause()
        {
            response.OnPause();
        }

        internal void OnResume()
        {
            response.OnResume();
        }



        public void RequestLogout()
        {
            request.RequestLogout();
        }

        public PayloadGameInfo GetGameInfo()
        {
            return request.GetGameInfo();
        }

        public void RequestPayRich(int i)
        {
            request.RequestPayRich(i);
        }

        public void BuyItem(PayloadPayItemList.PayItem info, Commonality.OnPayOver over)
        {
            request.RequestBuyItem(info, over);
        }

        public void ShowAttendanceFirst()
        {
            request.RequestAttendanceFirst();
        }

        public GameAssets GetGameAssets()
        {
            return data;
        }

        /// <summary>
        /// Static accessors for the response's static flags, so callers need no instance.
        /// </summary>
        public static bool getShouldShowedPhoneBox()
        {
            return CommonalityResponse.shouldShowedPhoneBox;
        }

        public static bool getUserIsRich()
        {
            return CommonalityResponse.user_isRich;
        }
    }
}
