/*
 * Shows a match mode's rules and a countdown, with a practice button. Show copies the rules into
 * the label and into PlayerMsg.Rules, then starts GameTimeHelper, which reports back through
 * onBack. The last second before the start opens the ongoing race, and the end state hides the
 * timer and reopens the race screen.
 */
using com.brabenor.ui;
using UnityEngine;
using System;
using com.brabenor.commonality;


[Serializable]
public class RuleAndButtonUIView : UIViewM, TimeCallback
{
		[SerializeField]
		private GameObject btn_practice;
		[SerializeField]
		private UILabel rule_content;
		[SerializeField]
		private UILabel rule_timer;

		private GameInfo.Mode game_mode;
		private Action<RaceUIView.ButtonActionType> btn_practice_fun;
		
		internal void RegistRaceButtonClickFun (Action<RaceUIView.ButtonActionType> fun)
		{
				this.btn_practice_fun = fun;
				UITool.RegistClickFun (btn_practice, Practice);
		}
		
		void Practice (GameObject go)
		{
				btn_practice_fun (RaceUIView.ButtonActionType.Practice);
		}
		
		public void SetGameMode (GameInfo.Mode game_mode)
		{
				this.game_mode = game_mode;
		}

		public void SetRuleContent (GameInfo.Mode game_mode, string rulecontent)
		{
				this.game_mode = game_mode;
				this.rule_content.text = rulecontent;
		}

		public void SetRuleTimer (GameInfo.Mode game_mode, string ruletimer)
		{
				this.game_mode = game_mode;
				this.rule_timer.text = ruletimer;
		}

		public override void Show ()
		{
				base.Show ();
				Debug.LogWarning("RuleAndButtonUIView:" + this.game_mode);
				MatchInfo matchInfo = MenuUIManager.GetMatchInfo () [game_mode];
				rule_content.text = matchInfo.game_rule;
				PlayerMsg.Rules = matchInfo.game_rule;
				GameTimeHelper.instance.GetRemainingTime (rule_timer, matchInfo.begin_time,matchInfo.finish_time, this, game_mode);
				rule_timer.gameObject.SetActive (true);
		}

		public void onBack (string str, GameTimeHelper.State state, GameInfo.Mode mode)
		{
				if (rule_timer) {
						if (state.Equals (GameTimeHelper.State.Before)) {
								rule_timer.text = "距离比赛开始还剩：" + str;
								// Only a tick that reads exactly 00:00:01 before the start moves
								// on to the running race.
								if ("00:00:01".Equals (str)) {
										//自动跳转到真正比赛界面
										MenuUIManager.instance.controller_race.ShowOnGoingRace();
								}
						} else if (state.Equals (GameTimeHelper.State.Started)) {
								rule_timer.text = "距离比赛结束还剩：" + str;
						
						}

				}	
				if (state.Equals (GameTimeHelper.State.End)) {
						rule_timer.gameObject.SetActive (false);

						// Once the race has ended, the race screen for this mode reopens in the
						// Race_During state.
						MenuUIManager.instance.controller_race.ShowRace (MenuUIManager.instance.GetSelectType (mode), RaceUIController.PlayerState.Race_During);
				}
		}
}
