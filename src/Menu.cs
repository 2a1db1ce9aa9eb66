/*
 * Runs the lobby scene: it either shows the account login or restores the lobby after a game, then
 * reacts to server and commonality callbacks for the rest of the scene's life. Start picks the
 * path from the static flags GlobalObject.isStartGame and fsb_evt plus the socket's last event. A
 * fresh login goes ShowLogin, OnLogin, OnStartLogin (handshake), OnHankShake (store account,
 * request GameInfo), then OnGameInfo, which hides login, shows the lobby and stops the timeout
 * timer. BackLogin is the common reset: it clears isOnConnect and isIntoGame and disables
 * login_timer. Currency changes go through the global UerMoney first and then the menu display.
 */
using UnityEngine;
using com.brabenor.socket;
using com.brabenor.account;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.fish;
using com.brabenor.commonality;
using com.brabenor.commonality.protocol;
using com.brabenor.fish.protocal;
using com.brabenor.fish.protocol;
using com.brabenor.lobby;
using com.brabenor.tool.timer;
using System;
using com.brabenor.fish.ui;
using com.brabenor.commonality.inter;
using com.brabenor.protocol.fish;
public class Menu : MonoBehaviour, com.brabenor.commonality.ICommonalityCallback
{
	/// <summary>
	/// Tag passed to every TestTool.Log call in this class.
	/// </summary>
	public const string tag_menu = "menu_tag";
	/// <summary>
	/// Built in Start around the global socket and this menu; it maps server command ids to the
	/// handlers registered in Start and is destroyed in OnDestroy.
	/// </summary>
	public MenuClient client;
	[SerializeField]
    private MenuUIManager menu_ui;
	[SerializeField]
	private UIRollScreen roll_screen;
	[SerializeField]
	private MenuFishAnim fish_anim;
	/// <summary>
	/// Assigned in Start and overwritten by each Menu that starts; OnSyncMoney calls
	/// SendActivityGifiNottce through it.
	/// </summary>
	public static Menu instance;
	/// <summary>
	/// Written only by SetGameMode and read by StartGame; until SetGameMode runs it holds the
	/// enum's zero value.
	/// </summary>
	private GameInfo.Mode mode;
	/// <summary>
	/// Stored by SetTableID and returned unchanged by GetSelectTable.
	/// </summary>
	private string table_id;
	[NonSerialized]
	public SocketThread socket;
	/// <summary>
	/// Set by StartGame so that a second StartGame call does nothing, and so the back key cannot
	/// return to login while a game is being entered; only BackLogin clears it.
	/// </summary>
	private bool isIntoGame;
	/// <summary>
	/// Lets only one Sync_vip request through OpenCommonalityUI; OnGameInfo resets it so each new
	/// game info allows one more.
	/// </summary>
	private bool gift_apply;
	private bool miraclecard_ing =false;
	/// <summary>
	/// Built in Start with OnHankShakeFail as its callback and autoback_login_time as its length;
	/// OnLoginConnect resumes or disables it, Update ticks it, and BackLogin and OnGameInfo disable
	/// it.
	/// </summary>
	private MyTimer login_timer;
	/// <summary>
	/// 登录超时后自动返回时间
	/// </summary>
	[SerializeField]
	private float autoback_login_time=10;
	

