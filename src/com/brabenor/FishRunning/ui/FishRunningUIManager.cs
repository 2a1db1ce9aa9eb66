/*
 * Top-level controller for the fish-race screen. On Awake it wires up the help, history, chat and
 * ready views, and it handles the back key. It also relays game events from its caller to
 * MainUIView, HistoryUIView and ResultUIView. A round result arrives by setting the public
 * result_data field and then calling ResultActive, which looks up the winning pair through
 * FishRunningConfig, updates the player's money and shows one of three result layouts.
 */
using com.brabenor.FishRunning.config;
using UnityEngine;
using com.brabenor.ui;
using System;
using com.brabenor.tool;
using com.brabenor.commonality.inter;

namespace com.brabenor.FishRunning.ui{
	/// <summary>
	/// Round outcome that the caller fills in before calling ResultActive. The result field holds a
	/// fish-pair id in the "a-b" form that HistoryRateDataTest parses.
	/// </summary>
	public class ResultData{
		public int big_win;//大赢家
		public string big_win_name;
		public int my_bet;
		public int my_win;
		public int money;
		public string result;
	}
	
	public class FishRunningUIManager : UIManager
	{
		[SerializeField]
		MainUIView main_view;
		[SerializeField]
		HelpUIView help_view;
		[SerializeField]
		HistoryUIView history_view;
		[SerializeField]
		ChatUIVeiw chat_view;
		[SerializeField]
		ReadyUIView read_view;
		[SerializeField]
		ResultUIView result_view;

		[SerializeField]
		GameObject btn_help;
		[SerializeField]
		GameObject btn_history;
		[SerializeField]
		GameObject btn_chat;

		[SerializeField]
		UIPlayAnimation anim_chat;

		[NonSerialized]
		public ResultData result_data;

		string file = "test";
		
		protected override void OnStart ()
		{

		}

		protected override void OnUpdateS1 ()
		{
		}

		/// <summary>
		/// CreateLine has to run here, before any ShowLineData call, because ShowLineData iterates
		/// the rows it creates. All dialogs start hidden and the main view starts shown.
		/// </summary>
		protected override void OnAwake ()
		{
			UITool.RegistClickFun(btn_help,ShowHelp);
			UITool.RegistClickFun(btn_history,ShowHistory);
			UITool.RegistClickFun(btn_chat,ShowChat);
			
			read_view.RegistFun(ReadyEnd);
			help_view.Regist(help_view.OnDismiss);
			history_view.Regist(history_view.OnDismiss);

            result_view.Init();
            history_view.CreateLine();
			
			main_view.Show();
			help_view.Hide();
			history_view.Hide();
			chat_view.Hide();
			read_view.Hide();
		}
		
		void Update(){
			// The back key is ignored while any overlay is up: the trumpet, help, history, result,
			// tutorial or a message box. Only when none is shown does it run the main view's back
			// action and hide all tutorials.
			if(GamePadUtils.IsBackKeyDown()){
				if(GlobalUI.instance.isTrupetShown()||help_view.activeSelf
					||history_view.activeSelf||result_view.activeSelf){
					return;
				}
				//新手提示展示时
				if(TutorialUIManager.isShown()){
					return;
				}
				if(GlobalUI.instance.com.hasBoxShown()){
					return;
				}
				//弹窗展示时，直接返回
				if(GlobalUI.instance.ui_manager.isBoxShown()){
					return;
				}
				main_view.BackMenu();
				TutorialUIManager.HideAll();
			}
		}

		internal void OnUpdate (float deltaTime)
		{
			main_view.OnUpdate(deltaTime);
		}
		
		public void InitData(FishRunning fish_running,Action fun){
			main_view.InitData(fish_running,fun);
		}
		
		void ShowHelp(GameObject go){
			help_view.Show();
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
			help_view.lastFocus = go;
		}
		
		void ShowHistory(GameObject go){
			history_view.Show();
			history_view.ShowLineData();
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
			history_view.lastFocus = go;
		}
		
		void ShowChat(GameObject go){
			GlobalUI.instance.ShowTrumpet(HideTrumpet);
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
            com.brabenor.fish.ui.TrumpetUIView.lastFocusGameObject = go;
		}
		
		void HideTrumpet(){
			if (anim_chat)
			{
				anim_chat.Play(false,false);
			}
		}
		
