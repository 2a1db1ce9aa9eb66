/*
 * Drives the in-game fishing HUD. OnAwake builds the setting and item controllers. InitData and
 * OnStart set up the widgets for the current scene and mode, and Update then polls keys and timers
 * every frame. Item actions go from SetGameItemState through RequestMeUseSkillCheck and an
 * optional confirmation box to RequestUseSkillItem or the horn and bullet requests. Server replies
 * come back through ResponseMeUseSkill, OnCheckHorn and ResponseUseDantou, which update the
 * player, the item view and GameScene's can_use flags. In daily, weekly and VIP match modes it
 * also shows a live score and posts the match result, either when the countdown reaches its report
 * state or when the player leaves.
 */
using System;
using System.Collections.Generic;
using com.brabenor.commonality.protocol;
using com.brabenor.commonality;
using com.brabenor.socket;
using com.brabenor.ui;
using com.brabenor.cmd_fish;
using com.brabenor.fish.ui;
using UnityEngine;
using com.brabenor.game.fish;
using com.brabenor.commonality.inter;
using com.brabenor.protocol.fish;

/// <summary>
/// Implements RequestCallback for the match-result post (onSuccess and onFailed) and TimeCallback
/// for the match countdown (onBack).
/// </summary>
public class GameUIManager : com.brabenor.ui.UIManager, RequestCallback, TimeCallback {
	/// <summary>
	/// 锁定技能道具ID
	/// </summary>
	const string item_lock_id = "skls";
	/// <summary>
	/// 冰冻技能道具ID
	/// </summary>
	const string item_frozen_id = "sklb";
	/// <summary>
	/// 爆击技能道具ID
	/// </summary>
	const string item_rage_id = "sklk";
	/// <summary>
	/// 喇叭技能道具ID
	/// </summary>
	const string item_horn_id = "horn";

	/// <summary>
	/// 1倍子弹道具ID
	/// </summary>
	const string item_dantou1_id = "pea1";
	/// <summary>
	/// 5倍子弹道具ID
	/// </summary>
	const string item_dantou5_id = "pea5";
	/// <summary>
	/// 9倍子弹道具ID
	/// </summary>
	const string item_dantou9_id = "pea9";

	/// <summary>
	/// Remembers the last confirmed bullet item, because ResponseUseDantou receives only the
	/// payload and needs this id to pick the effect and the count to decrement; it must be set
	/// before InGameUseDantou is called.
	/// </summary>
	private string dantou_use_temp = item_dantou1_id;

	[UnityEngine.SerializeField]
	private com.brabenor.ui.GameSettingUIView game_setting_veiw;
	[UnityEngine.SerializeField]
	private com.brabenor.ui.GameItemUIView game_item_veiw;
	[UnityEngine.SerializeField]
	private com.brabenor.ui.MessageBoxUIView message_veiw;

	public ArrowGuideUIView view_guide;

	[UnityEngine.SerializeField]
	private UITexture effect_dhsz;
	[UnityEngine.SerializeField]
	private GameObject lock_prompt;

	[UnityEngine.SerializeField]
	private UILabel flag;
	[UnityEngine.SerializeField]
	private UILabel timer;

	[UnityEngine.SerializeField]
	private Animation effect_boss;
	[UnityEngine.SerializeField]
	private UISprite effect_boss_text;

	[UnityEngine.SerializeField]
	private Animation effect_map_shake;
	
	/// <summary>
	/// 喇叭图标
	/// </summary>
	[UnityEngine.SerializeField]
	private UISprite trumpet_p;
	/// <summary>
	/// 赠送时段控制器
	/// </summary>
	[UnityEngine.SerializeField]
	private GiftReguarView view_gift;

	[UnityEngine.SerializeField]
	private UIPlayAnimationController macthin_anim;

	[UnityEngine.SerializeField]
	private com.brabenor.fish.ui.PiratePromptUI ppui;

	[UnityEngine.SerializeField]
	private GameObject btn_open_pirate_tip_panel; // 剧情开关

	[UnityEngine.SerializeField]
	private UILabel me_rmb_label;  // 代币数量

	[UnityEngine.SerializeField]
	private GameObject focusEmptyGameOject;

	[UnityEngine.SerializeField]
	private UILabel match_score;
	[UnityEngine.SerializeField]
	private UISprite match_mode;
	[UnityEngine.SerializeField]
	private UISprite match_bg;

	[UnityEngine.SerializeField]
	private UISprite tips_open;
	[UnityEngine.SerializeField]
	private UISprite tips_close;

	/// <summary>
	/// Created in OnAwake from the serialized views and null before then.
	/// </summary>
	private GameSettingUIController game_setting_ctl;
	private GameItemUIController game_item_ctl;

	/// <summary>
	/// When true, SetGameItemState returns right after hiding the bullet buttons, so no item
	/// action, sound or item_run_end callback runs.
	/// </summary>
	private bool close_lock_fire_switch;


	
	private GameScene game_scene;

	/// <summary>
	/// State flags for auto fire, lock, freeze and rage; frozen_state_temp also gates the freeze
	/// countdown in Update.
	/// </summary>
	public bool auto_fire_state_temp = false;
	public bool lock_state_temp = false;
	public bool frozen_state_temp = false;
	public bool rage_state_temp = false;

	/// <summary>
	/// 冰冻持续时间
	/// </summary>
	private float frozen_time;

	/// <summary>
	/// isInMenu tracks the Menu-key setting panel, and isInGame gates the automatic match report in
	/// onBack.
	/// </summary>
	public static bool isInMenu;
	public static bool isInGame;

	protected override void OnUpdateS1() {
	}

	/// <summary>
	/// Stores a single listener that SetGameItemState calls after each handled state; a later
	/// registration replaces the earlier one.
	/// </summary>
	public void RegistItemEvent(Action<GameItemState> item_run_end) {
		this.item_run_end = item_run_end;
	}

