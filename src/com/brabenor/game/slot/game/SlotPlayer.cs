/*
 * Holds one player's balances, with add methods that guard against int overflow. SlotClient reads
 * and writes the coin balance through SlotData.
 */
namespace com.brabenor.game.slot.game
{
    public class SlotPlayer
    {
        private UserID id;
        public bool IsVIP { private set; get; }
        private string name;
        private string icon;
        private int coin;
        private int coupon;
        private int rmb;
        private bool isplaying;
        private int jinniu;


        public SlotPlayer(int coin)
        {
            this.coin = coin;
        }

        internal int GetCoin()
        {
            return coin;
        }

        public void SetPlayering(bool b)
        {
            isplaying = b;
        }
        internal UserID GetID()
        {
            return id;
        }

        internal string GetName()
        {
            return name;
        }

        /// <summary>
        /// Saturates upward: coin 2,147,483,000 plus 1,000 wraps negative, so coin becomes
        /// int.MaxValue. A large debit floors at zero: 500 plus −900 gives 0.
        /// </summary>
        internal void AddCoin(int p)
        {

            if (coin > 0 && p > 0 && coin + p < 0)
            {
                coin = int.MaxValue;
            }
            else
            {
                coin += p;
                if (coin < 0)
                {
                    coin = 0;
                }
            }
        }

        /// <summary>
        /// Saturates on positive overflow like AddCoin, but has no zero floor, so debits can leave
        /// coupon negative.
        /// </summary>
        internal void AddCoupon(int c)
        {
            if (coupon > 0 && c > 0 && coupon + c < 0)
            {
                coupon = int.MaxValue;
            }
            else
            {
                coupon += c;
            }
        }
        internal string GetIcon()
        {
            return icon;
        }

        internal bool IsPlaying()
        {
            return isplaying;
        }

        internal int GetDiamond()
        {
            return rmb;
        }

        internal void AddDiamond(int p)
        {
            if (rmb > 0 && p > 0 && rmb + p < 0)
            {
                rmb = int.MaxValue;
            }
            else
            {
                rmb += p;
                if (rmb < 0)
                {
                    rmb = 0;
                }
            }

        }

        /// <summary>
        /// Replaces the balance with no clamping; StartDefen uses it to adopt the server's total.
        /// </summary>
        internal void SetCoin(int coin_curr)
        {
            this.coin = coin_curr;
        }

        /// <summary>
        /// A negative argument sets coupon to int.MaxValue instead of storing the negative value.
        /// </summary>
        internal void SetCoupon(int coupon_curr)
        {
            if (coupon_curr < 0)
            {
                coupon = int.MaxValue;
            }
            else
            {
                coupon = coupon_curr;
            }
        }

        internal int GetCoupon()
        {
            return coupon;
        }

    }
}
