namespace com.brabenor.FishRunning2
{
    /// <summary>
    /// Bet requests of the fish race: FACC bet and FACC 1v1 room bet.
    /// </summary>
    public enum ProtocolID : ushort
    {
        CG_BET_REQ = 1603,
        CG_FACC_ROOM_BET_REQ = 1705,
    }
}
