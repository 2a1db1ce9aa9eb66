/*
 * Numeric message codes from the server, grouped in bands; any member without a value takes the
 * previous member's value plus one.
 */
namespace com.brabenor.protocol.fish
{
	public enum M4_S2CCMD
	{
		TABLE_INFO = 2031,
		TABLE_LEFT,
		SHOW_BANK_QUEUE = 2034,
		/// <summary>
		/// Counts on from 2034, so BANKER_QUEUE_REMOVED is 2041.
		/// </summary>
		APPLY_BANKER_RESULT,
		ADD_MONEY_RESULT,
		OFF_BANKER_RESULT,
		NEW_BANKER_MONEY,
		BET_AMOUNT,
		BANKER_CHANGED,
		BANKER_QUEUE_REMOVED,
		SYNC_TABLE_INFO = 2046,

		STATE_WAIT = 2061,
		STATE_BET,
		STATE_RESULT,
		BET_AMOUNT_ALLUSER,

		TABLE_INVALID_STATE = 2081,
		TABLE_NOT_EXISTS,
		TABLE_UNDERWATER,
		TABLE_NO_MORE_BET,
		PLAYER_NOT_VIP,
		SHOW_HIS = 2046,
	}
}
