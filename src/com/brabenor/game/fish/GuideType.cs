/*
 * Guide kinds: None, then Test and Send variants for Lock, Rage and Crystal.
 */
namespace com.brabenor.game.fish
{
    public enum GuideType
    {
        None, LockTest, RageTest, CrystalTest, LockSend, RageSend, CrystalSend
    }
}
