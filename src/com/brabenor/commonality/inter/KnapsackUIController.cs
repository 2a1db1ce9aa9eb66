/*
 * Drives the knapsack (bag) screen: it turns view events into confirmation dialogs and server
 * requests, and turns the server's replies into hints, sounds and view updates. Most actions
 * follow one path. The event's arguments are saved in objs_last, a dialog checks the player's
 * funds, and a request goes out. The matching Response method passes CheckPayload and calls
 * RequestFlashKnapsack. When ResponseKnapsackItemList delivers the refreshed ItemManager, the
 * stored continuation runs and builds its hint from objs_last, select_iteminfo or last_compound.
 * ShowKnapsack must run first to build the tabs, and no item list is drawn until an ItemManager
 * has arrived.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;
using com.brabenor.socket;


namespace com.brabenor.commonality.inter
{
	/// <summary>
	/// State shared across events: taps and select_tap pick the visible tab, item_manager holds the
	/// latest server item list, and the pending continuation fields link a Response method to the
	/// later list refresh.
	/// </summary>
	public class KnapsackUIController : UIControllerM<KnapsackUIView,UICommonality>
	{
		/// <summary>
		/// One knapsack tab, parsed from a config entry of the form name:filter:value.
		/// </summary>
		public class DataTap
		{
			/// <summary>
			/// Each filter maps to one item query in GetItems; a config may give the member name or
			/// its number.
			/// </summary>
			public enum Filter
			{
				All	= 0,
				Usage = 1,
				Treasure = 2,
				Chip = 3,
				Unknown = 4,
				Other = 5,
			}

			public string name;
			public Filter type;
			public int value;

			/// <summary>
			/// Needs at least three ':'-separated parts, or the indexing throws. Enum.Parse and
			/// int.Parse throw on text they cannot read. Example: "Bag:Chip:7" gives name "Bag",
			/// type Chip and value 7, and "Bag:3:7" gives the same type.
			/// </summary>
			public DataTap(string p)
			{
				string[] tmp = p.Split(':');
				name = tmp[0];
				type = (Filter)Enum.Parse(typeof(Filter),tmp[1]);
				value = int.Parse(tmp[2]);
			}
		}


		/// <summary>
		/// Continuation that runs once the refreshed item list arrives; it receives the Response
		/// payload that was stored in objs_flash_over.
		/// </summary>
		private delegate void OnFlashKnapsackOver(object[] objs);

		/// <summary>
		/// Index into taps of the current tab; ResponseKnapsackItemList reuses it to redraw the
		/// same tab after a refresh.
		/// </summary>
		private int select_tap = 0;
		private PayloadPayItemList.PayItem last_pay = null;
		/// <summary>
		/// Arguments of the last view event that starts a request; continuations read them back by
		/// position, so their order must match what the view sends for that event.
		/// </summary>
		private object[] objs_last = null;
		/// <summary>
		/// The item shown in the description panel; null after SetSelect(null).
		/// ResponseCBTSweepQuery, ResponseKnapsackItemList and several continuations read it.
		/// </summary>
		private MyItem select_iteminfo = null;
		/// <summary>
		/// The chip whose compound request is in flight; set in the Compound event and read and
		/// cleared by OnFlashCoumpound.
		/// </summary>
		private MyItem_Chip last_compound = null;

		/// <summary>
		/// Pending continuation and its arguments, set by RequestFlashKnapsack and consumed by
		/// ResponseKnapsackItemList.
		/// </summary>
		private OnFlashKnapsackOver on_flash_over = null;
		private object[] objs_flash_over = null;

		public DataTap[] taps;
		public ItemManager item_manager = null;


		/// <summary>
		/// Sweep price from the last successful CBT sweep query; it stays 0 until a query reply
		/// arrives, and it is both shown in the Sweep prompt and checked again on confirm.
		/// </summary>
		private int sweep_rmb = 0;

		public KnapsackUIController (KnapsackUIView view, UICommonality manager)
			:base(view,manager)
		{
			// The view is initialised before the delegates are attached, so setup cannot reach the
			// handler.
			GetView().Init();

			view.SetEventDelegate<KnapsackUIView.Event>(OnKnapsackEvent);
			// The send sub-view reports through the same handler, so its Send_Query and Send
			// events reach the same switch as the main view's events.
			view.view_send.SetEventDelegate<KnapsackUIView.Event>(OnKnapsackEvent);
		}



		/// <summary>
		/// Fills the description panel and chooses the action buttons from the item's kind. Chips
		/// get a hidden Send and a Compound button whose second flag needs num &gt;= compound_num.
		/// Other items branch on opt, and each count-based flag compares num with 1, or with 10 for
		/// IdentifyTen. The last SetButton argument is a slot number, with -1 for Send.
		/// </summary>
		public void SetSelect(KnapsackItem select_item)
		{
			// A null selection clears the panel and the stored selection, and no buttons are set.
			if(select_item == null)
			{
				GetView().SetDesInfo(select_item,null);
				select_iteminfo = null;
				return;
			}


			MyItem iteminfo = select_item.GetIteminfo;
			GetView().SetDesInfo(select_item,GetDesc(iteminfo));
			if(iteminfo.type == KnapsackType.Chip)
			{
				//合成
				MyItem_Chip myitem_chip = (MyItem_Chip)select_item.GetIteminfo;


				GetView().SetButton(KnapsackUIView.ButtonType.Send,false,(select_item.GetIteminfo.num >= 1),-1);
				GetView().SetButton(KnapsackUIView.ButtonType.Coumpond,true,(myitem_chip.num >= myitem_chip.compound_num),0);
			}
			else{
				switch (iteminfo.opt)
				{
				case OPT.CBT:
					GetView().SetButton(KnapsackUIView.ButtonType.Send,true,(select_item.GetIteminfo.num >= 1),-1);
					GetView().SetButton(KnapsackUIView.ButtonType.GO,true,(select_item.GetIteminfo.num >= 1),1);
					// Asks the server for the sweep price; ResponseCBTSweepQuery later adds the
					// Sweep button in slot 2.
					GetManager().GetRequest().RequestQueryCBTSweep(select_item.GetIteminfo.id);
					break;
				case OPT.PEA:
					GetView().SetButton(KnapsackUIView.ButtonType.Send,true,(select_item.GetIteminfo.num >= 1),-1);


					int buy = item_manager.GetItemBuy(select_item.GetIteminfo.id);
					int sell = item_manager.GetItemSell(select_item.GetIteminfo.id);

					// True when at most one price is positive, because the product is then zero or
					// negative. With buy 5 and sell 0 the product is 0, so both buttons use slot
					// 0. With buy 5 and sell 3 the product is 15, so Buy takes slot 1 and Sell
					// takes slot 2.
					bool use_lr = (buy*sell <= 0); //二选一

					GetView().SetButton(KnapsackUIView.ButtonType.BuyPea,buy>0,true,use_lr?0:1);
					GetView().SetButton(KnapsackUIView.ButtonType.SellPea,sell>0,(select_item.GetIteminfo.num >= 1),use_lr?0:2);
					break;
				case OPT.BOX:
				case OPT.WEP:
				case OPT.RCH:
					GetView().SetButton(KnapsackUIView.ButtonType.Send,true,(select_item.GetIteminfo.num >= 1),-1);
					GetView().SetButton(KnapsackUIView.ButtonType.Use,true,(select_item.GetIteminfo.num >= 1),0);
					break;
				case OPT.SHT:
					//隐藏赠送按钮
					GetView().SetButton(KnapsackUIView.ButtonType.Send,false,(select_item.GetIteminfo.num >= 1),-1);
					GetView().SetButton(KnapsackUIView.ButtonType.Identify,true,(select_item.GetIteminfo.num >= 1),1);
					GetView().SetButton(KnapsackUIView.ButtonType.IdentifyTen,true,(select_item.GetIteminfo.num >= 10),2);
					break;
				case OPT.HOR:
					GetView().SetButton(KnapsackUIView.ButtonType.Send,true,(select_item.GetIteminfo.num >= 1),-1);
					GetView().SetButton(KnapsackUIView.ButtonType.BuyItem,item_manager.GetItemBuy(select_item.GetIteminfo.id)>0,true,1);
					GetView().SetButton(KnapsackUIView.ButtonType.Horn,true,(select_item.GetIteminfo.num >= 1),2);
					break;
				case OPT.SKL:
					GetView().SetButton(KnapsackUIView.ButtonType.Send,true,(select_item.GetIteminfo.num >= 1),-1);
					GetView().SetButton(KnapsackUIView.ButtonType.BuyItem,item_manager.GetItemBuy(select_item.GetIteminfo.id)>0,true,0);

					break;
				case OPT.MAT:
					GetView().SetButton(KnapsackUIView.ButtonType.Send,true,(select_item.GetIteminfo.num >= 1),-1);
					break;
				}
			}
			// Stored only for a non-null selection, after the buttons are set; later replies read
			// the item through this field.
			select_iteminfo = iteminfo;
		}

		/// <summary>
		/// Builds the description text. CBT, BOX and PEA items fill the five-argument
		/// Knapsack_Desc_Base template with the description followed by a blank line, then one
		/// extra line, then three empty strings. Chips and every other opt return the plain
		/// description.
		/// </summary>
		private string GetDesc (MyItem item)
		{
			IUIUtil util = GetManager().GetUIUtil();
			string string_base = util.GetText("Knapsack_Desc_Base");
			if(item.type == KnapsackType.Chip)
			{
				return item.desc;
			}
			if(item.opt == OPT.CBT)
			{
				// The price is the second '#' part of info_ex, so info_ex needs at least one '#'.
				string[] strs = item.info_ex.Split('#');
				string money = strs[1];
				return string.Format(string_base,
				                     item.desc+"\n\n",
				                     string.Format(util.GetText("Knapsack_CBT_Info"),money),
				                     string.Empty,string.Empty,string.Empty);
			}
			if(item.opt == OPT.BOX)
			{
				// info_ex is read as currency:amount. An unknown currency leaves the label key
				// empty, and GetText is called with an empty key.
				string[] strs = item.info_ex.Split(':');
				string name = string.Empty;
				if(strs[0] == "money")
				{
					name = "Key_Money";
				}else if(strs[0] == "coupon")
				{
					name = "Key_Coupon";
				}else if(strs[0] == "rmb")
				{
					name = "Key_Diamond";
				}

				return string.Format(string_base,
				                     item.desc+"\n\n",
				                     string.Format(util.GetText("Knapsack_Box_Info"),strs[1],util.GetText(name)),
				                     string.Empty,string.Empty,string.Empty);
			}
			if(item.opt == OPT.PEA)
			{			
				int buy = item_manager.GetItemBuy(item.id);
				int sell = item_manager.GetItemSell(item.id);

				// With neither price positive there is nothing to add, so the plain description is
				// returned.
				if(buy <= 0 && sell <= 0)
				{
					return item.desc;
				}

				// Joins the buy text and the sell text with a comma when both prices are positive,
				// or shows whichever one applies.
				string std = string.Empty;
				if(buy > 0)
				{
					std = string.Format(util.GetText("Knapsack_Pea_Info_Buy"),buy);
				}
				if(sell > 0)
				{
					if(string.IsNullOrEmpty(std))
					{
						std = string.Format(util.GetText("Knapsack_Pea_Info_Sell"),sell);
					}else{
						std+="," + string.Format(util.GetText("Knapsack_Pea_Info_Sell"),sell);
					}
				}

				return string.Format(string_base,
				                     item.desc+"\n\n",
				                     std,
				                     string.Empty,string.Empty,string.Empty);
			}
			return item.desc;
		}

		/// <summary>
		/// Routes view events. The contents of objs depend on the event, and each cast assumes the
		/// view's argument order. Most branches save objs in objs_last before acting so that a
		/// later continuation can read the same arguments.
		/// </summary>
		private void OnKnapsackEvent (KnapsackUIView.Event evt, params object[] objs)
		{
			switch (evt) 
			{
			case KnapsackUIView.Event.Tap:
				OnTap((int)objs[0]);
				break;
			case KnapsackUIView.Event.Close:
				GetView().Hide();
				GetManager().GetUIUtil().Close(CommonalityAction.Knapsack);
				break;
			case KnapsackUIView.Event.OnClickItem:
				KnapsackItem item = (KnapsackItem)objs[0];
				SetSelect(item);
				break;
			case KnapsackUIView.Event.Open:
				objs_last = objs;
				MyItem myitem = (MyItem)objs[0];
				// An item with no count left gets a message instead of a request. BOX, WEP and RCH
				// each send their own request, and any other opt sends nothing.
				if(myitem.num > 0)
				{
					OPT opt = myitem.opt;
					if(opt == OPT.BOX)
					{
						GetManager().GetRequest().RequestBoxOpen(myitem.id);
					}else if(opt == OPT.WEP)
					{
						GetManager().GetRequest().RequestEXWeapon(myitem.id);
					}else if(opt == OPT.RCH)
					{
						GetManager().GetRequest().RequestEXRich(myitem.id);
					}
				}else{
					GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Knapsack_Item_None"),
					                               new CallbackSingle(OnItemNone,null));
				}

				break;
			case KnapsackUIView.Event.Buy_Pea:

				objs_last = objs;// 保存操作
				MyItem myitem_buy = (MyItem)objs[0];
				ShowBuyPeaDialog(myitem_buy);
				break;
			case KnapsackUIView.Event.Sell_Pea:

				objs_last = objs;// 保存操作
				MyItem myitem_sell = (MyItem)objs[0];
				ShowSellDialog(myitem_sell);
				break;
			case KnapsackUIView.Event.Identify:

				objs_last = objs;// 保存操作
				MyItem item_identify =(MyItem)objs[0] ;
				// The second argument picks the ten-at-once identify.
				bool ten = (bool)objs[1];
				ShowIdentifyDialog(item_identify,ten);
				break;
			case KnapsackUIView.Event.Get:

				MyItem item_treasure_target = (MyItem)objs[0];
				// Handed straight to the request callback; no reply comes back here, so objs_last
				// is left as it was.
				GetManager().GetRequest().GetCallback().OnTreasureGame(item_treasure_target.id);
				break;
			case KnapsackUIView.Event.Compound:

				objs_last = objs;// 保存操作
				MyItem item_coupond = (MyItem)objs[0];

				MyItem_Chip item_chip = (MyItem_Chip)item_coupond;

				// The chip count is checked here again rather than relying on the button state.
				// last_compound is set before the request goes out so that the continuation can
				// find the chip.
				if(item_chip.num >= item_chip.compound_num)
				{
					last_compound = item_chip;
					GetManager().GetRequest().RequestCompound(item_coupond.id);
				}else{
					// The template receives the number of chips required first, then the number
					// owned.
					string text = string.Format(GetManager().GetUIUtil().GetText("Knapsack_More_Chip"),item_chip.compound_num,item_chip.num);
					GetManager().ShowSingleMessage(text,new CallbackSingle(OnMoreChip));
				}
				break;
			case KnapsackUIView.Event.Send_Query:
				objs_last = objs;// 保存操作

				string query = (string)objs[0];
				// An empty id shows a message and returns without a request. int.Parse throws on
				// text that is not a number.
				if(string.IsNullOrEmpty(query))
				{
					string text1 = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Query_Null"));
					GetManager().ShowSingleMessage(text1,new CallbackSingle(OnMoreChip));
					return;
				}
				GetManager().GetRequest().RequestSendQuery(int.Parse(query));
				break;
			case KnapsackUIView.Event.Send_Check:
				objs_last = objs;// 保存操作;
				MyItem select_item = (MyItem)objs[0];

				// Opens the send sub-view for the chosen item; its Send_Query and Send events come
				// back through this handler.
				GetView().view_send.Show();
				GetView().view_send.SetSelect(select_item);
				break;
			case KnapsackUIView.Event.Send:
				objs_last = objs;// 保存操作;

				MyItem item_send = (MyItem)objs[0];
				if(item_send.num > 0)
				{
					// objs[1] is the recipient id as text and objs[2] is the count. OnSendItemOver
					// reads the same positions from objs_last for its hint.
					string id = (string)objs[1];
					int send_num = (int)objs[2];
					
					GetManager().GetRequest().RequestSendItem(item_send.id,send_num,int.Parse(id));
				}else{
					GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Knapsack_Item_None"),
					                               new CallbackSingle(OnItemNone,null));
				}
				

				break;
			case KnapsackUIView.Event.Sweep:
				objs_last = objs;// 保存操作
				// Shows the last queried sweep_rmb price. The event's objs travel with the dialog
				// so that OnSweepSelect can read the item.
				string string_sweep = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Sweep"),sweep_rmb);
				GetManager().ShowSelectMessage(string_sweep,new CallbackSelect(OnSweepSelect,objs));
				break;
			case KnapsackUIView.Event.ExRich:
				objs_last = objs;// 保存操作
				MyItem ex_rich = (MyItem)objs[0];
				GetManager().GetRequest().RequestEXRich(ex_rich.id);
				break;
			case KnapsackUIView.Event.AnimFinish:
				// Shows the connecting indicator and requests the whole list; the reply arrives in
				// ResponseKnapsackItemList.
				GetManager().ShowConnect(true);
				GetManager().GetRequest().RequestKnapsack();
				break;
			case KnapsackUIView.Event.Buy_Item:
				objs_last = objs;// 保存操作
				MyItem item_buy = (MyItem)objs[0];
				ShowBuyItemDialog(item_buy);
				break;
			case KnapsackUIView.Event.Horn:
				Debug.Log("On Pearl Click");
				objs_last = objs;// 保存操作
				// The check_horn reply goes straight to OnCheckHorn instead of through a Response
				// method.
				GetManager().GetRequest().RequestMagicSimple("check_horn",new SocketListener.Recieve(OnCheckHorn));
				break;
			}
		}

		private void OnCheckHorn (object[] objs)
		{
			// The reply payload is read from the second slot of the socket callback's arguments.
			PayloadDictionary p = objs[1] as PayloadDictionary;
			Dictionary<string,object> dic = p.Serialize();
			if(CheckPayload(dic))
			{
				// The server's time value is passed unchanged to the pearl table game.
				int time = (int)dic["time"];
				GetManager().GetRequest().GetCallback().OnPearlTableGame(time);
			}
		}

		//购买道具
		void ShowBuyItemDialog (MyItem item_buy)
		{
			// The total cost is the unit price times the purchase count. Example: price 20 and
			// count 5 give 100, so the dialog appears only when the player holds at least 100 rmb;
			// otherwise the diamond-limited message opens the store.
			int buy = item_manager.GetItemBuy(item_buy.id);
			int count = item_manager.GetItemBuyCount(item_buy.id);

			int cost_rmb = buy * count;

			if(GetManager().GetGameAssets().GetGameMoney().rmb >= cost_rmb)
			{
				string text_buy = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Buy_Item_Dialog"),item_buy.name,cost_rmb,count);
				GetManager().ShowSelectMessage(text_buy,new CallbackSelect(OnBuyItemDialog,item_buy.id));
			}else{
				GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Diamond_Limited"),
				                               new CallbackSingle(OnDiamondLimited,null));
			}
		}
		
		/// <summary>
		/// Every select callback closes its box first. b is true on confirm, and objs[0] is the
		/// item id that was given to CallbackSelect.
		/// </summary>
		void OnBuyItemDialog (SelectMessageBox box, bool b, object[] objs)
		{
			box.Destroy();
			if(b)
			{
				GetManager().GetRequest().RequestBuyItem((string)objs[0]);
			}
		}


		void ShowBuyPeaDialog(MyItem item_buy)
		{
			// The buy price is checked against money, not rmb, and a shortage only shows a
			// message.
			if(GetManager().GetGameAssets().GetGameMoney().money >= item_manager.GetItemBuy(item_buy.id))
			{
				string text_buy = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Buy_Dialog"),item_buy.name,item_manager.GetItemBuy(item_buy.id));
				GetManager().ShowSelectMessage(text_buy,new CallbackSelect(OnBuyPeaDialog,item_buy.id));
			}else{
				GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Coin_Limited"),
				                               new CallbackSingle(OnMoneyLimited,null));
			}
		}

		void OnBuyPeaDialog (SelectMessageBox box, bool b, object[] objs)
		{
			box.Destroy();
			if(b)
			{
				GetManager().GetRequest().RequestBuyPea((string)objs[0]);
			}
		}

		/// <summary>
		/// Selling has no funds check, so the confirm dialog always appears.
		/// </summary>
		void ShowSellDialog (MyItem item_sell)
		{
			string text_buy = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Sell_Dialog"),item_sell.name,item_manager.GetItemSell(item_sell.id));
			GetManager().ShowSelectMessage(text_buy,new CallbackSelect(OnSellPearlDialog,item_sell.id));
		}
		
		void OnSellPearlDialog (SelectMessageBox box, bool b, object[] objs)
		{
			box.Destroy();
			if(b)
			{
				GetManager().GetRequest().RequestSellPea((string)objs[0]);
			}
		}

		/// <summary>
		/// Closes the box, hides this screen and triggers the Guizu action.
		/// </summary>
		void OnSendDialog (MessageBox box, object[] objs)
		{
			box.Destroy();
			Hide();
			GetManager().GetUIUtil().Action(CommonalityAction.Guizu);
		}


		void ShowIdentifyDialog (MyItem item_identify,bool ten)
		{
			// Needs at least 10 items for the ten-item identify and at least 1 otherwise.
			if(item_identify.num >= (ten?10:1))
			{
				string idt = item_manager.GetShitIdentify(item_identify.id);
				GameMoney my = GetManager().GetGameAssets().GetGameMoney();

				string key = string.Empty;
				bool limited = false;
				int limited_index = 0;
				// The identify cost reads as currency:amount. For example, "coupon:5" with ten set
				// costs 50, compared against coupon.
				string[] strs = idt.Split(':');
				int cost = int.Parse(strs[1]);
				if(ten)cost *= 10;//十个鉴定术>一键鉴定
				if(strs[0] == "money")
				{
					key = "Key_Money";
					// Despite its name, limited is true when the player can pay, and that case
					// opens the confirm dialog. limited_index records the currency for
					// OnIdentifyNone: coupon 0, money 1, rmb 2. An unknown currency leaves limited
					// false, the key empty and the index 0.
					limited = my.money >= cost;
					limited_index = 1;
				}else if(strs[0] == "coupon")
				{
					key = "Key_Coupon";
					limited = my.coupon >= cost;
					limited_index = 0;
				}else if(strs[0] == "rmb")
				{
					key = "Key_Diamond";
					limited = my.rmb >= cost;
					limited_index = 2;
				}
				
				if(limited)
				{
					string text = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Identify_Cost"),cost,GetManager().GetUIUtil().GetText(key));
					GetManager().ShowSelectMessage(text,new CallbackSelect(OnIdenttifyDialog,item_identify,ten));
				}else{
					string text2 = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Identify_Limited"),cost,GetManager().GetUIUtil().GetText(key));
					GetManager().ShowSingleMessage(text2,new CallbackSingle(OnIdentifyNone,limited_index));
				}

			}else{
				GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Knapsack_Item_None"),
				                               new CallbackSingle(OnItemNone,null));
			}
		}

		/// <summary>
		/// Acts on the currency that was short: coupon shows a second message, money opens store
		/// tab 0, and rmb opens store tab 1. Both store cases hide this view first and reopen the
		/// knapsack through OnStoreClose.
		/// </summary>
		void OnIdentifyNone (MessageBox box, object[] objs)
		{
			box.Destroy();
			int type = (int)objs[0];
			if(type == 0)
			{
				GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Knapsack_Coupon_Not_Enough"),
				                               new CallbackSingle(OnMoneyLimited,null));
			}else if(type == 1)
			{
				GetView().Hide();
				GetManager().GetUIUtil().ShowStore(0,OnStoreClose);
			}else if(type == 2)
			{
				GetView().Hide();
				GetManager().GetUIUtil().ShowStore(1,OnStoreClose);
			}
		}

		void OnStoreClose ()
		{
			// Reopens the knapsack on tab 3 when the store closes.
			GetManager().GetUIUtil().ShowKnapsack(3);
		}

		/// <summary>
		/// objs holds the item and the ten flag in the order they were given at the confirm dialog.
		/// </summary>
		void OnIdenttifyDialog (SelectMessageBox box, bool b, object[] objs)
		{
			box.Destroy();
			if(b)
			{

				MyItem item_identify = (MyItem)objs[0];
				bool ten = (bool)objs[1];
				GetManager().GetRequest().RequestIdentify(item_identify.id,ten);
			}
		}

		void OnIdentityVIP (MessageBox box, object[] objs)
		{
			box.Destroy();
			GetManager().GetUIUtil().Action(CommonalityAction.VIP);
		}

		void OnMoneyLimited (MessageBox box, object[] objs)
		{
			box.Destroy();
		}

		void OnSweepSelect (SelectMessageBox box, bool b, object[] objs)
		{
			box.Destroy();
			if(b)
			{
				// Diamonds are checked again at confirm time against the price shown. A shortage
				// leads to OnDiamondLimited, which opens the store.
				if(sweep_rmb > GetManager().GetGameAssets().GetGameMoney().rmb)
				{
					GetManager().ShowSingleMessage(GetManager().GetUIUtil().GetText("Diamond_Limited"),
					                               new CallbackSingle(OnDiamondLimited));
				}else{
					MyItem box_item = (MyItem)objs[0];
					GetManager().GetRequest().RequestSweep(box_item.id);
				}
			}
		}

		void OnDiamondLimited (MessageBox box, object[] objs)
		{
			// Hides this screen and opens store tab 1.
			box.Destroy();
			Hide();
			GetManager().GetUIUtil().ShowStore(1,null);
		}

		//requseet flash
		void RequestFlashKnapsack(OnFlashKnapsackOver over,params object[] objs)
		{
			// Only one continuation is stored, so a second call before the refresh reply replaces
			// the first one and its arguments.
			on_flash_over = over;
			objs_flash_over = objs;
			GetManager().GetRequest().RequestFlashKnapsack();
		}

		void OnMoreChip (MessageBox box, object[] objs)
		{
			box.Destroy();
		}

		void OnItemNone (MessageBox box, object[] objs)
		{
			box.Destroy();
		}

		/// <summary>
		/// config_store_tap is a comma list of DataTap entries. For example,
		/// "All:All:0,Chips:Chip:3" gives two tabs. item_manager is cleared before OnTap, so the
		/// tab change draws no stale list until the server reply sets it again. index must fall
		/// inside taps.
		/// </summary>
		internal void ShowKnapsack (string config_store_tap,int index,int hand_select_icon = -1)
		{
			GetView().PlayAnim();

			item_manager = null;
			string[] taps_name = config_store_tap.Split(',');
			taps = new DataTap[taps_name.Length];
			for(int i=0;i<taps_name.Length;i++)
			{
				taps[i] = new DataTap(taps_name[i]);
			}
			
			GetView().ShowKnapsack(taps,hand_select_icon);
			OnTap(index);

			objs_flash_over = null;
			on_flash_over = null;


		}

		/// <summary>
		/// Marks the tab in the view and redraws the list only when item data is present.
		/// </summary>
		private void OnTap (int index)
		{
			select_tap = index;
			DataTap tap = taps[index];
			GetView().OnSelectTap(select_tap);

			//只有拿到后台数据后，才进行更新列表
			if(item_manager != null)
			{
				bool has_more_coupond = item_manager.GetItemCoupond();
				GetView().UpdateKnapsackItemList(GetItems(index),has_more_coupond);
			}
		}

		/// <summary>
		/// Maps the tab's filter to an item query: All passes null, and Unknown passes a
		/// one-element array that holds KnapsackType's default value. The default case returns
		/// null.
		/// </summary>
		private MyItem[] GetItems (int tap)
		{
			DataTap.Filter filter = taps[tap].type;
			switch (filter)
			{
			case DataTap.Filter.All:
				return item_manager.GetItems(null);
			case DataTap.Filter.Treasure:
				return item_manager.GetItems(KnapsackType.Treasure);
			case DataTap.Filter.Usage:
				return item_manager.GetItems(KnapsackType.Usage);
			case DataTap.Filter.Chip:
				return item_manager.GetItems(KnapsackType.Chip);
			case DataTap.Filter.Unknown:
				return item_manager.GetItems(new KnapsackType[1]);
			case DataTap.Filter.Other:
				return item_manager.GetItems(KnapsackType.Error);
			default:
				return null;
			}
		}

		internal void ResponseKnapsackItemList (ItemManager im,bool reset)
		{
			// The new ItemManager replaces the old one before any list or continuation reads it.
			// With reset false, select_iteminfo must be non-null, because its id is passed to the
			// view.
			item_manager = im;
			bool has_more_coupond = item_manager.GetItemCoupond();
			GetView().UpdateKnapsackItemList(GetItems(select_tap),has_more_coupond,reset?string.Empty:select_iteminfo.id);

			// Runs the action-specific continuation only after item_manager holds the refreshed
			// list, so hints and counts read post-action data. on_flash_over is cleared before it
			// runs, so each RequestFlashKnapsack continuation runs only once.
			if(on_flash_over != null)
			{
				OnFlashKnapsackOver over = on_flash_over;
				on_flash_over = null;
				over(this.objs_flash_over);
			}
		}


		/// <summary>
		/// err_code 0 passes. Any other code shows err_msg as a hint and returns false, so callers
		/// stop without a refresh.
		/// </summary>
		public bool CheckPayload(Dictionary<string,object> dic)
		{
			int result = (int)dic["err_code"];
			if(result == 0)
			{
				return true;
			}else{
				string msg = (string)dic["err_msg"];
				GetManager().ShowHint(msg);
				return false;
			}
		}

		internal void ResponseSendQuery (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				// The nickname from the reply is shown in the send sub-view.
				string value = (string)dic["nickname"];
				GetView().view_send.SetQueryNick(value);
			}


		}

		internal void ResponseSendItem (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				// Every successful action reply follows this pattern: it stores a continuation
				// with the payload and asks for the refreshed list first.
				RequestFlashKnapsack(OnSendItemOver,payload);
			}
		}

		void OnSendItemOver (object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();

			// objs_last still holds the Send event's arguments: item, recipient id text and count.
			MyItem myitem = (MyItem)objs_last[0];
			string sender_id = (string)objs_last[1];
			int count = (int)objs_last[2];
			
			
			
			string string_send = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Send_Item"),myitem.name,sender_id,count);
			GetManager().ShowHint(string_send);

			GetView().view_send.OnSendItemOver();

			//播放背包里音效，背包用的是UI层音效，可能会在分类关闭UI中关闭自己的音效
			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,0);
		}

		internal void ResponseCBTSweepQuery (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			// Reads err_code directly instead of calling CheckPayload, so a failed query shows no
			// hint and adds no Sweep button.
			int result = (int)dic["err_code"];
			if(result == 0)
			{
				sweep_rmb = (int)dic["rmb"];
				// The Sweep button's flag reads the current selection, which the CBT selection set
				// before this reply arrived.
				GetView().SetButton(KnapsackUIView.ButtonType.Sweep,true,(select_iteminfo.num >= 1),2);
			}
		}

		/// <summary>
		/// The value under key is an id, optionally followed by ^count. "id^3" creates three items,
		/// a bare id creates one, and a missing key returns null.
		/// </summary>
		private MyItem GetItem(Dictionary<string,object>dic,string key,bool frag)
		{
			if(dic.ContainsKey(key))
			{
				string string_ids = (string)dic[key];
				string[] strs = string_ids.Split('^');
				if(strs.Length == 1)
				{
					return item_manager.CreateItem(strs[0],1,frag);
				}else{
					return item_manager.CreateItem(strs[0],int.Parse(strs[1]),frag);
				}
				
			}else{
				return null;
			}
		}


		internal void ResponseCBTSweep (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnCBTSweep,payload);
			}
		}

		void OnCBTSweep (object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();

			// The payload is checked again when the continuation runs, even though it already
			// passed in ResponseCBTSweep.
			bool result = CheckPayload(dic);
			if(result)
			{
				List<MyItem> results = new List<MyItem>();
				
				int money = (int)dic["money"];
				string pearl = string.Empty;
				
				if(dic.ContainsKey("pearl"))
				{
					pearl = (string)dic["pearl"];
				}
				
				string award = string.Empty;
				// item1 through item3 are optional; the ones present are joined with commas, so
				// item1 and item3 alone give "x,z".
				for(int i = 1;i <= 3;i++)
				{
					if(dic.ContainsKey("item"+i))
					{
						if(!string.IsNullOrEmpty(award))
						{
							award += ",";
						}
						award += dic["item"+i];
					}
				}
				GetView().ResponseSweep(money,pearl,award);
			}



		}




		internal void ResponseBoxOpen (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnBoxOpen,payload);
			}
		}

		void OnBoxOpen (object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();

			// One hint is shown for each currency with a nonzero amount, in the order money,
			// coupon, rmb.
			int money = (int)dic["money"];
			string string_open = GetManager().GetUIUtil().GetText("Knapsack_Box_Open");
			if(money != 0)
			{
				string text = string.Format(string_open,money,GetManager().GetUIUtil().GetText("Key_Money"));
				GetManager().ShowHint(text);
			}
			int coupon = (int)dic["coupon"];
			if(coupon != 0)
			{
				string text2 = string.Format(string_open,coupon,GetManager().GetUIUtil().GetText("Key_Coupon"));
				GetManager().ShowHint(text2);
			}
			int rmb = (int)dic["rmb"];
			if(rmb != 0)
			{
				string text3 = string.Format(string_open,rmb,GetManager().GetUIUtil().GetText("Key_Diamond"));
				GetManager().ShowHint(text3);
			}
			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,34);

		}

		internal void ResponseBuyPearl (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnBuyPearl,payload);
			}
		}

		internal void ResponseBuyItem (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnBuyItem,payload);
			}
		}

		void OnBuyItem (object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();

			int coin = (int)objs_last[1];
			
			// The hint reads the selected item's name and its purchase count from the refreshed
			// item_manager.
			string string_buy = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Buy_Item"),select_iteminfo.name,item_manager.GetItemBuyCount(select_iteminfo.id));
			GetManager().ShowHint(string_buy);
			
			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,0);
		}

		void OnBuyPearl(object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();

			int coin = (int)dic["money"];
			
			// The count shown in the hint comes from the second argument of the saved event.
			int count = (int)objs_last[1];
			string string_buy = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Buy_Item"),select_iteminfo.name,count);
			GetManager().ShowHint(string_buy);

			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,0);
		}

		internal void ResponseSellPearl (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnSellPearl,payload);
			}
		}

		void OnSellPearl(object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();

			int coin = (int)dic["money"];
			// As with buying, the item name comes from the current selection and the count from
			// the saved event's second argument.
			int count = (int)objs_last[1];
			
			string string_buy = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Sell_Item"),select_iteminfo.name,count);
			GetManager().ShowHint(string_buy);

			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,0);
		}

		internal void ResponseCompound (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnFlashCoumpound,payload);
				
				
			}
		}

		void OnFlashCoumpound (object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();
			
			// last_compound is set when the compound request is sent. It is cleared at the end.
			MyItem_Chip compound = last_compound;
			
			Debug.Log("item_compound:"+compound+"  "+compound.id);
			
			// The compounded item is looked up by the chip's id in the refreshed list with the
			// fragment flag false.
			MyItem myitem = item_manager.GetItem(compound.id,false);
			
			
			string tips = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Compound"),compound.name);
			GetManager().ShowHint(tips);


			// Usage items open tab 1. Treasure and every other type open tab 0.
			int tap = 0;
			switch(myitem.type)
			{
			case KnapsackType.Usage:
				tap = 1;
				break;
			case KnapsackType.Treasure:
				tap = 0;
				break;
			}



			GetView().ResponseCompound(myitem,tap);
			
			//播放背包音效
			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,35);
			last_compound = null;
		}


		internal void ResponseEXWeapon (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnExWeapon,payload);
			}
		}

		private void OnExWeapon(object[] objs)
		{
			// info_ex is read as currency:amount, as with boxes. For example, "coupon:50" shows 50
			// with the coupon label.
			string[] weapon_ex = select_iteminfo.info_ex.Split(':');
			string key = string.Empty;
			if(weapon_ex[0] == "money")
			{
				key = "Key_Money";
			}else if(weapon_ex[0] == "coupon")
			{
				key = "Key_Coupon";
			}else if(weapon_ex[0] == "rmb")
			{
				key = "Key_Diamond";
			}
			string hint = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Exchange_Weapon"),
			                            select_iteminfo.name,weapon_ex[1],GetManager().GetUIUtil().GetText(key));
			GetManager().ShowHint(hint);
			
			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,29);
		}

		internal void ResponseEXRich (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnFlashExRich,payload);
			}
		}

		void OnFlashExRich(object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();
			// rich_due is shown as text without conversion.
			string secs = (string)dic["rich_due"];
			string hint = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Exchange_Rich"),secs);
			GetManager().ShowHint(hint);




			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,29);
		}

		internal void ResponseIdentify (PayloadDictionary payload)
		{
			Dictionary<string,object> dic = payload.Serialize();
			if(CheckPayload(dic))
			{
				RequestFlashKnapsack(OnIdenttify,payload);
				 
			}
		}

		void OnIdenttify(object[] objs)
		{
			PayloadDictionary payload = (PayloadDictionary)objs[0];
			Dictionary<string,object> dic = payload.Serialize();




			// objs_last holds the Identify event's arguments: the item and the ten flag.
			MyItem item_identify = (MyItem)objs_last[0];
			bool ten = (bool)objs_last[1];
			string idt = item_manager.GetShitIdentify(item_identify.id);
			string[] strs = idt.Split(':');
			
			string results = (string)dic["result"];
			string count = (string)dic["r_count"];

			string[] results_value = results.Split(',');
			string[] count_value = count.Split(',');
			MyItem[] shittreasures = new MyItem[results_value.Length];
			
			
			// result and r_count are parallel comma lists and must be the same length. The
			// refreshed list already holds the stored count, while the displayed copy holds only
			// the amount gained. For example, having 3 and gaining 2 stores 5 and displays 2.
			for(int i = 0;i < results_value.Length;i++)
			{
				MyItem fragment = item_manager.GetItem(results_value[i],true);
				int num = int.Parse(count_value[i]);
				shittreasures[i] = fragment.Clone();
				shittreasures[i].num = num;
			}
			GetView().ResponseIndetify(shittreasures);
		}

		internal void ResponseGiveItem (PayloadDictionary payload)
		{
			// A gift notice from another player. It is not checked with CheckPayload and starts no
			// refresh, so the list is not updated here.
			Dictionary<string,object> dic = payload.Serialize();
			int sender = (int)dic["sender"];
			string item = (string)dic["item"];
			int count = (int)dic["count"];

			string text = string.Format(GetManager().GetUIUtil().GetText("Knapsack_Recieve_Item"),sender,item,count);
			GetManager().ShowHint(text);

			GlobalObject.instance.sound.PlaySound(SoundGroupType.V2_Normal,0);
		}
	}
}
