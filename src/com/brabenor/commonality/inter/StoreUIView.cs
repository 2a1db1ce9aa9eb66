/*
 * Drives a store dialog made of a column of pooled tab buttons, two scrolling grids of pooled item
 * cards, a VIP progress panel and repair and close buttons, with key and gamepad navigation links
 * set by hand. Init builds the pools and must run before any list is shown. ShowStoreMoney then
 * creates the tabs, and the UpdateStoreItemList methods fill one grid while hiding the other,
 * reading taps[0] for navigation. User actions are not handled here but raised as Event values
 * through CallEvent. The static lastFousObj carries the focus to restore when the dialog closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// 商城功能
    /// </summary>
    public class StoreUIView : BaseDialogUIView
    {
		/// <summary>
		/// Stores the text source that UpdateVip reads, so this must be called before UpdateVip.
		/// </summary>
		internal void BindCommonality (IUIUtil imp)
		{
			this.imp = imp;
		}

		/// <summary>
		/// Values raised through CallEvent; Tap carries the tab index, Pay a PayItem and Exchange
		/// an ExchangeItem.
		/// </summary>
		public enum Event
		{
			Close,//关闭
			Tap,//点击页签
			Pay,//购买道具
			Exchange,//兑换
			Repair,//修复
			VIP//VIP
		}

		[SerializeField]
		private StoreTap prefab_tap;

		[SerializeField]
		private StorePayItem prefab_pay_item;

		[SerializeField]
		private StorePayGift prefab_pay_gift;

		[SerializeField]
		private StoreExchangeItem prefab_exchange_item;

		/// <summary>
		/// grid_1 and scroll1 hold StorePayItem cards, while grid_2 and scroll2 hold gifts or
		/// exchange items. Each list update activates the parent of one scroll view and hides the
		/// other.
		/// </summary>
		[SerializeField]
		private UIGrid grid_1;
		[SerializeField]
		private KeyNavScrollGridView scroll1;
		[SerializeField]
		private UIGrid grid_2;
		[SerializeField]
		private KeyNavScrollGridView scroll2;

		[SerializeField]
		private Transform root_tap;

		/// <summary>
		/// Vertical spacing between tabs: tab i sits at y = tap_offset * i, so with an offset of
		/// -60, tab 2 sits at y -120.
		/// </summary>
		[SerializeField]
		private float tap_offset;

		/// <summary>
		/// Parent for pooled objects not in use; Start deactivates it, so parking an object here
		/// hides it.
		/// </summary>
		[SerializeField]
		private Transform root_unused;
		[SerializeField]
		private GameObject btn_close;
		[SerializeField]
		private GameObject btn_repair;
		[SerializeField]
		private GameObject btn_vip;
		[SerializeField]
		private UILabel label_vip_curr;
		[SerializeField]
		private UILabel label_vip_next;
		[SerializeField]
		private UILabel moneyneed_text_label;
		[SerializeField]
		private UILabel label_vip_next_need;
		[SerializeField]
		private UISprite sprite_progress_vip;

		[SerializeField]
		private UIPlayAnimationController anim_ctl;

		[SerializeField]
		private GameObject go_vip_progress;
		[SerializeField]
		private GameObject go_vip_full;
		[SerializeField]
		private UILabel label_vip_full;
		[SerializeField]
		private UILabel vip_full_title;

		[SerializeField]
		private StoreItemInfoUIView view_info;

		//记录打开该页面之前焦点的所在物体
		public static GameObject lastFousObj;

		private int curr_rank;


        private IUIUtil imp;

		private StoreTap[] taps;
		private ObjectPool<StorePayItem> pool_pay_items;
		private ObjectPool<StorePayGift> pool_pay_gifts;
		private ObjectPool<StoreExchangeItem> pool_exchange_items;
		private ObjectPool<StoreTap> pool_tap;

		/// <summary>
		/// Pay cards whose id contains the marker string in UpdateStoreItemList, kept so
		/// SyscTurretSkinTime can update their timers. Both pay-list methods clear it.
		/// </summary>
		private List<StorePayItem> turret_skin_items;

		/// <summary>
		/// Each pool gets create, activate, deactivate and destroy callbacks, and deactivation
		/// reparents to root_unused. Tabs are parented to root_tap on activation, while pay items
		/// and gifts only get a parent when a grid adds them.
		/// </summary>
		public void Init()
		{
			turret_skin_items = new List<StorePayItem> ();

			pool_tap = new ObjectPool<StoreTap> (5, 10, CreateTap, ActiveTap, DeactiveTap, DestroyTap);
			pool_pay_items = new ObjectPool<StorePayItem>(10, 20, CreatePayItem,ActivePayItem,DeacitvePayItem,DestroyPayItem);
			pool_pay_gifts = new ObjectPool<StorePayGift>(10, 20, CreatePayGift,ActivePayGift,DeacitvePayGift,DestroyPayGift);
			pool_exchange_items = new ObjectPool<StoreExchangeItem>(0, 10, () => (StoreExchangeItem)UnityEngine.Object.Instantiate (prefab_exchange_item), t => {}, t => t.transform.parent = root_unused, t => UnityEngine.Object.Destroy (t.gameObject));
		}

		private void DestroyPayItem(StorePayItem t)
		{
			UnityEngine.Object.Destroy (t.gameObject);
		}

		private void DestroyTap(StoreTap t)
		{
			UnityEngine.Object.Destroy (t.gameObject);
		}

		private void DeacitvePayItem(StorePayItem t)
		{
			t.transform.parent = root_unused;
		}

		private void ActivePayItem (StorePayItem t)
		{

		}

		/// <summary>
		/// New instances start parked under root_unused at the world origin with unit scale.
		/// </summary>
		private StorePayItem CreatePayItem()
		{
			StorePayItem item = (StorePayItem)UnityEngine.Object.Instantiate (prefab_pay_item);
			item.transform.parent = root_unused;
			item.transform.position = Vector3.zero;
			item.transform.localScale = Vector3.one;
			return item;
		}

		private void DestroyPayGift(StorePayGift t)
		{
			UnityEngine.Object.Destroy (t.gameObject);
		}

		private void DestroyTap(StorePayGift t)
		{
			UnityEngine.Object.Destroy (t.gameObject);
		}

		private void DeacitvePayGift(StorePayGift t)
		{
			t.transform.parent = root_unused;
		}

		private void ActivePayGift (StorePayGift t)
		{
		}

		private StorePayGift CreatePayGift()
		{
			StorePayGift item = (StorePayGift)UnityEngine.Object.Instantiate (prefab_pay_gift);
			item.transform.parent = root_unused;
			item.transform.position = Vector3.zero;
			item.transform.localScale = Vector3.one;
			return item;
		}

		/// <summary>
		/// currentTap starts at 0, so the right-arrow handling in Update targets grid_1 until
		/// another tab is selected.
		/// </summary>
		void Start()
		{
			currentTap = 0;
			this.root_unused.gameObject.SetActive(false);
			UITool.RegistClickFun(this.btn_close, OnClose);
			UITool.RegistClickFun(this.btn_repair, OnRepair);
			UITool.RegistClickFun(this.btn_vip, OnVipClick);
		}

		void Update()
		{
			// Back closes the item info box first if it is open; only a second press closes the
			// store.
			if(GamePadUtils.IsBackKeyDown())
			{
				Debug.Log (this.GetType().Name + ": IsBackKeyDown()");
				if(view_info.activeSelf)
				{
					view_info.closeBox();
					return;
				}
				OnClose (this.gameObject);
			}
			else if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				// Right arrow from the hovered tab jumps to the first item of the visible grid,
				// with tabs 0 and 1 mapped to grid_1 and tab 2 to grid_2. The tab's onRight link
				// is updated as well, so later navigation agrees.
				for(int i = 0;i < taps.Length;i++)
				{
					if(UICamera.hoveredObject == taps[i].gameObject)
					{
						if(grid_1.gameObject.activeSelf && currentTap < 2)
						{
							FocusableKeyNavigation focusableKeyNavigation = taps[i].GetComponent<FocusableKeyNavigation>();
							focusableKeyNavigation.onRight = grid_1.GetChild(0).gameObject;
							UICamera.hoveredObject = grid_1.GetChild(0).gameObject;
						}
						else if(grid_2.gameObject.activeSelf && currentTap == 2)
						{
							FocusableKeyNavigation focusableKeyNavigation = taps[i].GetComponent<FocusableKeyNavigation>();
							focusableKeyNavigation.onRight = grid_2.GetChild(0).gameObject;
							UICamera.hoveredObject = grid_2.GetChild(0).gameObject;
						}
					}
				}
			}
		}


		private void OnVipClick(GameObject go)
		{
			// Hands the saved focus to the VIP panel, so it has the object that was focused before
			// the store opened.
			this.CallEvent(Event.VIP);

			UIVIPBuyPanel.lastFocusGameObject = lastFousObj;
		}

		/// <summary>
		/// 点击修复回调
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnRepair(GameObject go)
		{
			// Ignored while the open animation plays, the same guard as OnClose.
			if(!this.anim_ctl.Playing())
			{
				this.CallEvent (Event.Repair);
			}
		}

		/// <summary>
		/// 点击关闭回调
		/// </summary>
		private void OnClose(GameObject go)
		{
			// Clicks during the open animation are dropped, so the dialog cannot close
			// mid-animation.
			if(this.anim_ctl.Playing())
			{
				return; 
			}
			this.CallEvent(Event.Close);

			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
			//调焦点
			if(lastFousObj != null)
			{
				if(lastFousObj.activeSelf)
				{
					UICamera.hoveredObject = lastFousObj;
				}
				lastFousObj = null;
			}
		}

		public virtual void OnDismiss()
		{
			// Dismissal goes through the close-button path, so it keeps the animation guard and
			// the focus restore.
			OnClose (this.btn_close);
		}


		public void ActiveTap(StoreTap t)
		{
			t.transform.parent = root_tap;
		}

		public void DeactiveTap(StoreTap t)
		{
			t.transform.parent = root_unused;
		}


		private StoreTap CreateTap()
		{
			StoreTap item = (StoreTap)UnityEngine.Object.Instantiate(prefab_tap);
			item.transform.parent = root_unused;
			item.transform.position = Vector3.zero;
			item.transform.localScale = Vector3.one;
			return item;
		}


		private void OnClickTap(int obj)
		{
			this.CallEvent (Event.Tap,obj);
		}

		private void OnPay(PayloadPayItemList.PayItem info)
		{
			this.CallEvent (Event.Pay, info);
		}

		/// <summary>
		/// 显示商品列表
		/// </summary>
		/// <param name="payload">Payload.</param>
		internal void UpdateStoreItemList(PayloadPayItemList payload)
		{
			// Earlier cards go back to the pool before respawning, so grid_1 holds only this
			// payload's items.
			this.pool_pay_items.RecycleAll ();

			scroll1.transform.parent.gameObject.SetActive(true);
			scroll2.transform.parent.gameObject.SetActive(false);

			var items = payload.items.ToArray ();
			int count = items.Length;

			turret_skin_items.Clear ();

			for(int i = 0;i < count;i++)
			{
				// Entries flagged Skip get no card. isLast is true only for the final index of the
				// whole list, so if that entry is skipped, no spawned card receives true.
				if(!items[i].HasFlg(PayloadPayItemList.PayItem.Flag.Skip))
				{
					StorePayItem item = this.pool_pay_items.Spawn ();
					item.SetItem (items[i],OnPay);

					bool isLast = i == count - 1;
					this.grid_1.AddChild (item.transform,isLast);

					// Cards whose id contains this marker are tracked for SyscTurretSkinTime.
					if(items[i].id.Contains(("paopifu")))
                    {
						this.turret_skin_items.Add (item);
					}
				}
			}
			// Grids are repositioned before the navigation links below, which read
			// grid_1.GetChild(0); an empty list leaves the links unset.
			Reset();
			// Nothing below runs on an empty list, because every link targets grid_1's first
			// child.
			if(this.grid_1.GetChildList().Count == 0)
				return;

			// setting keynav for up / down
			FocusableKeyNavigation btn_repair_nav = this.btn_repair.GetComponent<FocusableKeyNavigation>();
			btn_repair_nav.onDown = this.grid_1.GetChild(0).gameObject;
			btn_repair_nav.onUp = this.btn_repair;
			btn_repair_nav.onLeft = this.btn_vip;
			btn_repair_nav.onRight = this.btn_repair;

			FocusableKeyNavigation btn_vip_nav = this.btn_vip.GetComponent<FocusableKeyNavigation>();
			btn_vip_nav.onDown = this.grid_1.GetChild(0).gameObject;
			btn_vip_nav.onUp = this.btn_vip;
			btn_vip_nav.onLeft = this.btn_vip;
			btn_vip_nav.onRight = this.btn_repair;

			// Cards link up to the VIP button and left to the first tab, so ShowStoreMoney must
			// already have created taps.
			NavTargetInfo TargetInfo = new NavTargetInfo(null);
			TargetInfo.onUp = this.btn_vip;
			TargetInfo.onLeft = this.taps[0].gameObject;
			scroll1.AttachGridItemsKeyNavigation(this.grid_1, 2, TargetInfo);

			// setting keynav for possible taps
			for(int i = 0 ; i < this.taps.Length; i ++)
			{
				var tmpGO = this.taps[i].gameObject;
				var tmpFKN = tmpGO.GetComponent<FocusableKeyNavigation>();
				if(this.grid_1.gameObject.activeSelf || this.grid_1.GetChildList().Count > 0)
					tmpFKN.onRight = this.grid_1.GetChild(0).gameObject;
					else if(this.grid_2.gameObject.activeSelf || this.grid_2.GetChildList().Count > 0)
					tmpFKN.onRight = this.grid_2.GetChild(0).gameObject;
			}
		}

		/// <summary>
		/// 显示龙晶商城的商品列表
		/// </summary>
		/// <param name="payload">Payload.</param>
		internal void UpdateStoreItemList2(PayloadPayItemList payload)
		{
			// Both pools that use grid_2 are emptied, because grid_2 may still hold gifts or
			// exchange items from an earlier list.
			this.pool_pay_gifts.RecycleAll ();
			this.pool_exchange_items.RecycleAll ();

			scroll1.transform.parent.gameObject.SetActive(false);
			scroll2.transform.parent.gameObject.SetActive(true);

			var items = payload.items.ToArray ();
			int count = items.Length;

			// Gift cards are never tracked, so the list is only cleared here.
			turret_skin_items.Clear ();

			for(int i = 0;i < count;i++)
			{
				if(!items[i].HasFlg(PayloadPayItemList.PayItem.Flag.Skip))
				{
					StorePayGift item = this.pool_pay_gifts.Spawn ();
					// Gift cards open the info box through OnInfo instead of paying directly; the
					// box then raises Pay through OnPay.
					item.SetItem (items[i],OnInfo);

					bool isLast = i == count - 1;
					this.grid_2.AddChild (item.transform,isLast);
				}
			}

			Reset();
			if(this.grid_2.GetChildList().Count == 0)
				return;

			// setting keynav for up / down
			FocusableKeyNavigation btn_repair_nav = this.btn_repair.GetComponent<FocusableKeyNavigation>();
			btn_repair_nav.onDown = this.grid_2.GetChild(0).gameObject;
			btn_repair_nav.onUp = this.btn_repair;
			btn_repair_nav.onLeft = this.btn_vip;
			btn_repair_nav.onRight = this.btn_repair;

			FocusableKeyNavigation btn_vip_nav = this.btn_vip.GetComponent<FocusableKeyNavigation>();
			btn_vip_nav.onDown = this.grid_2.GetChild(0).gameObject;
			btn_vip_nav.onUp = this.btn_vip;
			btn_vip_nav.onLeft = this.btn_vip;
			btn_vip_nav.onRight = this.btn_repair;

			NavTargetInfo TargetInfo = new NavTargetInfo(null);
			TargetInfo.onUp = this.btn_vip;
			TargetInfo.onLeft = this.taps[0].gameObject;

			scroll2.AttachGridItemsKeyNavigation(this.grid_2, 0,TargetInfo);
		}

		private void OnInfo(PayloadPayItemList.PayItem obj)
		{
			// Remembers the hovered object so the info box can return focus to it.
			if(UICamera.hoveredObject != null)
			{
				view_info.lastFocusGameObject = UICamera.hoveredObject;
			}
			this.view_info.Show ();
			this.view_info.SetItem (obj,OnPay);
		}

		/// <summary>
		/// Updates only the first tracked card whose id contains id, then stops. If several ids
		/// contain the given string, only the earliest card is updated.
		/// </summary>
		internal void SyscTurretSkinTime (string id,long time)
		{
			int c = this.turret_skin_items.Count;

			for(int i = 0;i < c;i++)
			{
				StorePayItem item = this.turret_skin_items [i];
				if(item.GetPlayItem!=null && item.GetPlayItem.id.Contains(id))
				{
					item.SyscTurretTime (time);
					break;
				}
			}
		}

		/// <summary>
		/// Both grids are repositioned whichever one is visible.
		/// </summary>
		private void Reset()
		{
			grid_1.Reposition ();
			scroll1.ResetPosition ();
			grid_2.Reposition ();
			scroll2.ResetPosition ();
		}

		private void OnExchange(PayloadExchangeItemList.ExchangeItem obj)
		{
			this.CallEvent (Event.Exchange, obj);
		}

		/// <summary>
		/// 显示兑换商品列表
		/// </summary>
		internal void UpdateStoreItemList(PayloadExchangeItemList payload)
		{
			// Exchange items use grid_2, and no navigation links are set for them here.
			this.pool_pay_gifts.RecycleAll ();
			this.pool_exchange_items.RecycleAll ();

			scroll1.transform.parent.gameObject.SetActive(false);
			scroll2.transform.parent.gameObject.SetActive(true);

			for(int i = 0;i < payload.items.Count;i++)
			{
				StoreExchangeItem item = this.pool_exchange_items.Spawn ();
				item.SetItem (payload.items[i],OnExchange);
				this.grid_2.AddChild (item.transform,i == payload.items.Count - 1);
			}
			Reset();
		}

		/// <summary>
		/// Shows the dialog, plays its open animation and closes any info box left open from
		/// before.
		/// </summary>
		internal void PlayAnim()
		{
			Show ();
			this.anim_ctl.Play (true, false);

			view_info.closeBox ();

			GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 4);
		}

		internal void ShowStoreMoney(StoreUIController.DataTap[] data_taps)
		{
			pool_pay_items.RecycleAll();
			pool_tap.RecycleAll();

			// taps is rebuilt to match data_taps. Tab i gets index i, which OnClickTap raises with
			// Event.Tap.
			this.taps = new StoreTap[data_taps.Length];
			for(int i = 0;i < data_taps.Length;i++)
			{
				StoreTap item = this.pool_tap.Spawn();
				taps[i] = item;
				item.transform.parent = root_tap;
				item.transform.localPosition = new Vector3(0f,this.tap_offset * i,0f);
				item.SetIndex(i,OnClickTap);
			}

			// setting keynav for possible taps
			for(int i = 0 ; i < this.taps.Length; i ++)
			{
				var tmpStoreTap = this.taps[i];
				if(i == 0)
				{
					FocusableKeyNavigation fkn = tmpStoreTap.GetComponent<FocusableKeyNavigation>();
					fkn.onLeft = tmpStoreTap.gameObject;
					fkn.onDown = this.taps[i+1].gameObject;
					fkn.onUp = this.taps[i].gameObject;
				}
				else if(i != this.taps.Length -1)
				{
					FocusableKeyNavigation fkn = tmpStoreTap.GetComponent<FocusableKeyNavigation>();
					fkn.onLeft = tmpStoreTap.gameObject;
					fkn.onDown = this.taps[i+1].gameObject;
					fkn.onUp = this.taps[i-1].gameObject;
				}
				else if(i == this.taps.Length -1)
				{
					FocusableKeyNavigation fkn = tmpStoreTap.GetComponent<FocusableKeyNavigation>();
					fkn.onLeft = tmpStoreTap.gameObject;
					fkn.onDown = this.taps[i].gameObject;
					fkn.onUp = this.taps[i-1].gameObject;
				}
			}
		}

		private int currentTap;

		/// <summary>
		/// Highlights only the tab at select_tap and records it in currentTap. An index out of
		/// range unhighlights every tab and leaves currentTap unchanged.
		/// </summary>
		internal void OnSelectTap(int select_tap)
		{
			for(int i = 0;i < taps.Length;i ++)
			{
				taps[i].SetButtonState(select_tap == i);
				if(select_tap==i)
				{
					currentTap = i;
				}
			}
		}

		/// <summary>
		/// curr == next selects the full panel, so curr 5 and next 5 show only 5. Otherwise curr 3,
		/// next 4, next_need 200 and progress 0.4 show 3, 4 and 200, with the bar filled to 0.4.
		/// </summary>
		public void UpdateVip(int curr,int next,int next_need,float progress)
		{
			if(curr == next)
			{
				go_vip_full.SetActive (true);
				go_vip_progress.SetActive (false);

				label_vip_full.text = curr.ToString ();

				vip_full_title.text = imp.GetText("VipFullTitle");
			}
			else
			{
				go_vip_full.SetActive (false);
				go_vip_progress.SetActive (true);
				
				label_vip_curr.text = curr.ToString ();
				label_vip_next.text = next.ToString ();

				label_vip_next_need.text = next_need.ToString ();
				sprite_progress_vip.fillAmount = progress;

				moneyneed_text_label.text = imp.GetText("VipNeedMoneyText");
			}
		}
	}
}
