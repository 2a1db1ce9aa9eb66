/*
 * Drives the store window. ShowStoreMoney builds the tabs from a config string, selects one and
 * shows VIP progress. Each tab selection asks the server for that tab's items, and the
 * UpdateStoreItemList overloads pass a returned list to the view only when it matches the selected
 * tab's type. Buy events are sent as requests and the bought item is remembered.
 * ResponseActionOver uses that item to decide whether to re-request the tab, then closes the store
 * and runs the close callback.
 */
using System;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
		public class StoreUIController:UIControllerM<StoreUIView,UICommonality>
		{
				int select_tap;
				OnStoreClose close;
				private PayloadPayItemList.PayItem last_pay;
				private PayloadExchangeItemList.ExchangeItem last_exchange;
				public DataTap[] taps;
				
				public StoreUIController (StoreUIView view, UICommonality manager):base(view, manager)
				{
						this.GetView ().Init ();
						view.SetEventDelegate<StoreUIView.Event> (this.OnStoreEvent);
				}
				
				private void OnStoreEvent (StoreUIView.Event evt, params object[] objs)
				{
						switch (evt) {
								case StoreUIView.Event.Tap:
								// The view sends the tab index as the first argument.
								OnTap ((int)objs [0]);
								break;
								case StoreUIView.Event.Close:
								// Same closing steps as at the end of ResponseActionOver.
								GetView ().Hide ();
								GetManager ().GetUIUtil ().Close (CommonalityAction.Store);
								if (close != null) {
										close ();
								}
								break;
								case StoreUIView.Event.Pay:
								// Kept so that ResponseActionOver can check its Update flag once
								// the purchase has finished.
								last_pay = (PayloadPayItemList.PayItem)objs [0];
								GetManager ().GetRequest ().RequestBuyItem (last_pay);
								break;
								case StoreUIView.Event.Exchange:
								last_exchange = (PayloadExchangeItemList.ExchangeItem)objs [0];
								GetManager ().GetRequest ().RequestBuyItem (last_exchange);
								break;
								case StoreUIView.Event.Repair:
								GetManager ().GetRequest ().RequestRepairOrder ();
								break;
								case StoreUIView.Event.VIP:
								Hide ();
								GetManager ().GetUIUtil ().Action (CommonalityAction.VIP);
								YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Store_Vip);
								break;
						}
				}
				
				internal void ResponseActionOver ()
				{
						int tap = select_tap;
						// Pay and Gift tabs check the last pay item, and Ex tabs check the last
						// exchange item. Only an Update flag triggers a fresh request for the tab.
						if (taps [tap].type == StoreType.Pay || taps [tap].type == StoreType.Gift) {
								if (last_pay != null && last_pay.HasFlg (PayloadPayItemList.PayItem.Flag.Update)) {
										OnTap (tap);
								}
						} else if (taps [tap].type == StoreType.Ex) {
								if (last_exchange != null && last_exchange.HasFlg (PayloadExchangeItemList.ExchangeItem.Flag.Update)) {
										OnTap (tap);
								}
						}
						
						GetView ().Hide ();
						GetManager ().GetUIUtil ().Close (CommonalityAction.Store);
						if (close != null) {
								close ();
						}
				}
				
				internal void ShowStoreMoney (string config_store_tap, int index, PayloadGameInfo.ExtConfig ext, OnStoreClose close)
				{
						GetView ().PlayAnim ();
						this.close = close;
						// The config is "name:type:value" entries joined by commas, and DataTap
						// parses each entry.
						string[] config_store_tap_ss = config_store_tap.Split (',');
						taps = new DataTap[config_store_tap_ss.Length];
						
						for (int i = 0; i < config_store_tap_ss.Length; i++) {
								taps [i] = new DataTap (config_store_tap_ss [i]);
						}
						
						GetView ().ShowStoreMoney (taps);
						
						// index must be within the parsed tabs, or taps[index] throws.
						OnTap (index);
						
						SyncVIP (ext);
				}
				
				private void OnTap (int index)
				{
						select_tap = index;
						DataTap tap = taps [index];
						GetManager ().GetRequest ().RequestStoreTap (select_tap, tap.type, tap.value);
						GetView ().OnSelectTap (select_tap);
				}
				
				
				internal void UpdateStoreItemList (PayloadPayItemList payload)
				{
						// A list that arrives after the user has switched to a tab of another type
						// is dropped.
						if (taps [select_tap].type == StoreType.Pay) {
								GetView ().UpdateStoreItemList (payload);
						}else if(taps [select_tap].type == StoreType.Gift){
								GetView().UpdateStoreItemList2(payload);
						}
				}
				
				internal void UpdateStoreItemList (PayloadExchangeItemList payload)
				{
						if (taps [select_tap].type == StoreType.Ex) {
								GetView ().UpdateStoreItemList (payload);
						}
				}
				
				internal void SyncVIP (PayloadGameInfo.ExtConfig payload)
				{
						int current_lv = payload.e8_vip;
						
						int next_lv, needpay;
						float progress = 0;
						// The player is at the top level when e8_vip equals the number of entries
						// in e8_vip_list. The bar is then full and nothing is left to pay.
						if (current_lv == payload.e8_vip_list.Count) {
								next_lv = current_lv;
								needpay = 0;
								progress = 1;
						} else {
								next_lv = current_lv + 1;
								needpay = payload.e8_vip_to_charge;
								
								// Progress is the share of this level's cost already paid:
								// e8_vip_money 100 and e8_vip_to_charge 30 give 0.7.
								progress = (payload.e8_vip_money - needpay) / (float)payload.e8_vip_money;
						}
						
						GetView ().UpdateVip (current_lv, next_lv, needpay, progress);
				}
				
				public class DataTap
				{
						public string name;
						public StoreType type;
						public int value;
						
						public DataTap (string p)
						{
								// Enum.Parse throws on an unknown type name and int.Parse on a
								// non-numeric value. An entry with fewer than three parts throws
								// on indexing.
								string[] ss = p.Split (':');
								name = ss [0];
								type = (StoreType)Enum.Parse (typeof(StoreType), ss [1]);
								value = int.Parse (ss [2]);
						}
				}
		}
}
