/*
 * Interface with two handlers, each taking one C2SCMD_FISH command value.
 */
using com.brabenor.protocol.fish;

namespace com.brabenor.game.fish
{
    public interface PlayerManagerMonitor
    {
        void LockFishMonitor(C2SCMD_FISH cmd);//锁定
        void AutoFireMonitor(C2SCMD_FISH cmd);//自动开火
    }
}
