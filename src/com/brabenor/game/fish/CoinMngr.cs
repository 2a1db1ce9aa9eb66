/*
 * Spawns the coin, coupon and item animations shown for a catch, each taken from one of three
 * object pools. Awake builds the pools with EffectPoolState as their shared show, hide and destroy
 * callback, and every Create method registers the matching Recycle method on each spawned object
 * so it goes back to the pool it came from. Layout works in a 1280 by 720 screen space, with
 * GetPosition keeping burst origins away from the edges. Coins and multi-item bursts are spawned
 * by coroutines that wait between spawns. SetGameMode must be called before CreateCoin for the
 * match-room coin burst to appear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.config;
using com.brabenor.game.pool;

namespace com.brabenor.game.fish
{
	/// <summary>
	/// Singleton that spawns pooled coin, coupon and item animations for catches. Each spawned item
	/// is handed back to its own pool through the registered recycle callback.
	/// </summary>
	public class CoinMngr : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Other scripts reach the manager through this static field, so it stays null until Awake
		/// runs, and a second CoinMngr would overwrite it with itself.
		/// </summary>
		public static CoinMngr Instance;

        /// <summary>
        /// Prefab templates for the three pools. Awake reads each one's gameObject, so all three
        /// must be assigned or pool creation fails.
        /// </summary>
        [SerializeField]
        private Coin pre_coin;

        [SerializeField]
        private Coupon pre_coupon;

        [SerializeField]
        private ItemAnim pre_item;

        /// <summary>
        /// All three pools hand out ItemAnim, and the concrete Coin, Coupon or UIGoods is fetched
        /// with GetComponent after each spawn.
        /// </summary>
        private ObjectPoolExtend<ItemAnim> pool_coin;
        private ObjectPoolExtend<ItemAnim> pool_coupon;
        private ObjectPoolExtend<ItemAnim> pool_item;

        /// <summary>
        /// Holds the first enum value until SetGameMode is called, and only CreateCoin reads it.
        /// </summary>
        private GameInfo.Mode gamemode;
		void Awake()
		{	
			// Set before the pools are built, so Instance is already this object even if a pool
			// constructor fails.
			Instance = this;

            // Each pool starts with 10 objects. The second number is taken to be its upper size:
            // 80 coins, 30 coupons, 30 items.
            pool_coin = new ObjectPoolExtend<ItemAnim>(10,80,transform,pre_coin.gameObject,EffectPoolState);
            pool_coupon = new ObjectPoolExtend<ItemAnim>(10,30,transform,pre_coupon.gameObject,EffectPoolState);
            pool_item = new ObjectPoolExtend<ItemAnim>(10,30,transform,pre_item.gameObject,EffectPoolState);
        }

        /// <summary>
        /// A null object is ignored, so the pool may pass objects that are already destroyed.
        /// </summary>
        private void EffectPoolState(PoolFunctionType type,ItemAnim coin)
        {
            if(coin)
            {
                // Active and Deactive only toggle the GameObject, and Destory removes it for good.
                // Any other type value does nothing.
                if(type == PoolFunctionType.Active)
                {
                    coin.gameObject.SetActive(true);
                }
                else if(type == PoolFunctionType.Deactive)
                {
                    coin.gameObject.SetActive(false);
                    
                }
                else if (type == PoolFunctionType.Destory)
                {
                    GameObject.Destroy(coin.gameObject);
                }
            }
        }

		/// <summary>
		/// Each Recycle method returns the item to its own pool. Registering the wrong one would
		/// file a coupon or item in the coin pool.
		/// </summary>
		private void RecycleCoin( ItemAnim coin )
		{
            pool_coin.Recycle(coin);
		}

        public void SetGameMode(GameInfo.Mode game_mode )
        {
            gamemode = game_mode;
        }

		private void RecycleCoupon( ItemAnim coupon )
		{
            pool_coupon.Recycle(coupon);
		}

		private void RecycleItem( ItemAnim item )
		{
            pool_item.Recycle(item);
		}

        /// <summary>
        /// Unity calls this when the manager is destroyed, and it tears down all three pools built
        /// in Awake.
        /// </summary>
        public void OnDestroy()
        {
            pool_coin.OnDestroyPool();
            pool_coupon.OnDestroyPool();
            pool_item.OnDestroyPool();

        }

	
		/// <summary>
		/// Spawns a single coupon, drawn at 1.5 size and sent off with no delay.
		/// </summary>
		public void CreateExChange( UnityEngine.Vector3 position, Player player, string itme_type)
		{
            // Lowered by 50 units. Unlike CreateCoupon and CreateCoin, this position is not
            // clamped to the screen.
            position.y -= 50;
            ItemAnim item = pool_coupon.Spawn();
            // Registered right after spawning, so the coupon can be returned to the coupon pool
            // when it is recycled.
            item.RegistFun(RecycleCoupon);

            Coupon coupon = item.GetComponent<Coupon>();
            // The animation is set up only when the spawned object carries a Coupon component.
            if (coupon)
            {
                // The coupon animates up from 80 units below to its resting point, then Move
                // starts with no delay.
                Vector3 start_pos = new Vector3(0, -80, 0);
                Vector3 end_pos = Vector3.zero;

                coupon.ConponItem(itme_type);
                coupon.Play(start_pos, end_pos);
                coupon.transform.localPosition = position;
                coupon.SetSize(1.5f);
                coupon.Move(position, player, 0);
            }
     
		}

        //金卷
		public void CreateCoupon( UnityEngine.Vector3 position, Player player, string itme_type,bool sound)
		{
            // Sound plays only when asked for and when GlobalObject.instance exists.
            if (sound && GlobalObject.instance)
            {
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal);
            }
			
			float sweek_pos=100;
            position.y -= 50;
            // Clamps first so the row starts at least 100 units inside the 1280 by 720 screen. The
            // five coupons then spread right from there.
            position = GetPosition(sweek_pos, position);

            // Five coupons are spawned for every call, whatever itme_type holds.
            int num_col = 5;

            for (int i = 0; i < num_col; ++i)
            {
                Vector3 temp = position;
                Vector3 size =  Vector3.one * 1.65f;
                Vector3 start_pos = Vector3.zero;

                ItemAnim item = pool_coupon.Spawn();
                item.RegistFun(RecycleCoupon);

                // Spacing uses the item's height: with a height of 100, the x offsets are 0, 70,
                // 140, 210 and 280 from the clamped x. The clamp therefore applies only to the
                // first coupon.
                temp.x = item.Height * 0.7f * i + position.x;
                temp.y = position.y;
				temp.z = 0;


                // For i from 0 to 4, the factor (2 - i) gives 2, 1, 0, -1, -2, so the start
                // offsets fan around the middle coupon.
                start_pos.x = item.Height * 0.2f * (2 - i);

                item.transform.localPosition = temp;
                // The transform is scaled to 1.65 here, while SetSize below gets 1.0, unlike the
                // 1.5 used in CreateExChange.
                item.transform.localScale = size;
				Coupon coupon = item.GetComponent<Coupon>();
                if (coupon)
                {
                    start_pos.y = -80;
                    Vector3 from_pos = start_pos;
                    Vector3 to_pos = Vector3.zero;

                    coupon.ConponItem(itme_type);
                    coupon.Play(from_pos, to_pos);
                    coupon.SetSize(1.0f);
                    // Delays of 0.1 times i make the coupons leave in order, at 0, 0.1, 0.2, 0.3
                    // and 0.4 seconds.
                    coupon.Move(temp, player, 0.1f * i);
                }
            }

		}

        public void CreateItem(UnityEngine.Vector3 position, UnityEngine.Vector3 coin_pos, string items, bool sound)
        {
            if (sound && GlobalObject.instance)
            {
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal);
            }

            // The sound has already played, so a null or empty list still makes a sound but spawns
            // nothing.
            if (string.IsNullOrEmpty(items))
                return;

            // The incoming position is ignored. Items always start from screen point (640, 400).
            position = new Vector3(640, 450);
            position.y -= 50;

            // Each part is an item id looked up through GetTreasureItemData. If the first part is
            // empty, as in "|a", nothing spawns, but a later empty part still spawns an item.
            string[] arry_item = items.Split(new char[] { '|' });

            if (arry_item.Length > 0 && !string.IsNullOrEmpty(arry_item[0]))
            {
                int length = arry_item.Length;
                for (int i = 0; i < length; ++i)
                {


                    Vector3 temp = position;
                    Vector3 size = Vector3.one;

                    ItemAnim item = pool_item.Spawn();
                    item.RegistFun(RecycleItem);


                    Vector3 start_pos = Vector3.zero;

                    // Centres the indices around zero. With length 4 they are -2, -1, 0, 1, and
                    // with length 3 they are -1, 0, 1.
                    int index = length % 2 == 0 ? i - length / 2 : i - (length - 1) / 2;

                    // The subtraction puts higher indices further left.
                    temp.x = position.x - (index * item.Width * 1.1f);
                    // The start offset uses the plain width without the 1.1 factor. For example,
                    // with width 80 and index -1, temp.x is 640 + 88 = 728 and start_pos.x is -80.
                    start_pos.x = index * item.Width;

                    temp.y = position.y;
                    temp.z = 0;


                    item.transform.localPosition = temp;
                    item.transform.localScale = size;
                    UIGoods goods = item.GetComponent<UIGoods>();

                    if (goods)
                    {

                        start_pos.y = 0;
                        Vector3 from_pos = start_pos;
                        Vector3 to_pos = new Vector3(0, 100, 0);

                        // For an unknown id the data is null, so the sprite and flag are left
                        // unchanged, but the item still plays and moves.
                        TreasureItemData treasure_data = GameConfig.GetTreasureItemData(arry_item[i]);
                        if (treasure_data != null)
                        {
                            goods.SetSpriteName(treasure_data.skin);
                            // Type 0 hides the chip flag. Any other type shows it, named after the
                            // item's rarity.
                            if (treasure_data.type == 0)
                            {
                                goods.SpriteFlagActive(false);
                            }
                            else
                            {
                                goods.SpriteFlagActive(true);
                                goods.SetSpriteFlagName(GameConfig.GetGoodsChipName(treasure_data.rare));
                            }
                        }

                        goods.Play(from_pos, to_pos);
                        // Each item flies to a point 100 units below coin_pos, starting 0.1 times
                        // i seconds after Move is called.
                        goods.Move(temp, new Vector3(coin_pos.x, coin_pos.y - 100, coin_pos.z), 0.1f * i, false);
                    }


                }
            }
        }
        /// <summary>
        /// Expects items written as id#count#chip, separated by commas. int.Parse throws on a bad
        /// count, and a part with fewer than three fields throws on indexing.
        /// </summary>
        public void CreateItems(UnityEngine.Vector3 position, UnityEngine.Vector3 coin_pos, string items, bool sound)
        {
            if (sound && GlobalObject.instance)
            {
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal);
            }

            if (string.IsNullOrEmpty(items))
                return;

            // As in CreateItem, the position argument is replaced by the fixed point (640, 400).
            position = new Vector3(640, 450);
            position.y -= 50;

            List<ItemCreateInfo> list_item_info = new List<ItemCreateInfo>();
            // Parts are separated by commas here, not the '|' that CreateItem uses.
            string[] arry_item = items.Split(new char[] { ',' });
            int num_item = 0;
            int index_item = 0;
            if (arry_item.Length > 0 && !string.IsNullOrEmpty(arry_item[0]))
            {
                for (int i = 0; i < arry_item.Length; ++i)
                {
                    string[] arry_temp = arry_item[i].Split(new char[] { '#' });
                    string id = arry_temp[0];
                    int num = int.Parse(arry_temp[1]);
                    // Only the exact string "1" marks a chip, and any other value means a whole
                    // item.
                    bool is_chip = arry_temp[2] == "1" ?  true : false;

                    // Adds one entry per copy, so count 3 makes three separate animated items.
                    for (int j = 0; j < num; ++j)
                    {
                        ItemCreateInfo info = new ItemCreateInfo(index_item, id, is_chip);
                        list_item_info.Add(info);
                        index_item++;
                    }
                    
                    // num_item ends equal to the list length. A count of 0 or less adds no
                    // entries, though the value still adds to num_item.
                    num_item += num;
                }
                // Half-width factor used to centre the block. Up to 6 items sit in one row, for
                // example 4 gives 2. Above 6 there are two rows, for example 10 gives 2.5.
                float sweek_x = (num_item > 6 ? num_item * 0.5f : num_item) * 0.5f ;
                // Runs as a coroutine on this MonoBehaviour, so it stops early if this GameObject
                // is disabled or destroyed.
                StartCoroutine(CreateOneItem(list_item_info, position, coin_pos, sweek_x));
            }
        }

        IEnumerator<WaitForSeconds> CreateOneItem(List<ItemCreateInfo> list_item_info, UnityEngine.Vector3 position, UnityEngine.Vector3 coin_pos, float sweek_x)
        {
            // Fixed before the loop, and it picks between the one-row and two-row layouts.
            int length = list_item_info.Count;
            // Items are released 0.05 seconds apart, so a long list takes that much time per item
            // to show in full.
            for (int i = 0; i < list_item_info.Count; ++i )
            {
                Vector3 temp = position;
                Vector3 size = Vector3.one;

                ItemAnim item = pool_item.Spawn();
                item.RegistFun(RecycleItem);

                Vector3 start_pos = Vector3.zero;

                int index = length % 2 == 0 ? i - length / 2 : i - (length - 1) / 2;

                // Above 6 items, odd indices fill the upper row and even ones the lower row,
                // pairing up as columns i/2.
                if (length > 6)
                {
                    if (i % 2 != 0)
                    {
                        // With 10 items, i = 3 lands in column 1 on the upper row, and i = 4 lands
                        // in column 2 on the lower row, one item height below.
                        temp.x = item.Width * item.ScaleSize * ((i - 1) / 2) + position.x;
                        temp.y = position.y;
                    }else
                    {
                        temp.x = item.Width * item.ScaleSize * (i / 2) + position.x;
                        temp.y = position.y - item.Height;
                    }
                }else
                {
                    temp.x = item.Width * item.ScaleSize * i + position.x;
                    temp.y = position.y;
                }

                // Shifts the block left to centre it. For 4 items of width 80 and ScaleSize 1,
                // sweek_x is 2, so x runs 560, 640, 720, 800. The shift uses Width without
                // ScaleSize.
                temp.x -= item.Width * 0.5f * sweek_x;

                temp.z = 0;


                item.transform.localPosition = temp;
                item.transform.localScale = size;
                UIGoods goods = item.GetComponent<UIGoods>();

                if (goods)
                {

                    start_pos.y = 0;
                    Vector3 from_pos = start_pos;
                    Vector3 to_pos = new Vector3(0, 100, 0);

                    // Unlike CreateItem, the flag name is set even when the flag is hidden, and
                    // the chip choice comes from the parsed field rather than the item type.
                    TreasureItemData treasure_data = GameConfig.GetTreasureItemData(list_item_info[i].id);
                    if (treasure_data != null)
                    {
                        goods.SetSpriteName(treasure_data.skin);
                        goods.SpriteFlagActive(list_item_info[i].is_chip);
                        goods.SetSpriteFlagName(GameConfig.GetGoodsChipName(treasure_data.rare));
                    }

                    goods.Play(from_pos, to_pos);
                    goods.Move(temp, new Vector3(coin_pos.x, coin_pos.y - 100, coin_pos.z), 0.1f * i, false);
                }


                // The wait also follows the last item, so the coroutine ends 0.05 seconds after
                // the final spawn.
                yield return new WaitForSeconds(0.05f);
            }

            

        } 


        /// <summary>
        /// One entry for each item that will be animated, built by CreateItems and read in order by
        /// CreateOneItem.
        /// </summary>
        public class ItemCreateInfo
        {
            public int index;

            public string id;

            public bool is_chip;

            public ItemCreateInfo(int index, string id, bool is_chip)
            {
                this.index = index;
                this.id = id;
                this.is_chip = is_chip;
            }
        }


        public void CreateCoin(UnityEngine.Vector3 position, Player player, int score, int mulriple, bool sound)
		{    

            // The 100-unit margin keeps the score and coin burst away from every screen edge.
            float sweek_pos = 100;

            // For example, (30, 800) becomes (100, 620), and (1250, 50) becomes (1180, 100).
            position = GetPosition(sweek_pos, position);
            // The score label is placed at the clamped point, and the coins start 100 units above
            // it.
            ScoreManager.Instance.ShowScore(position,
                PlayerManager.SwitchView(player.PlayerChairID), score);
            position.y += 100;
            if (sound && GlobalObject.instance)
            {
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal);
            }


            // This coroutine gets the raised position, and its coins fly to the player.
            StartCoroutine(StartCreateCoin(position, player, score, mulriple, sweek_pos, sound));

            // player must be non-null here, as it is already dereferenced for ShowScore above.
            if(player.isMe())
            {
                // In match rooms the local player also sees a second coin burst that flies to the
                // fixed match counter at (640, 650).
                if (gamemode == GameInfo.Mode.ROOM_TYPE_DAILYMATCH || gamemode == GameInfo.Mode.ROOM_TYPE_WEEKMATCH || gamemode == GameInfo.Mode.ROOM_TYPE_VIPMATCH )
                {
                    // The target keeps z = 9, while each coin's start position has z set to 0 in
                    // StartCreateCoin.
                    Vector3 target_pos = new Vector3(640, 650,9);
                    StartCoroutine(StartCreateCoin(position, target_pos, score, mulriple, sweek_pos, sound));
                }
            }
            


		}

        private Vector3 GetPosition(float sweek_pos,Vector3 position )
        {
            // Bounds of the 1280 by 720 layout space, each pulled in by the margin.
            float max_x = 1280 - sweek_pos;
            float max_y = 720 - sweek_pos;

            // Each axis is clamped on its own, so only the coordinate that is out of range
            // changes.
            if (position.x < sweek_pos)
            {
                position.x = sweek_pos;
            }
            else if (position.x > max_x)
            {
                position.x = max_x;
            }

            if (position.y  < sweek_pos)
            {
                position.y = sweek_pos;
            }
            else if (position.y > max_y)
            {
                position.y =  max_y;
            }
          
            return position;
        }

        /// <summary>
        /// Coin count is CoinNum doubled, so it ranges from 2 to 20. When there are more than 6
        /// they stack in two rows, and odd coins come with no wait so each pair appears together.
        /// </summary>
        IEnumerator<WaitForSeconds> StartCreateCoin(UnityEngine.Vector3 position, Player player, int score, int mulriple, float sweek_pos, bool sound)
        {
            // For example, a multiple of 30 gives CoinNum 7, so 14 coins, and sweek_x becomes 14 *
            // 0.5 * 0.5 = 3.5.
            int num = CoinNum(mulriple) * 2;
            int row_num = num > 6 ? num / 2 : num;
            float sweek_x = (num > 6 ? num * 0.5f : num) * 0.5f ;
            for (int i = 0; i < num; ++i)
            {
                Vector3 temp = position;
                ItemAnim item = pool_coin.Spawn();
                item.RegistFun(RecycleCoin);
                // Even coins wait 0.1 seconds after spawning and odd ones wait 0 in the two-row
                // layout. With 6 or fewer coins, every coin waits 0.1 seconds.
                float delay = 0.1f;
                if (num > 6)
                {
                    if (i % 2 != 0)
                    {
                        delay = 0;
                        // With 14 coins, i = 5 sits in column 2 on the upper row, and i = 4 sits
                        // in column 2 one item height lower.
                        temp.x = item.Width * item.ScaleSize * ((i - 1) / 2) + position.x;
                        temp.y = position.y;
                    }
                    else
                    {
                        temp.x = item.Width * item.ScaleSize * (i / 2) + position.x;
                        temp.y = position.y - item.Height;
                    }
                }
                else
                {
                    temp.x = item.Width * item.ScaleSize * i + position.x;
                    temp.y = position.y;
                }

                // Centres the block on the clamped point with the same half-width formula
                // CreateOneItem uses.
                temp.x -= item.Width * 0.5f * sweek_x;
                temp.z = 0;

                item.transform.localPosition = temp;

                Coin coin = item.GetComponent<Coin>();
                if (coin)
                {
                    // Init runs before Move, so a coin reused from the pool starts its animation
                    // again.
                    coin.Init();
                    coin.Move(temp, player, score);
                }

                yield return new WaitForSeconds(delay);
            }


        }

        /// <summary>
        /// Same layout as the overload above, but the coins fly to a fixed screen point instead of
        /// a player.
        /// </summary>
        IEnumerator<WaitForSeconds> StartCreateCoin(UnityEngine.Vector3 position, UnityEngine.Vector3 coin_position, int score, int mulriple, float sweek_pos, bool sound)
        {

            // The coin count and layout match the player overload, so the two bursts from
            // CreateCoin line up on screen.
            int num = CoinNum(mulriple) * 2;
            int row_num = num > 6 ? num / 2 : num;
            float sweek_x = (num > 6 ? num * 0.5f : num) * 0.5f ;
            for (int i = 0; i < num; ++i)
            {
                Vector3 temp = position;
                ItemAnim item = pool_coin.Spawn();
                item.RegistFun(RecycleCoin);
                float delay = 0.1f;
                if (num > 6)
                {
                    if (i % 2 != 0)
                    {
                        delay = 0;
                        temp.x = item.Width * item.ScaleSize * ((i - 1) / 2) + position.x;
                        temp.y = position.y;
                    }
                    else
                    {
                        temp.x = item.Width * item.ScaleSize * (i / 2) + position.x;
                        temp.y = position.y - item.Height;
                    }
                }
                else
                {
                    temp.x = item.Width * item.ScaleSize * i + position.x;
                    temp.y = position.y;
                }

                temp.x -= item.Width * 0.5f * sweek_x;
                temp.z = 0;

                item.transform.localPosition = temp;

                Coin coin = item.GetComponent<Coin>();
                if (coin)
                {
                    coin.Init();
                    // The coin flies to the fixed coin_position instead of to a player.
                    coin.Move(temp, coin_position, score);
                }

                yield return new WaitForSeconds(delay);
            }


        }

        /// <summary>
        /// Maps the catch multiple to a count from 1 to 10. For example, 5 gives 2, 30 gives 7 and
        /// 200 gives 10. Values below 1 give 1.
        /// </summary>
        private int CoinNum(int mulriple)
        {
            // Starts at 1, so multiples below 1 fall through every range and still give one coin
            // pair.
            int num = 1;
            if ( mulriple >= 1 && mulriple < 4)
            {
                num = 1;
            }
            else if (mulriple >= 4 && mulriple  < 7)
            {
                num = 2;
            }
            else if (mulriple >= 7 && mulriple < 11)
            {
                num = 3;
            }
            else if (mulriple >= 11 && mulriple < 16)
            {
                num = 4;
            }
            else if (mulriple >= 16 && mulriple < 21)
            {
                num = 5;
            }
            else if (mulriple >= 21 && mulriple < 25)
            {
                num = 6;
            }
            else if (mulriple >= 25 && mulriple < 35)
            {
                num = 7;
            }
            else if (mulriple >= 35 && mulriple < 81)
            {
                // This band is the widest: every multiple from 35 to 80 gives 8.
                num = 8;
            }
            else if (mulriple >= 81 && mulriple < 120)
            {
                num = 9;
            }
            else if (mulriple >= 120)
            {
                // There is no upper bound, so any multiple of 120 or more gives the maximum of 10.
                num = 10;
            }

      
            return num;
        }
	}
}
