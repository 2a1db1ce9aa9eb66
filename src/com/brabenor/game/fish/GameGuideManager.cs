/*
 * Runs the in-game beginner guide for the lock, rage and crystal skills by stepping
 * GlobalUI.instance.NewbeeState through its stages. StartLockOrRageGuide spawns a tagged guide
 * fish, and ShowLockOrRageGuide moves an Enabled state to Trigger and opens a tutorial.
 * OnTutorialCallBack handles each tutorial's completion: it slows and locks the guide fish and
 * starts scripted player fire. A MyTimer ticked from Update ends each fire loop through
 * GuideLoopFire and GuideFire, and after the lock step it starts the rage guide. FishHit settles
 * the catch of a guide fish and sends the result.
 */
using UnityEngine;
using System;
using System.Linq;
using com.brabenor.cmd_fish;
using com.brabenor.tool.timer;
using com.brabenor.commonality.protocol;
using Newtonsoft.Json;
using LitJson;
using com.brabenor.ui;
using com.brabenor.config;
using com.brabenor.tool;
using com.brabenor.commonality.inter;


namespace com.brabenor.game.fish
{
	/// <summary>
	/// 新手指引
	/// </summary>
	public class GameGuideManager:MonoBehaviour
	{
		[SerializeField] private UILabel tip_message;
		public static GameGuideManager Instance;
		/// <summary>
		/// The fish spawned by the latest CreateGuideFish; later steps lock onto it and slow it.
		/// </summary>
		private Fish fish_guide;
		private bool guide_ing;
		/// <summary>
		/// Holds one pending step at a time, so assigning a new timer replaces the old one.
		/// GuideFire sets it to null after rage or crystal fire.
		/// </summary>
		private MyTimer timer;
		/// <summary>
		/// Seconds between the lock fire and the start of the rage guide.
		/// </summary>
		private float rage_waittime = 5f;
		/// <summary>
		/// Bounds for the fire-loop countdown. Random.Range on ints excludes the max, so the
		/// countdown is 3 or 4 seconds.
		/// </summary>
		private int fire_min = 3;
		private int fire_max = 5;
		/// <summary>
		/// Preferred path indices for guide fish, used only when they exist in the fish's path
		/// list.
		/// </summary>
		private int[] path_ids = new int[]{6,7};

		void Start() {
			Instance=this;
			TipActive(false);
			// Registers ItemRunEnd so that item end events clear the current player's lock or rage
			// state.
			GameScene.Instance.game_ui_.RegistItemEvent(ItemRunEnd);
	
		}

		private void ItemRunEnd(GameItemState state){
			// Any exception, such as one from a null current player, is swallowed.
			try
			{
				switch(state){
				case GameItemState.UN_LOCK:
					//如果是假锁死，消除锁死效果
					PlayerManager.instance.CurrPlayer().SetLockState(false);	
					break;
				case GameItemState.UN_RAGE:
					//如果是假淬毒，消除淬毒效果
					PlayerManager.instance.CurrPlayer().SetRageState(false);
					break;
				}
			}catch{
				
			}
		}

		void Update ()
		{
			// The timer advances only while this component updates; null means no step is pending.
			if(timer!=null){
				timer.OnUpdate();
			}
		}
		


		private void StartRage(){
			// Disabling the timer keeps it from firing again before the rage guide starts.
			if(timer!=null){
				timer.TimerEnabled=false;
			}
			StartLockOrRageGuide();
		}

		private void GuideLoopFire(int type){
			// Closes the looping tutorial before the final fire.
			TutorialUIManager.HideAll();
			// The timer passes (int)end_guide, which normally names a GuideType. For any other
			// value, the send type is chosen from the current Fire_Ing state.
			if(System.Enum.IsDefined(typeof(GuideType),type)){
				GuideFire((GuideType)type);
			}
			else{
				switch(GlobalUI.instance.NewbeeState){
					case PayloadGameInfo.NewBeeState.LockFishFire_Ing:
						GuideFire(GuideType.LockSend);
						break;
					case PayloadGameInfo.NewBeeState.RageFishFire_Ing:
						GuideFire(GuideType.RageSend);
						break;
					case PayloadGameInfo.NewBeeState.CrystalFire_Ing:
						GuideFire(GuideType.CrystalSend);
						break;
				}
			}
		}