	private void InitPirateTipPanelEvent()
	{
		btn_open_pirate_tip_panel.SetActive(false);
		//剧情开关
		if (btn_open_pirate_tip_panel) {
			UIEventListener.Get (btn_open_pirate_tip_panel).onClick = OnBtnOpenPirateTipPanel;
		}
	}

	private void OnBtnOpenPirateTipPanel(GameObject go) {
		if (GlobalUI.instance) {
			GlobalUI.instance.ShowPirateTip();
		}
	}

	public void SetMeRmb(int rmb) {
		if (me_rmb_label) {
			me_rmb_label.text = rmb.ToString();
		}
	}

	/// <summary>
	/// Creates both controllers before showing them, then hides every optional widget; the match
	/// widgets stay disabled until OnStart enables them for match modes.
	/// </summary>
	protected override void OnAwake() {
		isInMenu = false;
		this.game_setting_ctl = new GameSettingUIController(game_setting_veiw, this);
		this.game_item_ctl = new GameItemUIController (game_item_veiw, this);

		game_item_ctl.Show ();
		game_setting_ctl.Show ();

		Flag(false);
		Effect_DHSZ(false);
		LockPrompt(false);

		// The localized scene title is only fetched outside test mode.
		if (flag && !GlobalObject.isTest) {
			flag.text = GlobalUI.instance.GetText("Game_SceneFish");
		}

		HideTimer ();
		//隐藏时段赠送
		view_gift.Hide();

		if (GlobalUI.instance) {
			GlobalUI.instance.SetTrumpetFlagActive(this.trumpet_p, GlobalUI.flag_switch.switch_trumpet, false);
		}
		//剧情开关
		if (btn_open_pirate_tip_panel) {
			InitPirateTipPanelEvent();
		}

		if (view_guide) {
			view_guide.InitData();
		}
        
	
		if( match_score != null ) 
			{
				match_score.enabled = false ;
			}
		
		if( match_mode != null )
			{
				match_mode.enabled = false ;
			}
		
		if( match_bg != null )
			{
				match_bg.enabled = false ;
			}
	}

