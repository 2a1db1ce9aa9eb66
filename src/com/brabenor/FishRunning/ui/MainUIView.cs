/*
 * Main race screen: player info, the stake selector, the grid of fish-pair bet buttons and the two
 * phase countdowns. InitData must run first. It builds the bet buttons from FishRunningConfig,
 * loads the stake list, and stores the back callback and the FishRunning instance used later. A
 * bet-button click goes to SendAmountMoney, while the manager pushes bet totals, timers and scores
 * back in through the internal methods. OnUpdate has to be called every frame for the active
 * countdown to advance.
 */
using System.Collections.Generic;
using System;
using com.brabenor.ui;
using UnityEngine;
using com.brabenor.tool;
using com.brabenor.FishRunning.config;
using com.brabenor.commonality.inter;
using com.brabenor.protocol.fish;

namespace com.brabenor.FishRunning.ui{
	
	public class MainUIView : UIViewM
	{
		[Serializable]
		public class PlayerInfo{
			public AccountInfoView account;
			public Transform score_pos;
		}
		
		/// <summary>
		/// Stake selector that cycles through the configured amounts and shows the bet totals for
		/// the player and for the other players.
		/// </summary>
		[Serializable]
		public class AmountBets{
			public UILabel my_self;
			public UILabel others;
			public UILabel Amount_num;
			public GameObject btn_amount;
			
			List<int> amount_money;
			/// <summary>
			/// Position in amount_money. SendAmountMoney sends this index, not the amount.
			/// </summary>
			int curr_index;
			
			/// <summary>
			/// Displayed value until initData replaces it with amount_money[0].
			/// </summary>
			int curr_amount = 10000;
			
			/// <summary>
			/// Needs a non-empty list, because SetAmountNum reads amount_money[curr_index]
			/// immediately.
			/// </summary>
			public void initData (List<int> amount_money)
			{
				curr_index = 0;
				this.amount_money = amount_money;
				SetAmountNum();
				UITool.RegistClickFun(btn_amount,AmountBet);
				MoneyClear();
			}
			
			public int GetCurrAmountMoney(){
				return curr_amount;
			}
			
			public int GetCuurAmountId(){
				return curr_index;
			}

			public void MoneyClear ()
			{
				SetMyMoney(0);
				SetOtherMoneyText(0);
			}

			public void SetMyMoney (int money)
			{
				money = MyMath.IntValueTest(money,true);
				SetMyMoneyText(money);
			}

			public void SetOtherMoney (int money)
			{
				money = MyMath.IntValueTest(money,true);
				SetOtherMoneyText(money);
			}

			private void SetMyMoneyText (int money)
			{
				if(my_self){
					// The text is MyMath.ToChangTenThousand of the value, plus the
					// Ten_Thousand_Text suffix whenever MyMath.GreaterThanTenThousand reports
					// true.
					my_self.text = MyMath.ToChangTenThousand(money,0).ToString()
						+ (MyMath.GreaterThanTenThousand(money)?GlobalUI.instance.GetText("Ten_Thousand_Text"):string.Empty);
				}
			}

			private void SetOtherMoneyText (int money)
			{
				if(others){
					others.text = MyMath.ToChangTenThousand(money,0).ToString()
						+ (MyMath.GreaterThanTenThousand(money)?GlobalUI.instance.GetText("Ten_Thousand_Text"):string.Empty);
				}
			}
			
			private void AmountBet(GameObject go){
				AddAmountNum();
			}
			
			/// <summary>
			/// Wraps around: with three amounts, the index goes 0, 1, 2, 0.
			/// </summary>
			private void AddAmountNum(){
				if(amount_money != null){
					int count = amount_money.Count;
					curr_index++;
					if(curr_index >= count){
						curr_index = 0;
					}
					SetAmountNum();
				}
			}

			private void SetAmountNum ()
			{
				curr_amount = amount_money[curr_index];
				curr_amount = MyMath.IntValueTest(curr_amount,true);
				SetAmountNum(curr_amount);
			}

			private void SetAmountNum (int money)
			{
				if(Amount_num){
					money = MyMath.IntValueTest(curr_amount,true);
					Amount_num.text = MyMath.ToChangTenThousand(money,0).ToString()
						+ (MyMath.GreaterThanTenThousand(money)?GlobalUI.instance.GetText("Ten_Thousand_Text"):string.Empty);
				}
			}
		}
		
		/// <summary>
		/// Bet-button grid with one column object per rate group and one AmountButton per entry,
		/// each button found by its entry id.
		/// </summary>
		[Serializable]
		public class AmountGroup{
			public Transform grid;
			public GameObject rate_group;
			public GameObject rate;
			public Vector2 spacing_grid;
			public Vector2 spacing_rate;
			
			List<AmountButton> ab_list;
			
