/*
 * Builds the table screen for this game mode and routes calls from game logic to per-area
 * controllers and views. OnStart wraps each serialized view in its controller and passes this
 * manager to each one. It hands the user and bet-area controllers to the coin-flow controller. It
 * then sets the opening visibility: banker, stats, hint, help and result are hidden, while poker,
 * user, flow and bet are shown. Most other methods forward one-to-one, so OnStart must run before
 * any call that reaches a controller. Button clicks and the back key both end in BottonAction,
 * which uses the callbacks stored by RegistStat and RegistQuit.
 */
using UnityEngine;
using System;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.common.ui;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.fish.ui;
using com.brabenor.commonality.inter;
namespace com.brabenor.niuniu.game4 {
	public class BullUIManager : UIManager {

		/********玩家列表***************/
		[SerializeField]
		UIPokerView view_poker;
		[SerializeField]
		UIBaccaratUserView view_user;
		[SerializeField]
		UITableHintView view_hint;
		[SerializeField]
		UITableHintView view_hint_mid;
		[SerializeField]
		UITableHintView view_hint_bottom;

		/********投注***************/
		[SerializeField]
		UIBetView view_bet;
		[SerializeField]
		UIBaccaratBetAreaView view_bet_area;
		[SerializeField]
		UICoinFlowView view_flow;

		/********庄家列表***************/
		[SerializeField]
		UIBaccaratBankerView view_banker;

		/********结算显示***************/
		[SerializeField]
		UIBaccaratResultView view_result;
		[SerializeField]
		UIBaccaratStatView view_stat;

		/********礼金***************/
		[SerializeField]
		GiftReguarView view_gift;

		/********其他按钮***************/
		[SerializeField]
		UIButtonView view_button;
		[SerializeField]
		UIHelpView view_help;

		[SerializeField]
		UIRollScreen RollScreen;

		/// <summary>
		/// Controllers are not serialized; each field stays null until OnStart creates it, so
		/// forwarding methods that use them depend on OnStart having run.
		/// </summary>
		UIPokerController controller_poker;
		UIBaccaratUserController controller_user;
		UIBetController controller_bet;
		UIBaccaratBetAreaController controller_bet_area;
		UIBaccaratCoinFlowController controller_flow;
		UIBaccaratBankerController controller_banker;
		UIBaccaratResultController controller_result;

		/// <summary>
		/// Stored by RegistStat and run when the History button is pressed.
		/// </summary>
		Action fun_stat;
		/// <summary>
		/// Stored by RegistQuit and handed to GlobalUI.EscapeGame when Exit is chosen, either by
		/// button or by the back key.
		/// </summary>
		Action<bool> fun_quit;
		[SerializeField]
		UITexture logo;

		protected override void OnStart() {
			controller_poker = new UIPokerController(view_poker, this);
			controller_user = new UIBaccaratUserController(view_user, this);
			controller_bet = new UIBetController(view_bet, this);
			controller_bet_area = new UIBaccaratBetAreaController(view_bet_area, this);
			// The flow controller takes the user and bet-area controllers as arguments, so it has
			// to be constructed after both of them.
			controller_flow = new UIBaccaratCoinFlowController(view_flow, controller_user, controller_bet_area, this);
			controller_banker = new UIBaccaratBankerController(view_banker, this);
			controller_result = new UIBaccaratResultController(view_result, this);

			// view_stat is driven directly rather than through a controller, so it is initialised
			// here before being hidden.
			view_stat.Init();

			this.controller_banker.Hide();
			this.view_stat.Hide();
			view_hint.Hide();
			view_help.Hide();
			controller_result.Hide();
			controller_poker.Show();
			controller_user.Show();
			controller_flow.Show();
			controller_bet.Show();
			// Every bottom-bar button reports its ZJHButtonType to BottonAction.
			view_button.RegistClickFun(BottonAction);
		}

		/// <summary>
		/// Hides the overlays that can sit on the table: stats, help, top hint and banker.
		/// BaccaratResult calls this first so none of them cover the result panel. The mid and
		/// bottom hints are not touched because they fade out by themselves.
		/// </summary>
		public void CloseOthers() {
			this.view_stat.Hide();
			this.view_help.Hide();
			view_hint.Hide();
			view_banker.Hide();
		}