	/// <summary>
	/// Must run after OnAwake and before menu use, since ButtonOption and the Menu-key handling in
	/// Update read game_scene. The gift view stays hidden in Treasure scenes. The pirate tip button
	/// appears only in normal and thousand rooms, and thousand rooms also show the horn arrow
	/// guide.
	/// </summary>
	public void InitData(GameScene game_scene) {
		this.game_scene = game_scene;
		if (game_scene.gamescene_type != GameSceneType.Treasure) {
			view_gift.Show ();
		}
		if (btn_open_pirate_tip_panel) {
			if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_NORMAL ||
				GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_THOUSAND ) {
				btn_open_pirate_tip_panel.SetActive (true);
			}
		} 
		if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_THOUSAND)
		{
			if (view_guide) {
				view_guide.ShowGuide(ArrowGuideType.HaoJiao);
			}
		}
	}

	public void RegisterAutoFire() {
		// Passes SetGameItemState as the current player's auto-fire callback, so changes coming
		// from the player take the same item path as button presses.
		PlayerManager.instance.CurrPlayer().RegisterAutoFire(SetGameItemState);
	}

	public void PlayMatchIn()
	{
		if (macthin_anim) {
			macthin_anim.Play(true, false);
		}
		SetPiratePromptState (GlobalObject.g_switch.pirate_event);
	}

	public void SetLockFireSwitch(bool close) {
		this.close_lock_fire_switch = close;
	}

	public void SetPiratePromptState(com.brabenor.commonality.PriateEvent pe) {
	}

	/// <summary>
	/// For daily, weekly and VIP match modes, this enables the score widgets and starts
	/// GameTimeHelper's countdown with this object as the TimeCallback, so onBack later receives
	/// the report state.
	/// </summary>
	protected override void OnStart() {
		if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_DAILYMATCH || GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH||GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_VIPMATCH) {
			match_score.enabled = true ;
			match_bg.enabled = true ;
			match_mode.enabled = true ;
			//开始倒计时
			MatchInfo matchInfo = MenuUIManager.GetMatchInfo()[GlobalObject.instance.GameMode];
			GameTimeHelper.instance.GetRemainingTime(null,matchInfo.begin_time,matchInfo.finish_time,this,GlobalObject.instance.GameMode);
		}
		if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_DAILYMATCH) {
			match_mode.spriteName = "tit_daily" ;
		} else if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH) {
			match_mode.spriteName = "tit_week" ;
		}else if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_VIPMATCH) {
			match_mode.spriteName = "tit_vip" ;
		}

		CoinMngr.Instance.SetGameMode (GlobalObject.instance.GameMode);
	}

	/// <summary>
	/// 设置喇叭的开关
	/// </summary>
	private void TrumpetFlagActive(bool active) {
		// The icon is visible only when requested and the setting panel's animation state is
		// OpenIng, so a closed panel keeps it hidden.
		if (trumpet_p) {
			trumpet_p.gameObject.SetActive(active && CurrSettingAnimState == GameSettingUIView.SettingState.OpenIng);
		}
	}
    

	/// <summary>
	/// 监听输入事件
	/// </summary>
	public void OnUpdate() {
		if (GamePadUtils.IsBackKeyDown()) {
		}
	}

	public void CloseGameSettingView() {
		game_setting_veiw.CloseView();
	}

	/// <summary>
	/// The localized text holds a '|' where the seconds go: with text "X|Y" and time 30, the label
	/// reads "X30Y". Text without a '|' leaves the label text unchanged, although the label has
	/// already been activated.
	/// </summary>
	public void ShowTimer(int time) {
		if (timer == null) {
			return;
		}
		if (!timer.gameObject.activeSelf) {
			timer.gameObject.SetActive(true);
		}
		// {0}|秒 后自动退场
		string AutoTip = GlobalUI.instance.GetText ("Game_Idle_Too_Long");
		string[] tips = AutoTip.Split (new char[]{ '|' });
		if (tips.Length < 2) {
			return;
		}
		timer.text = tips[0] + time + tips[1];
	}

	public void HideTimer() {
		if (timer != null && timer.gameObject.activeSelf) {
			timer.gameObject.SetActive(false);
		}
	}

	public void GameSettingCloseAnimEnd() {
		if (game_setting_veiw != null) {
			game_setting_veiw.CloseAnimEnd();
		}
	}

	public void GameSettingOpenAnimEnd() {
		if (game_setting_veiw != null) {
			game_setting_veiw.OpenAnimEnd();
		}
	}

	/// <summary>
	/// Money sync opens the store on the Money tab; every other action is forwarded unchanged.
	/// </summary>
	internal void OpenCommonalityUI(CommonalityAction action) {
		if (action == CommonalityAction.Sync_Money) {
			GlobalUI.instance.OpenCommonalityStore(StoreTag.Money);
		}
		else {
			GlobalUI.instance.OpenCommonalityUI(action);
		}
	}

	/// <summary>
	/// CloseSettingView moves UI focus back to focusEmptyGameOject and clears isInMenu. Outside
	/// Treasure scenes it also closes the current player's info panel, which needs game_scene from
	/// InitData.
	/// </summary>
	internal void ButtonOption(GameUIBtnType type) {
		switch (type) {
			case GameUIBtnType.SHOW_HELP:
				GlobalUI.instance.ShowHelp(null);
				break;

			case GameUIBtnType.BACK_MENU:
                HandBackMenu();
				break;

			case GameUIBtnType.OpenSettingView: {
				   game_setting_veiw.OpenView();
				break;
			}

			case GameUIBtnType.CloseSettingView:
				focusEmptyGameOject.SetActive (true);
				isInMenu = false;
				if (game_scene.gamescene_type != GameSceneType.Treasure) {
					PlayerManager.instance.CurrPlayer ().getPlayerInfo ().closeMyPanel ();
				}
				
				UICamera.hoveredObject = focusEmptyGameOject;
				break;
		}
	}

    /// <summary>
    /// 请求返回菜单,捕捉返回按键
    /// </summary>
    private void HandBackMenu()
    {
        // BackMenu is passed as the answer callback, so leaving the game happens only through its
        // bool argument.
        GlobalUI.instance.EscapeGame(BackMenu);
    }

	internal void Flag(bool active) {
		if (flag) {
			flag.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Showing the prompt schedules LockPromptAnim 3 seconds later to hide it; the IsInvoking check
	/// keeps repeated calls from scheduling more than one timer.
	/// </summary>
	private void LockPrompt(bool active) {
		if (lock_prompt) {
			lock_prompt.gameObject.SetActive(active);
		}
		if (active && !IsInvoking("LockPromptAnim")) {
			Invoke("LockPromptAnim", 3.0f);
		}
	}

	private void LockPromptAnim() {
		if (!IsInvoking("LockPromptAnim")) {
			CancelInvoke("LockPromptAnim");
			LockPrompt(false);
		}
	}

	/// <summary>
	/// FISH_30 uses its own banner sprite and every other kind uses the default one, and the sprite
	/// is only reassigned when it differs. The boss animation is stopped and cross-faded so it
	/// restarts and plays once, followed by the screen shake.
	/// </summary>
	internal void PlayEffectBoss(FishKind kind) {
		string sp_name = "yxjm-41";
		if (kind == FishKind.FISH_30) {
			sp_name = "zdjm_60";
		}
		if (effect_boss_text && !effect_boss_text.spriteName.Equals(sp_name)) {
			effect_boss_text.spriteName = sp_name;
		}
		effect_boss.Stop();
		effect_boss.wrapMode = WrapMode.Once;
		effect_boss.CrossFade("effect_boss");

		PlayScreenShakeEffect();
	}

	internal void PlayScreenShakeEffect() {
		// GlobalUI.Shake() acts as the on/off switch; when it returns false, no shake plays.
		if (!GlobalUI.Shake()) {
			return;
		}
		effect_map_shake.Stop();
		effect_map_shake.wrapMode = WrapMode.Once;
		effect_map_shake.CrossFade("map_shake");
	}

	public void EffectBossEnd() {
		effect_boss.gameObject.SetActive(false);
	}
    
    private Action<GameItemState> item_run_end;
	/// <summary>
	/// Central handler for item and fire-mode buttons, and bullet buttons are always hidden first.
	/// Auto and manual fire change state and notify the server right away. Lock, freeze, rage, horn
	/// and bullet go through RequestMeUseSkillCheck with the view's current count. Rage needs an
	/// e8_vip of at least 3 (or test mode); otherwise a message offers the Rmb store. Unlock is
	/// sent at once, while UN_FROZEN and UN_RAGE do nothing here.
	/// </summary>
	internal void SetGameItemState(GameItemState state) {
		HideDantouBtns();
		if (close_lock_fire_switch) {
			return;
		}
		switch (state) {
			case GameItemState.AUTO_FIRE:
				auto_fire_state_temp = true;
				PlayerManager.instance.SetAndSendAutoFireState(C2SCMD_FISH.AUTOFIRE_ON);
			break;

			case GameItemState.MANUAL_FIRE:
				auto_fire_state_temp = false;
				PlayerManager.instance.SetAndSendAutoFireState(C2SCMD_FISH.AUTOFIRE_OFF);
			break;

			case GameItemState.LOCK:
				this.RequestMeUseSkillCheck(state, game_item_veiw.lock_item.ItemNum);
			break;

			case GameItemState.UN_LOCK:
				lock_state_temp = false;
				PlayerManager.instance.SendLockFishData(C2SCMD_FISH.LOCK_OFF, null);
				PlayerManager.instance.CurrPlayer().SetLockState(false);
			break;

			case GameItemState.FROZEN:
				this.RequestMeUseSkillCheck(state, game_item_veiw.frozen_item.ItemNum);
			break;

			case GameItemState.UN_FROZEN:
			break;

			case GameItemState.RAGE:
				if (GlobalUI.instance.com.GetGameInfo().ext_config.e8_vip >= 3 || GlobalObject.isTest) {
					this.RequestMeUseSkillCheck(state, game_item_veiw.rage_item.ItemNum);
				}
				else {
					GlobalUI.instance.ShowSingleMessage(string.Format(DatasetText.GetText("Rage_Need_Vip"), 3), new CallbackSingle(OpenStoreCallback, StoreTag.Rmb));
				}
			break;

			case GameItemState.UN_RAGE:
			break;
			
			case GameItemState.HORN:
				if (view_guide) {
					view_guide.HideGuide(ArrowGuideType.HaoJiao);
				}
				this.RequestMeUseSkillCheck(state, game_item_veiw.horn_item.ItemNum);
				break;

			case GameItemState.DANTOU1:
				this.RequestMeUseSkillCheck(state, game_item_veiw.GetDantouItem(GameItemState.DANTOU1).ItemNum);
				break;

			case GameItemState.DANTOU5:
				this.RequestMeUseSkillCheck(state, game_item_veiw.GetDantouItem(GameItemState.DANTOU5).ItemNum);
				break;

			case GameItemState.DANTOU9:
				this.RequestMeUseSkillCheck(state, game_item_veiw.GetDantouItem(GameItemState.DANTOU9).ItemNum);
			break;
		}
		// The click sound and the item_run_end listener run for every state that gets past the
		// switch check, whether or not a request was sent.
		if (!GlobalObject.isTest) {
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
		}
		if (item_run_end != null) {
			item_run_end(state);
		}
	}

	/// <summary>
	/// objs[0] carries a StoreTag passed through the message box.
	/// </summary>
	private void OpenStoreCallback(MessageBox box, object[] objs) {
		// Used by the VIP rage prompt and the not-enough-Rmb prompt, which both pass StoreTag.Rmb.
		StoreTag tag = (StoreTag) objs[0];
		GlobalUI.instance.OpenCommonalityStore(tag);
		box.Destroy();
	}

	#region 请求使用技能

    /// <summary>
    /// 是否勾选过免提示请求使用技能
    /// </summary>
    static bool free_use_skill_tip = false;

	/// <summary>
	/// 请求使用技能
	/// </summary>
	/// <param name="state"></param>
	/// <param name="item_num"></param>
	private void RequestMeUseSkillCheck(GameItemState state, int item_num) {
		// A skill with no items left asks for confirmation unless the user has already ticked the
		// skip option; otherwise the request goes out directly. For example, lock with item_num 0
		// and the flag false shows the box, while item_num 2 sends at once. Horn and bullet items
		// need a count above 0: otherwise only a message appears, and with a count a plain
		// confirmation leads to ConfirmRequestMeUseSkill.
		switch (state) {
			case GameItemState.RAGE:
			case GameItemState.LOCK:
			case GameItemState.FROZEN:
				// The lock id is the default; frozen and rage override it.
				string item_id = item_lock_id;
				if (state == GameItemState.FROZEN) item_id = item_frozen_id;
				else if (state == GameItemState.RAGE) item_id = item_rage_id;

				if (!free_use_skill_tip && item_num <= 0)
                {
                    object[] objects = new object[] { item_id };
                    // The box shows its skip checkbox here, and RequestMeUseSkill reads it after a
                    // confirm.
                    GlobalUI.instance.ShowSelectMessage(GlobalUI.instance.GetText("Skill_Use_Tip"),
                        new CallbackSelect(RequestMeUseSkill, objects), !free_use_skill_tip);
                }
                else
                {
                    RequestUseSkillItem(item_id);
                }
				break;

			case GameItemState.HORN:
			case GameItemState.DANTOU1:
			case GameItemState.DANTOU5:
			case GameItemState.DANTOU9:
				if (item_num <= 0) {
					GlobalUI.instance.ShowMessage("道具不足哦~");
				}
				else {
					string id = item_horn_id;
					if (state == GameItemState.DANTOU1) id = item_dantou1_id;
					else if (state == GameItemState.DANTOU5) id = item_dantou5_id;
					else if (state == GameItemState.DANTOU9) id = item_dantou9_id;
					object[] objects = new object[] {id};
					GlobalUI.instance.ShowSelectMessage("确认使用该道具吗？", new CallbackSelect(ConfirmRequestMeUseSkill, objects), false);
				}
			break;
		}
	}

	/// <summary>
	/// On confirm, the horn starts a check request answered by OnCheckHorn. Bullets store their id
	/// in dantou_use_temp before requesting, so ResponseUseDantou can tell which one was used. The
	/// box is destroyed whether or not the user confirmed.
	/// </summary>
	public void ConfirmRequestMeUseSkill(SelectMessageBox box, bool b, object[] objs) {
		if (b) {
			string item_id = objs[0] as string;
			switch (item_id) {
				case item_horn_id:
					GlobalUI.instance.InGameUseHorn("check_horn", OnCheckHorn);
				break;

				case item_dantou1_id:
				case item_dantou5_id:
				case item_dantou9_id:
					dantou_use_temp = item_id;
					GlobalUI.instance.InGameUseDantou(item_id, ResponseUseDantou);
				break;
			}
		}
		box.Destroy();
	}

	/// <summary>
	/// objs[1] holds the reply payload. On success it marks the horn as used and stores the reply's
	/// time as the pearl-table duration. It then leaves the current table, points Room_ID at the
	/// pearl-table mode, records the horn guide as seen and starts that game. On failure,
	/// CheckPayload has already shown the error.
	/// </summary>
	private void OnCheckHorn(object[] objs) {
		PayloadDictionary pd = objs[1] as PayloadDictionary;
		Dictionary<string, object> dic = pd.Serialize();
		if (CheckPayload(dic)) {
			GameScene.Instance.use_horn = true;
			//砸蛋时长(把这个数据赋值给GlobalObject.pearl_table_duration)
			int time = (int)dic["time"];
			GlobalObject.pearl_table_duration = time;
			//请求进入砸蛋界面
			GameScene.Instance.LeaveTable();
			GameInfo info = new GameInfo(GameInfo.Mode.ROOM_TYPE_PEARL_TABLE);
			GlobalObject.instance.Room_ID = GameInfo.GetModeString(info.GameMode);
			GlobalUI.instance.SaveArrowGuidHasFlag(ArrowGuideType.HaoJiao);
			GlobalObject.instance.StartGame(info);
		}
	}

	/// <summary>
	/// An err_code of 0 means success; any other code shows the server's err_msg and returns false,
	/// so callers read further keys only on success.
	/// </summary>
	public bool CheckPayload(Dictionary<string, object> dic) {
		int code = (int) dic["err_code"];
		if (code == 0) {
			return true;
		}
		else {
			string err_msg = (string)dic ["err_msg"];
			GlobalUI.instance.ShowMessage(err_msg);
			return false;
		}
	}

	/// <summary>
	/// On success, the player's score is replaced by the reply's money value, and the effect and
	/// the one-item decrement follow dantou_use_temp. A failed reply only shows the error message.
	/// </summary>
	public void ResponseUseDantou(object[] head) {
		PayloadDictionary pd = head[1] as PayloadDictionary;
		Dictionary<string, object> dic = pd.Serialize();
		if (CheckPayload(dic)) {
			int score = (int)dic["money"];
			PlayerManager.instance.CurrPlayer().SetPlayerScore(score);
			DantouEffect.Instance.ShowDantouEffect(dantou_use_temp);
			switch (dantou_use_temp) {
				case item_dantou1_id:
					game_item_veiw.GetDantouItem(GameItemState.DANTOU1).UseOneItem();
				break;
				case item_dantou5_id:
					game_item_veiw.GetDantouItem(GameItemState.DANTOU5).UseOneItem();
				break;
				case item_dantou9_id:
					game_item_veiw.GetDantouItem(GameItemState.DANTOU9).UseOneItem();
				break;
			}
			HideDantouBtns();
		}
	}
    
	/// <summary>
	/// Once the skip option has been ticked it stays set for the session, because the static flag
	/// is only overwritten while it is still false. Cancelling sends nothing, and the box is always
	/// destroyed.
	/// </summary>
	public void RequestMeUseSkill(SelectMessageBox box, bool b, object[] objs) {
		if (b) {
            string item_id = objs[0] as string;
			RequestUseSkillItem(item_id);
            if (!free_use_skill_tip)
            {
                free_use_skill_tip = box.GetHookActive();
            }
		}
		box.Destroy();
	}

	/// <summary>
	/// Each request in RequestUseSkillItem clears its can_use flag, and codes 0 and 1 set it back
	/// so the next request is allowed. Code 0 applies the skill with the new item count and Rmb;
	/// code 1 only restores the flag and offers the Rmb store.
	/// </summary>
	public void ResponseMeUseSkill(string item_id, int error_code, int item_num, int rmb) {
		if (error_code == 0) {
			switch (item_id) {
				case item_lock_id:
					GameScene.Instance.can_use_lock = true;
					ResponseUseLockSkillItem(item_num, rmb);
				break;
			
				case item_frozen_id:
					GameScene.Instance.can_use_frozen = true;
					ResponseUseFrozenSkillItem(item_num, rmb);
				break;

				case item_rage_id:
					GameScene.Instance.can_use_rage = true;
					ResponseUseRageSkillItem(item_num, rmb);
				break;
			}
		}
		else if (error_code == 1) {
			switch (item_id) {
				case item_lock_id:
					GameScene.Instance.can_use_lock = true;
				break;

				case item_frozen_id:
					GameScene.Instance.can_use_frozen = true;
				break;

				case item_rage_id:
					GameScene.Instance.can_use_rage = true;
				break;
			}
			
			GlobalUI.instance.ShowSingleMessage(GlobalUI.instance.GetText("Game_Rmb_Not_Enough"), new CallbackSingle(OpenStoreCallback, StoreTag.Rmb));
		}
	}

	/// <summary>
	/// Only another player's freeze has a local effect: it adds 8 seconds to the shared freeze
	/// timer, the same amount as the local player's own freeze.
	/// </summary>
	public void ResponseOtherUseSkill(string user_id, string item_id) {
		switch (item_id) {
			case item_lock_id:
			break;
			
			case item_frozen_id:
					PlayersUseFrozenTime(8.0F);
			break;

			case item_rage_id:
			break;
		}
	}


	/// <summary>
	/// Each skill's can_use flag on GameScene blocks a second request while one is pending: it is
	/// cleared before SendData and restored in ResponseMeUseSkill. All three skills use the same
	/// command and differ only by item id.
	/// </summary>
	public void RequestUseSkillItem(string item_id) {
		switch (item_id) {
			case item_lock_id:
				if (!GameScene.Instance.can_use_rage || !GameScene.Instance.can_use_lock) {
					return;
				}
				GameScene.Instance.can_use_lock = false;
				GameScene.Instance.SendData(item_id, (ushort) C2SCMD_UISHOP.USE_LOCK_COMMAND);
				break;
		
			case item_frozen_id:
				if (!GameScene.Instance.can_use_frozen) {
					return;
				}
				GameScene.Instance.can_use_frozen = false;
				GameScene.Instance.SendData(item_id, (ushort) C2SCMD_UISHOP.USE_LOCK_COMMAND);
				break;

			case item_rage_id:
				if (!GameScene.Instance.can_use_rage) {
					return;
				}
				GameScene.Instance.can_use_rage = false;
				GameScene.Instance.SendData(item_id, (ushort) C2SCMD_UISHOP.USE_LOCK_COMMAND);
				break;
		}
	}

	/// <summary>
	/// UI界面：响应使用了锁定技能
	/// </summary>
	public void ResponseUseLockSkillItem(int item_num, int rmb) {
		// Turns lock on for the local player and resumes firing at the last locked fish, then
		// updates Rmb and the item view.
		lock_state_temp = true;
		PlayerManager.instance.CurrPlayer().SetLockState(true);
		PlayerManager.instance.ContinueFireLastLockedFish();
		PlayerManager.instance.CurrPlayer().SetRMB(rmb);
		game_item_veiw.UpdateLockSkillItemNum(item_num);
		game_item_veiw.UseLockSkillItem();
	}

	/// <summary>
	/// UI界面：响应使用了冰冻技能
	/// </summary>
	public void ResponseUseFrozenSkillItem(int item_num, int rmb) {
		// Goes through PlayersUseFrozenTime, so a freeze used while another is running extends it.
		PlayersUseFrozenTime(8f);
		PlayerManager.instance.CurrPlayer().SetRMB(rmb);

		game_item_veiw.UpdateFrozenSkillItemNum(item_num);
		game_item_veiw.UseFrozenSkillItem();
	}

	/// <summary>
	/// UI界面：响应使用了爆击技能
	/// </summary>
	public void ResponseUseRageSkillItem(int item_num, int rmb) {
		// Besides the rage item, the view's lock-item use is triggered as well.
		PlayerManager.instance.CurrPlayer().SetRMB(rmb);
		game_item_veiw.UpdateRagSkillItemeNum(item_num);
		game_item_veiw.UseRagSkillItem();
		game_item_veiw.UseLockSkillItem();
	}

	/// <summary>
	/// Acts only when the bullet buttons are open, so it is harmless to call on every item action.
	/// </summary>
	public void HideDantouBtns() {
		if (game_item_veiw.is_dantous_show) {
			this.game_item_veiw.AllShowDantouBtns(false);
		}
	}

	/// <summary>
	/// Same local lock activation as ResponseUseLockSkillItem, without touching item counts or Rmb.
	/// </summary>
	public void UseLockSkillItem() {
		lock_state_temp = true;
		PlayerManager.instance.CurrPlayer().SetLockState(true);
		PlayerManager.instance.ContinueFireLastLockedFish();

		game_item_veiw.UseLockSkillItem();
	}

	/// <summary>
	/// Same view calls as ResponseUseRageSkillItem, without the Rmb and count update.
	/// </summary>
	public void UseRageSkillItem() {
		game_item_veiw.UseRagSkillItem();
		game_item_veiw.UseLockSkillItem();
	}


	#endregion


	internal void Effect_DHSZ(bool active) {
		if (effect_dhsz) {
			effect_dhsz.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// 捕获返回菜单按钮事件，很重要的一步，结束游戏离开房间必须通知服务器
	/// </summary>
	public void BackMenu(bool b) {
		// 上报赛事战绩
        if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_DAILYMATCH || GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH || GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_VIPMATCH) {
						ulong total_money =  ArenaDataManager.getInstance().getCatchFishMoney();
						Debug.LogWarning ("total_money:"+total_money);
						if (b) {
							// In match modes, a confirmed exit posts the score only if onBack has
							// not already posted it and the countdown is Started or in its report
							// state; the arena data is then cleared.
							if (!match_reported && (GameTimeHelper.currstates == GameTimeHelper.State.Started || GameTimeHelper.currstates == GameTimeHelper.State.GAMEREPORT )) {
								Debug.LogWarning("数据上传成功!!");
								Dictionary<string,object> dataMap = new Dictionary<string, object>() ;
								dataMap.Add("user_id",PlayerMsg.PlayerId);
								dataMap.Add("game_id",PlayerMsg.GameID);
								dataMap.Add("match_id",MenuUIManager.GetMatchInfo()[GlobalObject.instance.GameMode].game_id);
								dataMap.Add("round_id",RoundIdManager.GetRoundID(GlobalObject.instance.GameMode));
								dataMap.Add("score",total_money);
								dataMap.Add("nickname",System.Web.HttpUtility.UrlEncode(PlayerMsg.PlayerName));
								dataMap.Add("avatar",PlayerMsg.PlayerIcon);
								KOWebRequest.instance.requestKoServerPost(330, KOWebRequest.RACE_HOST_URI, dataMap,this);
								match_score.enabled = false ;
								ArenaDataManager.getInstance().OnDestory();
							}
						}
				
		}
		// Continues only on a confirmed answer, and isBackMenu keeps a second confirm from leaving
		// the table twice.
		if (!b || GameScene.Instance.isBackMenu) return;
		GlobalUI.instance.CloseAllBox();

		GameScene.Instance.isBackMenu = true;
		GlobalObject.instance.sound.StopBGM();
		GameScene.Instance.LeaveTable();
		GlobalObject.instance.BackToMenu(true);

		// Switches the Android activity to mode 0, the same value sent when the in-game menu
		// opens.
		AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("cn.lanretra.game.tv.wwby.FishHunterActivity");
		UnityPlayerClass.CallStatic("changeToGameMode", 0);
		isInGame = false;
	}

	/// <summary>
	/// Match modes map to their race buttons; every other mode falls back to Game1.
	/// </summary>
	public UISelectGameButtonView.SelectType GameMode2SelectType(GameInfo.Mode mode)
	{
		UISelectGameButtonView.SelectType type = UISelectGameButtonView.SelectType.Game1 ;
		switch (mode)
			{
			case GameInfo.Mode.ROOM_TYPE_DAILYMATCH:
				type = UISelectGameButtonView.SelectType.Race_Daily;
				break;
			case GameInfo.Mode.ROOM_TYPE_WEEKMATCH:
				type = UISelectGameButtonView.SelectType.Race_Week;
				break;
			case GameInfo.Mode.ROOM_TYPE_VIPMATCH:
				type = UISelectGameButtonView.SelectType.Race_Vip;
				break;
			}
		return type;
	}

	/// <summary>
	/// Callback from the countdown started in OnStart. When the countdown reaches the report state
	/// while still in game, this posts the score and sets match_reported so BackMenu does not post
	/// again. It then clears arena data, shows the time-out view and hides the match widgets.
	/// </summary>
	public  void onBack (string str,GameTimeHelper.State state,GameInfo.Mode mode) {
		//倒计时结束，自动上报
		if (state == GameTimeHelper.State.GAMEREPORT && isInGame) {
			Debug.LogWarning("比赛时间到,赛事自动上报!!");
			match_reported = true;
			ulong total_money =  ArenaDataManager.getInstance().getCatchFishMoney();
			Dictionary<string,object> dataMap = new Dictionary<string, object>() ;
			dataMap.Add("user_id",PlayerMsg.PlayerId);
			dataMap.Add("game_id",PlayerMsg.GameID);
			dataMap.Add("match_id",MenuUIManager.GetMatchInfo()[GlobalObject.instance.GameMode].game_id);
			dataMap.Add("round_id",RoundIdManager.GetRoundID(GlobalObject.instance.GameMode));
			dataMap.Add("score",total_money);
			dataMap.Add("nickname",System.Web.HttpUtility.UrlEncode(PlayerMsg.PlayerName));
			dataMap.Add("avatar",PlayerMsg.PlayerIcon);
			KOWebRequest.instance.requestKoServerPost(330, KOWebRequest.RACE_HOST_URI, dataMap,this);
			ArenaDataManager.getInstance().OnDestory();
			UICommonality.instance.ShowRaceTimeOutView();
			match_score.enabled = false ;
			match_bg.enabled = false ;
			match_mode.enabled = false ;
		}
	}
	/// <summary>
	/// Both results of the post are only logged, and nothing is retried.
	/// </summary>
	public void onSuccess(int cmd_id ,string response)
	{
		Debug.LogWarning("cmd_id:"+cmd_id +"response:"+response +"数据上传成功");
	}
	public void onFailed(int cmd_id ,int status ,string error)
	{
		Debug.LogWarning("cmd_id:"+cmd_id +"status:"+status + "error:" + error);
	}

	/// <summary>
	/// Set only by onBack and checked by BackMenu.
	/// </summary>
	private bool match_reported = false;

	/// <summary>
	/// DateTime ticks (100 ns each) of the last Menu-key open, which Update uses to ignore a close
	/// pressed too soon afterwards.
	/// </summary>
	Int64 lastMills = 0;
	Int64 nowTime = 0;

	/// <summary>
	/// Opening goes through the view only, while closing also turns off the player's auto fire and
	/// clears auto_fire_state_temp.
	/// </summary>
	internal void OnOpenAutoFire() {
		game_item_veiw.OnOpenAutoFire(null);
	}

	internal void OnCloseAutoFire() {
		game_item_veiw.OnCloseAutoFire(null);
		PlayerManager.instance.CurrPlayer().SetAutoFire(false);
		auto_fire_state_temp = false;
	}

	private static Dictionary<string, int> fj = new Dictionary<string, int>();
	private static Dictionary<string, int> fk = new Dictionary<string, int>();
	private static Dictionary<string, int> fl = new Dictionary<string, int>();
	private static Dictionary<string, int> fm = new Dictionary<string, int>();
	private static Dictionary<string, int> fn = new Dictionary<string, int>();
	private static Dictionary<string, int> fo = new Dictionary<string, int>();

	/// <summary>
	/// 界面更新
	/// </summary>
	private void Update() {
		// The item view gets this frame's deltaTime before any key handling can return early.
		game_item_veiw.OnUpdate(Time.deltaTime);

		// Freeze countdown: with frozen_time 8 and a 0.02 s frame, it drops to 7.98. Once it
		// reaches 0 or less it is clamped to 0, the fish resume and the freeze effect hides.
		if (frozen_state_temp) {
			frozen_time -= Time.deltaTime;
			if (frozen_time <= 0) {
				frozen_time = 0;
				frozen_state_temp = false;
				FishManager.Instance.FishPause(false);
				Effect_DHSZ(false);
			}
		}
        
		// Confirm toggles auto fire, but only when no setting menu, box, message box or tutorial
		// is open; the toast is skipped while the subsidy screen is showing.
		if (GamePadUtils.IsConfirmKeyDown()) {
			if (game_setting_veiw.isMenuShown()) {
				return;
			}
			if (GlobalUI.instance.com.hasBoxShown()) {
				return;
			}
			if (GlobalUI.instance.com.isMessageBoxShown()) {
				return;
			}
			if (GlobalUI.instance.isBoxShown() ||
			    GlobalUI.instance.isBoxShown() || 
			    TutorialUIManager.isShown()) {
				return;
			}
			if (!PlayerManager.instance.CurrPlayer().IsAuto()) {
				game_item_veiw.OnOpenAutoFire(null);
				//复活补领界面显示过程中的不提示
				if (!SubsidiesStoreView.isShowSub) {
					GlobalUI.instance.ShowMessage("连射已打开！");
				}
			}
			else {
				game_item_veiw.OnCloseAutoFire(null);
				//复活补领界面显示过程中的不提示
				if (!SubsidiesStoreView.isShowSub) {
					GlobalUI.instance.ShowMessage("连射已关闭！");
				}
			}
		}

		// Back closes the innermost open box first, checking the common layer and then the UI
		// manager, and asks to leave the game only when nothing is open.
		if (GamePadUtils.IsBackKeyDown()) {
			if (GlobalUI.instance.com.hasBoxShown()) {
				GlobalUI.instance.com.closeBox();
			}
			else if (GlobalUI.instance.ui_manager.isBoxShown()) {
				GlobalUI.instance.ui_manager.closeBox();
			}
			else {
                if (!GlobalUI.instance.isBoxShown())
                {
                    HandBackMenu();
                }
			}
		}

		// The Menu key or joystick button 3 toggles the setting menu. Opening disables the focus
		// button, sets isInMenu, moves hover to the menu's close view, switches the activity to
		// mode 0 and stamps lastMills. Closing is ignored until 8,000,000 ticks (0.8 s) have
		// passed: a press 0.5 s after opening gives 5,000,000 and returns early.
		if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.JoystickButton3)) {
			if (lastMills == 0) {
				lastMills = System.DateTime.Now.Ticks;
			}
			else {
			}

			UIButton closeBtn = focusEmptyGameOject.GetComponent<UIButton>();
			if(!game_setting_veiw.isMenuShown()) {
                closeBtn.enabled = false;
				closeBtn.gameObject.SetActive(false);
				isInMenu = true;
				if (game_scene.gamescene_type != GameSceneType.Treasure) {
				}
				game_setting_veiw.OpenMenu();
				setTipsView(true);

                AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("cn.lanretra.game.tv.wwby.FishHunterActivity");
                UnityPlayerClass.CallStatic("changeToGameMode", 0);
				UICamera.hoveredObject = game_setting_veiw.getCloseView();

				nowTime = System.DateTime.Now.Ticks;
				lastMills = nowTime;
			}else {
				nowTime = System.DateTime.Now.Ticks;
				Debug.Log("return time lasTime :"+lastMills);
				Debug.Log("return time nowTime"+nowTime);
				if (nowTime - lastMills < 8000000) {
					Debug.Log("\t");
					return;
				}
				
				// Closing reverses the opening steps and switches the activity to mode 1.
				closeBtn.enabled = true;
				closeBtn.gameObject.SetActive(true);
				
				isInMenu = false;
				if (game_scene.gamescene_type != GameSceneType.Treasure) {
				}
				game_setting_veiw.CloseMenu();
				setTipsView(false);
				UICamera.hoveredObject = focusEmptyGameOject;			
				AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("cn.lanretra.game.tv.wwby.FishHunterActivity");
				UnityPlayerClass.CallStatic("changeToGameMode", 1);
			}
		}
		
		// In match modes, the score label shows this session's catch when there is no ranked
		// value, and otherwise adds the catch to that value: a value of 1200 and a catch of 300
		// show 1500.
		if (GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_DAILYMATCH || GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH|| GlobalObject.instance.GameMode == GameInfo.Mode.ROOM_TYPE_VIPMATCH) {
			ulong total_money = 0;
			total_money =ArenaDataManager.getInstance().getCatchFishMoney();
           
			MatchInfo matchInfo = MenuUIManager.GetMatchInfo()[GlobalObject.instance.GameMode];
			MatchInfo.RankInfo myrankinfo = matchInfo.myrankinfo;
			if(match_score.enabled){
				if(myrankinfo.value ==0){
					match_score.text = ""+total_money;
				}else{
					match_score.text = ""+(myrankinfo.value +(int)total_money);
				}
			}
		}
	}

	/// <summary>
	/// Opening the menu shows tips_close and hides tips_open, and closing does the reverse; nothing
	/// changes unless both sprites are set.
	/// </summary>
	private void setTipsView(bool isOpen) {
		if (isOpen) {
			if (tips_close != null && tips_open != null) {
				tips_close.gameObject.SetActive(true);
				tips_open.gameObject.SetActive(false);
			}
		}
		else {
			if (tips_close != null && tips_open != null) {
				tips_close.gameObject.SetActive(false);
				tips_open.gameObject.SetActive(true);
			}
		}
	}


	/// <summary>
	/// Each call adds to frozen_time rather than replacing it, so two 8-second freezes give 16
	/// seconds; Update counts it down and ends the pause.
	/// </summary>
	public void PlayersUseFrozenTime(float time) {
		frozen_state_temp = true;
		FishManager.Instance.FishPause(true);
		Effect_DHSZ(true);
		frozen_time += time;
	}

	/// <summary>
	/// This method and the setters below forward server skill data straight to the item view.
	/// </summary>
	internal void InitSkillItem(int lock_num, int frozen_num, int rage_num) {
		game_item_veiw.InitSkillItem(lock_num, frozen_num, rage_num);
	}

	internal void SetLockSkillTime(float time) {
		game_item_veiw.SetLockSkillTime(time);
	}

	internal void SetFrozenSkillTime(float time) {
		game_item_veiw.SetFrozenSkillTime(time);
	}

	internal void SetRageSkillTime(float time) {
		game_item_veiw.SetRageSkillTime(time);
	}

	internal void SetLockSkillItemUsable() {
		game_item_veiw.SetLockSkillItemUsable();
	}

	internal void SetFrozenSkillItemUsable() {
		game_item_veiw.SetFrozenSkillItemUsable();
	}

	internal void SetRageSkillItemUsable() {
		game_item_veiw.SetRageSkillItemUsable();
	}

	/// <summary>
	/// When the setting panel finishes opening, the trumpet follows the global trumpet switch; when
	/// the panel closes, the trumpet hides.
	/// </summary>
	internal void SettingAnimPlayEnd(bool open) {
		if (open) {
			TrumpetFlagActive(GlobalUI.flag_switch.switch_trumpet);
		}
		else {
			TrumpetFlagActive(false);
		}
	}

	/// <summary>
	/// Read by TrumpetFlagActive, so game_setting_veiw must be assigned before the trumpet is
	/// toggled.
	/// </summary>
	internal GameSettingUIView.SettingState CurrSettingAnimState {
		get {
			return this.game_setting_veiw.CurrAnimationState;
		}
	}

	internal void OnReguarGiftValue(bool b, int p) {
		view_gift.OnReguarGiftValue(b, p);
	}

	/// <summary>
	/// When end is true, the gift period view is hidden; otherwise it is shown and given the
	/// remaining clock.
	/// </summary>
	internal void TimerUpdate(float clock, bool end) {
		if (end) {
			view_gift.Hide();
		}
		else {
			view_gift.Show();
			view_gift.TimerUpdate(clock);
		}
	}
}
