/*
 * Declares the outgoing calls for shared lobby features: store and pay, mail, profile and mobile
 * binding, attendance, gifts, knapsack items and turret weapons. Every Request method returns
 * void, so no result comes back through the call itself. GetCallback and GetGameInfo are the only
 * members that return a value. A few requests take a SocketListener.Recieve delegate, and one
 * takes a Commonality.OnPayOver delegate. The interface has no access modifier, so it is internal
 * to its assembly.
 */
using com.brabenor.commonality.protocol;
using com.brabenor.socket;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 网络请求
    /// </summary>
    interface IComminalityRequest
    {

        /// <summary>
        /// 购买item
        /// </summary>
        /// <param name="info"></param>
        void RequestBuyItem(PayloadPayItemList.PayItem info);
        /// <summary>
        /// RequestBuyItem has five overloads, chosen by argument types: PayItem; PayItem and int;
        /// PayItem, int and OnPayOver; ExchangeItem; and string.
        /// </summary>
        void RequestBuyItem(PayloadPayItemList.PayItem info, int p2);
        void RequestMailboxPage(int p, int mails_per_page);
        void RequestModifyInfo(string nickname, string avatar, int sex, string mobile);
        void RequestModifyPassword(string password);
        void RequestReadMail(PayloadMailbox.Mail mail);
        void RequestFirstPay(string param);
        void RequestGiftReguar();
        void RequestStoreTap(int select_tap, StoreType type, int value);
        void RequestBuyItem(PayloadExchangeItemList.ExchangeItem obj);
        void RequestApplyVipGift(int level);
        void RequestAttendance(bool p);
        void RequestMiracleDeal(string p, bool ten);
        void RequestBuyWeapon(int index);
        void RequestSetWeapon(int index);
        void RequestMailContent(PayloadMailbox.Mail m);
        /// <summary>
        /// Accessor, not a request: it hands back the ICommonalityCallback object.
        /// </summary>
        ICommonalityCallback GetCallback();
        void RequestRepairOrder();
        /// <summary>
        /// Accessor returning the PayloadGameInfo object.
        /// </summary>
        PayloadGameInfo GetGameInfo();
        void RequestModifyMobile(string mobile, string verify);
        void RequestSendVerify(string mobile);
        void RequestAttendanceFirst();
        void RequestMailCount();
        void RequestPayRich(int p);
        /// <summary>
        /// This is the only member that takes a Commonality.OnPayOver delegate.
        /// </summary>
        void RequestBuyItem(PayloadPayItemList.PayItem item, int p, Commonality.OnPayOver on_pay_over);
        void RequestLogout();
        void RequestSendQuery(int query_id);
        void RequestSendItem(string item_id, int send_num, int user_id);
        void RequestQueryCBTSweep(string id);
        void RequestSweep(string id);
        void RequestBoxOpen(string item_id);
        void RequestBuyPea(string p);
        void RequestSellPea(string p);
        /// <summary>
        /// The caller passes its own SocketListener.Recieve delegate here. RequestKnapsackData,
        /// RequestRankUp and RequestMagicSimple do the same.
        /// </summary>
        void RequestUseDantou(string p, SocketListener.Recieve fun);
        void RequestEXWeapon(string p);
        void RequestEXRich(string p);
        void RequestIdentify(string p, bool ten);
        void RequestCompound(string p);
        void RequestFlashKnapsack();
        void RequestKnapsack();
        void RequestKnapsackData(SocketListener.Recieve fun);
        void RequestQueryWeapon();
        void RequestQueryWeapon2();
        /// <summary>
        /// use_pea is a plain flag passed alongside the delegate.
        /// </summary>
        void RequestRankUp(bool use_pea, SocketListener.Recieve fun);
        void RequestBuyItem(string p);
        void RequestMagicSimple(string p, SocketListener.Recieve OnCheckHorn);
        void SyncRank(int p);
    }
}
