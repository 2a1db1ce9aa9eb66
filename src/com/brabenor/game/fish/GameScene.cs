/*
 * Base Unity behaviour for a fishing game scene. It receives server and UI callbacks through
 * ICommonalityCallback and turns them into UI, player and socket actions. Start builds two timers
 * and, outside test mode, InitData checks the socket, sets the room's gun list and map, and
 * enables the periodic LINE timer. InitData then calls the subclass's OnStart and builds a
 * SocketListener whose GameSocketManager splits incoming packets into a header and a payload.
 * Outgoing messages are framed with a PayloadHead carrying the account id, game id and command,
 * and static fields hold the room mode, gun list and scene state.
 */
using com.brabenor.account;
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.fish.protocal;
using com.brabenor.protocol.fish;
using com.brabenor.socket;
using com.brabenor.tool;
using UnityEngine;
using com.brabenor.tool.timer;
using com.brabenor.ui;
using MiniJSON;

using System;
using System.Collections.Generic;
using com.brabenor.fish.ui;

namespace com.brabenor.game.fish
{
public abstract class GameScene : MonoBehaviour, ICommonalityCallback
{
	public const string tag_gamescene = "gamescene";
	public const string tag_game_v2 = "TAG_GAME_V2";
	public const string tag_ITEM_EFFECT = "tag_ITEM_EFFECT";
	public const string tag_gamescene_enterOrleave = "EnterOrLeave";
	[SerializeField]
	protected GameBackState back_state;
	public GameUIManager game_ui_;
	[SerializeField]
	protected UIRollScreen roll_screen;
	[NonSerialized]
	public int curr_acconut_id;
	/// <summary>
	/// Default gun list until RoomTypeTest replaces its contents; it is static, so it carries over
	/// between scenes.
	/// </summary>
	public static List<int> CURR_ROOM_TYPE_GUNS_LIST = new List<int> {10, 30, 50, 70, 90};
    public static GameInfo.Mode game_mode_ = GameInfo.Mode.ROOM_TYPE_PRACTISE;
	public static GameScene Instance;
	private static bool if_five_levels = true;
    [NonSerialized]
    public bool can_use_rage = true;
    public bool can_use_lock = true;
    public bool can_use_frozen = true;

    [NonSerialized]
	public SocketThread socket;
	[NonSerialized]
	public bool isBackMenu = false;
	protected SocketListener listener;
	public static GameSceneState flag = GameSceneState.Nomal;
	protected bool receive_relie = false;
	protected MyTimer timer;
	protected MyTimer timer_into;
	public GameSceneType gamescene_type = GameSceneType.Shooting;
	/// <summary>
	/// Counts relief queries since the last positive one; see OnReliefQuery.
	/// </summary>
	private int broke_flag;
	public bool use_horn;
	void ICommonalityCallback.OnUnreadMessage(int unread_msg)
	{
		return;
	}
	
	public static bool IsFiveLevels {
		get {
			return if_five_levels;
		}
		set {
			if_five_levels = value;
		}
	}

    /// <summary>
    /// Resets the per-scene skill switches; use_horn false lets BackMenu proceed.
    /// </summary>
    private void InitSkillItemSwitch()
    {
        use_horn = false;
        can_use_rage = true;
        can_use_lock = true;
        can_use_frozen = true;
    }
	void Awake ()
	{
		Instance = this;
	}
	
	void Start ()
	{
		// timer calls SendLineMessage after 60 MyTimer units but stays off until InitData
		// succeeds. timer_into starts at once and, if it fires, IntoFail treats entry as failed
		// and leaves the scene.
		timer = new MyTimer (SendLineMessage, 60, MyTimer.TimerType.Normal);
		timer_into = new MyTimer (IntoFail, 10, MyTimer.TimerType.Normal);
		timer_into.TimerEnabled = true;
		GlobalObject.fish_game_state = FishGameState.Game;
		back_state.SetBackState (MobileState.GameIng);
		TestTool.LogWarning (tag_gamescene, "----GameScene-----Start---------");
		if (game_ui_) {
			game_ui_.InitData (this);
		}
		// In test mode none of the setup runs, so no socket, account or listener is set up and
		// SendData returns early.
		if (!GlobalObject.isTest) {
		    InitSkillItemSwitch();
			InitData ();
		}
		
	}
	
