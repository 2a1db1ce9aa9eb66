using System.Collections.Generic;
using com.brabenor.cmd_fish;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Fish the local player catches during one match (daily, weekly or VIP), for the score
    /// reported when the match ends.
    /// </summary>
    public class ArenaDataManager
    {
        public class CatchFish
        {
            public readonly Fish fish;
            public readonly FishKind fish_kind;
            public readonly int money;
            public readonly int coupon;

            public CatchFish(Fish fish, FishKind fish_kind, int money, int coupon)
            {
                this.fish = fish;
                this.fish_kind = fish_kind;
                this.money = money;
                this.coupon = coupon;
            }
        }

        private static ArenaDataManager instance_;
        private List<CatchFish> catch_list_ = new List<CatchFish>();

        public static ArenaDataManager getInstance()
        {
            if (instance_ == null)
            {
                instance_ = new ArenaDataManager();
            }
            return instance_;
        }

        /// <summary>
        /// Starts a new match: catches from any earlier one are dropped.
        /// </summary>
        public void Init(GameInfo.Mode mode)
        {
            catch_list_.Clear();
        }

        public void catchFish(CatchFish obj)
        {
            catch_list_.Add(obj);
        }

        public ulong getCatchFishMoney()
        {
            ulong total = 0;
            foreach (CatchFish item in catch_list_)
            {
                total += (ulong)item.money;
            }
            return total;
        }

        public void OnDestory()
        {
            catch_list_.Clear();
        }
    }
}
