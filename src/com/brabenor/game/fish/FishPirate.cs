using UnityEngine;
using System.Collections.Generic;
using com.brabenor.cmd_fish;

namespace com.brabenor.game.fish
{
	/// <summary>
	/// Shows the pirate event's four gift bags and the highlight animation that marks which bag
	/// comes next. Server event strings are mapped to EventState by GetPirateEventState and applied
	/// with SetState: appear shows every bag, p1–p4 each hide one bag, and boom hides them all.
	/// Hiding a bag moves the highlight on down a fixed chain (money, coupon, chest, rmb). Callers
	/// that need to place a dropped gift can read each bag's world position and rotation.
	/// </summary>
	public class FishPirate : MonoBehaviour {

		[System.NonSerialized]
		public const string  FISH_ID = "PR";

		public enum EventState : int {
			Hide = 0,
			Appear = 1,
			P1 = 2,
			P2 = 3,
			P3 = 4,
			P4 = 5,
			Boom = 6,
			/// <summary>
			/// Alias of Hide, so both names share the value 0.
			/// </summary>
			None = Hide,
		}

		#region 组件

		[SerializeField]
		private UISprite money_bag = null;
		[SerializeField]
		private UISprite coupon_bag = null;
		[SerializeField]
		private UISprite the_chest = null;
		[SerializeField]
		private UISprite rmb_bag = null;

		[SerializeField]
		private UISpriteAnimationExtend money_strong = null;
		[SerializeField]
		private UISpriteAnimationExtend coupon_strong = null;
		[SerializeField]
		private UISpriteAnimationExtend chest_strong = null;
		[SerializeField]
		private UISpriteAnimationExtend rmb_strong = null;

		[SerializeField]
		private List<string> money_sprites = null;
		[SerializeField]
		private List<string> coupon_sprites = null;
		[SerializeField]
		private List<string> chest_sprites = null;
		[SerializeField]
		private List<string> rmb_sprites = null;

		#endregion

		private EventState curr_state;


		/// <summary>
		/// Gives each highlight animation its list of frame sprite names.
		/// </summary>
		void Awake()
		{
			money_strong.mSpriteNames = money_sprites;
			coupon_strong.mSpriteNames = coupon_sprites;
			chest_strong.mSpriteNames = chest_sprites;
			rmb_strong.mSpriteNames = rmb_sprites;
		}

		public void OnUpdate()
		{

		}

		/// <summary>
		/// 获取礼包位置
		/// </summary>
		/// <param name="type">礼包类型</param>
		public Vector3 GetBagPosition(GiftBagType type)
		{
			Vector3 pos = Vector3.zero;
			if (type == GiftBagType.MoneyBag && money_bag)
			{
				pos = money_bag.transform.position;
			}
			else if (type == GiftBagType.CouponBag && coupon_bag)
			{
				pos = coupon_bag.transform.position;
			}
			else if (type == GiftBagType.TheChest && the_chest)
			{
				pos = the_chest.transform.position;
			}
			else if (type == GiftBagType.RmbBag && rmb_bag)
			{
				pos = rmb_bag.transform.position;
			}
			return pos;
		}

		/// <summary>
		/// 获取礼包朝向
		/// </summary>
		public Vector3 GetBagEulerAngle(GiftBagType type)
		{
			Vector3 euler = Vector3.zero;
			if (type == GiftBagType.MoneyBag && money_bag)
			{
				euler = money_bag.transform.eulerAngles;
			}
			else if (type == GiftBagType.CouponBag && coupon_bag)
			{
				euler = coupon_bag.transform.eulerAngles;
			}
			else if (type == GiftBagType.TheChest && the_chest)
			{
				euler = the_chest.transform.eulerAngles;
			}
			else if (type == GiftBagType.RmbBag && rmb_bag)
			{
				euler = rmb_bag.transform.eulerAngles;
			}
			return euler;
		}

		public EventState CurrEventState()
		{
			return curr_state;
		}

		/// <summary>
		/// P1–P4 map to money, coupon, chest and rmb bags in that order. Every other state maps to
		/// None.
		/// </summary>
		public GiftBagType GetBagType(EventState state)
		{
			GiftBagType bag_type = GiftBagType.None;
			if (state == EventState.P1) {
				bag_type = GiftBagType.MoneyBag;
			}
			else if (state == EventState.P2) {
				bag_type = GiftBagType.CouponBag;
			}
			else if (state == EventState.P3) {
				bag_type = GiftBagType.TheChest;
			}
			else if (state == EventState.P4) {
				bag_type = GiftBagType.RmbBag;
			}
			return bag_type;
		}