	void InitData ()
	{
		// If the socket's last event was not success, it goes to OnConnect, which returns to the
		// menu for failures, and setup is skipped, leaving socket and curr_acconut_id unset.
		SocketEvent evt = GlobalObject.instance.socket.GetLastEvent ();
		if (evt != SocketEvent.Sucess) { 
			OnConnect (evt);
			return;
		}
        
		GlobalUI.instance.com.RegistCallback (this);
		flag = GameSceneState.Nomal;
		RoomTypeTest (GlobalObject.instance.GameMode);
		GameAnalytics.LevelStart (((int)(GlobalObject.instance.GameMode)).ToString ());
		GameMap.Instance.Init (GlobalObject.instance.GameMode);
		// socket and curr_acconut_id are set before OnStart, so SendData works from within the
		// subclass's OnStart; Rigist comes last, so packet handling starts after setup.
		GameAccount account = GlobalObject.instance.GetCurrentAccount ();
		curr_acconut_id = account.id;
		socket = GlobalObject.instance.socket;
		timer.TimerEnabled = true;
		OnStart ();
		Rigist ();
	}
	
	/// <summary>
	/// Creates the listener that parses incoming packets with GameSocketManager, then lets the
	/// subclass add its own registrations.
	/// </summary>
	void Rigist ()
	{
		listener = new SocketListener (GlobalObject.instance.socket, new GameSocketManager ());
		OnRigist ();
	}

	protected abstract void OnStart ();
	protected abstract void OnRigist ();

	void Update ()
	{
		// Both timers advance only through these per-frame OnUpdate calls.
		if (timer != null)
			timer.OnUpdate ();
		if (timer_into != null)
			timer_into.OnUpdate ();
		
	}
	
	public void OnDestroy ()
	{
		TestTool.LogWarning (tag_gamescene, "OnDestroy GameScene");
		// When GlobalObject is gone at teardown, analytics and unregistering are skipped;
		// registering null stops callbacks to this destroyed scene.
		if (GlobalObject.instance != null) {
			GameAnalytics.LevelEnd (((int)(GlobalObject.instance.GameMode)).ToString ());
			GlobalUI.instance.com.RegistCallback (null);
		}
		if (listener != null) {
			listener.Destory ();
		}

	}
	
	/// <summary>
	/// Both overloads return without sending in test mode. Otherwise they wrap the payload after a
	/// head of account id, game id and cmd, and send it through the socket captured in InitData.
	/// </summary>
	public void SendData (string data, ushort cmd)
	{
		if (GlobalObject.isTest)
			return;
		PayloadHead head = new PayloadHead (curr_acconut_id, GlobalObject.instance.Game_ID, cmd);
		var ps = new PayloadString (data);
		TestTool.Log (tag_gamescene, "-SendData------------ps- =" + ps.p + "------cmd= " + cmd + "      data= " + data);
		socket.SendData (ProtocolEx.GetData (head, ps));
	}
	
	public void SendData (byte[] data, ushort cmd)
	{
		if (GlobalObject.isTest)
			return;
		PayloadHead head = new PayloadHead (curr_acconut_id, GlobalObject.instance.Game_ID, cmd);
		socket.SendData (ProtocolEx.GetData (head, data));
	}
	