	/// <summary>
	/// Any positive count turns mail on and zero or a negative count turns it off; the result is
	/// kept in the shared switch and then applied to the lobby mail flag.
	/// </summary>
	void ICommonalityCallback.OnUnreadMessage (int unread_msg)
	{
		if(unread_msg >0)
		{
			GlobalUI.flag_switch.switch_mail = true;
		}
		else
		{
			GlobalUI.flag_switch.switch_mail = false;
		}						
		menu_ui.flags.FlagMailActive(GlobalUI.flag_switch.switch_mail);
	}
	void Start ()
	{
		// Assigned before any handler is registered, because OnSyncMoney reaches
		// SendActivityGifiNottce through instance.
		instance = this;
		// Created here and nowhere else, so OnLoginConnect, Update and BackLogin check it for null
		// in case they run before Start.
		login_timer = new MyTimer(OnHankShakeFail,autoback_login_time, MyTimer.TimerType.Normal);
		client = new MenuClient(this,GlobalObject.instance.socket);
		// Each call ties a server command id to a handler below; each handler reads its payload
		// from objs[1].
		client.Regist((int)SDKCMD_RESP.ACTIVITY_GIFT_NOTICE_RESP, ActivityGifiNottce,false);
        client.Regist((int)S2CCMD_FISH.CBTTABLE_OPEN_OK, OnCbTTableOpneOk, false);
        client.Regist((int)S2CCMD_FISH.CBTTABLE_OPEN_ERR, OnCBTTableOpenErr, false);
		GlobalObject.instance.PlayGameBgMusic(BackGrourdType.Lobby);
		// Makes the ICommonalityCallback methods below receive events; OnDestroy clears this with
		// null.
		GlobalUI.instance.com.RegistCallback(this);
		Debug.Log("menu start :"+GlobalObject.isStartGame);
		// isStartGame is static and set by OnStartLogin, so a menu reloaded after a session takes
		// the restore branch, while the first load shows the login.
		if (GlobalObject.isStartGame) {
			SocketEvent evt = GlobalObject.instance.socket.GetLastEvent();
			TestTool.Log(tag_menu,"-----Start------GlobalObject.isStartGame = "+GlobalObject.isStartGame + "----evt="+evt );
			// Checked in this order: a recorded logout or connect timeout always returns to login;
			// then a socket event other than success; only success restores the lobby. With evt
			// None and fsb_evt Login, none of the branches acts.
			if(GlobalObject.fsb_evt == FishSocketBackEvent.OnLogout || GlobalObject.fsb_evt == FishSocketBackEvent.Connect_Timeout)
			{
				BackLogin();
				if(GlobalObject.fsb_evt == FishSocketBackEvent.Connect_Timeout)
				{
					GlobalUI.instance.ShowSingleMessage(0);
				}
			}else if (evt != SocketEvent.Connect_Sucess) {
				if(GlobalObject.fsb_evt == FishSocketBackEvent.OnAnotherLogin)
				{					
					// Cleared before the dialog so that a later Disconnected or Connect_Reset in
					// OnConnect does not also call BackLogin.
					GlobalObject.isOnConnect = false;
					GlobalUI.instance.ShowSelectMessageAnotherLogin(new CallbackSelect(OnConfirmClick, null),false);
				}else if(evt != SocketEvent.None)
				{
				BackLogin();
				GlobalUI.instance.ShowSingleMessage(0);
				}
			}else {	
				TestTool.Log(tag_menu,"------Menu--Connect_Sucess----");
				// The display is filled from the stored money at once, then Sync_Money asks for
				// fresh values.
				menu_ui.SetGameMoney(new GameMoney(GlobalUI.instance.UerMoney));
				OpenCommonalityUI(CommonalityAction.Sync_Money);
				// Daily, weekly and VIP race modes reopen the race view for that type; every other
				// mode returns to the plain lobby.
				if(GamoModeAndSelectType.GameMode2SelectType(GlobalObject.instance.GameMode) == UISelectGameButtonView.SelectType.Race_Daily
				   || GamoModeAndSelectType.GameMode2SelectType(GlobalObject.instance.GameMode)== UISelectGameButtonView.SelectType.Race_Week
				   ||GamoModeAndSelectType.GameMode2SelectType(GlobalObject.instance.GameMode)== UISelectGameButtonView.SelectType.Race_Vip)
				{
					MenuUIManager.instance.ShowRace(GamoModeAndSelectType.GameMode2SelectType(GlobalObject.instance.GameMode));
				}else{
					 menu_ui.ShowLobby(GlobalObject.instance.GetCurrentAccount());
				}
               
				menu_ui.SetAccount(GlobalObject.instance.GetCurrentAccount());	
				menu_ui.SetFirstPay(GlobalUI.first_pay_state);
				// Goes through the local OpenCommonalityUI, so the gift_apply guard applies.
				OpenCommonalityUI(CommonalityAction.Sync_vip);
				OpenCommonalityUI(CommonalityAction.TurretData);
				SendActivityGifiNottce();
				// Reapplies the VIP, rich and lock settings from the game info already held by the
				// commonality layer, as a server push to OnSyncExtConfig would.
				OnSyncExtConfig(GlobalUI.instance.com.GetGameInfo().ext_config);
				if(GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_NEW_BEE){
					//显示评价系统
					GlobalUI.instance.com.Evalute();
				}
                //实体券兑换引导福利券兑换
                if (GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.NewBeeEnd)
                {
                    // After the newbee steps end, the exchange tutorial is offered when the switch
                    // is on, coupons are above zero and TutorialTipOffState reports false for it;
                    // otherwise the knapsack tutorial when that one reports false.
                    if (GlobalObject.g_switch.exchange_switch && GlobalUI.instance.UerMoney.coupon > 0 && !TutorialUIManager.TutorialTipOffState(TutorialType.CMTZ))
                    {
                        
                        TutorialUIManager.ShowTutorialBack(new Action<TutorialType, int>(OnTutorialCallBack), TutorialType.CMTZ);
                    }
                    //背包引导
                    else if (!TutorialUIManager.TutorialTipOffState(TutorialType.Knapsack))
                    {
                        TutorialUIManager.ShowTutorialBack(new Action<TutorialType, int>(OnTutorialCallBack), TutorialType.Knapsack);
                    }
                }
                //经典场引导
                else if (GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.RageFishEnd)
                {
                    // Selects the classic mode button before the Normal tutorial, whose result
                    // OnTutorialCallBack handles by raising the state to NormalStart and selecting
                    // Game2.
                    menu_ui.HomeModeSelectButton(LobbyHomeModeUIView.ButtonType.JingDianMoshi);
                    TutorialUIManager.ShowTutorialBack(new Action<TutorialType, int>(OnTutorialCallBack), TutorialType.Normal);
                }

                

			}			
		} else {
			ShowLogin();
		}	
	}
	public void SwitchForIsShiledPlayForPhone(string code)
	{
		menu_ui.SwitchForIsShiledPlayForPhone(code);
	}
	/// <summary>
	/// Needs a current account, because its id goes into the header with the game id and cmd; when
	/// the global socket test fails the packet is dropped with no error.
	/// </summary>
	public void SendData (string data,ushort cmd)
	{
		GameAccount account = GlobalObject.instance.GetCurrentAccount ();
		PayloadHead ph = new PayloadHead (account.id, GlobalObject.instance.Game_ID, cmd);
		PayloadString ps = new PayloadString(data);
		TestTool.Log(tag_menu,"-SendData-----------GlobalObject.instance.socket="+GlobalObject.instance.socket +"---data="+data+"--ps="+ps);
		if (GlobalObject.instance.socket) {
			GlobalObject.instance.socket.SendData (ProtocolEx.GetData (ph, ps));
		}

	}
	/// <summary>
	/// 用户领取订单活动通知
	/// </summary>
	private void ActivityGifiNottce(params object[] objs){
		// objs[1] must be a PayloadExercise, or exercise is null and the next line throws; only
		// show == 1 turns the flag on, and nothing in this handler turns it off.
		PayloadExercise exercise = objs [1] as PayloadExercise;
		// 有免费的活动则 显示
		if (exercise.show == 1) {
			menu_ui.flags.FlagExerciseActive(true);
		}
		
	} 

