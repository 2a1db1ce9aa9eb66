/*
 * BaccaratBetType tells whether a bet is the player's own or another player's. IBullState gives
 * states their server and UI requesters, a state switch and a game lock.
 */
using com.brabenor.account;

namespace com.brabenor.niuniu.common.bullstate
{
    public enum BaccaratBetType
    {
        me,
        others,
    }

    public interface IBullState
    {
        IBullServerRequest GetServerRequest();
        IBullUIRequest GetUIRequest();
        void SetState(StateBase state);
        void GameLock(bool p);
    }
}