		//加载是否必过
		private void LoadAccess(){
			// Returns early when the file content is null or empty. Otherwise it only logs the
			// comma-separated pieces.
			string str = FileAccess.ReadFileString(file);
			if(string.IsNullOrEmpty(str))return;
			string[] lines = str.Split(new char[]{','});
			TestTool.Log("tag_fishrunning","LoadAccess()--lines=" + lines);
		}
		
		//写入是否必过
		private void WriteAccess(){
			string sb = string.Empty;
			FileAccess.WriteFileString(file, sb);
		}
		
		internal void SetLineTempData(string ids){
			history_view.SetLineTempData(ids);
		}

		/// <summary>
		/// Stores ids as the pending entry and also appends them to the shown history.
		/// SetLineTempData, by contrast, only stores them.
		/// </summary>
		internal void SetLineData (string ids)
		{
			history_view.SetLineTempData(ids);
			history_view.SetLineData(ids);
		}

		void ReadyEnd(){
			TestTool.Log("tag_fishrunning","ReadyEnd");
		}
		
		/// <summary>
		/// Hiding happens whether or not result_data is set. When data is present, the money is
		/// always applied, but the layout is shown only when is_active is true. ShowResult clears
		/// result_data, so a second active call does nothing until new data is set, while an
		/// inactive call leaves the data in place.
		/// </summary>
		internal void ResultActive(bool is_active){
			if(!is_active){
				HideResult();
			}
			if(result_data == null)return;
			RateData rdata = FishRunningConfig.HistoryRateDataTest(result_data.result);
			SetPlayerMoney(result_data.money);
			if(is_active){
				ShowResult(rdata);
			}
		}
		
		void ShowResult(RateData data){
			TestTool.Log("tag_fishrunning","result_data=" + result_data.result);
			ResultType result_type = ResultType.Spectator;
			string big_win_name = string.IsNullOrEmpty(result_data.big_win_name)?string.Empty:result_data.big_win_name;
			// A bet of 100 with a win of 250 gives Win, and a bet of 100 with a win of 0 gives
			// Lost. No bet, or a negative win, falls through to Spectator.
			if(result_data.my_bet > 0 && result_data.my_win > 0){
				result_type = ResultType.Win;
			}else if(result_data.my_bet > 0 && result_data.my_win == 0){
				result_type = ResultType.Lost;
			}
			// Nothing is shown when the winning id matched no config entry, but result_data is
			// still cleared below.
			if(result_view != null && data != null){
				result_view.Show();
				switch(result_type){
				case ResultType.Spectator:
					result_view.ShowSpectatorResult(data,big_win_name,result_data.big_win);
					break;
				case ResultType.Win:
					result_view.ShowWinResult(data,result_data.my_win,result_data.my_bet);
					break;
				case ResultType.Lost:
					result_view.ShowLostResult(data);
					break;
				}
			}
			result_data = null;
		}
		
		void HideResult(){
			result_view.Hide();
		}

		internal void ReadyHide(){
            read_view.HandHide();
		}

		internal void Ready(){
            read_view.Ready();
		}

		internal void StopReady(){
            read_view.StopReady();
		}

		internal void SetMyAmountMoeny (string id,int money,int total_money)
		{
			main_view.SetMyAmountMoeny(id,money,total_money);
		}

		internal void SetOtherAmountMoeny (string id,int money,int total_money)
		{
			main_view.SetOtherAmountMoeny(id,money,total_money);
		}

		internal void SetLinePeople (int num)
		{
			if(main_view.line_people){
				main_view.line_people.text = "在线人数:" + num.ToString();
			}
		}

		internal void StartTimer(FishRunningState state,int second){
			main_view.StartTimer(state,second);
		}

		internal void BetMoneyClear(){
			main_view.BetMoneyClear();
		}

		internal void SetPlayerInfo(string name,string icon,int money){
			main_view.info.account.PlayerName = name;
			main_view.info.account.PlayerIcon = icon;
			SetPlayerMoney(money);
		}

		/// <summary>
		/// Writes the same adjusted value to the account label and to GlobalUI's user money, so
		/// both show the same figure.
		/// </summary>
		internal void SetPlayerMoney(int money){
			money = MyMath.IntValueTest(money,true);
			main_view.info.account.PlayerMoney = money.ToString(); 
			GlobalUI.instance.UerMoney.money = money;
		}
		
		internal Vector3 GetInfoPos(){
			return main_view.GetInfoPos();
		}
		
		internal Vector3 GetInfoLocalPos(){
			return main_view.GetInfoLocalPos();
		}
		
		internal void ShowAmountScore(string id,int money){
			main_view.ShowAmountScore(id,money);
		}
	}
}
