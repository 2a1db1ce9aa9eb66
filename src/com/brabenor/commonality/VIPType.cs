/*
 * VIP tiers: None is 0, Vip1 to Vip7 are 1 to 7, then Default 8, Full 9 and God_VIP 10.
 */
namespace com.brabenor.commonality
{
    public enum VIPType
    {
        None,
        Vip1,
        Vip2,
        Vip3,
        Vip4,
        Vip5,
        Vip6,
        Vip7,
        Default, Full, God_VIP
    }
}
