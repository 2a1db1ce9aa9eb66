/*
 * Slot request codes; the hexadecimal literal 0x0279 equals 633 in decimal.
 */
namespace com.brabenor.protocol.fish
{
	public enum SLOT_C2SCMD
	{
		LEAVE_TABLE = 2002,

		E8_WATER_TIGER_REQ = 0x0279,
	}
}
