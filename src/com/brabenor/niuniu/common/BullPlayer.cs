/*
 * Holds one seated player's state: identity, display data, coin, coupon and diamond balances,
 * seat, bet multiplier and hand. The payload constructors derive isMan from the icon; the
 * plain-value constructor leaves it false and leaves coupon, diamonds, multiplier and hand at
 * their defaults. Balance changes go through the Add methods, which clamp an overflowing sum of
 * two positives to int.MaxValue.
 */
namespace com.brabenor.niuniu.common {
    public class BullPlayer {

        private UserID id;			//玩家 ID
        private string name;		//名字
        private string icon;		//头像
        private int coin;			//筹码
        private int seat_id;		//座位 0-7
		public int level;		//等级
        private int coupon;			//兑换券
        private int rmb;			//钻石
        private bool isplaying;		//正在游戏
        private int m_mul;			//下注倍数
		public int voteMul;		//推荐下庄时的竞猜
		public bool thinkReady;	//思考时间过后的继续准备

        public bool IsVIP { get; private set; }

        public BullPlayer(UserID id, string name ,int level, string icon, int coin , int seat_id) {
            this.id = id;
            this.name = name;
			this.level = level;
            this.icon = icon;
            this.coin = coin;
            this.seat_id = seat_id;
        }
        /// <summary>
        /// Full payload: also copies the playing flag (1 means playing), diamonds, coupon,
        /// multiplier, vote, ready flag and VIP, and builds the hand only when hands is present.
        /// </summary>
        public BullPlayer(com.brabenor.niuniu.protocal.PayloadPlayer player) {
            this.id = new UserID(player.userid);
            this.name = player.name;
            this.icon = player.avater;
            this.level = player.level;
            this.coin = player.money;
            this.SetPlayering( player.playing == 1 ? true : false);
            this.seat_id = player.sit;
            this.rmb = player.rmb;
            this.coupon = player.coupon;
            this.m_mul = player.mul;
            if (player.hands != null) {
                this.pokerGroup = PokerGroup.GetPokerGroup(player.hands.cards);
            }
			this.voteMul = player.voteMul;
			this.thinkReady = player.thinkReady;
            this.IsVIP = player.vip;
            this.isMan = JudgeIsMan(this.icon);
        }
        /// <summary>
        /// Reduced payload: coupon, diamonds, multiplier and playing stay at their defaults and the
        /// hand stays null.
        /// </summary>
        public BullPlayer(com.brabenor.niuniu.protocal.PayloadNNM4Player player) {
            this.id = new UserID(player.userid);
            this.name = player.name;
            this.coin = player.money;
			this.level = player.level;
            this.seat_id = player.sit;
            this.icon = player.avater;
            this.isMan = JudgeIsMan(this.icon);
        }

        /// <summary>
        /// True only for the icon strings 0 to 4 and 12 to 14; any other value, null included,
        /// gives false.
        /// </summary>
        public static bool JudgeIsMan(string icon) {
					if (icon == "0" || icon == "1" || icon == "2" || icon == "3" || icon == "4" || icon == "12" || icon == "13" || icon == "14") {
                return true;
            }
            return false;
        }


        private PokerGroup pokerGroup;

        internal int GetCoin() {
            return coin;
        }
		/// <summary>获取等级</summary>
		public int GetLevel() {
			return level;
		}
		/// <summary>设置等级</summary>
		public void SetLevel(int level) {
			this.level = level;
		}
        public void SetPlayering(bool b) {
            this.isplaying = b;
        }

        internal UserID GetID() {
            return id;
        }


        private int Crazybet;
        private bool CrazyFailed;

        internal int GetCrazyBet() {
            return Crazybet;
        }

        internal bool GetCrazyFailed() {
            return CrazyFailed;
        }

        internal string GetName() {
            return name;
        }

        internal void AddCoin(int p) {
            // A wrapped sum of two positives is clamped to int.MaxValue; otherwise the result is
            // floored at zero. Example: coin 30 plus -50 gives 0, and int.MaxValue - 5 plus 10
            // gives int.MaxValue.
            if (this.coin > 0 && p > 0 && this.coin + p < 0)
            {
                this.coin = int.MaxValue;
            }
            else
            {
                this.coin += p;
                if (this.coin < 0)
                {
                    this.coin = 0;
                }
            }
        }

        internal void AddCoupon(int c) {
            // Same overflow clamp as AddCoin, but with no floor, so the coupon balance can go
            // negative.
            if (this.coupon > 0 && c > 0 && this.coupon + c < 0)
            {
                this.coupon = int.MaxValue;
            }
            else
            {
                this.coupon += c;
            }
        }

        internal int GetSeat() {
            return seat_id;
        }

        internal string GetIcon() {
            return icon.ToString();
        }

        internal bool IsPlaying() {
            return isplaying;
        }

        internal int GetDiamond() {
            return rmb;
        }

        /// <summary>
        /// Follows the AddCoin rules: overflow clamps to int.MaxValue and a negative result becomes
        /// 0.
        /// </summary>
        internal void AddDiamond(int p) {
            if (this.rmb > 0 && p > 0 && this.rmb + p < 0)
            {
                this.rmb = int.MaxValue;
            }
            else
            {
                this.rmb += p;
                if (this.rmb < 0)
                {
                    this.rmb = 0;
                }
            }
        }

        internal void SetSeat(int index) {
            this.seat_id = index;
        }

        /// <summary>
        /// Stores the coin as given, with no clamping.
        /// </summary>
        internal void SetCoin(int coin_curr) {
            coin = coin_curr;
        }

        internal void SetCoupon(int coupon_curr) {
            // A negative value is stored as int.MaxValue rather than kept or floored.
            if (coupon_curr < 0)
            {
                coupon = int.MaxValue;
            }
            else
            {
                coupon = coupon_curr;
            }
        }

        /// <summary>
        /// 获取玩家倍数
        /// </summary>
        internal int GetBet() {
            return m_mul;
        }

        /// <summary>
        /// 获取兑换券
        /// </summary>
        internal int GetCoupon() {
            return coupon;
        }

        /// <summary>
        /// 获取手牌
        /// </summary>
        internal PokerGroup GetPokerGroup() {
            return pokerGroup;
        }
		internal bool GetIsMan() {
			return isMan;
		}
		private bool isMan;
    }
}
