/*
 * Net kinds; Normal and Self reuse SomeOne's and MySelf's values, 0 and 1.
 */
namespace com.brabenor.config
{
    public enum FishNetType
    {
        SomeOne,
        MySelf,
        Vip,
        Rage,
        SelfLow,
        Normal = SomeOne, Self = MySelf,
    }
}
