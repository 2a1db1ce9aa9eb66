/*
 * Implements IBullUIRequest on top of a BullUIManager passed to the constructor, so game logic can
 * drive the table UI through this type. Almost every method forwards its arguments unchanged to
 * the manager method of the same name. ShowTableHint instead picks one of three hint views by
 * position. A few names change on the way, such as BaccaratBankerSlide reaching
 * BaccaratBankerState and SyncLoadSpeaker reaching SyncSpeaker. Calls that end in a manager
 * controller need the manager's OnStart to have run first.
 */
using UnityEngine;
using System;

using com.brabenor.tool;
using com.brabenor.niuniu.common;
namespace com.brabenor.niuniu.game4 {
	public class BullUIRequest : IBullUIRequest {

		/// <summary>
		/// Set once by the constructor; every method dereferences it, so a null manager throws on
		/// the first call.
		/// </summary>
		BullUIManager ui;
		public BullUIRequest(BullUIManager ui) {
			this.ui = ui;
		}

		public void ShowStart() {
			ui.ShowStart();
		}

		public void HideTableHint() {
			ui.HideTableHint();
		}

		public void CloseOthers() {
			ui.CloseOthers();
		}

		public void ShowBet(string[] bet_rate, Action<int> on_bet) {
			ui.ShowBet(bet_rate, on_bet);
		}

		public void ShowBetEnable(bool[] bet_enable) {
			ui.ShowBetEnable(bet_enable);
		}

		/// <summary>
		/// top, the default, goes to the top hint, which stays until hidden. mid goes to the mid
		/// hint. Any other value, bottom included, goes to the bottom hint. The mid and bottom
		/// hints fade out after 3, so ShowTableHint with no position is the only choice that leaves
		/// a hint up.
		/// </summary>
		public void ShowTableHint(string p, hintPos hintPos = hintPos.top) {
			if (hintPos == hintPos.top) {
				ui.ShowTableHint(p);
			} else if (hintPos == hintPos.mid) {
				ui.ShowTableHintMid(p);
			} else {
				ui.ShowTableHintBottom(p);
			}
		}

		public void ClearGame() {
			ui.ClearGame();
		}

		public void PokerReslut(int p, PokerGroup pokerGroup, PorkerResultType type = PorkerResultType.none) {
			ui.PokerReslut(p, pokerGroup, type);
		}

		public void PokerDeal(int p1, Action<int> OnDealOver, int[] p2) {
			ui.PokerDeal(p1, OnDealOver, p2);
		}

		public void ClearFlow() {
			ui.ClearFlow();
		}

		public void ClearBet() {
			ui.ClearBet();
		}

		public void ShowBetTap(int index) {
			ui.ShowBetTap(index);
		}

		public void PokerDealPublic(Poker poker, int p, Action<int> OnDealPublicOver) {
			ui.PokerDealPublic(poker, p, OnDealPublicOver);
		}

		public void PokerFlop(int index, PokerGroup p1, Action OnFlopOver, int[] p2, bool isFlop = true) {
			ui.PokerFlop(index, p1, OnFlopOver, p2, isFlop);
		}

		public void ClearAll() {
			ui.ClearAll();
		}

		public void ShowBetArea(Action<Poker.Variety> fun) {
			ui.ShowBetArea(fun);
		}

		public void BaccaratBetCoin(Poker.Variety val, int bet_user, int bet_total) {
			ui.BaccaratBetCoin(val, bet_user, bet_total);
		}

		public void BaccaratFlowBetChip(int[] betchips) {
			ui.BaccaratFlowBetChip(betchips);
		}

		/// <summary>
		/// Overload resolution picks by the second argument's type: a CoinFlowType goes to the
		/// manager's type-based overload, and an int select_tap to the one that takes a count.
		/// </summary>
		public void BaccaratBetFlow(int seat, CoinFlowType type, Poker.Variety varity, Callback callback) {
			ui.BaccaratBetFlow(seat, type, varity, callback);
		}

		public void BaccaratBetFlow(int seat, int select_tap, Poker.Variety varity, Callback callback) {
			ui.BaccaratBetFlow(seat, select_tap, varity, callback);
		}

		public void BaccaratSyncCoin(Poker.Variety variety, int count) {
			ui.BaccaratSyncCoin(variety, count);
		}

		public void BetAreaEnable(bool b) {
			ui.BetAreaEnable(b);
		}

		public void BaccaratVarityWin(Poker.Variety v, int rate, int win) {
			ui.BaccaratVarityWin(v, rate, win);
		}

