/*
 * Lists the screen operations that the bull and baccarat game logic asks of the UI: dealing and
 * flipping cards, bet chips and areas, results, banker display, roll-screen text, timers and
 * speaker counts. Several methods take Action or Callback delegates. Their parameter names mark
 * them as completion or selection handlers, for example OnDealOver, OnFlopOver and
 * OnBetAreaSelect.
 */
using System;
using com.brabenor.tool;

namespace com.brabenor.niuniu.common
{
    public interface IBullUIRequest
    {
        void ShowStart();
        void HideTableHint();
        void ShowBet(string[] bet_rate, Action<int> on_bet);
        void ShowBetEnable(bool[] bet_enable);
        /// <summary>
        /// When pos is omitted, the hint goes to hintPos.top.
        /// </summary>
        void ShowTableHint(string p, hintPos pos = hintPos.top);
        void ClearGame();
        void PokerReslut(int p, PokerGroup pokerGroup, PorkerResultType type = default(PorkerResultType));
        /// <summary>
        /// Trailing card values are passed as params, so callers can list any number of them.
        /// </summary>
        void PokerDeal(int p1, Action<int> OnDealOver, params int[] p2);
        void ClearFlow();
        void ClearBet();
        void ShowBetTap(int index);
        void PokerDealPublic(Poker poker, int p, Action<int> OnDealPublicOver);
        /// <summary>
        /// isFlop defaults to true when omitted.
        /// </summary>
        void PokerFlop(int index, PokerGroup p1, Action OnFlopOver, int[] p2, bool isFlop = true);
        void ClearAll();
        void ShowBetArea(Action<Poker.Variety> OnBetAreaSelect);
        void BaccaratBetCoin(Poker.Variety val, int bet_user, int bet_total);
        void BaccaratFlowBetChip(int[] betchips);
        /// <summary>
        /// Overloaded with the next line: the third argument is either a CoinFlowType or an int
        /// select_tap.
        /// </summary>
        void BaccaratBetFlow(int seat, CoinFlowType type, Poker.Variety varity, Callback callback);
        void BaccaratBetFlow(int seat, int select_tap, Poker.Variety varity, Callback callback);
        void BaccaratSyncCoin(Poker.Variety variety, int count);
        void BetAreaEnable(bool b);
        void BaccaratVarityWin(Poker.Variety v, int rate, int win);
        void BaccaratResult(DataNameCoinAvatar win, DataNameCoinAvatar win_banker, DataNameCoinAvatar[] most_player);
        void BaccaratResultHide();
        void BaccaratResultSpecial(bool isShow);
        void BaccaratVarityNobet(Poker.Variety v);
        void BaccaratUserCoin(int player_coin);
        void BaccaratBanker(string name, int coin, string icon);
        void CloseOthers();
        GameSeatsTransform GetAllSeatTransform();
        void SetRollScreenText(string text);
        void SetRollScreenTextLs(string text);
        void HideRollScreen();
        void SyncLoadSpeaker(int speaker);
        void OnReguarGiftValue(bool b, int p);
        void TimerUpdate(float clock);
        void RegistQuit(Action<bool> fun);
        void BaccaratFlowBanker(Poker.Variety[] variety, int pumping, Callback over);
        void BaccaratFlowTable(Poker.Variety[] variety, int[] p, Callback callback);
        /// <summary>
        /// p1 and p2 are jagged arrays, so each inner row can have its own length.
        /// </summary>
        void BaccaratFlowUser(Poker.Variety[] variety, int[][] p1, int[][] p2, int pumping, Callback callback);
    }
}
