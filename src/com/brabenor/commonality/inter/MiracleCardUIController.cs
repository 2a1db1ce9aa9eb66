/*
 * Runs a card-draw screen in which the player draws one or ten cards, paid for in coupons for
 * Normal cards or rmb for Gold cards. View events arrive at OnSecretEvent, which checks the
 * balance against costs that ShowMiracle must set first. It then sends a deal request and locks
 * the state until the matching GetOver or GetTenOver event. ResponseMiracleDeal caches the
 * payload, arranges the cards for the view, and appends results to a history capped at ten. The
 * later flip events read that cached payload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
	public class MiracleCardUIController : UIControllerM<MiracleCardUIView,UICommonality>
	{
		public enum CardType
		{
			Normal,
			Gold
		}

		/// <summary>
		/// One drawn reward together with the card type it was drawn as and its rarity; used for
		/// the history queue and the reveal views.
		/// </summary>
		public class DataMiracle
		{
			public DataBouns bouns;
			public CardType type;
			public PayloadMiracleCardDeal.Raity raity;
			
			public DataMiracle(DataBouns bouns,CardType type,PayloadMiracleCardDeal.Raity raity){
				this.bouns = bouns;
				this.type = type;
				this.raity = raity;
			}
		}
		
		private enum State{
			Wait_For_Select,//等待选择
			Secret_Get//已经选中一张秘宝
		}
		
		private State state;
		
		/// <summary>
		/// Holds up to the ten most recent draw results. Older entries are dropped as new ones
		/// arrive, and ShowMiracle passes the contents to the view.
		/// </summary>
		private Queue<DataMiracle> queue_bouns;
		
		/// <summary>
		/// Position the player clicked for a single draw, or -1 for a ten draw. ResponseMiracleDeal
		/// uses it to choose which branch runs.
		/// </summary>
		private int select_index;

		private MiracleCardUIView.Event evt;

		/// <summary>
		/// Next card position to flip during a single-draw reveal. ResponseMiracleDeal resets it to
		/// 0.
		/// </summary>
		private int turn_back_index;

		public MiracleCardUIController(MiracleCardUIView view,UICommonality ui):base(view,ui){
			view.SetEventDelegate<MiracleCardUIView.Event>(OnSecretEvent);
			queue_bouns = new Queue<DataMiracle>();
		}
		
		/// <summary>
		/// Every view event passes through this method. Draw and Change events are ignored while a
		/// draw is in progress. The flip events depend on miracle_deal, which ResponseMiracleDeal
		/// sets.
		/// </summary>
		private void OnSecretEvent(MiracleCardUIView.Event evt,params object[] objs){
			this.evt = evt;
			IComminalityRequest request = GetManager ().GetRequest ();
			IUIUtil util = GetManager ().GetUIUtil();
			GameMoney money = GetManager().GetGameAssets().GetGameMoney();

			switch(evt){
			case MiracleCardUIView.Event.Close:
				GetView().Hide();
				util.Close(CommonalityAction.Miracle);
				break;
			case MiracleCardUIView.Event.SelectCard:
				Debug.Log("On Select Card:"+state);
				if(state==State.Secret_Get){
					//已在抽取中
					return;
				}

				if(type == CardType.Gold){
					YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Miraclecard_Takecard_Gold);
					// A single draw needs at least one unit of the currency for the current type;
					// the ten draw below needs ten times that cost.
					if(money.rmb<cost_rmb){
						//钻石不足
						GetManager().ShowSingleMessage(util.GetText("Diamond_Limited"),new CallbackSingle(OnCloseDiamondMessage));
						return;
					}
				}else if(type == CardType.Normal){
					YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Miraclecard_Takecard);
					if(money.coupon<cost_coupon){
						//现金不足
						GetManager().ShowSingleMessage(util.GetText("Coupon_Limited"),new CallbackSingle(OnCloseMessage));
						return;
					}
				}

				GetManager().ShowConnect(true,string.Empty);
				// The first argument tells the server the card type ("N" or "G"). The second is
				// true only for the ten draw.
				GetManager().GetRequest().RequestMiracleDeal(type==CardType.Normal?"N":"G",false);
				//锁定
				state = State.Secret_Get;
				
				// The view passes the clicked position as the first argument.
				select_index = (int)objs[0];
				GetView().ShowOverlay(true);
				break;
			case MiracleCardUIView.Event.SelectTen:
				if(type == CardType.Gold){
					YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Miraclecard_Takecard_Goldten);
				}else if(type == CardType.Normal){
					YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Miraclecard_Takecard_Ten);
				}

				if(state==State.Secret_Get){
					//已在抽取中
					return;
				}
				
				if(type == CardType.Gold){
					if(money.rmb<cost_rmb*10){
						//钻石不足
						GetManager().ShowSingleMessage(util.GetText("Diamond_Limited"),new CallbackSingle(OnCloseDiamondMessage));
						return;
					}
				}else if(type == CardType.Normal){
					if(money.coupon<cost_coupon*10){
						//现金不足
						GetManager().ShowSingleMessage(util.GetText("Coupon_Limited"),new CallbackSingle(OnCloseMessage));
						return;
					}
				}

				GetManager().ShowConnect(true,string.Empty);
				GetManager().GetRequest().RequestMiracleDeal(type==CardType.Normal?"N":"G",true);
				//锁定
				state = State.Secret_Get;
				select_index = -1 ;
				break;
			case MiracleCardUIView.Event.TurnAll:
				//翻所有牌
				GetView().TurnAll();
				break;
			case MiracleCardUIView.Event.TurnCardStart:
				//单张开始翻牌
				//避免选中的翻最后
				if(turn_back_index == select_index){
					turn_back_index ++;
				}
				GetView().TurnFaceStart(turn_back_index);
				turn_back_index ++ ;
				break;
			case MiracleCardUIView.Event.TurnCardFace:
				int tmp_index = (int)objs[0];
				// The selected card is left face down here; it is revealed separately, through
				// SelectCardDisapear and ShowGetCard.
				if(tmp_index == select_index){
					//翻开其他卡前不翻选中卡
					return;
				}
				//一次性正面时指定index
				GetView().TurnFace(tmp_index , miracle_deal.deck[tmp_index],type == CardType.Gold,miracle_deal.raities[tmp_index]);
				break;
			case MiracleCardUIView.Event.SelectCardDisapear:
				//选中的卡片翻完了
				int index = GetBounsIndex(miracle_deal);
				//显示抽中的奖励
				GetView().ShowGetCard(miracle_get,type==CardType.Gold);
				break;
			case MiracleCardUIView.Event.GetOver:
				//抽取完成
				RefreshCard();
				break;
			case MiracleCardUIView.Event.GetTenOver:
				RefreshCardTen();
				break;
			case MiracleCardUIView.Event.Change:
				if(state==State.Secret_Get){
					//已在抽取中
					return;
				}
				SetCardType (type==CardType.Gold?CardType.Normal:CardType.Gold);
				break;
			case MiracleCardUIView.Event.Refresh:
				SetCardType(type);
				break;
			case MiracleCardUIView.Event.ShowGetReward:
				GetView().ShowGetAward(false);
				break;
			}
		}

		/// <summary>
		/// After a low-rmb warning, this closes the screen and opens the store.
		/// </summary>
		private void OnCloseDiamondMessage(MessageBox box,params object[] objs){
			box.Destroy();
			Hide();
			GetManager().GetUIUtil().ShowStore(1,null);
		}

		private void RefreshCard(){
			//恢复等待状态
			state = State.Wait_For_Select;
			GetView().RefreshCard();

			// After a single Normal draw, the tutorial is shown only when gold cards are switched
			// on; otherwise only the tutorial state is recorded.
			if((type==CardType.Normal)&&(GlobalObject.g_switch.gold_card_switch)){
				TutorialUIManager.ShowTutorialBack(TutorialCallBack,TutorialType.GCT);
			}else{
				TutorialUIManager.TutorialTypeState(TutorialType.GCT);
			}
		}

		private void RefreshCardTen(){
			//恢复等待状态
			state = State.Wait_For_Select;
			GetView().RefreshCardTen();
		}
		
		private void OnCloseMessage(MessageBox box,params object[] objs){
			box.Destroy();
			GetView().resetFocusBg();
		}
		
		public void SetStartState(){
			state = State.Wait_For_Select;
			SetCardType(type);
		}
		
		CardType type;
		
		/// <summary>
		/// Stores the type and redraws the balance and cost. The view shows Gold values only when
		/// the gold switch is on; otherwise it shows Normal values.
		/// </summary>
		public void SetCardType(CardType type){
			this.type = type;
			GameMoney money = GetManager().GetGameAssets().GetGameMoney();
			GetView().CardChangeActive(GlobalObject.g_switch.gold_card_switch);
			if(type==CardType.Gold && GlobalObject.g_switch.gold_card_switch){
				//Gold
				GetView().SetCardGold(money.rmb,cost_rmb);
			}else{
				//Normal
				GetView().SetCardNormal(money.coupon,cost_coupon);
			}
		}
		
		PayloadMiracleCardDeal miracle_deal;

		internal void ResponseMiracleDeal (PayloadMiracleCardDeal miracle)
		{
			GetManager().ShowConnect(false,string.Empty);
			//缓存miracle数据
			miracle_deal = miracle;
			
			// For a ten draw, all returned cards are wrapped and queued in order. If the queue
			// held 3 entries before, it holds exactly these ten afterwards.
			if(select_index==-1){
				//十连一次性把所有卡翻开
				DataMiracle[] all = new DataMiracle[miracle_deal.card.Length];
				for(int i=0;i<all.Length;i++){
					all[i] = new DataMiracle(miracle_deal.card[i],type,miracle_deal.raities[i]);
					queue_bouns.Enqueue(all[i]);
					if(queue_bouns.Count>10){
						queue_bouns.Dequeue();
					}
				}
				GetView().OnGetSecretTen(all);
			}else{
				//单次抽取，抽一次翻开一次
				//防止特殊情况翻牌序号没刷新导致无法翻开问题
				turn_back_index = 0 ;
				//随机位置信息和数组
				DataBouns[] decks = miracle.deck ;
				PayloadMiracleCardDeal.Raity[] raitys = miracle_deal.raities;
				// Shuffles the first five deck entries and swaps their rarities in step so that
				// each card keeps its rarity. Random.Range with integer bounds excludes the upper
				// bound, so pos runs from i to 4. This needs at least five entries. Because decks
				// is the same array as miracle_deal.deck, the cached payload itself is reordered.
				for(int i=0;i<5;i++){
					int pos = Random.Range(i,5);
					if(pos!=i){
						//交换位置
						DataBouns temp = decks[i];
						decks[i] = decks[pos];
						decks[pos] = temp;
						
						PayloadMiracleCardDeal.Raity tempRaity = raitys[i];
						raitys[i]=raitys[pos];
						raitys[pos]=tempRaity;
					}
				}

				// Finds where the won card ended up and swaps it into the clicked position, so the
				// card the player picked always shows the prize.
				int index = GetBounsIndex(miracle);

				if(index != select_index){
					//然后交换当前位置和选中卡片位置
					DataBouns temp = decks[index];
					decks[index] = decks[select_index];
					decks[select_index] = temp;
					
					PayloadMiracleCardDeal.Raity tempRaity = raitys[index];
					raitys[index]=raitys[select_index];
					raitys[select_index]=tempRaity;
				}
				
				GetView().OnGetSecret (select_index) ;
				// Read after the swap, so this is the won card. It is kept in miracle_get for the
				// later ShowGetCard.
				DataMiracle data = new DataMiracle(miracle_deal.deck[select_index],type,miracle_deal.raities[select_index]);
				miracle_get = data ;
				queue_bouns.Enqueue(data);
				if(queue_bouns.Count>10){
					queue_bouns.Dequeue();
				}
			}


			//更新余额信息
			if(type==CardType.Gold){
				GetView().UpdateCurr(miracle.user_money.rmb);
			}else if(type==CardType.Normal){
				GetView().UpdateCurr(miracle.user_money.coupon);
			}
		}

		private void TutorialCallBack(TutorialType type,int id){
			GetView().ChangeStart();
		}

		/// <summary>
		/// Returns the first deck position whose type and number match card[0]. If nothing matches,
		/// it falls back to 0.
		/// </summary>
		private int GetBounsIndex(PayloadMiracleCardDeal miracle){
			for (int i = 0; i < miracle.deck.Length; i++) {
				if(CompareBouns(miracle.card[0],miracle.deck[i])){
					return i;
				}
			}
			//应该不存在找不到的情况
			return 0 ;
		}
		
		/// <summary>
		/// Two rewards count as equal when both their real type and their number match; no other
		/// fields are compared.
		/// </summary>
		public bool CompareBouns(DataBouns bouns,DataBouns award){
			if(bouns.GetRealType() == award.GetRealType() && bouns.GetNumber()==award.GetNumber()){
				return true;
			}
			return false;
		}
		
		public void ClearBouns(){
			queue_bouns.Clear();
		}
		

		
		private int cost_rmb ;
		private int cost_coupon ;

		DataMiracle miracle_get ;

		/// <summary>
		/// Must run before any draw, because it sets the costs used by the balance checks and
		/// resets the state to waiting.
		/// </summary>
		internal void ShowMiracle (PayloadGameInfo.ExtConfig extConfig)
		{

			GetView().InitBouns(queue_bouns.ToArray());


			this.cost_coupon = extConfig.e8_n_card ;
			this.cost_rmb = extConfig.e8_g_card ;

			SetStartState();
		}

	}
}
