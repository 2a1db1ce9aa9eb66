/*
 * Drives one player's seat display: money, coupon and RMB values, VIP data, turret rank, user info
 * panels and the fire-mode and menu buttons. Init must be called with the owning PlayerManager
 * before anything else; it clears the values, records the coin animation position in that
 * manager's local space and registers the button handlers. ShowMeOrOther decides which objects
 * show and whether a click on the player opens the own or the other-player panel. Fire-mode clicks
 * report the new mode through the callback given to RegisterAutoFire.
 */
using UnityEngine;
using System;
using com.brabenor.commonality.inter;
using com.brabenor.commonality;
using com.brabenor.fish.ui;
using com.brabenor.ui;
using com.brabenor.config;

namespace com.brabenor.game.fish
{
	public class PlayerInfo : MonoBehaviour
	{
		
		[SerializeField]
		private AccountInfoView info_view;

		[SerializeField]
		private Animation coin_Anim_;
		
		[SerializeField]
		private Animation coupon_Anim_;

		[SerializeField]
		private GameObject me_panel_go;//自己的小窗面板

		//关于button的设置
		[SerializeField]
		private GameObject turret_skill_btn;//炮台按钮
		
		[SerializeField]
		private GameObject btn_auto_fire;//自动开火按钮
		[SerializeField]
		private GameObject btn_manual_fire;//手动开火按钮

		[SerializeField]
		private GameObject laba_btn;//发喇叭

		[SerializeField]
		private GameObject other_panel_go;//其它玩家小窗面板

		[SerializeField]
		private GameObject btn_on_player_be_clicked;

		[SerializeField]
		private UILabel
			id_label_panel;

		[SerializeField]
		private UILabel
			money_label__panel,
			turret_rank_label_panel;

		[SerializeField]
		private UISprite turret_rank_label_sprite;

		[SerializeField]
		private GameObject[] show_me;
		[SerializeField]
		private GameObject[] show_other;

        /// <summary>
        /// Last values passed through MyMath.IntValueTest in SetRMB and SetScore; the getters
        /// return these rather than reading the labels.
        /// </summary>
        private int curr_rmb;
		private int 
					curr_score;

		/// <summary>
		/// -1 until PlayerChairID is assigned.
		/// </summary>
		int player_chair_id_ = -1;
		string user_id = string.Empty;


		/// <summary>
		/// Coin animation position in PlayerManager-local space, computed once in Init;
		/// Vector3.zero when there is no coin animation.
		/// </summary>
		private Vector3 coin_pos_;
		private PlayerManager player_manager_;
		private Action<GameItemState> item_fun;
		/// <summary>
		/// Set by ShowMeOrOther and read by OpenOtherPanel to choose which panel a click opens.
		/// </summary>
		bool player_is_me;

        /// <summary>
        /// 传入玩家管理类
        /// </summary>
        /// <param name="player_manager"></param>
        public void Init(PlayerManager player_manager)
		{
            SetVipData(VIPType.None);
            info_view.PlayerRMB = "0";
            info_view.PlayerMoney = "0";
            info_view.PlayerCoupon = "0";
            info_view.PlayerIcon = "0";
            player_manager_ = player_manager;
			// Needs player_manager_ assigned just above, because the position is taken relative to
			// the manager's transform.
			if(coin_Anim_)
				coin_pos_ = player_manager_.transform.InverseTransformPoint(coin_Anim_.transform.position);
			else
				coin_pos_ = Vector3.zero;

			InitPlayerPanel();
		}