		protected override void OnAwake() {
			TestTool.Log("OnUI Awake:");
		}

		/// <summary>
		/// Back key order: an open message box exits the game. Otherwise an open banker panel is
		/// dismissed. If help, stats or any GlobalUI box is open, the key does nothing here. In
		/// every other case it acts like the Exit button.
		/// </summary>
		protected override void OnUpdateS1() {
			if (GamePadUtils.IsBackKeyDown()) {
				if (GlobalUI.instance.com.isMessageBoxShown()) {
					GlobalUI.instance.ExitGame();
				} else {
					if (view_banker.activeSelf) {
						view_banker.OnDismiss();
					} else if (view_help.activeSelf || view_stat.activeSelf || GlobalUI.instance.com.hasBoxShown()) {
					} else {
						BottonAction(ZJHButtonType.Exit);
					}
				}
			}
		}

		public void PokerDeal(int index, Action<int> OnDealOver, int[] arr) {
			controller_poker.PokerDeal(index, OnDealOver, arr);
		}

		public void PokerFlop(int index, PokerGroup player_pg, Action over, int[] arr, bool isFlop = true) {
			controller_poker.PokerFlop(index, player_pg, over, arr, isFlop);
		}

		public void PokerSync(int p, PokerPosition position) {
			controller_poker.PokerSync(p, position);
		}

		public void PokerReady(int p) {
			controller_poker.PokerReady(p);
		}

		public void PokerReslut(int p, PokerGroup pokerGroup, PorkerResultType type = PorkerResultType.none) {
			controller_poker.PokerResult(p, pokerGroup, type);
		}

		public void PokerShow(int p, PokerGroup pokerGroup) {
			controller_poker.PokerShow(p, pokerGroup);
		}

		/// <summary>
		/// Resets only the cards and the user panel; ClearAll also clears bets and coin flow.
		/// </summary>
		public void ClearGame() {
			controller_poker.ClearGame();
			controller_user.ClearGame();
		}

		/// <summary>
		/// The top hint has no fade, so it stays up until HideTableHint or CloseOthers hides it.
		/// </summary>
		public void ShowTableHint(string text) {
			view_hint.Show();
			view_hint.SetText(text);
		}

		public void HideTableHint() {
			view_hint.Hide();
		}
		/// <summary>
		/// Unlike the top hint, the mid and bottom hints get FadeOut(3) right after the text is
		/// set, so no matching hide call is needed.
		/// </summary>
		public void ShowTableHintMid(string text) {
			view_hint_mid.Show();
			view_hint_mid.SetText(text);
			view_hint_mid.FadeOut(3);
		}
		public void ShowTableHintBottom(string text) {
			view_hint_bottom.Show();
			view_hint_bottom.SetText(text);
			view_hint_bottom.FadeOut(3);
		}


		public void ClearFlow() {
			controller_flow.ClearFlow();
		}

		public void ShowStart() {
		}

		internal void ClearBet() {
			controller_bet_area.ClearBet();
		}

		internal void CrazyBetUserGiveup(int seat) {
			controller_poker.PokerGiveup(seat);
		}

		internal void PokerDealPublic(Poker poker, int p, Action<int> OnDealPublicOver) {
			controller_poker.PokerDealPublic(poker, p, OnDealPublicOver);
		}

		/// <summary>
		/// Runs the bet-area, coin-flow and game clears in that order; callers can also run each
		/// one on its own.
		/// </summary>
		internal void ClearAll() {
			ClearBet();
			ClearFlow();
			ClearGame();
		}

		internal void ShowBetArea(Action<Poker.Variety> fun) {
			controller_bet_area.ShowBetArea(fun);
		}

		/// <summary>
		/// Passes the rate labels and the on_bet callback to the bet controller, which reports the
		/// chosen entry as an int.
		/// </summary>
		internal void ShowBet(string[] bet_rate, Action<int> on_bet) {
			controller_bet.SetBet(bet_rate, on_bet);
		}

