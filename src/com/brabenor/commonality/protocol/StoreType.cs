namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 商城页签类型, parsed by name from the store tap config
    /// </summary>
    public enum StoreType
    {
        Pay,
        Gift,
        Ex,
    }
}
