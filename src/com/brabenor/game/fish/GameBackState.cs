using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// Tracks whether the game is in play or the app has gone to the background; table messages
    /// are only acted on while it is in play.
    /// </summary>
    public class GameBackState : MonoBehaviour
    {
        MobileState state_ = MobileState.GameWait;

        public void SetBackState(MobileState state)
        {
            state_ = state;
        }

        public bool GameIng()
        {
            return state_ == MobileState.GameIng || state_ == MobileState.OnResume;
        }
    }
}