		private void InitPlayerPanel()
		{
			other_panel_go.SetActive(false);
			UITool.RegistClickFun(btn_on_player_be_clicked, OpenOtherPanel);
			if(me_panel_go)
			{
				me_panel_go.SetActive(false);
			}
			// The two fire buttons swap: clicking the visible manual button switches to auto fire,
			// clicking the auto button switches back, and the manual one is shown first.
			if(btn_auto_fire)
			{
				UITool.RegistClickFun(btn_auto_fire, OnCloseAutoFire);
			}
			if(btn_manual_fire)
			{
				UITool.RegistClickFun(btn_manual_fire, OnOpenAutoFire);
			}

			if(btn_auto_fire)
			{
				btn_auto_fire.SetActive(false);
			}

			if(btn_manual_fire)
			{
				btn_manual_fire.SetActive(true);
			}

			if(turret_skill_btn)
			{
				UITool.RegistClickFun(turret_skill_btn, OnTurretSkillClick);
			}

			if(laba_btn)
			{
				UITool.RegistClickFun(laba_btn, OnLabaClick);
			}
		}

		public void OpenOtherPanel(GameObject go)
		{
			Debug.LogError("OpenOtherPanelOpenOtherPanelOpenOtherPanel:" + player_is_me);
			// The own panel opens on every click; the other-player panel is only activated when
			// not already shown.
			if(player_is_me)
			{
				if(me_panel_go)
				{
					me_panel_go.SetActive(true);
				}
			}
			else
			{
				if(other_panel_go && !other_panel_go.activeSelf)
				{
					other_panel_go.SetActive(true);
				}
			}
		}

		public void OpenMyPanel()
		{
			if(me_panel_go)
			{
				me_panel_go.SetActive(true);
			}
		}

		public void closeMyPanel()
		{
			if(me_panel_go)
			{
				me_panel_go.SetActive(false);
			}
		}

		public void ClosePlayerPanel()
		{
			if(me_panel_go && me_panel_go && me_panel_go.activeSelf)
			{
				me_panel_go.SetActive(false);
			}
			if(other_panel_go && other_panel_go.activeSelf )
			{
				other_panel_go.SetActive(false);
			}
		}

		public void PlayCoinAnim()
		{
			if(coin_Anim_ && !coin_Anim_.isPlaying)
			{
				coin_Anim_.Play();
			}
		}

		public void PlayCouponAnim()
		{
			if(coupon_Anim_ && !coupon_Anim_.isPlaying)
			{
				coupon_Anim_.Play();
			}
		}


		public int GetScore()
		{
			return curr_score;
		}

		/// <summary>
		/// 设置分数
		/// </summary>
		/// <param name="score"></param>
		public void SetScore(int score)
		{
			curr_score = MyMath.IntValueTest(score);
			info_view.PlayerMoney = curr_score.ToString();
			money_label__panel.text = curr_score.ToString();
		}

        public void SetCoupon(int coupon)
        {
            coupon = MyMath.IntValueTest(coupon);
            // Large coupon counts are shown in units of ten thousand with two decimals: 12,345,678
            // becomes 123456 after integer division by 100, then 1234.56 after dividing by 100f,
            // followed by the localized Ten_Thousand_Text.
            if(coupon >= 10000000)
            {
                var num = Mathf.FloorToInt(coupon / 100) / 100f;
                info_view.PlayerCoupon = num + GlobalUI.instance.GetText("Ten_Thousand_Text");
            }
            else
            {
                info_view.PlayerCoupon = coupon.ToString();
            }
        }
		/// <summary>
		/// 获取该玩家的rmb
		/// </summary>
		/// <returns></returns>
		public int GetRMB()
		{
			return curr_rmb;
		}

        /// <summary>
        /// 设置 rmb
        /// </summary>
        /// <param name="rmb"></param>
        public void SetRMB(int  rmb)
		{
            curr_rmb = MyMath.IntValueTest(rmb);
			info_view.PlayerRMB = curr_rmb.ToString();
		}

		/// <summary>
		/// 设置vip
		/// </summary>
		/// <param name="type"></param>
		public void SetVipData(VIPType type)
		{
			info_view.SetVipData(type);
		}