	/// <summary>
	/// Stores the mode in the static game_mode_ and copies that room's gun list; modes not listed
	/// keep the previous list. ROOM_TYPE_THOUSAND also records the ZhenZhuHaiWan arrow guide flag.
	/// </summary>
	private void RoomTypeTest (GameInfo.Mode mode)
	{
		game_mode_ = mode;
		switch (mode) {
		case GameInfo.Mode.ROOM_TYPE_PRACTISE:
			SetRoomGunsList (G1Consts.ROOM_TYPE_ROOM1_GUNS_LIST);
			break;
		case GameInfo.Mode.ROOM_TYPE_NORMAL:
		    SetRoomGunsList(G1Consts.ROOM_TYPE_ROOM2_GUNS_LIST);
			break;
		case GameInfo.Mode.ROOM_TYPE_THOUSAND:
		    SetRoomGunsList(G1Consts.ROOM_TYPE_ROOM3_GUNS_LIST);
            GlobalUI.instance.SaveArrowGuidHasFlag(ArrowGuideType.ZhenZhuHaiWan);
			break;
		case GameInfo.Mode.ROOM_TYPE_10000:
		    SetRoomGunsList(G1Consts.ROOM_TYPE_ROOM4_GUNS_LIST);
			break;
		}
	}
	
	
	/// <summary>
	/// Copies element by element into the existing static list, so later changes to
	/// CURR_ROOM_TYPE_GUNS_LIST leave the G1Consts list untouched, and references to the static
	/// list stay valid.
	/// </summary>
	private void SetRoomGunsList (List<int> guns_list)
	{
		CURR_ROOM_TYPE_GUNS_LIST.Clear ();
		int count = guns_list.Count;
		for (int i = 0; i < count; i ++) {
			CURR_ROOM_TYPE_GUNS_LIST.Add (guns_list [i]);
		}
	}
	
	/// <summary>
	/// Sends an empty LINE message, then stops and re-enables the timer so it counts again for the
	/// next message.
	/// </summary>
	void SendLineMessage ()
	{
		SendData (string.Empty, (ushort)CMD.LINE);
		timer.StopTimer ();
		timer.TimerEnabled = true;
	}
	
	
	/// <summary>
	/// Disables itself first so it fires once, records a timeout back event and runs the
	/// connect-failure path, which returns to the menu.
	/// </summary>
	void IntoFail ()
	{		
		timer_into.TimerEnabled = false;
		GlobalObject.fsb_evt = FishSocketBackEvent.Connect_Timeout;
		OnConnect (SocketEvent.Connect_Fail);
	}
	
	
	/// <summary>
	/// Sends a header-only LEAVE; unlike SendData it doesn't check test mode, only that socket is
	/// set.
	/// </summary>
	public void LeaveTable ()
	{
		PayloadHead head = new PayloadHead (curr_acconut_id, GlobalObject.instance.Game_ID, (ushort)CMD.LEAVE);
		if (socket) {
			socket.SendData (ProtocolEx.GetData (head));
		}
	}

	/// <summary>
	/// Skipped while isBackMenu or use_horn is true. Fish and bullets are freed before
	/// game_ui_.BackMenu, and any exception is logged, not rethrown.
	/// </summary>
	public void BackMenu ()
	{
		try {
			if (!isBackMenu && !use_horn) {
				TestTool.LogWarning (tag_gamescene, "----GameScene-----BackToMenu----------");
				if (roll_screen){
                    roll_screen.HideRollScreen();
				}
				FishManager.Instance.FreeAllFish ();
				BulletManager.Instance.FreeAllBullet ();
				game_ui_.BackMenu (true);
			}
		} catch (Exception ex) {
			TestTool.LogWarning (tag_gamescene, ex.ToString ());
		}
	}
	
	
	/// <summary>
	/// Requests relief for the current room and clears receive_relie before opening the exercise
	/// switch for the sync type.
	/// </summary>
	public void OnSyncMoney (GameMoney user_money, SyncType type)
	{
		SendData (GlobalObject.instance.Room_ID, (ushort)CMD.RELIEF);
		receive_relie = false;
		GlobalUI.instance.OpenExerciseSwitch (type);
		TestTool.LogWarning (tag_gamescene, "----GameScene-------OnSyncMoney-----------user_money= " + user_money.money);
	}
	
