using com.brabenor.account;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.fish.ui;
using com.brabenor.socket;

namespace com.brabenor.commonality
{
    /// <summary>
    /// 通用系统回调, 由当前场景注册 (ICommonality.RegistCallback)
    /// </summary>
    public interface ICommonalityCallback
    {
        void OnConnect(SocketEvent evt);
        void OnHankShake(GameAccount account_hand);
        void OnHankShakeFail();
        void OnLoginFail();
        void OnLogout();
        void OnAnotherLogin();
        void OnGameInfo(PayloadGameInfo gameinfo);
        void OnNewGamer(bool p);
        void OnSyncMoney(GameMoney user_money, SyncType type);
        void OnSyncAccount(GameAccount account);
        void OnSyncSpeaker(int speaker);
        void OnSyncExtConfig(PayloadGameInfo.ExtConfig ext_config);
        void OnSyncTurret(string turret);
        void OnSyncTurretRank(SyncTurretRankEvent event_, int pao_mul);
        void OnSyncPower(bool guizu);
        void OnReguarGiftClock(float clock, bool end);
        void OnReguarGiftValue(bool b, int p);
        void OnRelief(bool p);
        void OnReliefQuery(bool result, bool claimed, int watermark);
        void OnFirstGift(FirstPayState first_gift);
        void OnBroadcast(string broadcast, string param);
        void OnPirateBroadCast(PriateEvent priate_event);
        void OnUnreadMessage(int unread_msg);
        void OnTaskFinishCheck(bool p);
        void OnTutorialCallBack(TutorialType type, int id);
        void OnUIViewState(bool b, CommonalityAction ation, GameMoney user_money);
        void SetGuideActive(ArrowGuideType type, bool active);
        void OnOptionChange();
        void OnPause();
        void OnResume();
        void OnTreasureGame(string id);
        void OnPearlTableGame(int time);
    }
}
