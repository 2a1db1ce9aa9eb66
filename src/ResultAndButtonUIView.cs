/*
 * Fills the end-of-race result panel for one match mode: the player's avatar, name, score, rank
 * text and rank background, and the state of the prize button. Show reads the MatchInfo for the
 * mode set through SetGameMode, so SetGameMode must be called first. Clicks on the prize and
 * ranking buttons go to the callback from ResultAndButtonCommonality, and the back button goes to
 * the one from RegistRaceButtonClickFun.
 */
using com.brabenor.ui;
using UnityEngine;
using System;
using com.brabenor.commonality;

[Serializable]
public class ResultAndButtonUIView : UIViewM
{
		//比赛结果页面
		[SerializeField]
		private GameObject btn_list;
		[SerializeField]
		private GameObject race_award;
		[SerializeField]
		private UISprite bg_award;
		[SerializeField]
		private GameObject btn_back;
		[SerializeField]
		private UILabel palyer_name;
		[SerializeField]
		private UILabel play_ranking;
		[SerializeField]
		private UISprite rank_bg;
		[SerializeField]
		private UISprite btn_foucus_bg;

		public UILabel Play_ranking {
				get {
						return play_ranking;
				}
				set {
						value.text = "第" + value.text + "名";
						play_ranking = value;
				}
		}
	    
		public int is_received;
		public int raceid;
		
		public UILabel score_label;
		private GameInfo.Mode gamemode;
		
		[SerializeField]
		private UISprite play_icon;
		[SerializeField]
		private UILabel award_name;
		private Action<CommonalityAction> mail_fun;
		private Action<RaceUIView.ButtonActionType> btn_result_fun;

		internal void ResultAndButtonCommonality (System.Action<CommonalityAction> fun)
		{
				// Both buttons forward a CommonalityAction to this one callback, so it must be
				// registered before either button is clicked.
				mail_fun = fun;
				UITool.RegistClickFun (race_award, ReceivePrizes);
				UITool.RegistClickFun (btn_list, RankingList);
		}

		internal void RegistRaceButtonClickFun (Action<RaceUIView.ButtonActionType> fun)
		{
				this.btn_result_fun = fun;
				UITool.RegistClickFun (btn_back, BtnBack);
		}

		void RankingList (GameObject go)
		{
				mail_fun (CommonalityAction.RankingList);
		}

		void ReceivePrizes (GameObject go)
		{
				mail_fun (CommonalityAction.ReceivePrizes);
		}

		void BtnBack (GameObject go)
		{
				btn_result_fun (RaceUIView.ButtonActionType.Back);
		}
		
		public  void SetPlayIcon (string icon_name)
		{
				this.play_icon.spriteName = icon_name;
		}

		public void SetPlayName (string player_name)
		{
				this.palyer_name.text = player_name;
		}

		
		public void SetPlayRanking (int play_rank)
		{
				// Ranks 1 to 3 get empty text and rely on the sprite chosen in SetPlayRankBg; rank
				// 7 shows 第7名.
				if (play_rank > 3) {
						this.play_ranking.text = "第" + play_rank + "名";
				} else {
						this.play_ranking.text = string.Empty;
				}
		}
		
		public void SetPlayRankBg (int play_rank)
		{
				if (play_rank == 1) {
						this.rank_bg.spriteName = "bg_finish_first";
				} else if (play_rank == 2) {
						this.rank_bg.spriteName = "bg_finish_second";
				} else if (play_rank == 3) {
						this.rank_bg.spriteName = "bg_finish_third";
				} else {
						this.rank_bg.spriteName = "bg_finish_four";
				}
		}
		
		public void SetAwardName (string awardname)
		{
				if (awardname!=null) {
						this.award_name.text = awardname;
				}
		}
		
		public void HideRaceAwardAndIsReceived (bool active, int is_received)
		{
				// true shows the back button and hides the prize button. false shows the prize
				// button and sets its state from is_received: 0 keeps it focusable and clickable,
				// and any other value switches to the received sprite and disables its collider.
				// Nothing changes when btn_back or bg_award is missing.
				if (this.btn_back != null && this.bg_award != null) {
						this.btn_back.SetActive (active);
						this.race_award.SetActive (!active);
						if (!active) {
								this.is_received = is_received;
								this.race_award.SetActive (true);
								if (is_received == 0) {
										this.bg_award.spriteName = "btn_received_150x78_4";
										this.btn_foucus_bg.enabled = true;
										race_award.GetComponent<Collider2D> ().enabled = true;
								} else {
										Debug.LogError ("已领取已领取已领取已领取");
										this.bg_award.spriteName = "btn_has_received_150x78_2";
										this.btn_foucus_bg.enabled = false;
										Collider2D o = race_award.GetComponent<Collider2D> ();
										o.enabled = false;
								}
						}
				}
		}
		
		public void SetGameMode (GameInfo.Mode game_mode)
		{
				this.gamemode = game_mode;
		}
		
		public GameInfo.Mode GetGameMode ()
		{
				return this.gamemode;
		}
	
		public override void Show ()
		{
				base.Show ();
				Debug.LogWarning ("ResultAndButtonUIView:" + gamemode);
				// The mode must already be a key of the match info map, or the indexer throws.
				MatchInfo matchInfo = MenuUIManager.GetMatchInfo () [gamemode];
				raceid = matchInfo.game_id;
				is_received = matchInfo.is_received;
				MatchInfo.RankInfo rankInfo = matchInfo.myrankinfo;
				// A reward with a name puts the prize button in place of the back button.
				// Otherwise the award reads 无 and only the back button is shown.
				if (rankInfo.reward != null && rankInfo.reward.award_name != null) {
						SetAwardName (rankInfo.reward.award_name);
						HideRaceAwardAndIsReceived (false, is_received);
				} else {
						SetAwardName ("无");
						HideRaceAwardAndIsReceived (true, 0);
				}

				string icon_id = rankInfo.avatar;
				string icon_name = "0";
				// Only avatar ids "0" to "16" are used as sprite names: "5" stays "5", while "17"
				// or "05" fall back to "0".
				for (int i=0; i<17; i++) {
						if (icon_id.Equals (i + string.Empty)) {
								icon_name = icon_id;
								break;
						}
				}
				SetPlayIcon (icon_name);
				SetPlayRanking (rankInfo.rank);
				SetPlayRankBg (rankInfo.rank);
				// The user name arrives URL-encoded and is decoded before display.
				SetPlayName (System.Web.HttpUtility.UrlDecode (rankInfo.username));
				score_label.text = rankInfo.value + "";
		}
}
