namespace com.brabenor.FishRunning2.ui
{
    /// <summary>
    /// Result layout per room mode and outcome; *_Tip is the layout with the tip shown.
    /// </summary>
    public enum ResultPointType
    {
        FACC_Win,
        FACC_Win_Tip,
        FACC_Lost,
        FACC_Lost_Tip,
        FACC_Spectator,
        FACC_Spectator_Tip,
        FACC1v1_Win,
        FACC1v1_Win_Tip,
        FACC1v1_Lost,
        FACC1v1_Lost_Tip,
        FACC1v1_Spectator,
        FACC1v1_Spectator_Tip,
    }
}