			/// <summary>
			/// Column i sits at spacing_grid * i under grid, and entry j sits at spacing_rate * j
			/// inside its column. Each button is registered with fun and its own RateData.
			/// </summary>
			public void InitData (List<List<RateData>> rate_data,Action<string> fun)
			{
				if(rate_data == null)return;
				int count = rate_data.Count;
				ab_list = new List<AmountButton>();
				for(int i = 0;i < count;i++){
					List<RateData> rdata = rate_data[i];
					if(rate_data==null)continue;
					GameObject go = GameObject.Instantiate(rate_group) as GameObject;
					go.transform.parent = grid;
					go.transform.eulerAngles = Vector3.zero;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = new Vector3(spacing_grid.x * i,spacing_grid.y * i,0);
					int cel_count = rdata.Count;
					for(int j = 0;j < cel_count;j++){
						RateData data = rdata[j];
						if(data==null)continue;
						Vector3 vect3 = new Vector3(j * spacing_rate.x,j * spacing_rate.y,0);
						CreateRateBtn(data,fun,go.transform,vect3);
					}
				}
			}
			
			/// <summary>
			/// Links key navigation for the buttons that InitData created. It assumes grid child i
			/// is column i and that column child j is entry j. Left and right go to row j of the
			/// neighbouring columns, so those columns need at least j+1 buttons. Up goes to the
			/// previous row, or to the button itself on the top row, and the bottom row gets no
			/// down link.
			/// </summary>
			public void setNavigation(List<List<RateData>> rate_data){
				if(rate_data == null)return;
				int count = rate_data.Count;
				if(ab_list == null) ab_list = new List<AmountButton>();
				NavTargetInfo nav_target_info = new NavTargetInfo(null);
				for(int i = 0;i < count;i++){
					List<RateData> rdata = rate_data[i];
					if(rate_data==null)continue;
					int cel_count = rdata.Count;
					Transform t_group = grid.GetChild(i);
					Transform t_left = null;
					Transform t_right = null;
					if(i > 0 && i < count - 1){
						t_left = grid.GetChild(i - 1);
						t_right = grid.GetChild(i + 1);
					}else if(i == 0){
						t_right = grid.GetChild(i + 1);
					}else if(i == count - 1){
						t_left = grid.GetChild(i - 1);
					}
					for(int j = 0;j < cel_count;j++){
						RateData data = rdata[j];
						if(data==null)continue;
						FocusableKeyNavigation nav = t_group.GetChild(j).gameObject.GetComponent<FocusableKeyNavigation>();
						if(i > 0){
							nav.onLeft = t_left.GetChild(j).gameObject;
						}
						if(i < count - 1){
							nav.onRight = t_right.GetChild(j).gameObject;
						}
						if(j > 0){
							nav.onUp = t_group.GetChild(j - 1).gameObject;
						}else{
							nav.onUp = t_group.GetChild(j).gameObject;
						}
						if(j < cel_count - 1){
							nav.onDown = t_group.GetChild(j + 1).gameObject;
						}
					}
				}
			}
			
			private void CreateRateBtn (RateData data, Action<string> fun,Transform tran,Vector3 vect3)
			{
				GameObject go = GameObject.Instantiate(rate) as GameObject;
				go.transform.parent = tran;
				go.transform.eulerAngles = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = vect3;
				AmountButton ab = go.GetComponent<AmountButton>();
				ab_list.Add(ab);
				ab.Regist(fun,data);
			}
			
			public void AmountMoneyClear(){
				foreach(AmountButton ab in ab_list){
					ab.MoneyClear();
				}
			}
			
			/// <summary>
			/// Updates only the first button whose ID equals id. Does nothing before InitData has
			/// built the list.
			/// </summary>
			public void SetAmountMoney(string id,int money){
				if(ab_list != null){
					foreach(AmountButton ab in ab_list){
						if(ab.ID().Equals(id)){
							ab.SetMoney(money);
							break;
						}
					}
				}
			}
			
			public void ShowAmountScore(string id,int money){
				foreach(AmountButton ab in ab_list){
					if(ab.ID().Equals(id)){
						ShowAmountScore(ab,money);
						break;
					}
				}
			}
			
			private void ShowAmountScore (AmountButton btn, int money)
			{
				if(btn){
					// Converts the button's world position into the local space of GlobalUI's
					// score transform, so the popup appears over the button.
					Vector3 pos = GlobalUI.instance.GetShowScoreTransform.InverseTransformPoint(btn.transform.position);
					GlobalUI.instance.ShowScore(pos,money,0.5f,50);
				}
			}
		}
		
		[Serializable]
		public class ReadyTimer{
			public GameObject go;
			public UISprite txt;
			public UILabel time;
			
			public void SetTime (int time)
			{
				this.time.text = time.ToString();
			}
			
			public void Show(){
				if(go){
					go.SetActive(true);
				}
			}
			public void Hide(){
				if(go){
					go.SetActive(false);
				}
			}
		}

		[SerializeField]
		public PlayerInfo info;
		[SerializeField]
		AmountBets bets;
		[SerializeField]
		AmountGroup am_group;
		[SerializeField]
		ReadyTimer bet_timer;
		[SerializeField]
		ReadyTimer wait_timer;
		public UILabel line_people;
        [SerializeField]
        GameObject btn_back;
		
