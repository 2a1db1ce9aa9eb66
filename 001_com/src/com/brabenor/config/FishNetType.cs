namespace com.brabenor.config
{
    public enum FishNetType
    {
        SomeOne,
        MySelf,
        Vip,
        Rage,
    }
}