		internal void ShowBetEnable(bool[] bet_enable) {
			controller_bet.SetBetEnable(bet_enable);
		}

		internal void BaccaratBetCoin(Poker.Variety val, int bet_user, int bet_total) {
			controller_bet_area.BaccaratBetCoin(val, bet_user, bet_total);
		}

		internal void BaccaratFlowBetChip(int[] betchips) {
			this.controller_flow.SetBetChips(betchips);
		}

		/// <summary>
		/// The two overloads differ only in the second argument: this one passes a CoinFlowType by
		/// name, the next passes an int count. Both reach controller_flow.BaccaratBetUser with the
		/// seat, variety and callback.
		/// </summary>
		internal void BaccaratBetFlow(int seat, CoinFlowType type, Poker.Variety varity, Callback callback) {
			this.controller_flow.BaccaratBetUser(seat, varity, callback, type: type);
		}

		internal void BaccaratBetFlow(int seat, int count, Poker.Variety varity, Callback callback) {
			controller_flow.BaccaratBetUser(seat, varity, callback, count);
		}


		internal void BaccaratSyncCoin(Poker.Variety var, int count) {
			this.controller_flow.BaccaratSyncCoin(var, count);
		}

		internal void ShowBetTap(int index) {
			this.controller_bet.ShowBetTap(index);
		}

		internal void BetAreaEnable(bool b) {
			controller_bet_area.BetAreaEnable(b);
		}

		internal void BaccaratVarityWin(Poker.Variety v, int rate, int win) {
			controller_bet_area.BaccaratVarityWin(v, rate, win);
		}

		/// <summary>
		/// Closes overlays, shows the result panel and only then fills it with the winner, the
		/// banker result and the most list.
		/// </summary>
		internal void BaccaratResult(DataNameCoinAvatar win, DataNameCoinAvatar win_banker, DataNameCoinAvatar[] most) {
			CloseOthers();
			controller_result.Show();
			controller_result.SetResult(win, win_banker, most);
		}
		public void BaccaratResultHide()
        {
			controller_result.Hide();
        }
		internal void BaccaratResultSpecial(bool p) {
			controller_result.BaccaratResultSpecial(p);
		}

		internal void BaccaratVarityNobet(Poker.Variety v) {
			this.controller_bet_area.BaccaratVarityNobet(v);
		}

		/// <summary>
		/// Splits four callbacks: OnStat and OnBankerUser go to the user controller, while the
		/// slider and banker-action callbacks go to the banker controller.
		/// </summary>
		internal void RegistBanker(Action OnStat, Action OnBankerUser, Action<float> on_slider,
			Action<int> on_banker_action) {
			controller_user.RegistBanker(OnStat);
			controller_user.RegistBankerUser(OnBankerUser);
			controller_banker.RegistFun(on_slider, on_banker_action);
		}

		/// <summary>
		/// The stats view is shown and its animation started before the history data is set.
		/// </summary>
		internal void BaccaratStat(StateHis[][] stat) {
			view_stat.Show();
			view_stat.PlayAnim();
			view_stat.SetStat(stat);
		}

		/// <summary>
		/// Shows through the controller but plays the animation on the view itself.
		/// </summary>
		internal void BaccaratBankerShow() {
			controller_banker.Show();
			view_banker.PlayAnim();
		}

		internal void BaccaratBankerOperate(DataNameCoinAvatar[] queue, bool p) {
			controller_banker.SetBankers(queue);
			controller_banker.SetUserInQueue(p);
		}

		internal void TuichuOrXiazhuang(bool isBanker, bool canoff, bool canslide) {
			view_banker.TuichuOrXiazhuang(isBanker, canoff, canslide);
		}

		internal void BaccaratBankerState(bool p1, string p2) {
			controller_banker.SliderState(p1, p2);
		}

		internal void BaccaratSetBankerDairu(string p) {
			view_banker.SetBankerDairu(p);
		}

		internal void BaccaratBanker(string name, int coin, string icon) {
			controller_user.SetBanker(name, coin, icon);
		}

		internal void BaccaratUserCoin(int coin) {
			controller_user.BaccaratUserCoin(coin);
		}