		/// <summary>
		/// 设置贵族
		/// </summary>
		/// <param name="rich"></param>
		public void SetGuizuData(int rich)
		{
			info_view.SetGuiZuData(rich);
		}

		public Vector3 GetCoinPos()
		{
			return coin_pos_;
		}
		
		public void SetPlayerIcon(string icon)
		{
			info_view.PlayerIcon = icon;
		}

		public void SetPlayerIconFlip(UIBasicSprite.Flip flip)
		{
			info_view.SetPlayerIconFlip(flip);
		}

		/// <summary>
		/// 返回座位号
		/// </summary>
		public int PlayerChairID
		{
			get
			{
				return player_chair_id_;
			}
			set
			{
				player_chair_id_ = value;
			}
		}

		public string PlayerUserName
		{
			get
			{
				return info_view.PlayerName;
			}
			set
			{
				info_view.PlayerName = value;
			}
		}

		public string PlayerUserID
		{
			get
			{
				return user_id;
			}
			set
			{
				user_id = value;
				id_label_panel.text = user_id;
			}
		}

		/// <summary>
		/// World position of the coin animation, unlike GetCoinPos which is PlayerManager-local;
		/// requires coin_Anim_ to be assigned.
		/// </summary>
		public Vector3 PlayerIconPosition
		{
			get
			{
				return coin_Anim_.transform.position;
			}
		}

		/// <summary>
		/// 根据level等级值设置相关文字
		/// </summary>
		/// <param name="level"></param>
		public void SetTurretRank(int level)
		{
			turret_rank_label_panel.text = GameConfig.GetTurretRankName(level);
			turret_rank_label_sprite.spriteName = GetTurretRankLabelSpriteName(level);
		}

		public string GetTurretRankLabelSpriteName(int level)
		{
			// Level 3 gives "turret_rank_label_3".
			return "turret_rank_label_"+level;
		}
		
		public void ShowMeOrOther(bool isMe)
		{
			player_is_me = isMe;
			var state = isMe;

			// In the Treasure scene both the flag and the shown set are inverted: isMe true
			// activates show_other and makes clicks open the other-player panel.
			if(GameScene.Instance.gamescene_type == GameSceneType.Treasure)
			{
				player_is_me = !isMe;
				state = !isMe;
			}

			foreach(var go in show_me)
			{
				go.SetActive(state);
			}
			foreach(var go_other in show_other)
			{
				go_other.SetActive(!state);
			}
		}

		/// <summary>
		/// Must be called before either fire button is clicked, since both fire handlers invoke
		/// item_fun directly.
		/// </summary>
		public void RegisterAutoFire(Action<GameItemState> fun)
		{
			item_fun = fun;
		}

		internal void OnOpenAutoFire(GameObject go)
		{
			btn_manual_fire.SetActive(false);
			btn_auto_fire.SetActive(true);
			item_fun(GameItemState.AUTO_FIRE);
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Autofire);
			// Hover focus moves to the auto button because the manual button that was clicked is
			// now hidden.
			UICamera.hoveredObject = btn_auto_fire;
		}
		
		internal void OnCloseAutoFire(GameObject go)
		{
			btn_manual_fire.SetActive(true);
			btn_auto_fire.SetActive(false);
			item_fun(GameItemState.MANUAL_FIRE);
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
			UICamera.hoveredObject = btn_manual_fire;
		}

		/// <summary>
		/// Opens the trumpet UI, plays the shared click sound, logs the analytics event and records
		/// the clicked button; OnTurretSkillClick follows the same pattern for the turret UI.
		/// </summary>
		internal void OnLabaClick(GameObject go)
		{
			GlobalUI.instance.ShowTrumpet();
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Menu_Trumpet);
			TrumpetUIView.lastFocusGameObject = go;
		}

		internal void OnTurretSkillClick(GameObject go)
		{
			GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Turret);
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_Turret);
			TurretRankUIView.lastFocusGameObject = go;
		}
	}
}
