/*
 * Thin wrapper that passes each request to the server, adding the stored user id to bet and banker
 * calls.
 */
using com.brabenor.niuniu.common;

namespace com.brabenor.niuniu.game4
{
    public class BullServerRequest : IBullServerRequest
    {
        IBullServer server;
        UserID user_id;

        /// <summary>
        /// Stores the user id once; bet and banker calls use it instead of taking it from the
        /// caller.
        /// </summary>
        public BullServerRequest(IBullServer server, UserID user_id)
        {
            this.server = server;
            this.user_id = user_id;
        }

        public void RequestOnline()
        {
            server.RequestOnline();
        }

        /// <summary>
        /// Passes on the caller's id and string as they are, not the stored user id.
        /// </summary>
        public void RequestSitTable(UserID p1, string p2)
        {
            server.RequestSitTable(p1, p2);
        }

        public void RequestQuit()
        {
            server.RequestQuit();
        }

        /// <summary>
        /// Sent as RequestBaccarat with the stored user id, the suit and the amount.
        /// </summary>
        public void RequestBaccaratBet(Poker.Variety index, int p)
        {
            server.RequestBaccarat(user_id, index, p);
        }

        /// <summary>
        /// The internal banker methods are callable only within this assembly, such as from
        /// BullClient.
        /// </summary>
        internal void RequestBankerQueue()
        {
            server.RequestBankerQueue();
        }

        internal void RequestBaccaratBankerOn(int coin)
        {
            server.RequestBaccaratBankerOn(user_id, coin);
        }

        internal void RequestBaccaratBankerOff()
        {
            server.RequestBaccaratBankerOff(user_id);
        }

        internal void RequestBaccaratBankerChange(int coin)
        {
            server.RequestBaccaratBankerChange(user_id, coin);
        }

        public void RequestSyncMoney()
        {
            server.RequestSyncMoney();
        }

        public void RequestSyncTableInfo()
        {
            server.RequestSyncTableInfo();
        }


        public void RequestBaccaratStat()
        {
            server.RequestBaccaratStat();
        }
    }
}
