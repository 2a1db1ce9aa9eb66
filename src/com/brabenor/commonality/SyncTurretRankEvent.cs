namespace com.brabenor.commonality
{
    public enum SyncTurretRankEvent
    {
        SyncTurretRank,
        Close,
    }
}