		private void GuideFire(GuideType type){
			switch(type){
				case GuideType.LockSend:
				GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.LockFishEnd;
					if(PlayerManager.instance.CurrPlayer()!=null){
						PlayerManager.instance.CurrPlayer().StartFire(GuideType.LockSend);
					}
					// After the lock fire, StartRage runs rage_waittime (5 s) later. With the
					// state now LockFishEnd, it spawns the rage guide fish.
					timer = new MyTimer(StartRage,rage_waittime,MyTimer.TimerType.Normal);
					timer.ResumeTimerEnabled();
					break;
				case GuideType.RageSend:
				GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.RageFishEnd;
					if(PlayerManager.instance.CurrPlayer()!=null){
						PlayerManager.instance.CurrPlayer().StartFire(GuideType.RageSend);
					}
					// Rage and crystal fire have no follow-up step.
					timer = null;
					break;
				case GuideType.CrystalSend:
					 GlobalUI.instance.NewbeeState=PayloadGameInfo.NewBeeState.NewBeeEnd;
					if(PlayerManager.instance.CurrPlayer()!=null){
						PlayerManager.instance.CurrPlayer().StartFire(GuideType.CrystalSend);
					}
					timer = null;
					break;
			}
		}

		
		private bool IsGuideing{
			get{return guide_ing;}
		}

		/// <summary>
		/// 创建新手指引游戏鱼
		/// </summary>
		/// 
		private void CreateGuideFish(GuideType type,FishKind kind,int path_id)
		{
			try{
				FishConfig fish_config = FishManager.Instance.GetFishConfig (kind);
				// A random index into the config's paths is picked first and replaced by 6 or 7
				// only if that index exists. For example, with 5 paths both are out of range, so
				// the random index stays.
				int path_Index=UnityEngine.Random.Range(0,fish_config.pathes.Count);
				if(path_ids!=null){
					int index =UnityEngine.Random.Range(0,path_ids.Length);
					if(index<path_ids.Length)
					{
						index=path_ids[index];
					}
					if(index<fish_config.pathes.Count)
					{
						path_Index=index;
					}
				}

				bool isToBoss=false;
				fish_guide = FishManager.Instance.BuildOneFish (kind, "default_",path_Index, string.Empty,ref isToBoss);
				
				if (fish_guide != null) {
					// Tags the fish with the guide step it belongs to.
					fish_guide.guide_fish=type;
					
				}
			}catch{
				
			}
		}

		/// <summary>
		/// 开始锁神/狂暴 指引播放
		/// </summary>

		public  void StartLockOrRageGuide()
		{
			// Each branch runs only from its start state and moves on to the matching Enabled
			// state, so a second call in the same stage spawns no second fish.
			if(GlobalObject.instance.GameMode==GameInfo.Mode.ROOM_TYPE_SINGLE)
			{
				if(GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.PractisepStart){
					//锁神指引
					CreateGuideFish(GuideType.LockTest,FishKind.FISH_20,7);
					GlobalUI.instance.NewbeeState=PayloadGameInfo.NewBeeState.LockEnabled;
				}else if(GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.LockFishEnd){
					//狂暴指引
					CreateGuideFish(GuideType.RageTest,FishKind.FISH_22,7);
					GlobalUI.instance.NewbeeState=PayloadGameInfo.NewBeeState.RageEnabled;
				}
			}
			else if(GlobalObject.instance.GameMode==GameInfo.Mode.ROOM_TYPE_NORMAL)
			{
				if(GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.NormalStart)
				{
				//缉妖通缉令指引
					CreateGuideFish(GuideType.CrystalTest,FishKind.FISH_29,7);
					GlobalUI.instance.NewbeeState=PayloadGameInfo.NewBeeState.CrystalEnabled;

				}
			}
		}