		Action fun;
		FishRunning fish_running;

		int start_time;
		int curr_time;
		FishRunningState curr_state;
		int temp_time;
		/// <summary>
		/// Countdown value used until StartTimer replaces it.
		/// </summary>
		int stop_time = 20 + 1;
		
		public void InitData(FishRunning fish_running,Action fun){
			this.fish_running = fish_running;
			this.fun = fun;
			am_group.InitData(FishRunningConfig.GetRateDataList(),SendAmountMoney);
			bets.initData(FishRunningConfig.GetAmount());
			bet_timer.SetTime(FishRunningConfig.BetTime);
			wait_timer.SetTime(FishRunningConfig.WaitBetTime);
			bet_timer.Hide();
			wait_timer.Show();
			UITool.RegistClickFun(btn_back,BackMenu);
		}
		
		/// <summary>
		/// Remaining time is stop_time minus the elapsed SysCurrTime, integer-divided by 1000; for
		/// example, a stop_time of 20000 with 17200 elapsed gives 2. Because of truncation, a
		/// remaining value between -999 and 999 shows 0, and below that the label stops changing.
		/// </summary>
		public void OnUpdate(float deltaTime){
			curr_time = TimerManager.SysCurrTime;
			int time = Mathf.FloorToInt((stop_time - (curr_time - start_time)) / 1000);
			bool has_time_change = false;
			if(curr_state == FishRunningState.AnoumBet_Wait 
				|| curr_state == FishRunningState.AmountBet){
				if(time >= 0){
					if(temp_time != time){
						has_time_change = true;
						temp_time = time;
					}
					if(curr_state == FishRunningState.AmountBet){
						// The tick sound plays once per displayed change at 3, 2 and 1, and only
						// during the betting phase.
						if(has_time_change && time <= 3 && time > 0){
							GlobalObject.instance.PlaySound(SoundGroupType.FishRun,1);
						}
						bet_timer.SetTime(time);
					}else{
						wait_timer.SetTime(time);
					}
				}
			}
		}
		
		internal void ShowAmountScore (string id, int money)
		{
			am_group.ShowAmountScore(id,money);
		}
		
		internal Vector3 GetInfoPos(){
			return info.score_pos.position;
		}
		
		internal Vector3 GetInfoLocalPos(){
			Vector3 pos = info.score_pos.localPosition;
			// Offsets the local position by (640, 360), so local (100, -50) becomes (740, 310).
			pos.x += 640f;
			pos.y += 360f;
			return pos;
		}
		
		/// <summary>
		/// Called by a bet button with its entry id. With e8_vip of 1 or more, it sends
		/// "id|stakeIndex" (for example "3-5|2") as RACE_BET; otherwise it shows the
		/// not-enough-money tutorial. e8_vip stays 0 when GlobalUI has no com object.
		/// </summary>
		private void SendAmountMoney(string id){
			//vip权限
			int e8_vip = 0;
			if (GlobalUI.instance.com != null) {
				var game_info_data = GlobalUI.instance.com.GetGameInfo();
				e8_vip = game_info_data.ext_config.e8_vip;
			}
			if(e8_vip >= 1 )
			{
				string s = id +"|"+ bets.GetCuurAmountId();
				fish_running.SendData(s,(ushort)C2SCMD_FISH.RACE_BET);
			}
			else
			{
				TutorialUIManager.ShowTutorialBack(fish_running.OnTutorialCallBack,TutorialType.FunFishMoneyNotEnough,0);
			}
		}
		
		internal void SetMyAmountMoeny (string id,int money, int total_money)
		{
			am_group.SetAmountMoney(id,money);
			bets.SetMyMoney(total_money);
		}

		/// <summary>
		/// Only the total is shown; per-button amounts change only through SetMyAmountMoeny.
		/// </summary>
		internal void SetOtherAmountMoeny (string id,int money, int total_money)
		{
			bets.SetOtherMoney(total_money);
		}

		internal void BetMoneyClear ()
		{
			bets.MoneyClear();
			am_group.AmountMoneyClear();
		}

		/// <summary>
		/// Any other state leaves both timers' visibility unchanged but still becomes curr_state,
		/// which stops OnUpdate from counting. In OnUpdate, second is compared against differences
		/// between SysCurrTime readings.
		/// </summary>
		internal void StartTimer (FishRunningState state, int second)
		{
			if(state == FishRunningState.AmountBet){
				bet_timer.Show();
				wait_timer.Hide();
			}else if(state == FishRunningState.AnoumBet_Wait){
				wait_timer.Show();
				bet_timer.Hide();
			}
			curr_state = state;
			start_time = TimerManager.SysCurrTime;
			curr_time = TimerManager.SysCurrTime;
			stop_time = second;
		}
		
		/// <summary>
		/// Both overloads run the callback passed to InitData: this one for the back button, and
		/// the parameterless one for the manager's back-key handling.
		/// </summary>
		private void BackMenu(GameObject go){
			fun.Invoke();
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
		}

		public void BackMenu ()
		{
			fun.Invoke();
			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
		}
	}
}
