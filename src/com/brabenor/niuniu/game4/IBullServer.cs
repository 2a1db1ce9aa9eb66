/*
 * Declares the outgoing side for game4. Besides the requests it has Update and Destroy, which are
 * not requests. The baccarat and banker calls take the acting UserID explicitly, while
 * IBullServerRequest.RequestBaccaratBet does not.
 */
using com.brabenor.niuniu.common;

namespace com.brabenor.niuniu.game4
{
    /// <summary>
    /// 网络请求
    /// </summary>
    public interface IBullServer
    {

        void Update();
        void RequestQuit();
        void RequestOnline();
        void RequestSitTable(UserID p1, string p2);
        void Destroy();
        void RequestBaccarat(UserID user_id, Poker.Variety index, int p);
        void RequestBankerQueue();
        void RequestBaccaratBankerOn(UserID user_id, int coin);
        void RequestBaccaratBankerChange(UserID user_id, int coin);
        void RequestBaccaratBankerOff(UserID user_id);
        void RequestSyncMoney();
        void RequestSyncTableInfo();
        void RequestBaccaratStat();
    }
}