    private void OnCbTTableOpneOk(params object[] objs)
    {
        TestTool.Log(tag_menu, "OnCbTTableOpneOk");
        // Enters the treasure room only when OnTreasureGame stored a non-empty id; the mode is set
        // first because StartGame builds its GameInfo from it.
        if (!string.IsNullOrEmpty(GlobalObject.instance.curr_treasure_id))
        {
            SetGameMode(GameInfo.Mode.ROOM_TYPE_TREASURE);
            StartGame();
        }
        //自动进入宝藏房
    }

    private void OnCBTTableOpenErr(params object[] objs)
    {
        // A null or empty message is only logged and shows nothing.
        PayloadString ps = objs[1] as PayloadString;
        TestTool.Log(tag_menu, "OnCBTTableOpenErr=" + ps.p);
        if (!string.IsNullOrEmpty(ps.p))
        {
            GlobalUI.instance.ShowMessage(ps.p);
        }
    }

	//发送玩家登录是否收到活动信息
	public void SendActivityGifiNottce(){
		// With the exercise switch off no request is sent and the flag is hidden, so the flag can
		// only appear through ActivityGifiNottce while the switch is on.
		if (GlobalUI.flag_switch.switch_exercise) {
		GameAccount account = GlobalObject.instance.GetCurrentAccount ();
		GameConfig game_config = AccountManager.instance.game_config;
		PayloadHead ph = new PayloadHead (account.id, GlobalObject.instance.Game_ID, (ushort)SDKCMD_REQ.ACTIVITY_GIFT_NOTICE_REQ);
		PayloadExercise pl_active = new PayloadExercise();
		pl_active.agent = game_config.agent;
		pl_active.client_version =game_config.ClientVersion;
		if (GlobalObject.instance.socket) {
			GlobalObject.instance.socket.SendData (ProtocolEx.GetData (ph, pl_active));
		}
	}else{
		menu_ui.flags.FlagExerciseActive(false);
	}
	}
	
	
	private void ShowLogin ()
	{
		Debug.Log("ShowLogin");
		TestTool.Log (tag_menu, "--menu---------Start-----------");
		// Replaces any stored OnLogout or Connect_Timeout value, which Start would otherwise treat
		// as a forced return to login.
		GlobalObject.fsb_evt = FishSocketBackEvent.Login;
		// OnLogin receives the chosen account; OnLoginConnect shows or hides the connect indicator
		// while login runs.
		AccountManager.instance.Show(OnLogin,GlobalUI.instance.com.GetPlatform(),OnLoginConnect);
	}