	public void OnReguarGiftClock (float clock, bool end)
	{
		if (gamescene_type != GameSceneType.Treasure) {
			game_ui_.TimerUpdate (clock, end);
		}
	}
	
	public void OnReguarGiftValue (bool b, int p)
	{
		if (gamescene_type != GameSceneType.Treasure) {
			game_ui_.OnReguarGiftValue (b, p);
		}
		TestTool.LogWarning (tag_gamescene, "------GameScene-----OnReguarGiftValue-----------b= " + b + "-----p" + p);
	}
	
	public void OnBroadcast (string broadcast, string param)
	{
		if (roll_screen) {
			roll_screen.InsertText (broadcast);
			GlobalUI.instance.SetTrumpetMessage (broadcast, param);
		}
	}
	
	public void OnSyncAccount (GameAccount account)
	{
		TestTool.LogWarning (tag_gamescene, "------GameScene-----OnSyncAccount-----------account= " + account.nickname);
	}
	
	/// <summary>
	/// p true resets broke_flag to 1 and shows subsidies, using the shield version when
	/// getIs_shield is set; p false increments it. Example: true then false gives 2, which hides
	/// all subsidy views and shows brokeContactus; a further false gives 3 and shows
	/// subsidies_store. Starting from 0, false then false gives 1 (store), then 2 (contact).
	/// </summary>
	public void OnReliefQuery (bool p, bool claim, int watermark)
	{
		if(p){
			broke_flag = 1;
		}else{
			broke_flag++;
		}
		UnityEngine.Debug.LogWarning("broke_flag:"+broke_flag+"p:"+p);
		if (p) {
			if (GlobalUI.instance.getIs_shield()) {
				GlobalUI.instance.subsidies_shield.ShowView();
			}else{
				GlobalUI.instance.subsidies.ShowView();
			}
		}else if(broke_flag==2){
			GlobalUI.instance.subsidies_shield.Hide();
			GlobalUI.instance.subsidies.Hide();
			GlobalUI.instance.subsidies_store.Hide();
			GlobalUI.instance.brokeContactus.ShowView();
		}
		else {
			GlobalUI.instance.subsidies_store.ShowView();
		}
	}
	public void OnRelief (bool p)
	{
		if (p) {
			GlobalUI.is_receive_relie = false;
		}

		TestTool.LogWarning (tag_gamescene, "----GameScene-------OnRelief-----------p= " + p);
	}
	
	/// <summary>
	/// Stores the first-pay state globally; Complete also enables the lock and frozen skill items.
	/// </summary>
	public void OnFirstGift (FirstPayState first_gift)
	{
		GlobalUI.first_pay_state = first_gift;
		if (first_gift == FirstPayState.Complete) {
			game_ui_.SetLockSkillItemUsable ();
			game_ui_.SetFrozenSkillItemUsable ();
		}

		TestTool.LogWarning (tag_gamescene, "----GameScene-------OnFirstGift-----------p= " + first_gift);
	}


	
	public void OnOptionChange ()
	{
		GlobalObject.instance.sound.SetVolume (GameOption.bgm, GameOption.sfx);
		TestTool.LogWarning (tag_gamescene, "----GameScene-------OnOptionChange-----------");
	}
		
