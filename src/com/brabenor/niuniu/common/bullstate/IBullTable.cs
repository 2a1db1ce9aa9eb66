/*
 * Table model for the bull game: the player list, seat lookup, banker tracking and money changes,
 * plus three read-write flags.
 */
namespace com.brabenor.niuniu.common.bullstate
{
    public interface IBullTable
    {
        /// <summary>
        /// GetPlayerID and the parameterless GetPlayer refer to the local player. GetPlayer(UserID)
        /// looks up any player.
        /// </summary>
        UserID GetPlayerID();
        BullPlayer GetPlayer(UserID id);
        int GetSeatIndex(BullPlayer player);
        BullPlayer[] GetPlayers();
        BullPlayer GetPlayer();
        bool IsBanker(UserID p);
        void SetBanker(UserID ID);
        void UpdateSeats(BullPlayer player);

        /// <summary>
        /// Overloads GetSeatIndex(BullPlayer) so a seat can be found from an ID alone.
        /// </summary>
        int GetSeatIndex(UserID p1);
        void RemovePlayer(UserID p);
        void AddPlayer(BullPlayer bullPlayer);
        int GetFlowIndex(UserID id);

        DataNameCoinAvatar GetWinPlayer(int win);
        DataNameCoinAvatar GetWinBanker(int win_banker);
        void SetLack();
        void GameMoneyChange(int moneyChange);
        /// <summary>
        /// SetBanker is overloaded: it takes either a UserID or a full DataNameCoinAvatar.
        /// </summary>
        void SetBanker(DataNameCoinAvatar banker);
        DataNameCoinAvatar GetBanker();
        UserID GetBankerID();
        /// <summary>
        /// IsNeedSync, IsVipTable and GuizuFailedUserId all have both getters and setters, so any
        /// holder of the interface can change them.
        /// </summary>
        bool IsNeedSync { get; set; }
        bool IsVipTable { get; set; }
        UserID GuizuFailedUserId { get; set; }
    }
}
