/*
 * Bundles one round's result for display: poker groups, banker, top-winner and own win/loss rows,
 * plus the player's and banker's money. The constructor's most_winlose parameter is stored in
 * most_win.
 */
using UnityEngine;

namespace com.brabenor.niuniu.common {
	public class ZhajinhuaResult {
		public PokerGroup[] pokers;
		public DataNameCoinAvatar banker_winlose;
		public DataNameCoinAvatar most_win;
		public DataNameCoinAvatar me_winlose;
		public int user_money;
		public int banker_money;
		public ZhajinhuaResult(PokerGroup[] pokers, DataNameCoinAvatar banker_winlose, DataNameCoinAvatar most_winlose, DataNameCoinAvatar me_winlose, int user_money, int banker_money) {
			this.pokers = pokers;
			this.most_win = most_winlose;
			this.banker_winlose = banker_winlose;
			this.me_winlose = me_winlose;
			this.user_money = user_money;
			this.banker_money = banker_money;
		}
	}
}
