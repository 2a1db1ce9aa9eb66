/*
 * Slot server interface with a single request that takes the index mul_array_idx.
 */
namespace com.brabenor.game.slot.game
{
    public interface ISlotServer
    {
        void RequestStartSlot(int mul_array_idx);
    }
}
