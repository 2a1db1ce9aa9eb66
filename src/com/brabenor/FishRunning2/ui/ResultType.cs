namespace com.brabenor.ui
{
    /// <summary>
    /// The player's outcome of a race round; Spectator when he did not bet.
    /// </summary>
    public enum ResultType
    {
        Win,
        Lost,
        Spectator,
    }
}
