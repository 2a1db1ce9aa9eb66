using com.brabenor.account;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.platform;
using com.brabenor.socket;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality
{
    /// <summary>
    /// 通用系统对外接口, CommonalityImp 实现
    /// </summary>
    public interface ICommonality
    {
        void RequestHandShack(SocketThread socket, GameAccount account, GameConfig game_config);
        void RegistCallback(ICommonalityCallback callback);
        void RequestLogout();
        PayloadGameInfo GetGameInfo();
        GameAssets GetGameAssets();
        PlatformProcess GetPlatform();
        void Action(CommonalityAction action);
        void Close(CommonalityAction ation);
        void ShowStore(int tap, OnStoreClose close);
        void ShowKnapsack(int tap, int hand_select_icon);
        void ShowAnnoucement();
        void ShowAttendanceFirst();
        void BuyItem(PayloadPayItemList.PayItem info, Commonality.OnPayOver over);
        void RequestPayRich(int i);
        void UserBroadcast(string content);
        void InGameUseHorn(string p, SocketListener.Recieve fun);
        void InGameUseDantou(string p, SocketListener.Recieve fun);
        void InGameRequestKnapsackData(SocketListener.Recieve fun);
        void InGameRequestNewbee(int v, SocketListener.Recieve fun);
        void ShowMessage(string p);
        void ShowSingleMessage(string text, CallbackSingle callback);
        void ShowSelectMessage(string text, CallbackSelect callback, bool tip_active = false);
        void ShowSelectMessageOtherLogin(string text, CallbackSelect callback, bool tip_active = false);
        void DoIsExitGame(CallbackSelect callback, bool exit);
        bool isMessageBoxShown();
        bool hasBoxShown();
        void closeBox();
        void DestroyAllBox();
        void ShowConnect(bool b, string text = "");
        void ShowLoading(GameObject b);
        void HideLoading();
        bool Exit();
        void Quit();
        void MoreGame();
        bool IsMoreGameEnable();
        bool IsBackToLogin();
        void Evalute();
        void SetExchangeSwitch(bool p);
        void MobileActive(bool active);
        void SetRelease(bool b);
    }
}