	public void OnLogout ()
	{
		GlobalObject.fsb_evt = FishSocketBackEvent.OnLogout;
		OnConnect (SocketEvent.Connect_Fail);
		TestTool.LogWarning (tag_gamescene, "--GameScene---------OnLogout-----------");
	}
	
	
	public void OnLoginFail ()
	{
		OnConnect (SocketEvent.Login_FAi);
		TestTool.LogWarning (tag_gamescene, "--GameScene---------OnLoginFail-----------");
		
	}
	
	
	public void OnHankShake (GameAccount account_hand)
	{
		TestTool.LogWarning (tag_gamescene, "----GameScene--------OnHankShake= " + account_hand.nickname);
	}
	
	
	public void OnHankShakeFail ()
	{
		OnConnect (SocketEvent.Login_FAi);
		TestTool.LogWarning (tag_gamescene, "----GameScene--------OnHankShake Fail= ");
		
	}
	            
	/// <summary>
	/// Only Sucess sets isOnConnect true. Connect_Fail, IdAlreadyLogged and Login_FAi return to the
	/// menu and clear it, while HandShakeFail, Close, Crash and other events are only logged.
	/// </summary>
	public void OnConnect (SocketEvent evt)
	{
		TestTool.LogWarning (tag_gamescene, "----GameScene-------OnConnect-----------evt =" + evt);
		switch (evt) {
		case SocketEvent.HandShakeFail:
			
			break;
		case SocketEvent.Sucess:
			GlobalObject.isOnConnect = true;
			break;
		case SocketEvent.Connect_Fail:
			BackMenu ();
			GlobalObject.isOnConnect = false;
			break;
		case SocketEvent.Close:

			break;
        case SocketEvent.Crash:

            break;
        case SocketEvent.IdAlreadyLogged:
		case SocketEvent.Login_FAi:
            BackMenu();
			GlobalObject.isOnConnect = false;

            break;
        
        }
	}

	/// <summary>
	/// Returns to the menu before recording the back event as another login.
	/// </summary>
	public void OnAnotherLogin ()
	{
		TestTool.LogWarning (tag_gamescene, "----GameScene-------OnAnotherLogin");
		BackMenu ();
		GlobalObject.fsb_evt = FishSocketBackEvent.OnAnotherLogin;
		GlobalObject.isOnConnect = false;
	}


	internal void OnOpenAutoFire ()
	{
		game_ui_.OnOpenAutoFire ();
	}

	internal void OnCloseAutoFire ()
	{
		game_ui_.OnCloseAutoFire ();
	}


	public void OnPause ()
	{
		back_state.SetBackState (MobileState.OnPause);
	}
	
	public void OnResume ()
	{
		back_state.SetBackState (MobileState.OnResume);
	}


	public void OnNewGamer (bool p)
	{

	}

	public void OnSyncSpeaker (int speaker)
	{
		GlobalUI.instance.OpenCommonalityUI (CommonalityAction.Sync_Money);
	}
	public void OnGameInfo (PayloadGameInfo gameinfo)
	{

    }

	public void OnTaskFinishCheck (bool p)
    {
		GlobalUI.flag_switch.switch_task = p;
	}

	/// <summary>
	/// Stops auto fire, then either requests relief and marks receive_relie when
	/// GlobalUI.is_receive_relie is set, or opens the subsidies store.
	/// </summary>
	public void ShowSubsidiesView ()
	{
		OnCloseAutoFire ();
		if (GlobalUI.is_receive_relie) {
			SendData (GlobalObject.instance.Room_ID, (ushort)CMD.RELIEF);
		    receive_relie = true;
		} else {
		    GlobalUI.instance.subsidies_store.ShowView();
		}
	}

	
	/// <summary>
	/// Acts only once the player's chair id isn't -1; an empty turret falls back to "p0". Treasure
	/// scenes change the local skin but send nothing.
	/// </summary>
	public void OnSyncTurret (string turret)
	{
		if (PlayerManager.instance.MECHAIRID != -1) {
			int index = PlayerManager.SwitchView (PlayerManager.instance.MECHAIRID);
			if (string.IsNullOrEmpty (turret)) {
				turret = "p0";
			}
			if (gamescene_type != GameSceneType.Treasure) {
				SendData (turret, (ushort)CMD.SyncTurret);
			}
			PlayerManager.instance.players [index].ChangeTurretSkin (turret);
		}
	}
	
