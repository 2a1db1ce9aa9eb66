/*
 * Room settings set in one constructor: bet chip values, the minimum chips to join a table or
 * become banker, the maximum multiple, a table id and a VIP bet value.
 */
namespace com.brabenor.niuniu.common {
	public class RoomInfo4 {
        /// <summary>
        /// The caller's array is kept by reference, so later changes to it show here.
        /// </summary>
        public int[] bet_chips;
        public int table_least;	//入桌最低筹码
        public int banker_least;	//上庄最低筹码
        public int max_percent;		//最高倍数几倍
        public string tableid;
        public int bet_vip;
        public RoomInfo4(int[] bet_chips, int table_least, int banker_least, int max_percent, string tableid, int bet_vip) {
            this.bet_chips = bet_chips;
            this.table_least = table_least;
            this.banker_least = banker_least;
            this.max_percent = max_percent;
            this.tableid = tableid;
            this.bet_vip = bet_vip;
        }
	}
}
