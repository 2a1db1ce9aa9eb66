/*
 * Runs the inventory dialog view. Init creates pools of tab and item cells, ShowKnapsack lays out
 * the tabs, and UpdateKnapsackItemList fills a four-column grid, padded with blank cells.
 * SetDesInfo shows the chosen item's details and hides every action button, so the caller
 * re-enables the buttons it needs through SetButton. Clicks and selections go out as Event values
 * through CallEvent, and the Response methods receive the results. Update animates a cell flying
 * to a tab and handles gamepad back and direction keys, with focus links kept in
 * FocusableKeyNavigation components.
 */
using System;
using com.brabenor.game;
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
	/// <summary>
	/// Holds the currently selected cell, the pools and the focus bookkeeping shared by the click
	/// handlers, the gamepad navigation and the Response methods.
	/// </summary>
	public class KnapsackUIView : BaseDialogUIView
	{
		/// <summary>
		/// Event values sent through CallEvent with different payloads: Tap carries a tab index,
		/// OnClickItem a KnapsackItem that may be null, Identify a bool that is true for the
		/// ten-times button, and Buy_Pea, Sell_Pea, Buy_Item and Horn the item plus the number 1.
		/// </summary>
		public enum Event
		{
			Close,
			Tap,
			OnClickItem,
			Open,
			Compound,
			Identify,
			Get,
			Send_Query,
			Send,
			Sweep,
			Buy_Pea,
			Sell_Pea,
			ExRich,
			AnimFinish,
			Send_Check,
			Buy_Item,
			Horn
		}

		/// <summary>
		/// Keys that SetButton maps to button objects; GO maps to btn_get.
		/// </summary>
		public enum ButtonType
		{
			GO,
			Sweep,
			Use,
			Identify,
			Coumpond,
			BuyPea,
			SellPea,
			IdentifyTen,
			Send,
			BuyItem,
			Horn
		}

		/// <summary>
		/// Recycle matches this signature and is handed to view_identify so it can return the cells
		/// it was given.
		/// </summary>
		public delegate void RecycleDelegate(KnapsackItem[] item);

		[SerializeField]
		private UIPlayAnimationController anim_ctl;

		private IUIUtil ui_util;

		[SerializeField]
		private KnapsackTap prefab_tap;

		[SerializeField]
		private KnapsackItem prefab_item;

		[SerializeField]
		private UIGrid grid_good;

		[SerializeField]
		private KeyNavScrollGridView scroll;

		[SerializeField]
		private Transform root_tap;

		[SerializeField]
		private float tap_offset;

		[SerializeField]
		private Transform root_unused;

		[SerializeField]
		private GameObject btn_close;

		[SerializeField]
		private Transform pos_start;

		[SerializeField]
		private GameObject root_info;

		[SerializeField]
		private UILabel label_nam;

		[SerializeField]
		private Transform pos_des_icon;

		[SerializeField]
		private UILabel label_des;

		[SerializeField]
		private UILabel label_get;

		[SerializeField]
		private UILabel label_rarity;

		[SerializeField]
		private UILabel label_chip;

		[SerializeField]
		private GameObject btn_use;

		[SerializeField]
		private GameObject btn_compound;

		[SerializeField]
		private GameObject btn_identify;

		[SerializeField]
		private GameObject btn_identify_ten;

		[SerializeField]
		private GameObject btn_get;

		[SerializeField]
		private GameObject btn_send;

		[SerializeField]
		private GameObject btn_sweep;

		[SerializeField]
		private GameObject btn_buy_pea;

		[SerializeField]
		private GameObject btn_sell_pea;

		[SerializeField]
		private GameObject btn_buy_item;

		[SerializeField]
		private GameObject btn_horn;

		[SerializeField]
		public KnapsackSendUIView view_send;

		[SerializeField]
		public KnapsackSweepUIView view_sweep;

		[SerializeField]
		public KnapsackIdentifyUIView view_identify;

		[SerializeField]
		private Transform panel_move;

		/// <summary>
		/// Slot transforms indexed by SetButton's postion argument; an index outside the array
		/// leaves the button where it is.
		/// </summary>
		[SerializeField]
		private Transform[] postion_btn;

		/// <summary>
		/// Cell whose details are shown. GetSelectItem reads it, so the action handlers expect
		/// SetDesInfo to have set a non-null item first; OnClose clears it.
		/// </summary>
		private KnapsackItem item_select;

		private KnapsackTap[] taps;

		/// <summary>
		/// Grid cells, recycled in full on every list rebuild.
		/// </summary>
		private ObjectPool<KnapsackItem> pool_items;

		/// <summary>
		/// Cells handed to the identify sub-view; they come back through Recycle.
		/// </summary>
		private ObjectPool<KnapsackItem> pool_items_2;

		private ObjectPool<KnapsackTap> pool_tap;

		/// <summary>
		/// Single cell outside the pools, moved along the curve in Update after a compound.
		/// </summary>
		private KnapsackItem item_move;

		/// <summary>
		/// Start, control and end points of the quadratic curve used by Update.
		/// </summary>
		private Vector3[] vec_move;

		private ITweenFunction tween;

		private bool is_move;

		private KnapsackItem item_des;

		/// <summary>
		/// Grid index that had focus when Right was pressed; Left from btn_send returns focus to
		/// it.
		/// </summary>
		private int lastFocusGridItemIndex;

		/// <summary>
		/// Icon used to preselect an item in the next list rebuild; -1 means no hint. It is reset
		/// after one use.
		/// </summary>
		private int handselect_icon = -1;

		public void Init()
		{
			// Both item pools share the same callbacks; deactivation reparents a cell under
			// root_unused, which Start hides.
			pool_tap = new ObjectPool<KnapsackTap>(5, 10, CreateTap, ActiveTap, DeactiveTap, DestroyTap);
			pool_items = new ObjectPool<KnapsackItem>(16, 30, CreateItem, ActiveItem, DeacitveItem, DestroyItem);
			pool_items_2 = new ObjectPool<KnapsackItem>(10, 20, CreateItem, ActiveItem, DeacitveItem, DestroyItem);
			UITool.RegistClickFun(btn_use, OnUseClick);
			UITool.RegistClickFun(btn_compound, OnCompoundClick);
			UITool.RegistClickFun(btn_identify, OnIdentifyClick);
			UITool.RegistClickFun(btn_identify_ten, OnIdentifyTenClick);
			UITool.RegistClickFun(btn_send, OnSendClick);
			UITool.RegistClickFun(btn_sweep, OnSweepClick);
			UITool.RegistClickFun(btn_buy_pea, OnBuyPeaClick);
			UITool.RegistClickFun(btn_sell_pea, OnSellPeaClick);
			UITool.RegistClickFun(btn_buy_item, OnBuyItemClick);
			UITool.RegistClickFun(btn_horn, OnHornClick);
			// Depth 20 draws the moving cell above grid cells (6) and the detail icon (15).
			item_move = CreateItem();
			item_move.SetBaseDeepth(20);
			item_move.transform.parent = panel_move;
			item_move.name = "Item_Move";
			panel_move.gameObject.SetActive(value: false);
			item_des = CreateItem();
			item_des.SetBaseDeepth(15);
			item_des.transform.parent = pos_des_icon;
			item_des.transform.localPosition = Vector3.zero;
			item_des.name = "Item_Des";
			tween = new ITweenFunction();
			vec_move = new Vector3[3];
			// The send sub-view gets its own cell, not taken from any pool.
			view_send.Init(CreateItem());
		}

		private void OnHornClick(GameObject go)
		{
			CallEvent(Event.Horn, GetSelectItem(), 1);
		}

		private void OnBuyItemClick(GameObject go)
		{
			CallEvent(Event.Buy_Item, GetSelectItem(), 1);
		}

		/// <summary>
		/// Maps type to a button, shows or hides it, and sets its enabled state. Disabled buttons
		/// get grey (0.5) backgrounds and enabled ones white. A postion of -1 keeps the button in
		/// place. Right-side navigation is then rebuilt, so call this after SetDesInfo, which hides
		/// every button.
		/// </summary>
		public void SetButton(ButtonType type, bool visable, bool enable, int postion)
		{
			GameObject gameObject = null;
			switch (type)
			{
			case ButtonType.BuyPea:
				gameObject = btn_buy_pea;
				break;
			case ButtonType.SellPea:
				gameObject = btn_sell_pea;
				break;
			case ButtonType.GO:
				gameObject = btn_get;
				break;
			case ButtonType.Identify:
				gameObject = btn_identify;
				break;
			case ButtonType.IdentifyTen:
				gameObject = btn_identify_ten;
				break;
			case ButtonType.Use:
				gameObject = btn_use;
				break;
			case ButtonType.Sweep:
				gameObject = btn_sweep;
				break;
			case ButtonType.Coumpond:
				gameObject = btn_compound;
				UITool.SetButtonState(btn_compound, enable);
				break;
			case ButtonType.Send:
				gameObject = btn_send;
				break;
			case ButtonType.BuyItem:
				gameObject = btn_buy_item;
				break;
			case ButtonType.Horn:
				gameObject = btn_horn;
				break;
			}
			// A type with no matching case returns before any state or navigation changes.
			if (!(gameObject != null))
			{
				return;
			}
			gameObject.SetActive(visable);
			// The FocusBg child is visible only while the button is enabled.
			Transform transform = gameObject.transform.FindChild("FocusBg");
			if (transform != null)
			{
				transform.gameObject.SetActive(enable);
			}
			if (enable)
			{
				Transform transform2 = gameObject.transform.FindChild("Background");
				if (transform2 != null)
				{
					UISprite component = transform2.gameObject.GetComponent<UISprite>();
					if (component != null)
					{
						component.color = new Color(1f, 1f, 1f);
					}
				}
				Transform transform3 = gameObject.transform.FindChild("Background (1)");
				if (transform3 != null)
				{
					UISprite component2 = transform3.gameObject.GetComponent<UISprite>();
					if (component2 != null)
					{
						component2.color = new Color(1f, 1f, 1f);
					}
				}
				Transform transform4 = gameObject.transform.FindChild("FocusBg");
				if (transform4 != null)
				{
					UISprite component3 = transform4.gameObject.GetComponent<UISprite>();
					// The focus tint is restored only if the pad cursor is already on this button.
					if (component3 != null && UICamera.hoveredObject == gameObject)
					{
						component3.color = Color.white;
					}
				}
			}
			else
			{
				Transform transform5 = gameObject.transform.FindChild("Background");
				if (transform5 != null)
				{
					UISprite component4 = transform5.gameObject.GetComponent<UISprite>();
					if (component4 != null)
					{
						component4.color = new Color(0.5f, 0.5f, 0.5f);
					}
				}
				Transform transform6 = gameObject.transform.FindChild("Background (1)");
				if (transform6 != null)
				{
					UISprite component5 = transform6.gameObject.GetComponent<UISprite>();
					if (component5 != null)
					{
						component5.color = new Color(0.5f, 0.5f, 0.5f);
					}
				}
			}
			UITool.SetButtonState(gameObject, enable);
			if (postion >= 0 && postion < postion_btn.Length)
			{
				gameObject.transform.position = postion_btn[postion].position;
			}
			resetRightButtonNav();
		}

		/// <summary>
		/// Runs only while btn_send is active and enabled. For each right-column cell (indices 3,
		/// 7, 11 … in the four-wide grid), Right is pointed at the first active button in a fixed
		/// priority order, starting with buy_pea; if no button is active it is set to null.
		/// </summary>
		private void resetButtonsFocusNav()
		{
			UIButton component = btn_send.GetComponent<UIButton>();
			if (!btn_send.activeSelf || !component.enabled)
			{
				return;
			}
			for (int i = 3; i < grid_good.GetChildList().Count; i += 4)
			{
				GameObject gameObject = grid_good.GetChild(i).gameObject;
				FocusableKeyNavigation component2 = gameObject.GetComponent<FocusableKeyNavigation>();
				GameObject onRight = null;
				if (btn_buy_pea.activeSelf)
				{
					onRight = btn_buy_pea.gameObject;
				}
				else if (btn_sell_pea.activeSelf)
				{
					onRight = btn_sell_pea.gameObject;
				}
				else if (btn_get.activeSelf)
				{
					onRight = btn_get.gameObject;
				}
				else if (btn_identify.activeSelf)
				{
					onRight = btn_identify.gameObject;
				}
				else if (btn_identify_ten.activeSelf)
				{
					onRight = btn_identify_ten.gameObject;
				}
				else if (btn_use.activeSelf)
				{
					onRight = btn_use.gameObject;
				}
				else if (btn_sweep.activeSelf)
				{
					onRight = btn_sweep.gameObject;
				}
				else if (btn_compound.activeSelf)
				{
					onRight = btn_compound.gameObject;
				}
				else if (btn_send.activeSelf)
				{
					onRight = btn_send.gameObject;
				}
				else if (btn_buy_item.activeSelf)
				{
					onRight = btn_buy_item.gameObject;
				}
				else if (btn_horn.activeSelf)
				{
					onRight = btn_horn.gameObject;
				}
				component2.onRight = onRight;
			}
		}

		/// <summary>
		/// Returns the hovered cell's index only for the last cell or a right-column cell,
		/// otherwise -1. With 16 cells, hovering child 7 gives 7 and child 5 gives -1. The grid
		/// must have at least one child, because the last child is read first.
		/// </summary>
		public int getCurrentGridFocusIndex()
		{
			int count = grid_good.GetChildList().Count;
			if (UICamera.hoveredObject == grid_good.GetChild(count - 1).gameObject)
			{
				return count - 1;
			}
			for (int i = 3; i < count; i += 4)
			{
				if (UICamera.hoveredObject == grid_good.GetChild(i).gameObject)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Right from a right-column cell remembers the index and moves focus to the first active,
		/// enabled action button in this order. An index of 0 or less is ignored, so a grid whose
		/// last cell is index 0 never leaves the grid this way. Left works only from btn_send and
		/// returns focus to the remembered cell.
		/// </summary>
		private void onDirectionKeyDown()
		{
			if (GamePadUtils.IsRightKeyDown())
			{
				int currentGridFocusIndex = getCurrentGridFocusIndex();
				if (currentGridFocusIndex <= 0)
				{
					return;
				}
				lastFocusGridItemIndex = currentGridFocusIndex;
				if (btn_buy_item.activeSelf)
				{
					resetFocusGameObject(btn_buy_item);
				}
				else if (btn_sell_pea.activeSelf)
				{
					UIButton component = btn_sell_pea.GetComponent<UIButton>();
					if (component.enabled)
					{
						resetFocusGameObject(btn_sell_pea);
					}
				}
				else if (btn_compound.activeSelf)
				{
					UIButton component2 = btn_compound.GetComponent<UIButton>();
					if (component2.enabled)
					{
						resetFocusGameObject(btn_compound);
					}
				}
				else if (btn_use.activeSelf)
				{
					UIButton component3 = btn_use.GetComponent<UIButton>();
					if (component3.enabled)
					{
						resetFocusGameObject(btn_use);
					}
				}
				else if (btn_identify.activeSelf)
				{
					UIButton component4 = btn_identify.GetComponent<UIButton>();
					if (component4.enabled)
					{
						// Unlike the other branches, this sets the hover at once instead of after
						// the delay.
						UICamera.hoveredObject = btn_identify;
					}
				}
				else if (btn_send.activeSelf)
				{
					UIButton component5 = btn_send.GetComponent<UIButton>();
					if (component5.enabled)
					{
						resetFocusGameObject(btn_send);
					}
				}
			}
			else if (GamePadUtils.IsLeftKeyDown() && UICamera.hoveredObject == btn_send && grid_good.GetChildList().Count > 0)
			{
				GameObject gameObject = grid_good.GetChild(lastFocusGridItemIndex).gameObject;
				if (gameObject != null)
				{
					resetFocusGameObject(gameObject);
				}
			}
		}

		/// <summary>
		/// The hover change is deferred 0.1 s by a coroutine, so it lands after the current frame's
		/// key handling.
		/// </summary>
		private void resetFocusGameObject(GameObject gameObject)
		{
			base.StartCoroutine(DelayToInvoke.DelayToInvokeDo(delegate
			{
				UICamera.hoveredObject = gameObject;
			}, 0.1f));
		}

		/// <summary>
		/// Picks a layout from the first active button among get, use, buy_item, sell_pea, identify
		/// and send. It then links onRight, onUp and onDown between the buttons and btn_send. A
		/// link pointing to the button itself makes that edge a dead end.
		/// </summary>
		private void resetRightButtonNav()
		{
			if (btn_get.activeSelf)
			{
				FocusableKeyNavigation component = btn_get.GetComponent<FocusableKeyNavigation>();
				if (btn_sweep.activeSelf)
				{
					component.onRight = btn_sweep;
				}
				else
				{
					component.onRight = btn_get;
				}
				component.onUp = btn_send;
				FocusableKeyNavigation component2 = btn_sweep.GetComponent<FocusableKeyNavigation>();
				component2.onRight = btn_sweep;
				component2.onUp = btn_send;
				FocusableKeyNavigation component3 = btn_send.GetComponent<FocusableKeyNavigation>();
				if (btn_sweep.activeSelf)
				{
					component3.onDown = btn_sweep;
				}
				else
				{
					component3.onDown = btn_get;
				}
			}
			else if (btn_use.activeSelf)
			{
				UIButton component4 = btn_use.GetComponent<UIButton>();
				if (component4.enabled)
				{
					FocusableKeyNavigation component5 = btn_send.GetComponent<FocusableKeyNavigation>();
					component5.onDown = btn_use;
				}
			}
			else if (btn_buy_item.activeSelf)
			{
				FocusableKeyNavigation component6 = btn_buy_item.GetComponent<FocusableKeyNavigation>();
				UIButton component7 = btn_horn.GetComponent<UIButton>();
				if (btn_horn.activeSelf)
				{
					if (component7.enabled)
					{
						component6.onRight = btn_horn;
						component6.onUp = btn_send;
						FocusableKeyNavigation component8 = btn_send.GetComponent<FocusableKeyNavigation>();
						component8.onDown = btn_horn;
					}
					else
					{
						component6.onRight = btn_buy_item;
						component6.onUp = btn_buy_item;
					}
				}
				else
				{
					component6.onRight = btn_buy_item;
					component6.onUp = btn_send;
				}
			}
			else if (btn_sell_pea.activeSelf)
			{
				FocusableKeyNavigation component9 = btn_sell_pea.GetComponent<FocusableKeyNavigation>();
				UIButton component10 = btn_send.GetComponent<UIButton>();
				if (component10.enabled)
				{
					component9.onUp = btn_send;
					FocusableKeyNavigation component11 = btn_send.GetComponent<FocusableKeyNavigation>();
					component11.onDown = btn_sell_pea;
				}
				else
				{
					component9.onUp = btn_sell_pea;
				}
			}
			else if (btn_identify.activeSelf)
			{
				FocusableKeyNavigation component14 = btn_identify.GetComponent<FocusableKeyNavigation>();
				UIButton component15 = btn_identify_ten.GetComponent<UIButton>();
				if (component15.enabled)
				{
					component14.onRight = btn_identify_ten;
				}
				else
				{
					component14.onRight = btn_identify;
				}
			}
			else if (btn_send.activeSelf)
			{
				FocusableKeyNavigation component16 = btn_send.GetComponent<FocusableKeyNavigation>();
				UIButton component17 = btn_send.GetComponent<UIButton>();
				if (component17.enabled)
				{
					component16.onRight = btn_send;
					component16.onDown = btn_send;
					component16.onRight = btn_send;
				}
			}
		}

		private void OnSellPeaClick(GameObject go)
		{
			CallEvent(Event.Sell_Pea, GetSelectItem(), 1);
		}

		private void OnBuyPeaClick(GameObject go)
		{
			CallEvent(Event.Buy_Pea, GetSelectItem(), 1);
		}

		private void OnSweepClick(GameObject go)
		{
			// After 0.3 s the result screen's return focus is set to the sweep button if it is
			// still shown, otherwise to the first tab.
			CallEvent(Event.Sweep, GetSelectItem());
			base.StartCoroutine(DelayToInvoke.DelayToInvokeDo(delegate
			{
				if (go.activeSelf)
				{
					game.treasure.UITreasureResult.lastFocus = go;
				}
				else
				{
					game.treasure.UITreasureResult.lastFocus = taps[0].gameObject;
				}
			}, 0.3f));
		}

		private void OnSendClick(GameObject go)
		{
			// Sends Send_Check, not Send; focus returns to the first tab when the send box closes.
			CallEvent(Event.Send_Check, GetSelectItem());
			if (taps[0] != null)
			{
				view_send.lastFocusGameObject = taps[0].gameObject;
			}
		}

		private void OnIdentifyClick(GameObject go)
		{
			CallEvent(Event.Identify, GetSelectItem(), false);
			view_identify.lastFocusGameObject = go;
		}

		private void OnIdentifyTenClick(GameObject go)
		{
			CallEvent(Event.Identify, GetSelectItem(), true);
			view_identify.lastFocusGameObject = go;
		}

		public void OnGetClick(GameObject go)
		{
			CallEvent(Event.Get, GetSelectItem());
		}

		private void OnCompoundClick(GameObject go)
		{
			CallEvent(Event.Compound, GetSelectItem());
			// Focus is set now, then checked again after 0.3 s, because handling the Compound
			// event may hide or disable the button. In that case focus falls back to the first
			// tab.
			UICamera.hoveredObject = go;
			base.StartCoroutine(DelayToInvoke.DelayToInvokeDo(delegate
			{
				if (go.activeSelf)
				{
					UIButton component = go.GetComponent<UIButton>();
					if (!component.enabled)
					{
						UICamera.hoveredObject = taps[0].gameObject;
					}
					else
					{
						UICamera.hoveredObject = go;
					}
				}
				else
				{
					UICamera.hoveredObject = taps[0].gameObject;
				}
			}, 0.3f));
		}

		private void OnUseClick(GameObject go)
		{
			CallEvent(Event.Open, GetSelectItem());
		}

		internal void BindCommonality(IUIUtil imp)
		{
			ui_util = imp;
		}

		/// <summary>
		/// Pool callbacks move tabs between the visible tab root and the hidden unused root.
		/// </summary>
		public void ActiveTap(KnapsackTap t)
		{
			t.transform.parent = root_tap;
		}

		public void DeactiveTap(KnapsackTap t)
		{
			t.transform.parent = root_unused;
		}

		private KnapsackTap CreateTap()
		{
			KnapsackTap knapsackTap = UnityEngine.Object.Instantiate(prefab_tap);
			knapsackTap.transform.parent = root_unused;
			knapsackTap.transform.position = Vector3.zero;
			knapsackTap.transform.localScale = Vector3.one;
			return knapsackTap;
		}

		private void DestroyTap(KnapsackTap t)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}

		private void DeacitveItem(KnapsackItem t)
		{
			t.transform.parent = root_unused;
		}

		/// <summary>
		/// Nothing is done on spawn; grid_good.AddChild parents the cell later.
		/// </summary>
		private void ActiveItem(KnapsackItem t)
		{
		}

		/// <summary>
		/// New cells start under the hidden root with zero position and unit scale, the same as
		/// CreateTap.
		/// </summary>
		private KnapsackItem CreateItem()
		{
			KnapsackItem knapsackItem = UnityEngine.Object.Instantiate(prefab_item);
			knapsackItem.transform.parent = root_unused;
			knapsackItem.transform.position = Vector3.zero;
			knapsackItem.transform.localScale = Vector3.one;
			return knapsackItem;
		}

		private void DestroyItem(KnapsackItem t)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}

		/// <summary>
		/// Hiding root_unused keeps pooled spares invisible; the close button is registered here
		/// rather than in Init.
		/// </summary>
		private void Start()
		{
			root_unused.gameObject.SetActive(value: false);
			UITool.RegistClickFun(btn_close, OnClose);
			view_sweep.Hide();
			view_send.Hide();
			view_identify.Hide();
		}

		/// <summary>
		/// Ignored while the open animation is still playing.
		/// </summary>
		private void OnClose(GameObject go)
		{
			if (!anim_ctl.Playing())
			{
				CallEvent(Event.Close);
				GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
				item_select = null;
			}
		}

		private void OnClickTap(int obj)
		{
			CallEvent(Event.Tap, obj);
		}

		private void OnClickItem(KnapsackItem item)
		{
			CallEvent(Event.OnClickItem, item);
		}

		private void Reset()
		{
			grid_good.Reposition();
			scroll.ResetPosition();
		}

		/// <summary>
		/// Shows the dialog with every sub-view and button hidden; when the animation ends,
		/// OnAnimFinish sends AnimFinish.
		/// </summary>
		internal void PlayAnim()
		{
			Show();
			view_sweep.Hide();
			view_send.Hide();
			view_identify.Hide();
			anim_ctl.AddFinished(OnAnimFinish);
			anim_ctl.Play(play: true, reverse: false);
			HideAllButton();
		}

		private void OnAnimFinish()
		{
			CallEvent(Event.AnimFinish);
		}

		/// <summary>
		/// Recycles all cells and tabs, then spawns one tab per data entry, stacked vertically. For
		/// example, a tap_offset of -80 gives tabs at y = 0, -80 and -160. At least three tabs are
		/// needed because tab 2 carries the hint, and focus starts on tab 0.
		/// </summary>
		internal void ShowKnapsack(KnapsackUIController.DataTap[] data_taps, int hand_select_icon)
		{
			pool_items.RecycleAll();
			pool_items_2.RecycleAll();
			pool_tap.RecycleAll();
			root_info.SetActive(value: false);
			taps = new KnapsackTap[data_taps.Length];
			handselect_icon = hand_select_icon;
			for (int i = 0; i < data_taps.Length; i++)
			{
				KnapsackTap knapsackTap = pool_tap.Spawn();
				taps[i] = knapsackTap;
				knapsackTap.transform.parent = root_tap;
				knapsackTap.transform.localPosition = new Vector3(0f, tap_offset * i, 0f);
				knapsackTap.SetIndex(i, OnClickTap);
			}
			taps[2].ShowHint(false);
			resetTapFocusNav();
			UICamera.hoveredObject = taps[0].gameObject;
			resetButtonsFocusNav();
		}

		/// <summary>
		/// Chains tabs up and down, with each end pointing at itself. Every tab's Right goes to the
		/// first grid cell if one exists. The i + 1 access needs at least two tabs.
		/// </summary>
		private void resetTapFocusNav()
		{
			for (int i = 0; i < taps.Length; i++)
			{
				GameObject gameObject = taps[i].gameObject;
				FocusableKeyNavigation component = gameObject.GetComponent<FocusableKeyNavigation>();
				if (i == 0)
				{
					component.onUp = gameObject;
					component.onDown = taps[i + 1].gameObject;
				}
				else if (i > 0 && i < taps.Length - 1)
				{
					component.onUp = taps[i - 1].gameObject;
					component.onDown = taps[i + 1].gameObject;
				}
				else
				{
					component.onUp = taps[i - 1].gameObject;
					component.onDown = gameObject;
				}
				if (grid_good.GetChildList().Count > 0 && grid_good.GetChild(0).gameObject != null)
				{
					component.onRight = grid_good.GetChild(0).gameObject;
				}
			}
		}

		/// <summary>
		/// Marks only the tab at select_tap as selected.
		/// </summary>
		internal void OnSelectTap(int select_tap)
		{
			for (int i = 0; i < taps.Length; i++)
			{
				taps[i].SetButtonState(select_tap == i);
			}
		}

		/// <summary>
		/// Rebuilds the grid. Entries whose name equals the fixed marker string are skipped. The
		/// chosen item is the one matching select_id if that is given. Otherwise it is the one
		/// whose icon matches handselect_icon, or the first entry when there is no icon hint.
		/// </summary>
		internal void UpdateKnapsackItemList(MyItem[] list_item, bool is_coupond, string select_id = null)
		{
			pool_items.RecycleAll();
			pool_items_2.RecycleAll();
			KnapsackItem knapsackItem = null;
			for (int i = 0; i < list_item.Length; i++)
			{
				if (list_item[i].name.Equals("锁定"))
				{
					continue;
				}
				KnapsackItem knapsackItem2 = pool_items.Spawn();
				knapsackItem2.name = "item_" + i;
				knapsackItem2.SetItem(list_item[i], OnClickItem);
				knapsackItem2.SetBaseDeepth(6);
				knapsackItem2.transform.rotation = Quaternion.identity;
				grid_good.AddChild(knapsackItem2.transform, i == list_item.Length - 1);
				if (!string.IsNullOrEmpty(select_id))
				{
					if (select_id == knapsackItem2.GetIteminfo.id)
					{
						knapsackItem = knapsackItem2;
					}
				}
				else if (list_item[i].icon == handselect_icon)
				{
					knapsackItem = knapsackItem2;
				}
				else if (i == 0 && handselect_icon < 0)
				{
					knapsackItem = knapsackItem2;
				}
			}
			// Row count rounds up to whole rows of four, with a minimum of 4 rows. For example, 9
			// items give 3 rows, raised to 4, so cells 9 to 15 are blanks; 18 items give 5 rows
			// and 2 blanks. The count uses the full list length, so skipped entries shorten the
			// grid.
			int num = (list_item.Length - 1) / 4 + 1;
			if (num < 4)
			{
				num = 4;
			}
			for (int j = list_item.Length; j < num * 4; j++)
			{
				KnapsackItem knapsackItem3 = pool_items.Spawn();
				knapsackItem3.name = "item_" + j;
				knapsackItem3.SetItem(null, null);
				knapsackItem3.SetBaseDeepth(6);
				knapsackItem3.transform.rotation = Quaternion.identity;
				grid_good.AddChild(knapsackItem3.transform, j == list_item.Length - 1);
			}
			Reset();
			taps[2].ShowHint(is_coupond);
			// Sends the chosen cell, possibly null, so that handling the OnClickItem event selects
			// it.
			CallEvent(Event.OnClickItem, knapsackItem);
			handselect_icon = -1;
			NavTargetInfo info = new NavTargetInfo(null);
			if (taps.Length > 0 && taps[0].gameObject != null)
			{
				info.onLeft = taps[0].gameObject;
			}
			// Key navigation over 4 columns; Left from the first column goes to tab 0.
			scroll.AttachGridItemsKeyNavigation(grid_good, 4, info);
			if (grid_good.GetChildList().Count > 0)
			{
				FocusableKeyNavigation component = grid_good.GetChild(0).GetComponent<FocusableKeyNavigation>();
				component.startsSelected = false;
			}
			resetButtonsFocusNav();
		}

		/// <summary>
		/// Deselects the previous cell and stores the new one. A null item hides the panel and
		/// moves focus to tab 0 now and again 0.2 s later. Otherwise it fills the name,
		/// description, source and rarity. Legend and Rare have their own text keys, and every
		/// other rarity uses Normal. It ends by hiding all buttons.
		/// </summary>
		internal void SetDesInfo(KnapsackItem item, string desc)
		{
			if (item_select != null)
			{
				item_select.SetSelect(false);
			}
			item_select = item;
			if (item == null)
			{
				root_info.SetActive(value: false);
				if (taps != null && taps[0].gameObject != null && taps[0].gameObject.activeSelf)
				{
					UICamera.hoveredObject = taps[0].gameObject;
					base.StartCoroutine(DelayToInvoke.DelayToInvokeDo(delegate
					{
						UICamera.hoveredObject = taps[0].gameObject;
					}, 0.2f));
				}
				return;
			}
			root_info.SetActive(value: true);
			item_select.SetSelect(true);
			MyItem iteminfo = item.GetIteminfo;
			label_des.text = desc;
			label_get.text = string.Format(ui_util.GetText("Knapsack_Item_Drop"), iteminfo.desc_get);
			string key = ((iteminfo.raity == Rarity.Legend) ? "Knapsack_Rarity_Legend" : ((iteminfo.raity != Rarity.Rare) ? "Knapsack_Rarity_Normal" : "Knapsack_Rarity_Rare"));
			label_rarity.text = ui_util.GetText(key);
			item_des.SetItem(iteminfo, null);
			item_des.HideNum();
			item_des.HideMask();
			if (iteminfo.type == KnapsackType.Chip)
			{
				label_nam.text = iteminfo.name + ui_util.GetText("Key_Chip");
				label_chip.gameObject.SetActive(value: true);
				MyItem_Chip myItem_Chip = (MyItem_Chip)iteminfo;
				// The needed count turns red (NGUI [ff0000]…[-] markup) while owned is below it.
				// For example, 3 of 5 shows 5 in red.
				if (myItem_Chip.num >= myItem_Chip.compound_num)
				{
					label_chip.text = "(" + myItem_Chip.num + "/" + myItem_Chip.compound_num + ")";
				}
				else
				{
					label_chip.text = "(" + myItem_Chip.num + "/[ff0000]" + myItem_Chip.compound_num + "[-])";
				}
				Bounds bounds = label_nam.CalculateBounds();
				// Places the chip count 10 units right of the name's measured width.
				Vector3 vector = label_nam.transform.localPosition + new Vector3(bounds.size.x + 10f, 0f, 0f);
				label_chip.transform.localPosition = new Vector3(vector.x, vector.y, vector.z);
			}
			else
			{
				label_chip.gameObject.SetActive(value: false);
				label_nam.text = iteminfo.name;
			}
			// Send is enabled only when the item count is non-zero.
			UITool.SetButtonState(btn_send, iteminfo.num != 0);
			HideAllButton();
		}

		private void HideAllButton()
		{
			btn_use.SetActive(value: false);
			btn_identify.SetActive(value: false);
			btn_get.SetActive(value: false);
			btn_compound.SetActive(value: false);
			btn_sweep.SetActive(value: false);
			btn_buy_pea.SetActive(value: false);
			btn_sell_pea.SetActive(value: false);
			btn_identify_ten.SetActive(value: false);
			btn_send.SetActive(value: false);
			btn_buy_item.SetActive(value: false);
			btn_horn.SetActive(value: false);
		}

		internal void ResponseUseItem()
		{
		}

		/// <summary>
		/// Moves item_move along the quadratic Bezier (1-t)²P0 + 2t(1-t)P1 + t²P2. Scale is
		/// (1-t)·10 capped at 1, so the cell stays full size until t = 0.9 and then shrinks to 0; t
		/// = 0.95 gives 0.5. Direction keys are handled only in frames without a back press.
		/// </summary>
		private void Update()
		{
			if (is_move)
			{
				float t = tween.Update(Time.deltaTime);
				float num = 1f - t;
				Vector3 localPosition = num * num * vec_move[0] + 2f * t * num * vec_move[1] + t * t * vec_move[2];
				item_move.transform.localPosition = localPosition;
				float num2 = (1f - t) * 10f;
				if (num2 > 1f)
				{
					num2 = 1f;
				}
				item_move.transform.localScale = new Vector3(num2, num2, num2);
				if (tween.IsOver())
				{
					is_move = false;
					panel_move.gameObject.SetActive(value: false);
				}
			}
			if (GamePadUtils.IsBackKeyDown())
			{
				// Back closes the send box if it is open, otherwise it dismisses the dialog.
				if (view_send.activeSelf)
				{
					view_send.closeBox();
				}
				else
				{
					OnDismiss();
				}
			}
			else
			{
				onDirectionKeyDown();
			}
		}

		/// <summary>
		/// Closes an open identify box first, then runs the normal close path.
		/// </summary>
		public override void OnDismiss()
		{
			if (view_identify.activeSelf)
			{
				view_identify.closeBox();
			}
			OnClose(btn_close);
		}

		/// <summary>
		/// The curve starts at the detail icon and ends at the tab converted into panel_move space.
		/// The control point is the midpoint lowered by 200, so start (0,0) and end (-400,100) give
		/// a control point of (-200,-150), a downward arc.
		/// </summary>
		private void StartItemMove(int tap_index)
		{
			is_move = true;
			panel_move.gameObject.SetActive(value: true);
			tween.SetParam(0f, 1f, ITweenFunction.EaseType.easeOutQuad, 1f);
			vec_move[0] = pos_des_icon.transform.localPosition;
			vec_move[2] = panel_move.InverseTransformPoint(taps[tap_index].transform.position);
			vec_move[1] = new Vector3((vec_move[0].x + vec_move[2].x) * 0.5f, (vec_move[0].y + vec_move[2].y) * 0.5f - 200f, 0f);
		}

		/// <summary>
		/// Shows the compound result in item_move and flies it to the given tab.
		/// </summary>
		internal void ResponseCompound(MyItem item, int tap)
		{
			item_move.SetItem(item, null);
			item_move.HideNum();
			StartItemMove(tap);
		}

		internal void ResponseSweep(int money, string peal, string goods)
		{
			view_sweep.Show();
			view_sweep.UpdateKnapsackItemList(money, peal, goods);
		}

		/// <summary>
		/// Returns the identify cells to pool_items_2, last to first.
		/// </summary>
		public void Recycle(KnapsackItem[] items)
		{
			for (int num = items.Length - 1; num >= 0; num--)
			{
				pool_items_2.Recycle(items[num]);
			}
		}

		/// <summary>
		/// Depth 6 + 6i makes each later cell draw above the earlier ones; the third gets 18.
		/// Recycle is passed so the sub-view can return the cells.
		/// </summary>
		internal void ResponseIndetify(MyItem[] list_item)
		{
			KnapsackItem[] array = new KnapsackItem[list_item.Length];
			for (int i = 0; i < list_item.Length; i++)
			{
				KnapsackItem knapsackItem = pool_items_2.Spawn();
				knapsackItem.SetItem(list_item[i], null);
				knapsackItem.transform.rotation = Quaternion.identity;
				knapsackItem.SetBaseDeepth(6 + i * 6);
				array[i] = knapsackItem;
			}
			view_identify.Show();
			view_identify.UpdateKnapsackItemList(array, Recycle);
			Debug.Log("ResponseIndetify()");
		}

		/// <summary>
		/// Requires a selection; there is no null check on item_select.
		/// </summary>
		internal MyItem GetSelectItem()
		{
			return item_select.GetIteminfo;
		}
	}
}