		internal void BaccaratUserName(string name) {
			controller_user.BaccaratUserName(name);
		}

		internal void BaccaratBankerHint(string p) {
			controller_banker.BaccaratBankerHint(p);
		}

		internal void BaccaratBankerMoney(int p) {
			controller_user.SetBankerMoney(p);
		}

		internal void ShowBetHint(string p) {
			controller_bet_area.ShowBetHint(p);
		}

		/// <summary>
		/// Reads view_user indexes 0 to 7 into the seat array, then index 8 and index 9 separately,
		/// and takes the banker from its own getter. The four results are bundled into one
		/// GameSeatsTransform.
		/// </summary>
		public GameSeatsTransform GetAllSeatTransform() {
			Transform[] t = new Transform[8];
			for (int i = 0; i < 8; i++) {
				t[i] = view_user.GetUserTransform(i);
			}
			Transform tself = view_user.GetUserTransform(8);// 获得自己
			Transform noSeat = view_user.GetUserTransform(9);// 获得没有位置的用户
			Transform gBanker = view_user.GetBankerTransform();// 庄家位置

			return new GameSeatsTransform() {
				seatsTrans = t,
				noneSeat = noSeat,
				banker = gBanker,
				self = tself,
			};
		}

		public void SetBtnBankerSprite(bool isBanker) {
			view_user.SetBtnBankerSprite(isBanker);
		}

		/// <summary>
		/// Inserts text only when a RollScreen is assigned; Unity's object-to-bool check is false
		/// for a missing or destroyed object.
		/// </summary>
		internal void SetRollScreenText(string text) {
			if (RollScreen) {
				RollScreen.InsertText(text);
			}
		}
		internal void HideRollScreen() {
			this.RollScreen.HideRollScreen();
		}

		internal void SyncSpeaker(int speaker) {
		}

		internal void OnReguarGiftValue(bool b, int p) {
			this.view_gift.OnReguarGiftValue(b, p);
		}

		/// <summary>
		/// A clock of -1 or lower hides the gift view. Any other value shows it and passes the
		/// clock on: -1 hides it, while 0 or 12.5 show it.
		/// </summary>
		internal void TimerUpdate(float clock) {
			if (clock <= -1) {
				view_gift.Hide();
			}
			else {
				view_gift.Show();
				view_gift.TimerUpdate(clock);
			}
		}
		/// <summary>
		/// The pressed button's GameObject is looked up first so Store, Help, Chat and History can
		/// hand it to the panel they open. Every click plays the same sound before the switch, and
		/// types without a case only play that sound.
		/// </summary>
		void BottonAction(ZJHButtonType type) {

			GameObject go = view_button.getButtonByType(type);
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
			switch (type) {
				case ZJHButtonType.Store:
					GlobalUI.instance.isPlayingGame = true;
					GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
					StoreUIView.lastFousObj = go;
					break;
				case ZJHButtonType.Help:
					view_help.PlayAnim();
					view_help.setBackObj(go);
					break;
				case ZJHButtonType.Chat:
					GlobalUI.instance.ShowTrumpet(null);
					TrumpetUIView.lastFocusGameObject = go;
					break;
				case ZJHButtonType.Exit: {
						GlobalUI.instance.EscapeGame(fun_quit);
					}
					break;
				case ZJHButtonType.History:
					// History does not show view_stat here: it runs fun_stat, and view_stat is
					// shown when BaccaratStat is called.
					fun_stat();
					view_stat.setBackObj(go);
					break;
			}
		}

		internal void RegistStat(Action OnStat) {
			fun_stat = OnStat;
		}

		internal void RegistQuit(Action<bool> fun) {
			fun_quit = fun;
		}

		internal void BaccaratFlowTable(Poker.Variety[] variety, int[] mul, Callback callback) {
		}

		internal void BaccaratFlowUser(Poker.Variety[] variety, int[][] seat, int[][] shunt, int pump, Callback callback) {
		}

		internal void BaccaratFlowBanker(Poker.Variety[] variety, int pumping, Callback over) {
		}
	}
}