	/// <summary>
	/// The timeout timer runs only while the connect indicator is shown: showing resumes it and
	/// hiding disables it.
	/// </summary>
	public void OnLoginConnect(bool show,string text){
		if(show)
		{
			GlobalUI.instance.com.ShowConnect(show,text);
			if(login_timer!=null)
			{
				login_timer.ResumeTimerEnabled();
			}
		}else{
			GlobalUI.instance.com.ShowConnect(show,string.Empty);
			if(login_timer!=null)
			{
				login_timer.TimerEnabled = false;
			}
		}
	}
	void Update ()
	{
		// One box is closed per press, checked in this order; an open message box exits the game
		// at once, and only with no box or tutorial shown does the key lead back to login.
		if (GamePadUtils.IsBackKeyDown ()) {
			if(GlobalUI.instance.com.isMessageBoxShown())
			{
               // 不是暂时 回到登录页  而是直接退出
               GlobalUI.instance.ExitGame ();
               // The early return skips menu_ui.OnUpdate and the login timer tick for this frame.
               return;
			}
			else
			if (GlobalUI.instance.com.hasBoxShown()) {
				GlobalUI.instance.com.closeBox();
			}else if( GlobalUI.instance.ui_manager.isBoxShown()){
				GlobalUI.instance.ui_manager.closeBox();
			}else if(MenuUIManager.instance.haseBoxShown()){
				MenuUIManager.instance.closeBox();
			} else if (!TutorialUIManager.isShown ()) {
				// In the Login state Exit is called first, and only a false result leads back to
				// login; in the Menu state the key is ignored once StartGame has run.
				if (GlobalObject.fish_game_state == FishGameState.Login && !GlobalUI.instance.com.Exit ()) {
					menu_ui.OnHandBackLogin ();
				} else if (GlobalObject.fish_game_state == FishGameState.Menu && !isIntoGame) {
					menu_ui.OnHandBackLogin ();
				}
			}
		}
		menu_ui.OnUpdate (Time.deltaTime);
		if(login_timer!=null)
		{
			login_timer.OnUpdate ();
		}
	}
	void OnDestroy ()
	{
		// Clears the callback registration made in Start or OnStartLogin and releases the handlers
		// registered on client.
		GameAnalytics.LevelEnd ("20");
		GlobalUI.instance.com.RegistCallback(null);
		client.Destroy();
	}
	internal void OnLogin (GameAccount account, int error, string msg)
	{
		TestTool.Log (tag_menu, "----OnLogin----------account=" + account);
		// A null account does nothing, so a failed login leaves the login view as it is.
		if(account!=null)
		{
		OnStartLogin (account);
		}
	}
	internal void OnStartLogin(GameAccount account)
	{
		// isStartGame makes a later Start take the restore branch; the callback is registered
		// again before the handshake so that its results reach this menu.
		GlobalObject.isStartGame = true;
		GlobalObject.fsb_evt = FishSocketBackEvent.Login;
		GlobalUI.instance.com.RegistCallback(this);
		GlobalUI.instance.com.RequestHandShack (GlobalObject.instance.socket,account, AccountManager.instance.game_config);

	}
	internal void OnConnectOver (bool p)
	{
		TestTool.Log (tag_menu,"OnConnectOver:"+p);
		// A false result leaves the loading view shown.
		if(p)
		{
			GlobalUI.instance.com.HideLoading();
		}
	}
	internal void OpenCommonalityUI (CommonalityAction action)
	{
		// Any action other than Sync_vip always passes; Sync_vip passes only while gift_apply is
		// false and then sets it. Example: Start sends Sync_vip, and a second Sync_vip is skipped
		// until OnGameInfo resets gift_apply.
		if(action != CommonalityAction.Sync_vip || (action == CommonalityAction.Sync_vip && !gift_apply))
		{
			if(action == CommonalityAction.Sync_vip)
			{
				gift_apply = true;
			}
			GlobalUI.instance.OpenCommonalityUI (action);
		}
	}
	internal void ShowHelp (Action<bool> fun_show)
	{
        TestTool.Log(tag_menu, "------Menu--ShowHelp--");
        GlobalUI.instance.ShowHelp (fun_show);
   
    }
	internal void SetGameMode (GameInfo.Mode mode)
	{
		// Room_ID is derived from the mode here, so SetGameMode must run before StartGame.
		this.mode = mode;
		GlobalObject.instance.Room_ID = GameInfo.GetModeString(this.mode);
	}

	internal void SetTableID (string p)
	{
		table_id = p;
	}
	internal string GetSelectTable(){
		return table_id;
	}
	internal void StartGame ()
	{
		// Repeated calls, such as from CBTTABLE_OPEN_OK and the lobby, start only one game until
		// BackLogin clears isIntoGame.
		if(!isIntoGame)
		{
			isIntoGame = true;

			GameInfo game_info = new GameInfo(mode);
			GlobalObject.instance.StartGame(game_info);
			// NEW_BEE maps to Game1, normal and the three match modes to Game2, THOUSAND to Game3
			// and 10000 to Game4; any other mode, such as treasure or pearl table, leaves
			// pre_select_game unchanged.
			if(mode == GameInfo.Mode.ROOM_TYPE_NEW_BEE){
				GlobalUI.pre_select_game = UISelectGameButtonView.SelectType.Game1;
			}else if(mode == GameInfo.Mode.ROOM_TYPE_NORMAL || mode == GameInfo.Mode.ROOM_TYPE_DAILYMATCH|| mode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH
			        || mode == GameInfo.Mode.ROOM_TYPE_VIPMATCH
			        ){
				GlobalUI.pre_select_game = UISelectGameButtonView.SelectType.Game2;
			}else if(mode == GameInfo.Mode.ROOM_TYPE_THOUSAND){
				GlobalUI.pre_select_game = UISelectGameButtonView.SelectType.Game3;
			}else if(mode == GameInfo.Mode.ROOM_TYPE_10000){
				GlobalUI.pre_select_game = UISelectGameButtonView.SelectType.Game4;
			}
			
			
			TestTool.Log (tag_menu,"------------StartGame-----------");
		}
	}
	internal void AddMoney(int add,bool play)
	{
		// A new GameMoneyS is built from the stored values and only its money is changed. Example:
		// 500 money with add 200 stores 700, and rmb and coupon stay the same; a negative add
		// lowers the value and nothing bounds it.
		GameMoneyS money = GlobalUI.instance.UerMoney;
		GameMoneyS user_money = new GameMoneyS (money.money, money.rmb, money.coupon);
		user_money.money += add;
		GameMoney game_money = new GameMoney (user_money);
		GlobalUI.instance.SetUerMoney(game_money);
		menu_ui.SetGameMoney(game_money);
		if(play)
		{
			menu_ui.PlayScaleAnim(AwardType.Money);
		}
	}
	/// <summary>
	/// Same steps as AddMoney, applied to rmb with the RMB scale animation.
	/// </summary>
	internal void AddRmb(int add,bool play)
	{
		GameMoneyS money = GlobalUI.instance.UerMoney;
		GameMoneyS user_money = new GameMoneyS (money.money, money.rmb, money.coupon);
		user_money.rmb += add;
		GameMoney game_money = new GameMoney (user_money);
		GlobalUI.instance.SetUerMoney(game_money);
		menu_ui.SetGameMoney(game_money);
		if(play)
		{
			menu_ui.PlayScaleAnim(AwardType.RMB);
		}
	}
	/// <summary>
	/// Same steps as AddMoney, applied to coupon with the Coupon scale animation.
	/// </summary>
	internal void AddCoupon(int add,bool play)
	{
		GameMoneyS money = GlobalUI.instance.UerMoney;
		GameMoneyS user_money = new GameMoneyS (money.money, money.rmb, money.coupon);
		user_money.coupon += add;
		GameMoney game_money = new GameMoney (user_money);
		GlobalUI.instance.SetUerMoney(game_money);
		menu_ui.SetGameMoney(game_money);
		if(play)
		{
			menu_ui.PlayScaleAnim(AwardType.Coupon);
		}
	}

