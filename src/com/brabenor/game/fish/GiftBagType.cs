/*
 * Gift bag kinds: None is 0, then MoneyBag to RmbBag take 1 to 4.
 */
namespace com.brabenor.game.fish
{
    public enum GiftBagType
    {
        None,
        MoneyBag,
        CouponBag,
        TheChest,
        RmbBag,
    }
}