		public void BaccaratResult(DataNameCoinAvatar win, DataNameCoinAvatar win_banker, DataNameCoinAvatar[] most_player) {
			ui.BaccaratResult(win, win_banker, most_player);
		}
		public void BaccaratResultHide() {
			ui.BaccaratResultHide();
		}


		public void BaccaratVarityNobet(Poker.Variety v) {
			ui.BaccaratVarityNobet(v);
		}

		/// <summary>
		/// The four banker callbacks are passed on in the same order; the manager splits them
		/// between the user and banker controllers.
		/// </summary>
		internal void RegistBanker(Action on_banker_open, Action on_banker_user, Action<float> on_slider, Action<int> on_banker_action) {
			ui.RegistBanker(on_banker_open, on_banker_user, on_slider, on_banker_action);
		}

		internal void BaccaratStat(StateHis[][] stat) {
			ui.BaccaratStat(stat);
		}

		internal void BaccaratBankerShow() {
			ui.BaccaratBankerShow();
		}

		internal void BaccaratBankerOperate(DataNameCoinAvatar[] queue, bool p) {
			ui.BaccaratBankerOperate(queue, p);
		}

		internal void TuichuOrXiazhuang(bool isBanker, bool canoff, bool canslide) {
			ui.TuichuOrXiazhuang(isBanker, canoff, canslide);
		}

		/// <summary>
		/// Named Slide here but calls the manager's BaccaratBankerState, which sends p1 and p2 to
		/// the banker controller's SliderState.
		/// </summary>
		internal void BaccaratBankerSlide(bool p1, string p2) {
			ui.BaccaratBankerState(p1, p2);
		}

		internal void BaccaratSetBankerDairu(string p) {
			ui.BaccaratSetBankerDairu(p);
		}

		public void BaccaratBanker(string name, int coin, string icon) {
			ui.BaccaratBanker(name, coin, icon);
		}

		public void BaccaratUserCoin(int coin) {
			ui.BaccaratUserCoin(coin);
		}

		public void BaccaratUserName(string name) {
			ui.BaccaratUserName(name);
		}

		internal void BaccaratBankerHint(string p) {
			ui.BaccaratBankerHint(p);
		}

		internal void BaccaratBankerMoney(int p) {
			ui.BaccaratBankerMoney(p);
		}

		internal void ShowBetHint(string p) {
			ui.ShowBetHint(p);
		}

		/// <summary>
		/// Returns the manager's bundle of seat transforms: eight seats, self, the no-seat slot and
		/// the banker.
		/// </summary>
		public GameSeatsTransform GetAllSeatTransform() {
			return ui.GetAllSeatTransform();
		}

		public void SetBtnBankerSprite(bool isBanker) {
			ui.SetBtnBankerSprite(isBanker);
		}

		public void SetRollScreenText(string text) {
			ui.SetRollScreenText(text);
		}

		public void SetRollScreenTextLs(string text) {
		}

		public void HideRollScreen() {
			ui.HideRollScreen();
		}
		public void SyncLoadSpeaker(int speaker) {
			ui.SyncSpeaker(speaker);
		}


		public void OnReguarGiftValue(bool b, int p) {
			ui.OnReguarGiftValue(b, p);
		}

		/// <summary>
		/// In the manager, a clock of -1 or below hides the gift view, and any other value shows
		/// and updates it.
		/// </summary>
		public void TimerUpdate(float clock) {
			ui.TimerUpdate(clock);
		}


		internal void RegistStat(Action OnStat) {
			ui.RegistStat(OnStat);
		}

		/// <summary>
		/// The stored callback is what the manager hands to GlobalUI.EscapeGame when the player
		/// exits.
		/// </summary>
		public void RegistQuit(Action<bool> fun) {
			ui.RegistQuit(fun);
		}

		public void BaccaratFlowTable(Poker.Variety[] variety, int[] mul, Callback callback) {
			ui.BaccaratFlowTable(variety, mul, callback);
		}

		public void BaccaratFlowUser(Poker.Variety[] variety, int[][] seat, int[][] shunt, int pump, Callback callback) {
			ui.BaccaratFlowUser(variety, seat, shunt, pump, callback);
		}

		public void BaccaratResultSpecial(bool isShow) {
			ui.BaccaratResultSpecial(isShow);
		}

		public void BaccaratFlowBanker(Poker.Variety[] variety, int pumping, Callback over) {

			ui.BaccaratFlowBanker(variety, pumping, over);
		}
	}
}
