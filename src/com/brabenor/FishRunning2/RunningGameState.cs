namespace com.brabenor.FishRunning2
{
    /// <summary>
    /// Phases of the race scene, in the order RunningGame steps through them.
    /// </summary>
    public enum RunningGameState
    {
        None,
        InitGame,
        Ready,
        Game,
        Result,
        GameEnd,
    }
}
