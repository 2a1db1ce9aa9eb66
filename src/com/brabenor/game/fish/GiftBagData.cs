/*
 * Data for one gift-bag drop. DropGiftManager.PlayGiftBagAnim fills in gift_bag with the spawned
 * gift.
 */
using UnityEngine;

namespace com.brabenor.game.fish
{
	public class GiftBagData
	{
		public DropGift gift_bag = null;
		public Vector3 position;
		public Vector3 eulerangle;
		public string player_id;
		public GiftBagType type;
		public int money;
		public int coupon;
		public int rmb;

		public GiftBagData ()
		{

		}
	}
}
