/*
 * Shows a match mode's prizes for places 1 to 3 and a countdown to the race's start or end, plus a
 * button that enters that mode's race. Show reads the mode's MatchInfo and starts GameTimeHelper
 * with this view as the callback. GameTimeHelper then calls onBack with the formatted time and the
 * race state. When a running race reaches its last second or ends, onBack switches the race
 * controller to another screen.
 */
using com.brabenor.ui;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.commonality;
using System;

[Serializable]
public class RewardAndButtonUIView : UIViewM,TimeCallback
{//右边赛场奖品，赛场领取时间界面
		[SerializeField]
		private GameObject btn_goto_race;
		[SerializeField]
		private UILabel race_lasttime;
		[SerializeField]
		private com.brabenor.fish.ui.RewardItem[] reward_lists;

		private GameInfo.Mode game_mode;
		private Action<RaceUIView.ButtonActionType> btn_race_fun;
		/// <summary>
		/// Keeps the last prize slots set for each mode; an entry is replaced whenever
		/// SetRewardList receives a non-empty array.
		/// </summary>
		Dictionary<GameInfo.Mode, com.brabenor.fish.ui.RewardItem[]> dic_mode_reward = new Dictionary<GameInfo.Mode, com.brabenor.fish.ui.RewardItem[]> ();

		internal void RegistRaceButtonClickFun (Action<RaceUIView.ButtonActionType> fun)
		{
				this.btn_race_fun = fun;
				UITool.RegistClickFun (btn_goto_race, Gotorace);
		}

		void Gotorace (GameObject go)
		{
				// Modes other than the four listed do nothing when the button is clicked.
				switch (game_mode) {
				case GameInfo.Mode.ROOM_TYPE_DAILYMATCH:
						btn_race_fun (RaceUIView.ButtonActionType.Goto_Daily_Race);
						break;
				case GameInfo.Mode.ROOM_TYPE_WEEKMATCH:
						btn_race_fun (RaceUIView.ButtonActionType.Goto_Week_Race);
						break;
				case GameInfo.Mode.ROOM_TYPE_VIPMATCH:
						btn_race_fun (RaceUIView.ButtonActionType.Goto_Vip_Race);
						break;
				case GameInfo.Mode.ROOM_TYPE_MOREMATCH:
						btn_race_fun (RaceUIView.ButtonActionType.Goto_More_Race);
						break;
				}
		}

		public void setGameMode (GameInfo.Mode game_mode)
		{
				this.game_mode = game_mode;
		}

		public void setRaceLasttime (GameInfo.Mode game_mode, string race_lasttime)
		{
				this.game_mode = game_mode;
				this.race_lasttime.text = race_lasttime;
		}

		public void SetRewardList (GameInfo.Mode game_mode, com.brabenor.fish.ui.RewardItem[] reward_lists)
		{
				if (reward_lists != null && reward_lists.Length > 0) {
						this.reward_lists = reward_lists;
						if (dic_mode_reward.ContainsKey (game_mode)) {
								dic_mode_reward.Remove (game_mode);
								dic_mode_reward.Add (game_mode, reward_lists);
						} else {
								dic_mode_reward.Add (game_mode, reward_lists);
						}
				}
		}

		public com.brabenor.fish.ui.RewardItem[] GetRewardList (GameInfo.Mode game_mode)
		{
				// Throws KeyNotFoundException for a mode that was never given a non-empty list.
				return dic_mode_reward [game_mode];
		}

		public override void Show ()
		{
				base.Show ();
				Debug.LogWarning ("RewardAndButtonUIView:" + game_mode);
				MatchInfo m_match = MenuUIManager.GetMatchInfo () [game_mode];
				// Passing this as the callback makes GameTimeHelper report to onBack along with
				// the same mode.
				GameTimeHelper.instance.GetRemainingTime (race_lasttime,m_match.begin_time,m_match.finish_time, this,game_mode);
				List<MatchInfo.Reward> rewards = MenuUIManager.GetMatchInfo () [game_mode].rewards;
				if (rewards != null) {
						// Slots a mode with fewer positions leaves unset are cleared of the last mode's prize.
						foreach (com.brabenor.fish.ui.RewardItem slot in reward_lists) {
								slot.SetRewardItemInfo (null, string.Empty);
						}
						// award_position 1 to 3 fills slots 0 to 2; entries at other positions are
						// not shown.
						foreach (MatchInfo.Reward item in rewards) {
								if (item.award_position == 1) {
										reward_lists [0].Reward_label = item.award_name;
										reward_lists [0].Reward_pic = item.url_pic;
								}
								if (item.award_position == 2) {
										reward_lists [1].Reward_label = item.award_name;
										reward_lists [1].Reward_pic = item.url_pic;
								}
								if (item.award_position == 3) {
										reward_lists [2].Reward_label = item.award_name;
										reward_lists [2].Reward_pic = item.url_pic;
								}
						}
						SetRewardList (game_mode, reward_lists);
				}
		}

		public void onBack (string str, GameTimeHelper.State state, GameInfo.Mode mode)
		{
				// The Unity null check skips the update once the label has been destroyed.
				if (race_lasttime) {
						if (state.Equals (GameTimeHelper.State.Before)) {
								race_lasttime.text = "距离比赛开始还剩：" + str;
						} else if (state.Equals (GameTimeHelper.State.Started)) {
								race_lasttime.text = "距离比赛结束还剩：" + str;
								// The finish screen is triggered only when the running countdown
								// reads exactly 00:00:01.
								if ("00:00:01".Equals (str) && MenuUIManager.instance.controller_race != null) {
										MenuUIManager.instance.controller_race.ShowFinishRace ();
								}
						} else if (state.Equals (GameTimeHelper.State.End)) {
								race_lasttime.text = "比赛已结束";
								// Once the race has ended, the race screen for this mode is
								// reopened in the Race_During state.
								MenuUIManager.instance.controller_race.ShowRace (MenuUIManager.instance.GetSelectType (mode), RaceUIController.PlayerState.Race_During);
						}
				}
		}
}