	/// <summary>
	/// Applies the VIP and rich flags to the local player and positions the subsidy button; VIP 3
	/// or above also enables rage.
	/// </summary>
	public void OnSyncExtConfig (PayloadGameInfo.ExtConfig ext_config)
	{
		int index = PlayerManager.SwitchView (PlayerManager.instance.MECHAIRID);
		PlayerManager.instance.players [index].SetVipData ((VIPType)ext_config.e8_vip);
		PlayerManager.instance.players [index].SetGuizuData (ext_config.e8_rich);
		
		if (GlobalUI.instance.getIs_shield()) {
			GlobalUI.instance.subsidies_shield.SetButtonPosition (ext_config.e8_rich);
		}else{
			GlobalUI.instance.subsidies.SetButtonPosition (ext_config.e8_rich);
			UnityEngine.Debug.Log("ext_config.e8_rich:"+ext_config.e8_rich);
		}
        if (ext_config.e8_vip >= 3)
        {
            game_ui_.SetRageSkillItemUsable();
        }
	}
	
	public void OnUIViewState (bool b, CommonalityAction ation, GameMoney user_money)
	{
		
	}
	
	public void OnPirateBroadCast (PriateEvent priate_event)
	{
		GlobalObject.g_switch.pirate_event = priate_event;
		game_ui_.SetPiratePromptState (priate_event);
	}

	/// <summary>
	/// Null, empty or "na" gives None and 0. Otherwise "r" anywhere sets rich to 1, and without it
	/// rich keeps the caller's value; the first of v1 to v6 found sets the type, and anything else
	/// gives Vip7. Example: "rv3" gives rich 1 and Vip3; "x" gives Vip7 and leaves rich unchanged.
	/// </summary>
	protected void VipAndGuizuTest (string param, ref VIPType type, ref int rich)
	{
		if (string.IsNullOrEmpty (param) || param.Equals ("na")) {
			type = VIPType.None;
			rich = 0;
		} else {		
			if (param.Contains ("r")) {
				rich = 1;
			} 
			if (param.Contains ("v1")) {
				type = VIPType.Vip1;
			} else if (param.Contains ("v2")) {
				type = VIPType.Vip2;
			} else if (param.Contains ("v3")) {
				type = VIPType.Vip3;
			} else if (param.Contains ("v4")) {
				type = VIPType.Vip4;
			} else if (param.Contains ("v5")) {
				type = VIPType.Vip5;
			} else if (param.Contains ("v6")) {
				type = VIPType.Vip6;
			} else {
				type = VIPType.Vip7;
			}
		}
	}



	/// <summary>
	/// Maps each listed tutorial type to its action; other types do nothing.
	/// </summary>
	public void OnTutorialCallBack (TutorialType type, int id)
	{
		if (type == TutorialType.GMTM) {
			game_ui_.BackMenu (true);
		} else if (type == TutorialType.ACFM || type == TutorialType.APFM || type == TutorialType.NCCCF) {
			GlobalUI.instance.OpenCommonalityUI (CommonalityAction.Turret);
		} else if (type == TutorialType.PFE) {
			PlayerManager.instance.MeFire (MyMath.MouseToNGUIPos (Input.mousePosition));
		} else if (type == TutorialType.Lock) {
			GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.LockTrigger;
		} else if (type == TutorialType.Rage) {
			GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.RageTrigger;
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Sends SyncPower every time; guizu also switches the local player's turret skin to "p1".
	/// </summary>
	public void OnSyncPower (bool guizu)
	{
		SendData (string.Empty, (ushort)CMD.SyncPower);
		if (guizu) {
			int index = PlayerManager.SwitchView (PlayerManager.instance.MECHAIRID);
			PlayerManager.instance.players [index].ChangeTurretSkin ("p1");
		}
	}
	
	public void OnTreasureGame (string id)
	{
	}
	
	public void OnPearlTableGame (int time)
	{
	}
	
	
	
	public void OnSyncTurretRank (SyncTurretRankEvent event_, int pao_mul)
	{
		// Treasure scenes ignore turret rank syncs.
		if (Instance.gamescene_type != GameSceneType.Treasure) {
			PlayerManager.instance.OnSyncTurretRank (event_, pao_mul);
		}
	}

	public void SetGuideActive (ArrowGuideType type, bool active)
	{
	}
}
}

/// <summary>
/// Packet handler for the game listener: it reports connection state globally and splits raw
/// packets into a header and a typed payload.
/// </summary>
public class GameSocketManager:ISocketLisenterProcess
{
	
