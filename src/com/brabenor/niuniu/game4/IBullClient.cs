/*
 * Declares the game4 handlers for server messages: table and room info, bet phases, baccarat
 * results, the banker queue and banker changes, and table errors. It also covers timers, money and
 * speaker sync, and roll-screen text. Every member returns void. Phase handlers receive a float
 * clock rather than a payload.
 */
using com.brabenor.commonality;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.common.bullstate;
using com.brabenor.niuniu.protocal;

namespace com.brabenor.niuniu.game4
{
    /// <summary>
    /// 网络响应
    /// </summary>
    public interface IBullClient
    {

        void ResponseTableInfo(BullPlayer player);
        void ReponseGameSyncState(PayloadNNM4TableInfo tableInfo);
        void ResposeQuit();
        void ResponseWaitForGame(float clock);
        void ResponseGameStart(float clock);
        /// <summary>
        /// The BaccaratBetType argument marks whether this bet is the local player's own or another
        /// player's.
        /// </summary>
        void ResponseBetBaccarat(UserID id, Poker.Variety varity, int bet, BaccaratBetType type);
        /// <summary>
        /// Room setup arrives as separate values: the chip list, table and banker minimums,
        /// max_percent, the table id and bet_vip.
        /// </summary>
        void ResponseRoom(int[] bet_chips, int table_least, int banker_least, int max_percent, string tableid, int bet_vip);
        void ResponseBetStart(float clock);
        void ResponseBaccaratResult(BaccaratResult result, float time);
        void ResponseBankerQueue(DataNameCoinAvatar[] data);
        void ResponseBanker(UserID id, string name, int coin, string icon);
        /// <summary>
        /// BankerOn, BankerOff and BankerChange share one signature: an int flag and a
        /// DataNameCoinAvatar array.
        /// </summary>
        void ResponseBankerOn(int flag, DataNameCoinAvatar[] bullPlayer);
        void ResponseBankerOff(int flag, DataNameCoinAvatar[] bullPlayer);
        void ResponseBankerChange(int flag, DataNameCoinAvatar[] bullPlayer);
        /// <summary>
        /// These error handlers take no arguments. Each one signals only its condition.
        /// </summary>
        void ResponseNotVip();
        void ResponseTableInvalid();
        void ResponseTableUnderWater();
        void ResponseSitKick();
        void ResponseTableFull();
        void ReponseNoMoreBet();
        void ResponseBankerMoney(int p);
        void ResponseBankerQueueRemove();
        void ResponseTableNotExsit();
        /// <summary>
        /// Stats arrive as a jagged StateHis array, one row per inner array.
        /// </summary>
        void ResponseStat(StateHis[][] stat);
        void TimerUpdate(float clock);
        void OnReguarGiftValue(bool success, int money);
        void SyncMyMoney(GameMoney user_money);

        void SetRollScreenText(string text);
        void SetRollScreenTextLs(string text);
        void HideRollScreen();

        void SyncSpeaker(int speaker);
    }
}
