/*
 * Declares the receiving side for the shared lobby features. Each member handles one kind of
 * server reply or connection event and takes the parsed payload type for that reply, or nothing at
 * all. Every member returns void, so an implementation acts through side effects such as UI or
 * state updates. Like the request interface, it is internal because it has no access modifier.
 */
using com.brabenor.account;
using com.brabenor.commonality.protocol;
using com.brabenor.platform;
using com.brabenor.socket;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 网络响应
    /// </summary>
    interface IComminalityResponse
    {
        /// <summary>
        /// Takes the raw SocketEvent rather than a parsed payload.
        /// </summary>
        void OnConnect(SocketEvent evt);
        void ShowConnect(bool p);
        void ResponseGameInfo(PayloadGameInfo gameinfo);
        void ResponseBroadCast(PayloadBroadcast broadcast);
        void ResponsePirateBroadCast(PayloadPriateEvent priate_event);
        void ResponseTradeWeapon(PayloadTradeWeapon payload);
        void ResponseSetWeapon(PayloadResult payload);
        void ResponseMircaleDeal(PayloadMiracleCardDeal miracle);
        void OnReguarInfoResp(PayloadGiftReguarInfo info);
        void ResponseReliefQuery(PayloadReliefQuery payload);
        void ResponseBankrupt(PayloadRelief payload);
        void ResponseMailRead(PayloadUserMoney payloadUserMoney);
        /// <summary>
        /// ResponseModifyInfo and ResponseModifyPassword both take PayloadErrorMsg.
        /// </summary>
        void ResponseModifyInfo(PayloadErrorMsg payload);
        void ResponseMailCount(PayloadMailBoxCount payload);
        void ResponseModifyPassword(PayloadErrorMsg payload);
        void ResponseReguarApply(PayloadGiftReguarApply payload);
        void ResponseMailbox(PayloadMailbox mail);
        void ResponseSyncMoney(PayloadSyncMoney payload);
        /// <summary>
        /// Overloaded with the next line; the payload type picks between the pay list and the
        /// exchange list.
        /// </summary>
        void ResponseStoreItemList(PayloadPayItemList payload);
        void ResponseStoreItemList(PayloadExchangeItemList payload);
        void ResponseAttendance(PayloadUserMoneyResult result);
        void ResponseAttendanceState(PayloadAttendanceState attendance);
        void ResponseUserBroadcastResult(PayloadUserBroadcastResult result);
        /// <summary>
        /// These three handlers take no arguments. Each reports only that its event occurred.
        /// </summary>
        void ResponseHandShakeFail();
        void ResponseItemNotify(PayloadItemNotify notify);
        void ResponseNotLogin();
        /// <summary>
        /// The handshake result arrives together with a GameAccount.
        /// </summary>
        void ResponseHankShake(PayloadHandshackResult str, GameAccount account_hand);
        void ResponseAnotherLogin();
        /// <summary>
        /// Takes the same PayloadMailBoxCount type as ResponseMailCount.
        /// </summary>
        void ResponseMailQuery(PayloadMailBoxCount payload);
        void ResponseFirstPayQuery(PayloadFirstPayQuery query);
        void ResponseExchange(PayloadPayItemBuyResult payload);
        void ResponsePayPrepare(bool b);
        void RespondTaskList(PayloadTaskInfo taskList);
        void RespoundTaskAward(bool success, PayloadTaskInfo.AwardAndTaskInfo awardAndTaskInfo);
        void RespoundGetTaskGift(PayloadTaskInfo.TaskGiftResult taskGiftResult);
        void RespondTaskNotice(PayloadTaskInfo.TaskDoneNotice notice);
        void RespoundApplyVipGift(PayloadVipGiftResult payload);
        void ResponseRepairOrder(PayloadRepairOrder payload);
        /// <summary>
        /// ResponseSendVerify and ResponseBindMobile both take an untyped PayloadDictionary.
        /// </summary>
        void ResponseSendVerify(PayloadDictionary dic);
        void ResponseBindMobile(PayloadDictionary dic);
        /// <summary>
        /// The buy result is paired with the Payorder it belongs to.
        /// </summary>
        void ResponsePay(PayloadPayItemBuyResult payload, Payorder payorder);
    }
}