	public GameSocketManager ()
	{
	}
	
	/// <summary>
	/// The first success sets IntoRoomSucess; any event other than success clears isOnConnect.
	/// </summary>
	public void OnConnect (SocketEvent evt)
	{
		if (evt == SocketEvent.Sucess) {
			if (!GlobalObject.instance.IntoRoomSucess) {
				GlobalObject.instance.IntoRoomSucess = true;
			}
			GlobalObject.isOnConnect = true;
		} else {
			GlobalObject.isOnConnect = false;
		}
	}
	public object ParseHead (byte[] data, ref int cmd)
	{
		PayloadHead head = ProtocolEx.ParseHead (data);
		cmd = (head).cmd;
		return head;
		
	}
	
	public bool IsCmdValid (int cmd)
	{
		// A command is valid when the number is a defined S2CCMD_FISH value.
		bool b = Enum.IsDefined (typeof(S2CCMD_FISH), cmd);
		if (b) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Undefined commands give null. Fire, shot, appear and CBT got-fish messages return the whole
	/// packet, header included, for the caller to decode. CBT finish and pirate events decode the
	/// bytes after the header as UTF-8 JSON, giving null if the result isn't an object; anything
	/// else goes to ParsePayloadString.
	/// </summary>
	public object ParsePayload (int cmd, byte[] data)
	{
		bool b = Enum.IsDefined (typeof(S2CCMD_FISH), cmd);
		if (!b)
			return null;
		S2CCMD_FISH c = (S2CCMD_FISH)cmd;
		switch (c) {
		case S2CCMD_FISH.ME_SHOT_FISH:
		case S2CCMD_FISH.OTHER_FIRE:
		case S2CCMD_FISH.OTHER_SHOT_FISH:
		case S2CCMD_FISH.FISH_APPEAR	:
		case S2CCMD_FISH.CBTTABLE_GOT_FISH:
			return data;
		case S2CCMD_FISH.CBTTABLE_FINISH:
		case S2CCMD_FISH.V2_PIRATE_EVENT:
			string json_str = System.Text.Encoding.UTF8.GetString (data, PayloadHead.PayloadHeadSize,data.Length -  PayloadHead.PayloadHeadSize);
			return Json.Deserialize (json_str) as Dictionary<string, object>;
		default:
			return ProtocolEx.ParsePayloadString (data);
		}
	}
	
	/// <summary>
	/// Returns head and payload. Invalid commands set cmd to -1 and leave the payload null, as do
	/// packets no longer than the header; a packet of exactly PayloadHeadSize bytes yields only the
	/// head.
	/// </summary>
	public object[] Parse (byte[] data, ref int cmd)
	{
		// 数据包的前8 个byte 是包头部分
		object[] array = new object[2];
		PayloadHead head = ProtocolEx.ParseHead (data);
		cmd = (head).cmd;
		array [0] = head;
		if (!IsCmdValid (cmd)) {
			cmd = -1;
		} else {
			if (data.Length > PayloadHead.PayloadHeadSize) {
				array [1] = ParsePayload (cmd, data);
			}
		}
		
		return array;
	}
}
