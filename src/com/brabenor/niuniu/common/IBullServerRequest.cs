/*
 * Server requests reached through IBullState.GetServerRequest: go online, sit at a table, quit,
 * bet, sync money and sync table info.
 */
using com.brabenor.niuniu.common;

namespace com.brabenor.niuniu.common
{
    public interface IBullServerRequest
    {
        void RequestOnline();
        void RequestSitTable(UserID p1, string p2);
        void RequestQuit();
        void RequestBaccaratBet(Poker.Variety index, int p);
        void RequestSyncMoney();
        void RequestSyncTableInfo();
    }
}
