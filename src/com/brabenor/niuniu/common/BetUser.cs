/*
 * Immutable pair of a player id string and a rate, set once in the constructor and read back only
 * through the two getters.
 */
namespace com.brabenor.niuniu.common {
    public class BetUser {
        private string player_id;
        private int rate;
        public BetUser( string player_id, int rate) {
            this.player_id = player_id;
            this.rate = rate;
        }
        public string GetPlayerID() {
            return player_id;
        }
        public int GetRate() {
            return rate;
        }
    }
}
