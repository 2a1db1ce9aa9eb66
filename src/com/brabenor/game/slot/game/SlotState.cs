/*
 * Slot machine states, in order: wait 0, roll 1, defen 2.
 */
namespace com.brabenor.game.slot.game
{
    public enum SlotState
    {
        wait,
        roll,
        defen
    }
}
