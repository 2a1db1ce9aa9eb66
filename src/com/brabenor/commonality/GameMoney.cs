/*
 * Models the three player currencies in two forms. GameMoneyS is the mutable record that game code
 * adds to or overwrites. GameMoney copies those three values once, at construction, into readonly
 * fields, giving a fixed snapshot to hand out.
 */
namespace com.brabenor.commonality
{
    /// <summary>
    /// 内部可更改货币类
    /// </summary>
    public class GameMoneyS
    {
        public int money;
        public int rmb;
        public int coupon;

        public GameMoneyS() { }

        public GameMoneyS(int m,int r,int c)
        {
            SetAll(m, r, c);
        }

        /// <summary>
        /// Plain addition, so a negative amount lowers the balance; no lower bound is applied.
        /// </summary>
        public void AddMoney(int money)
        {
            this.money += money;
        }

        /// <summary>
        /// The rmb field holds the diamond balance, so the diamond methods write to it.
        /// </summary>
        public void AddDiamond(int rmb)
        {
            this.rmb += rmb;
        }

        public void AddCoupon(int coupon)
        {
            this.coupon += coupon;
        }

        public void SetMoney(int money)
        {
            this.money = money;
        }

        public void SetDiamond(int rmb)
        {
            this.rmb = rmb;
        }

        public void SetCoupon(int coupon)
        {
            this.coupon = coupon;
        }

        public void SetAll(int money,int rmb,int coupon)
        {
            this.money = money;
            this.rmb = rmb;
            this.coupon = coupon;
        }
    }
    /// <summary>
    /// 货币类
    /// </summary>
    public class GameMoney
    {
        /// <summary>
        /// 游戏币（只能额定个数，不支持购买）
        /// </summary>
        public readonly int money;

        /// <summary>
        /// 钻石（充值获得，可购买）
        /// </summary>
        public readonly int rmb;

        /// <summary>
        /// 免费币（免费获得，可购买）
        /// </summary>
        public readonly int coupon;

        /// <summary>
        /// m must not be null. The ints are copied, so the snapshot keeps its values when m changes
        /// later.
        /// </summary>
        public GameMoney(GameMoneyS m)
        {
            this.money = m.money;
            this.rmb = m.rmb;
            this.coupon = m.coupon;
        }
    }
}
