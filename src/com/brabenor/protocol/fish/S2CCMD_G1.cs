/*
 * Connection and login codes; NOT_LOGIN through ANOTHER_LOGIN take 101 to 103.
 */
namespace com.brabenor.protocol.fish
{
	public enum S2CCMD_G1
	{
		LIVEPING = 99,
		LOGIN_OK = 100,
		NOT_LOGIN,
		NEED_UPDATE,
		ANOTHER_LOGIN,
		OUT_OF_RMB = 800,
		TABLE_TYPES_M1 = 1020,
		TABLE_TYPES_M2 = 1020,
	}
}
