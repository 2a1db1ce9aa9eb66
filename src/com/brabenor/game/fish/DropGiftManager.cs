/*
 * Shows drop-gift animations from a small object pool. PlayGiftBagAnim spawns a DropGift, links it
 * into the GiftBagData and starts it with the end callback. Recycle hands it back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.game.fish
{
	public class DropGiftManager : MonoBehaviour {
		[SerializeField]
		private DropGift gift_bag = null;

		/// <summary>
		/// Gifts that are currently spawned. Recycle uses this list to ignore gifts it does not
		/// own.
		/// </summary>
		private List<DropGift> gift_vector_ = new List<DropGift>();

		public ObjectPool<DropGift> gift_bag_pool;

		public static DropGiftManager Instance;


		#region 监听和回调

		/// <summary>
		/// Overwritten by each PlayGiftBagAnim call, so it holds only the most recent callback.
		/// </summary>
		private System.Action<GiftBagData> fun_anim_end = null;

		#endregion

		void Awake()
		{
			Instance = this;
			gift_bag_pool = new ObjectPool<DropGift>(1, 4, OnCreate, OnActive, OnDeactive, GiftDestroy);
		}

		private DropGift OnCreate()
		{
			GameObject new_gift = GameObject.Instantiate(gift_bag.gameObject) as GameObject;
			
			new_gift.transform.parent = this.transform;
			
			new_gift.transform.localPosition = Vector3.zero;
			new_gift.transform.localEulerAngles = Vector3.zero;
			new_gift.transform.localScale = Vector3.one;
			
			DropGift gift = new_gift.GetComponent<DropGift>();
			return gift;
		}

		private void OnActive(DropGift gift)
		{
			if (gift != null) {
				gift.gameObject.SetActive(true);
			}
		}

		private void OnDeactive(DropGift gift)
		{
			if (gift != null) {
				gift.gameObject.SetActive(false);
			}
		}

		public void OnDestory()
		{
			gift_vector_.Clear();
			gift_bag_pool.DestroyPool();
		}

		private void GiftDestroy(DropGift gift)
		{
			if (gift != null) {
				GameObject.Destroy(gift.gameObject);
			}	
		}

		/// <summary>
		/// A null data argument does nothing. Otherwise data.gift_bag is set to the spawned gift
		/// before Init runs.
		/// </summary>
		public void PlayGiftBagAnim(System.Action<GiftBagData> fun_anim_end, GiftBagData data)
		{
			if (data == null) {
				return;
			}
			this.fun_anim_end = fun_anim_end;
			DropGift drop_gift = gift_bag_pool.Spawn();
			gift_vector_.Add(drop_gift);
            data.gift_bag = drop_gift;
			drop_gift.Init(fun_anim_end, data);
		}

		/// <summary>
		/// A gift that is not tracked, or has already been recycled, is ignored, so it is never
		/// returned to the pool twice.
		/// </summary>
		public void Recycle(DropGift ds)
		{
			if (gift_vector_.Contains(ds)) {
				gift_vector_.Remove(ds);
				gift_bag_pool.Recycle(ds);
			}
		}
	}
}