	private void StartReceiveRelie ()
	{
		GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Relief);
	}

	public void OnSyncMoney (GameMoney user_money, SyncType type)
	{
		TestTool.Log (tag_menu, "-----menu------OnSyncMoney-----------type= " + type+"---user_money="+user_money.money);
		// The exercise switch is updated for every sync type before anything else.
		GlobalUI.instance.OpenExerciseSwitch(type);
		// A Pay sync asks for the activity notice again through instance.
		if(type == SyncType.Pay)
		{
			instance.SendActivityGifiNottce();
		}
		// Only Start and Pay overwrite the stored money and the display; other types only refresh
		// the locks, the button state and the trumpet count.
		if (type == SyncType.Start||type ==SyncType.Pay) {
			GlobalUI.instance.SetUerMoney(user_money);
			menu_ui.SetGameMoney(user_money);
		}
		menu_ui.SetButtonLockNormalActive(user_money);//根据 menu_ui activity_state 等当前状态 控制是否显示高级场和千脚场的锁
		menu_ui.SetRaceButtonLockNormalActive(user_money);
        // Button state is set from money only after the newbee steps have ended.
        if(GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.NewBeeEnd)
		    menu_ui.InitButtonState(user_money.money);
		// The rmb count is what feeds the trumpet message number.
		GlobalUI.instance.SetTrumpetMessageNumber(user_money.rmb);
	}

	public void OnReguarGiftClock (float clock, bool end)
	{
	}
	public void OnReguarGiftValue (bool b, int p)
	{
	}
	

	public void OnBroadcast (string broadcast,string param)
	{
		// With no roll screen assigned the broadcast is dropped, including the trumpet message.
		if(roll_screen)
		{
			roll_screen.InsertText(broadcast);
			GlobalUI.instance.SetTrumpetMessage(broadcast,param);
		}
	}

	public void OnSyncAccount (GameAccount account)
	{
		menu_ui.SetAccount (account);
		TestTool.Log (tag_menu, "------menu-----OnSyncAccount-----------account= " + account.nickname);
	}

	public void OnReliefQuery (bool p, bool claim, int watermark)
	{
	}

	public void OnRelief (bool p)
	{
    }
	public void OnFirstGift (FirstPayState first_gift)
	{
		// Kept globally so that Start and OnGameInfo can reapply it and SetGuideActive can read
		// it.
		GlobalUI.first_pay_state = first_gift;
		menu_ui.SetFirstPay(first_gift);
		TestTool.Log(tag_menu,"----menu-------OnFirstGift-----------p= "+first_gift);
	}
	

	public void OnOptionChange ()
	{
		GlobalObject.instance.sound.SetVolume (GameOption.bgm, GameOption.sfx);
		TestTool.Log(tag_menu,"----menu-------OnOptionChange-----------");
	}

	public void OnLogout ()
	{
		// fsb_evt is recorded in every case, so a later Start returns to login; BackLogin runs
		// only while still marked connected.
		GlobalObject.fsb_evt = FishSocketBackEvent.OnLogout;
		if(GlobalObject.isOnConnect)
		{
		    BackLogin ();
		}
		TestTool.Log (tag_menu, "--menu---------OnLogout-----------");
	}
	
	public void OnLoginFail ()
	{
		BackLogin ();
		TestTool.Log (tag_menu, "--menu---------OnLoginFail-----------");
	}
	public void OnHankShake (GameAccount account_hand)
	{
		// Marks the menu connected and stores the account before GameInfo is requested.
		GlobalObject.isOnConnect = true;
		menu_ui.SetAccount(account_hand);
		GlobalObject.instance.SetCurrentAccount (account_hand);
		GlobalUI.instance.OpenCommonalityUI(CommonalityAction.GameInfo);
	}
	/// <summary>
	/// Callback of login_timer; BackLogin also disables the timer.
	/// </summary>
	public void OnHankShakeFail(){
		BackLogin ();
		GlobalUI.instance.ShowSingleMessage(0);
	}
	public void OnConnect (SocketEvent evt)
	{
		TestTool.Log (tag_menu, "--menu---------OnConnect-----------"+evt);
		// Only Connect_Sucess marks the menu connected. Reset and Disconnected return to login
		// only while connected, and BackLogin clears that flag, so a second disconnect event does
		// nothing; the other cases are ignored.
		switch (evt) {
		case SocketEvent.Connect_Sucess:
			GlobalObject.isOnConnect = true;
			break;
		case SocketEvent.Communicate_Timeout:
			break;
		case SocketEvent.Connect_Timeout:
			break;
		case SocketEvent.Connect_Reset:
		case SocketEvent.Disconnected:
			if(GlobalObject.isOnConnect)
			{
				BackLogin ();
				GlobalUI.instance.ShowSingleMessage(0);
			}
		break;
			
		case SocketEvent.OnAnotherLogin:
			break;
		}
	}
	public void OnAnotherLogin ()
	{
		TestTool.Log (tag_menu, "--menu---------OnAnotherLogin-----------");
		// Open message boxes are closed before the dialog; isOnConnect is cleared so that later
		// socket events do not call BackLogin.
		if (GlobalUI.instance.isMessageBoxShown ()) {
			GlobalUI.instance.CloseAllBox ();
		}
		GameAnalytics.LevelEnd ("20");
		GlobalObject.isOnConnect = false;
		GlobalUI.instance.ShowSelectMessageAnotherLogin(new CallbackSelect (OnConfirmClick, null),false);
	}

	/// <summary>
	/// true returns to login and false quits the application; the box is destroyed in both cases.
	/// </summary>
	private void OnConfirmClick (SelectMessageBox box, bool type, params object[] objs)
	{
		if(type)
		{
			BackLogin();
		}
		else
		{
			GlobalUI.instance.ApplicationQuit();
		}
		box.Destroy ();
	}

	/// <summary>
	/// Running this twice repeats the same resets and has no further effect on the flags.
	/// </summary>
	private void BackLogin ()
	{
		TestTool.Log (tag_menu, "--menu---------BackLogin-----------");
		GlobalUI.instance.com.ShowConnect(false, string.Empty);
		menu_ui.ShowAccountLogin ();
		GlobalObject.isOnConnect = false;
		isIntoGame = false;
		if(login_timer!=null)
		{
			login_timer.TimerEnabled = false;
		}
		if(roll_screen)
		{
			roll_screen.HideRollScreen();
		}
	}
	public void ReFishAnim ()
	{
		fish_anim.ReFishAnim ();
	}
	public void OnPause ()
	{
	}

	public void OnResume ()
	{
	}

	public void OnNewGamer (bool p)
	{

	}

	private void OnToturialClose (MessageBox box, params object[] objs)
	{
		box.Destroy ();
	}

	public void OnSyncSpeaker (int speaker)
	{
		GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Sync_Money);
	}
    
	public void OnGameInfo (PayloadGameInfo gameinfo)
	{
		// Relies on OnHankShake having stored the current account; its nickname and mobile are
		// read below.
		GameAccount acount = GlobalObject.instance.GetCurrentAccount();

		AccountManager.instance.Hide();
		// Reset so that the next Sync_vip request is sent again.
		gift_apply = false;
		TestTool.Log (tag_menu, "--menu---------OnHankShake-----------" + acount.nickname);
		menu_ui.ShowLobby(acount);
		fish_anim.ReFishAnim ();
		if(login_timer!=null)
		{
			login_timer.TimerEnabled = false;
		}
		// An empty mobile number shows the hint; closing ModifyInfo in OnUIViewState hides it.
		if(string.IsNullOrEmpty(acount.mobile))
		{
		menu_ui.ToturialHintActive(true);
		}
		GlobalObject.g_switch.payload_gameinfo = true;
		GlobalUI.instance.SomeConfigSwitchHideTest(gameinfo);//登录的时候检查开关状态
		// The numeric e8_pirate value is cast straight to PriateEvent.
		GlobalObject.g_switch.pirate_event = (PriateEvent)gameinfo.ext_config.e8_pirate;
        menu_ui.ExchangeSwitchTest(true);
        menu_ui.SetVipData((VIPType)gameinfo.ext_config.e8_vip);
		menu_ui.SetGuizuData(gameinfo.ext_config.e8_rich);
		menu_ui.SetButtonLockVipActive(gameinfo.ext_config.e8_vip);
		menu_ui.LoadStimulationTexture(gameinfo.some_config);
		menu_ui.ShowPirateWandted();
		TutorialUIManager.PirateFight = gameinfo.ext_config.e8_pirate_pwr;
		GlobalUI.instance.subsidies_store.SetLabel(gameinfo.ext_config.e8_quick_pay_item);
		menu_ui.SetFirstPay(GlobalUI.first_pay_state);
		OpenCommonalityUI(CommonalityAction.TurretData);
	}

	public void OnTaskFinishCheck (bool p)
	{
		menu_ui.flags.FlagTaskActive(p);

	}

	public void OnSyncTurret (string turret)
	{
	}

	/// <summary>
	/// Shared by server pushes and by Start's restore path; e8_vip is cast to VIPType for the data
	/// and passed raw to the lock setter.
	/// </summary>
	public void OnSyncExtConfig (PayloadGameInfo.ExtConfig ext_config)
	{
		menu_ui.SetVipData((VIPType)ext_config.e8_vip);
		menu_ui.SetGuizuData(ext_config.e8_rich);
		menu_ui.SetButtonLockVipActive(ext_config.e8_vip);
	}

	public void OnUIViewState (bool b, CommonalityAction ation, GameMoney user_money)
	{
        // The lobby animation follows b for every action except ModifyInfo.
        if (ation != CommonalityAction.ModifyInfo)
        {
            menu_ui.anim_lobby.Play(b);
        }
        if (b)
        {
            // With b true, ModifyInfo first recycles pending coin effects and then hides the hint.
            if (ation == CommonalityAction.ModifyInfo)
            {
                LobbyEffectRemuse();

               

            }
            if (ation == CommonalityAction.ModifyInfo)
            {//实名验证
                menu_ui.ToturialHintActive(false);
            }
            // Sets the flag on menu_ui and switches the music; the b false branch below undoes
            // both for Miracle.
            if (ation == CommonalityAction.Miracle)
            {//神秘卡
                menu_ui.miraclecard_ing = true;
                GlobalObject.instance.PlayGameBgMusic(BackGrourdType.ShenMiKa);//播放神秘卡背景音乐
            }

        }
        else if (!b && ation != CommonalityAction.None && menu_ui.anim_lobby.state_normal && GlobalUI.instance.com != null && GlobalUI.instance.com.GetGameInfo() != null)
        {
            // Differences are taken against the stored values before any update. Example: stored
            // 1000 and incoming 1300 give add_money 300, handed to CreateCoin with AddMoney;
            // incoming 900 writes 900 directly with no effect.
            int add_money = user_money.money - GlobalUI.instance.UerMoney.money;
            int add_rmb = user_money.rmb - GlobalUI.instance.UerMoney.rmb;
            int add_coupon = user_money.coupon - GlobalUI.instance.UerMoney.coupon;
            LobbyEffectManager.StartPointType point_type = LobbyEffectManager.StartPointType.Normal;
            // Knapsack and unlisted actions keep the Normal start point; Turret and Knapsack also
            // request TurretData.
            switch (ation)
            {
                case CommonalityAction.Attendance:
                    point_type = LobbyEffectManager.StartPointType.Attendance;
                    break;
                case CommonalityAction.FirstPay:
                    point_type = LobbyEffectManager.StartPointType.Firstplay;
                    break;
                case CommonalityAction.Guizu:
                    point_type = LobbyEffectManager.StartPointType.GuiZu;
                    break;
                case CommonalityAction.Store:
                    point_type = LobbyEffectManager.StartPointType.Store;
                    break;
                case CommonalityAction.Task:
                    point_type = LobbyEffectManager.StartPointType.Task;
                    break;
                case CommonalityAction.Turret:
                    point_type = LobbyEffectManager.StartPointType.Turret;
                    OpenCommonalityUI(CommonalityAction.TurretData);
                    break;
                case CommonalityAction.VIP:
                    point_type = LobbyEffectManager.StartPointType.Vip;
                    break;
                case CommonalityAction.Miracle:
                    point_type = LobbyEffectManager.StartPointType.Miracle;
                    break;
                case CommonalityAction.Knapsack:
                    OpenCommonalityUI(CommonalityAction.TurretData);
                    break;
            }
            if (add_money > 0)
                LobbyEffectManager.Instance.CreateCoin(AddMoney, add_money, false, point_type, AwardType.Money);
            else if (add_money < 0)
            {
                //强转  给用户的竞币输出  为本身的竞币
                GlobalUI.instance.UerMoney.money = user_money.money;
                menu_ui.SetGameMoney(new GameMoney(GlobalUI.instance.UerMoney));
            }
            if (add_rmb > 0)
                LobbyEffectManager.Instance.CreateCoin(AddRmb, add_rmb, false, point_type, AwardType.RMB);
            else if (add_rmb < 0)
            {
                //强转  给用户喇叭数输出  为本身的喇叭
                GlobalUI.instance.UerMoney.rmb = user_money.rmb;
                menu_ui.SetGameMoney(new GameMoney(GlobalUI.instance.UerMoney));
            }
            if (add_coupon > 0)
                LobbyEffectManager.Instance.CreateCoin(AddCoupon, add_coupon, false, point_type, AwardType.Coupon);
            else if (add_coupon < 0)
            {
                //强转  给用户福利券输出  为本身的福利券
                GlobalUI.instance.UerMoney.coupon = user_money.coupon;
                menu_ui.SetGameMoney(new GameMoney(GlobalUI.instance.UerMoney));
            }
            if (ation == CommonalityAction.Miracle)
            {//神秘卡
                menu_ui.miraclecard_ing = false;
                GlobalObject.instance.PlayGameBgMusic(BackGrourdType.Lobby);//播放正常大厅背景音乐
            }
            // Runs for every action that reaches this branch.
            menu_ui.HideStimulation();
        }
	}
	public void OnPirateBroadCast (PriateEvent pirate_event)
	{
		// Stored globally before the wanted view reads it.
		GlobalObject.g_switch.pirate_event = pirate_event;
		menu_ui.ShowPirateWandted();
	}
	public void OnTutorialCallBack(TutorialType type ,int id){
		// The zero-value type selects Game1 and moves the newbee state one step forward without
		// ever lowering it. Example: a state below PractisepStart becomes PractisepStart, and on
		// the next call it becomes LockFishEnd.
		if(type == default(TutorialType))
		{
            menu_ui.SelectButton(UISelectGameButtonView.SelectType.Game1,true);
            if (GlobalUI.instance.NewbeeState < PayloadGameInfo.NewBeeState.PractisepStart)
            {
                GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.PractisepStart;
            }
            else if (GlobalUI.instance.NewbeeState < PayloadGameInfo.NewBeeState.LockFishEnd) {
                GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.LockFishEnd;
            }
		}
		else if(type == TutorialType.IAOD){
			OpenCommonalityUI(CommonalityAction.VIP);
		}else if(type == TutorialType.NBGB){
			OpenCommonalityUI(CommonalityAction.FirstPay);
		}else if(type == TutorialType.NE&& id ==0){
			GlobalUI.instance.com.RequestPayRich(1);
            
		}else if(type == TutorialType.ExitLobby && id == 1) {
		   
            TutorialUIManager.ShowTutorialBack(new Action<TutorialType, int>(OnTutorialCallBack), TutorialType.ExitLobby2);
        }
        else if (type == TutorialType.ExitLobby2)
        {
            // Returns to login when IsBackToLogin reports true; otherwise Exit is called and only
            // a false result quits the application.
            if (GlobalUI.instance.com.IsBackToLogin())
            {
                menu_ui.BackLogin(true);
            }
            else if (!GlobalUI.instance.com.Exit())
            {
                GlobalUI.instance.ApplicationQuit();
            }
        }
        else if (type == TutorialType.CTM)
        {//神秘卡引导
            GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Miracle);
        }
        else if (type == TutorialType.CMTZ) {//跳转实体兑换
            GlobalUI.instance.ShowWebView(WebViewType.Exchange);
        }
        else if (type == TutorialType.ExitNeverGame) {
            // id 1 opens the ExitLobby2 step; any other id starts a quick game.
            if (id == 1)
            {
                TutorialUIManager.ShowTutorialBack(new Action<TutorialType, int>(OnTutorialCallBack), TutorialType.ExitLobby2);
            }
            else {
                menu_ui.QucklyGame();
            }
        }
        else if (type == TutorialType.Knapsack)
        {//背包
            GlobalUI.instance.OpenCommonalityKnapsack(0);
        }
        else if (type == TutorialType.Normal)
        {
            // Raises the state to NormalStart only when it is lower, then selects Game2.
            if (GlobalUI.instance.NewbeeState < PayloadGameInfo.NewBeeState.NormalStart)
            {
                GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.NormalStart;
            }
            menu_ui.SelectButton(UISelectGameButtonView.SelectType.Game2);
        }
        else if (type == TutorialType.JingDianChang)
        {//经典场
            menu_ui.HomeModeSelectButton(LobbyHomeModeUIView.ButtonType.JingDianMoshi);
        }

    }

    /// <summary>
    /// 奖币回收
    /// </summary>
	public void LobbyEffectRemuse ()
	{
		// Effects are recycled and money is synced again only when SysnMoney reports true.
		if(LobbyEffectManager.Instance.SysnMoney())
		{
			LobbyEffectManager.Instance.RecycleAll();
			if(GlobalUI.instance.com != null)
			{
				GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Sync_Money);
			}
		}
	}
	public void OnSyncPower (bool guizu)
	{
	}



	public void OnTreasureGame (string id)
	{
        // An empty id is ignored; a stored id is what lets OnCbTTableOpneOk enter the treasure
        // room.
        if (!string.IsNullOrEmpty(id))
        {
            GlobalObject.instance.curr_treasure_id = id;
            menu_ui.OnGameSelect(GameInfo.Mode.ROOM_TYPE_TREASURE,false);
        }
	}

    public void OnPearlTableGame(int time)
    {
        // The duration is stored before the mode is selected, and time is not checked.
        GlobalObject.pearl_table_duration = time;
        menu_ui.OnGameSelect(GameInfo.Mode.ROOM_TYPE_PEARL_TABLE,false);
    }

    public void OnSyncTurretRank(SyncTurretRankEvent event_, int pao_mul)
	{
	}
    /// <summary>
    /// 设置提示箭头是否显示
    /// </summary>
    /// <param name="type"></param>
    /// <param name="active"></param>
	public void SetGuideActive(ArrowGuideType type,bool active){
		bool result = false;


        // The DuanWeiShengJi arrow shows only when active and first pay is Complete, and every
        // other type follows active. Example: active true with first pay not complete hides it.
        if (type == ArrowGuideType.DuanWeiShengJi)
        {
            if (active && GlobalUI.first_pay_state == FirstPayState.Complete)
            {
                result = true;
            }
        }
        else
        {
            result = active;
        }
		ShowArrowGuide(type,result);
	}
	
	/// <summary>
	/// 显示某个类型的箭头指示 激活  ArrowGuideType
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="show">If set to <c>true</c> show.</param>
	private void ShowArrowGuide(ArrowGuideType type,bool show){
		// true shows the arrow for this type and false hides it.
		if(show)
		{
			menu_ui.view_guide.ShowGuide(type);
		}else{
			menu_ui.view_guide.HideGuide(type);
		}
	}

	
}
