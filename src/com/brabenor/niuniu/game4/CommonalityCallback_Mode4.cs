/*
 * Handles account, connection, broadcast and tutorial callbacks from the shared commonality layer
 * while this game mode runs. Many callbacks have empty bodies. The rest either forward to the
 * IBullClient given through SetBullClient or update GlobalObject and GlobalUI state. Logout, lost
 * or failed connections, handshake failure and another login all end in BackToMenu, which closes
 * boxes, stops the music and calls GlobalObject.BackToMenu. SetBullClient must be called before
 * OnReguarGiftValue, the two-argument OnSyncMoney or OnBroadcast, because those dereference the
 * client.
 */
using com.brabenor.socket;
using com.brabenor.tool;
using com.brabenor.ui;
using com.brabenor.account;
using com.brabenor.commonality;
using com.brabenor.fish.ui;
using com.brabenor.commonality.protocol;
using com.brabenor.commonality.inter;
namespace com.brabenor.niuniu.game4 {
	/// <summary>
	/// 普通
	/// </summary>
	public class CommonalityCallback_Mode4 : ICommonalityCallback {
		/// <summary>
		/// Null until SetBullClient is called.
		/// </summary>
		IBullClient m_bullCilent;

		public CommonalityCallback_Mode4() {

		}

		public void SetBullClient(IBullClient bc) {
			this.m_bullCilent = bc;
		}

		/// <summary>
		/// 金币发生变化
		/// </summary>
		/// <param name="user_money">User money.</param>
		public void OnSyncMoney(GameMoney user_money) {
		}

		public void OnReguarGiftClock(float clock, bool end) {
		}

		public void OnReguarGiftValue(bool b, int p) {
			m_bullCilent.OnReguarGiftValue(b, p);
		}

		/// <summary>
		/// 参见获取基金变化协议
		/// </summary>
		public void OnSyncAccount(GameAccount account) {
		}

		public void OnRelief(bool p) {
		}

		/// <summary>
		/// 首冲金额
		/// </summary>
		public void OnFirstGift(FirstPayState state) {

		}

		public void OnOptionChange() {

		}

		/// <summary>
		/// 我要登出游戏
		/// </summary>
		public void OnLogout() {
			// The logout event is recorded before OnConnect(Lost) takes the default branch, which
			// clears isOnConnect and returns to the menu.
			GlobalObject.fsb_evt = FishSocketBackEvent.OnLogout;
			OnConnect(SocketEvent.Lost);
		}

		public void OnLoginFail() {
			OnConnect(SocketEvent.ErrorConnect);
		}

		public void OnHankShake(GameAccount account_hand) {
		}

		/// <summary>
		/// Raises the connect event.
		/// </summary>
		/// <param name="evt">Evt.</param>
		public void OnConnect(SocketEvent evt) {
			// Connected marks the link as up, and Connecting and Connect change nothing. Every
			// other event, including Lost and ErrorConnect, marks it down and returns to the menu.
			switch (evt) {
				case SocketEvent.Connected:
					// 游戏中的连接处理
					GlobalObject.isOnConnect = true;
					break;
				case SocketEvent.Connecting:
					break;
				case SocketEvent.Connect:
					break;
				default:
					GlobalObject.isOnConnect = false;
					BackToMenu();
					break;
			}
		}

		/// <summary>
		/// 要求同步账户金币数目
		/// </summary>
		/// <param name="user_money">User money.</param>
		public void OnSyncMoney(GameMoney user_money, SyncType type) {
			// The game client is updated first, then the global exercise switch, the money display
			// and the trumpet count taken from rmb.
			this.m_bullCilent.SyncMyMoney(user_money);
			GlobalUI.instance.OpenExerciseSwitch(type);

			GlobalUI.instance.SetUerMoney(user_money);
			GlobalUI.instance.SetTrumpetMessageNumber(user_money.rmb);
		}

		void BackToMenu() {
			GlobalUI.instance.CloseAllBox();
			GlobalObject.instance.sound.StopBGM();
			GlobalObject.instance.BackToMenu();
		}

		/// <summary>
		/// Unlike OnLogout, this skips OnConnect: it returns to the menu first, then records the
		/// event and clears isOnConnect.
		/// </summary>
		public void OnAnotherLogin() {
			this.BackToMenu();
			GlobalObject.fsb_evt = FishSocketBackEvent.OnAnotherLogin;
			GlobalObject.isOnConnect = false;
		}

		void OnAnotherLoginCheck(MessageBox box, params object[] objs) {
			box.Destroy();
		}

		public void OnHankShakeFail() {
			this.OnConnect(SocketEvent.ErrorConnect);
		}

		public void OnPause() {

		}

		public void OnResume() {
		}

		public void OnUnreadMessage(int unread_msg) {
		}

		public void OnNewGamer(bool p) {
		}

		public void OnSyncSpeaker(int speaker) {
			GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Sync_Money);
		}

		/// <summary>
		/// The same broadcast text goes to the table's roll screen through the client and to the
		/// global trumpet message together with param.
		/// </summary>
		public void OnBroadcast(string broadcast, string param) {
			m_bullCilent.SetRollScreenText(broadcast);
			GlobalUI.instance.SetTrumpetMessage(broadcast, param);
		}

		public void OnPirateBroadCast(PriateEvent priate_event) {
		}

		public void OnReliefQuery(bool result, bool claimed, int watermark) {
		}

		public void OnGameInfo(PayloadGameInfo gameinfo) {
		}

		public void OnTaskFinishCheck(bool p) {
			GlobalUI.flag_switch.switch_task = p;
		}

		public void OnSyncTurret(string turret) {

		}

		public void OnSyncExtConfig(PayloadGameInfo.ExtConfig ext_config) {

		}

		public void OnUIViewState(bool b, CommonalityAction ation, GameMoney user_money) {

		}

		/// <summary>
		/// Opens the money store only for FunFishMoneyNotEnough with id 0; other ids and types are
		/// ignored.
		/// </summary>
		public void OnTutorialCallBack(TutorialType type, int id) {
			if (type == TutorialType.FunFishMoneyNotEnough) {
				if (id == 0) {
					GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
				}
			}
		}

		public void OnSyncPower(bool guizu) {

		}

		public void OnTreasureGame(string id) {

		}

		public void OnPearlTableGame(int time) {

		}

		public void OnSyncTurretRank(com.brabenor.commonality.SyncTurretRankEvent event_, int pao_mul) {
		}

        public void SetGuideActive(ArrowGuideType type, bool active)
        {
        }
    }
}