		/// <summary>
		/// Each Px state hides its own bag. For example, P2 gives CouponBag, which hides
		/// coupon_bag, turns coupon_strong off and turns chest_strong on.
		/// </summary>
		public void SetState(EventState event_state)
		{
			curr_state = event_state;
			if (curr_state == EventState.Appear) {
				// Showing all bags runs the highlight chain four times, and that leaves every
				// highlight off (money→coupon→chest→rmb→off). SetSpriteAnimActive(None) therefore
				// has to come after it to light money_strong again.
				SetGiftSprites(true);
				SetSpriteAnimActive(GiftBagType.None);
			}
			else if (curr_state == EventState.Boom) {
				SetGiftSprites(false);
			}
			else if (curr_state == EventState.Hide) {
				
			}
			else
			{
				GiftBagType bag_type = GetBagType(curr_state);
				if (bag_type == GiftBagType.MoneyBag) {
					SetGiftSpriteActive(GiftBagType.MoneyBag, false);
				}
				else if (bag_type == GiftBagType.CouponBag) {
					SetGiftSpriteActive(GiftBagType.CouponBag, false);
				}
				else if (bag_type == GiftBagType.TheChest) {
					SetGiftSpriteActive(GiftBagType.TheChest, false);
				}
				else if (bag_type == GiftBagType.RmbBag) {
					SetGiftSpriteActive(GiftBagType.RmbBag, false);
				}
			}
		}

		/// <summary>
		/// Moves the highlight to the next bag in the chain. None starts at money, and RmbBag only
		/// switches its own highlight off.
		/// </summary>
		private void SetSpriteAnimActive(GiftBagType bag_type)
		{
			if (bag_type == GiftBagType.None)
			{
				money_strong.gameObject.SetActive(true);
				coupon_strong.gameObject.SetActive(false);
				chest_strong.gameObject.SetActive(false);
				rmb_strong.gameObject.SetActive(false);
			}
			else if (bag_type == GiftBagType.MoneyBag)
			{
				money_strong.gameObject.SetActive(false);
				coupon_strong.gameObject.SetActive(true);
			}
			else if (bag_type == GiftBagType.CouponBag)
			{
				coupon_strong.gameObject.SetActive(false);
				chest_strong.gameObject.SetActive(true);
			}
			else if (bag_type == GiftBagType.TheChest)
			{
				chest_strong.gameObject.SetActive(false);
				rmb_strong.gameObject.SetActive(true);
			}
			else if (bag_type == GiftBagType.RmbBag)
			{
				rmb_strong.gameObject.SetActive(false);
			}
		}

		private void SetGiftSprites(bool active)
		{
			SetGiftSpriteActive(GiftBagType.MoneyBag, active);
			SetGiftSpriteActive(GiftBagType.CouponBag, active);
			SetGiftSpriteActive(GiftBagType.TheChest, active);
			SetGiftSpriteActive(GiftBagType.RmbBag, active);
		}

		/// <summary>
		/// Always ends by calling SetSpriteAnimActive with the same type, whether the bag was shown
		/// or hidden.
		/// </summary>
		private void SetGiftSpriteActive(GiftBagType bag_type, bool active)
		{
			if (bag_type == GiftBagType.MoneyBag && money_bag) {
				money_bag.gameObject.SetActive(active);
			}
			else if (bag_type == GiftBagType.CouponBag) {
				coupon_bag.gameObject.SetActive(active);
			}
			else if (bag_type == GiftBagType.TheChest) {
				the_chest.gameObject.SetActive(active);
			}
			else if (bag_type == GiftBagType.RmbBag) {
				rmb_bag.gameObject.SetActive(active);
			}
			SetSpriteAnimActive (bag_type);
		}

		/// <summary>
		/// Compares strings exactly, with case counting. Null, empty or unknown strings (for
		/// example "Appear") give Hide.
		/// </summary>
		public static EventState GetPirateEventState(string event_type)
		{
			EventState state = EventState.Hide;
			if(string.IsNullOrEmpty(event_type))
			{
				state = EventState.Hide;
			}
			else if(event_type.Equals("appear"))
			{
				state = EventState.Appear;
			}
			else if(event_type.Equals("p1")) 
			{
				state = EventState.P1;
			}
			else if(event_type.Equals("p2")) 
			{
				state = EventState.P2;
			}
			else if(event_type.Equals("p3")) 
			{
				state = EventState.P3;
			}
			else if(event_type.Equals("p4")) 
			{
				state = EventState.P4;
			}
			else if(event_type.Equals("boom")) 
			{
				state = EventState.Boom;
			}
			return state;
		}
	}
}
