/*
 * Public name, coin, icon and user id for one player row; the user id defaults to 0 when the
 * caller omits it.
 */
namespace com.brabenor.niuniu.common {
	public class DataNameCoinAvatar {
		public string name;
		public int coin;
		public string icon;
        public int userid;

        public DataNameCoinAvatar(string name, int coin, string icon, int userid = 0)
        {
			this.name = name;
			this.coin = coin;
			this.icon = icon;
            this.userid = userid;
		}
	}
}
