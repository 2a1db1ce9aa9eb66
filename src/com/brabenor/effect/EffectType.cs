/*
 * Visual effect kinds: None is 0, and the rest run from 1 to 7.
 */
namespace com.brabenor.effect { 
    public enum EffectType
    {
        None,
        Blue_Circle,
        Yellow_Circle,
        Boss,
        Level_Button,
        YuanBao,
        Coin,
        Coupon
    }
}
