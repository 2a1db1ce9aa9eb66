namespace com.brabenor.cmd_fish
{
    /// <summary>
    /// Treasure-table events sent through GameScene.SendData.
    /// </summary>
    public static class fish_event
    {
        public const ushort F_EVENT_HIT = 2602;     //CBTTABLE_SHOT_FISH
        public const ushort F_EVENT_ATTACK = 2603;  //CBTTABLE_FINISH
    }
}