		/// <summary>
		/// 显示锁神/狂暴指引
		/// </summary>
		public void ShowLockOrRageGuide()
		{
			if(GlobalObject.instance.GameMode==GameInfo.Mode.ROOM_TYPE_SINGLE)
			{
				if(GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.LockEnabled){
					GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.LockTrigger;
					ShowTutorial(TutorialType.Lock);
					
				}else if(GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.RageEnabled){
					GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.RageTrigger;
					ShowTutorial(TutorialType.Rage);
				}
			}
			else if(GlobalObject.instance.GameMode==GameInfo.Mode.ROOM_TYPE_NORMAL)
			{
				if(GlobalUI.instance.NewbeeState == PayloadGameInfo.NewBeeState.CrystalEnabled){
					GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.CrystalTrigger;
					GameScene.Instance.game_ui_.UseLockSkillItem();
					SetGuideFishSpeed(0.4f);
					// Needs fish_guide from StartLockOrRageGuide. The fish is slowed to 40% of its
					// current speed and locked by its position.
					FishManager.Instance.LockFish(PlayerManager.instance.MECHAIRID,fish_guide.position.x,fish_guide.position.y);
					SetTipText(GlobalUI.instance.GetText("CrystalGuide"));
					TipActive(true);
					ShowTutorial(TutorialType.CrystalFish);
				}
			}
		}
		

		private void OnTutorialCallBack(TutorialType type,int id )
		{
			// A Lock completion is remapped to Rage before the switch, so it runs the Rage steps.
			if(type==TutorialType.Lock)
			{
				type=TutorialType.Rage;
			}
			switch(type)
			{
			case TutorialType.Lock:
				GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.LockFishTrigger;
				GameScene.Instance.game_ui_.UseLockSkillItem();
				FishManager.Instance.LockFish(PlayerManager.instance.MECHAIRID,fish_guide.position.x,fish_guide.position.y);
				SetGuideFishSpeed(0.5f);
				SetTipText(GlobalUI.instance.GetText("LockGuide"));
				TipActive(true);
				ShowTutorial(TutorialType.LockFish);
				break;
			case TutorialType.Rage:
				GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.RageFishTrigger;
				GameScene.Instance.game_ui_.UseRageSkillItem();
				if(PlayerManager.instance.CurrPlayer()!=null){
					PlayerManager.instance.CurrPlayer().SetRageState(true);
				}
				SetGuideFishSpeed(0.4f);
				FishManager.Instance.LockFish(PlayerManager.instance.MECHAIRID,fish_guide.position.x,fish_guide.position.y);
				SetTipText(GlobalUI.instance.GetText("RageGuide"));
				TipActive(true);
				ShowTutorial(TutorialType.RageFish);
				break;
			case TutorialType.LockFish:

				break;
			case TutorialType.RageFish:
				CallBackLoopEvent(type,
				                  PayloadGameInfo.NewBeeState.RageFishTrigger,
				                  PayloadGameInfo.NewBeeState.RageFishFire_Ing,
				                  GuideType.RageTest,
				                  GuideType.RageSend);
				break;
			case TutorialType.CrystalFish:
				CallBackLoopEvent(type,
				                  PayloadGameInfo.NewBeeState.CrystalTrigger,
				                  PayloadGameInfo.NewBeeState.CrystalFire_Ing,
				                  GuideType.CrystalTest,
				                  GuideType.CrystalSend);
				break;
			}
		}

