using com.brabenor.commonality.protocol;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Steps of the newbie guide, named as the game checks them against GlobalUI.NewbeeState.
    /// </summary>
    public static class NewbieManager
    {
        public static class newbieStep
        {
            /// <summary>
            /// The lock and rage lessons are done and normal play may start.
            /// </summary>
            public const PayloadGameInfo.NewBeeState cananuncher = PayloadGameInfo.NewBeeState.NormalStart;
        }
    }
}
