/*
 * Pool actions; Destory is an alias sharing Destroy's value, 0.
 */
namespace com.brabenor.game.pool
{
    public enum PoolFunctionType
    {
        Destroy,
        Active,
        Deactive,
        Destory = Destroy,
    }
}