		private void CallBackLoopEvent
		(TutorialType type,PayloadGameInfo.NewBeeState curr_newbeestate,PayloadGameInfo.NewBeeState next_newbeestate,GuideType start_guide,GuideType end_guide)
		{
			// Only the first callback in curr_newbeestate starts the countdown and moves to
			// next_newbeestate. Later callbacks in the fire state skip this; while the timer
			// exists they fire start_guide again and reshow the same tutorial. This loops until
			// the timer calls GuideLoopFire.
			if(GlobalUI.instance.NewbeeState == curr_newbeestate){
				int countdown = UnityEngine.Random.Range(fire_min,fire_max);
				timer = new MyTimer(GuideLoopFire,countdown,(int)end_guide,MyTimer.TimerType.Normal);
				timer.TimerEnabled=true;
				GlobalUI.instance.NewbeeState=next_newbeestate;
			}
			// With no timer, the step ends at once by firing end_guide.
			if(timer==null){
				GuideFire(end_guide);
			}
			else{
				if(PlayerManager.instance.CurrPlayer()!=null){
					PlayerManager.instance.CurrPlayer().StartFire(start_guide);
				}
				ShowTutorial(type);
			}
		}

		private void SetGuideFishSpeed(float rate)
		{
			if(fish_guide&&fish_guide.action_fish()!=null)
			{
				// The rate multiplies the current speed, so calls compound: 0.4 after 0.4 leaves
				// 0.16 of the original speed.
				fish_guide.action_fish().set_speed(fish_guide.action_fish().speed()*rate);
			}
		}


		#region aiide ege
		private void ShowTutorial(TutorialType type,int countdown=0)
		{
			// Clearing open boxes and tutorials first leaves one tutorial visible.
			// OnTutorialCallBack is its completion callback and drives the next step.
			GlobalUI.instance.CloseAllBox();
			TutorialUIManager.HideAll();
			TutorialUIManager.ShowTutorialBack(OnTutorialCallBack,type,countdown);
		}
		#endregion

		/// <summary>
		/// 鱼被击中
		/// </summary>
		public void FishHit(GuideType type,Fish fish)
		{
			try{
				if(fish)
				{
					int money=0;
					string consume = string.Empty;
					switch (type)
					{
					case GuideType.LockSend:
						GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.LockFishEnd;
						// The payout is mulriple times the CURR_ROOM_TYPE_GUNS_LIST entry for the
						// current turret level. For example, 20 and 10 give 200, and consume
						// becomes "1|200".
						money=fish.mulriple*GameScene.CURR_ROOM_TYPE_GUNS_LIST[PlayerManager.instance.CurrPlayer().GetCurrTurretLevel];
						consume="1|"+money.ToString();
						break;
					case GuideType.RageSend:
						GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.RageFishEnd;
						money=fish.mulriple*GameScene.CURR_ROOM_TYPE_GUNS_LIST[PlayerManager.instance.CurrPlayer().GetCurrTurretLevel];
						consume="2|"+money.ToString();
						break;
					case GuideType.CrystalSend:
						GlobalUI.instance.NewbeeState = PayloadGameInfo.NewBeeState.NewBeeEnd;
						// The crystal step pays nothing here, so money stays 0.
						consume="3|0";
						break;
					}
					// Other guide types leave the state, the score and the fish untouched.
					if(type==GuideType.LockSend||type==GuideType.RageSend||type==GuideType.CrystalSend)
					{
						TipActive(false);
						GlobalUI.instance.InGameRequestNewbee();
						// The score is set to the stored user money plus this payout. The catch is
						// then applied locally and consume is passed to SendData with 1108.
						PlayerManager.instance.CurrPlayer().SetPlayerScore(GlobalUI.instance.UerMoney.money+money);
						Debug.LogWarning("CatchFish: fish.fish_id_hash:"+fish.fish_id_hash+"money:"+money);
						FishManager.Instance.CatchFish(PlayerManager.instance.MECHAIRID,fish.fish_id_hash,money,0,0);
						GameScene.Instance.SendData(consume,(ushort)1108);
					}
				}
			}
			catch(Exception e)
			{
				Debug.LogWarning(" FishHit()    Exception= "+e);
			}
		}
		
		public void TipActive(bool acitve)
		{
			// Both tip helpers do nothing when tip_message is not assigned.
			if(tip_message)
			{
				tip_message.gameObject.SetActive(acitve);
			}
		}
		
		private void SetTipText(string text)
		{
			if(tip_message)
			{
				tip_message.text=text;
			}
		}
	}
}
