/*
 * Slot response code 0x027A, decimal 634, one above the matching request code.
 */
namespace com.brabenor.protocol.fish
{
	public enum SLOT_S2CCMD
	{
		E8_WATER_TIGER_RESP = 0x027A,
	}
}
