/*
 * Holds the client-side view of one table. It tracks the local player apart from the list of other
 * seated players, the banker's ID and display data, the round history, and whether the local
 * player is queued for banker. Lookups by ID check the local player first and then the seat list,
 * and seat and flow indices are derived from a player's seat number. A money change sends a sync
 * request through the owning client's server and refreshes its buttons.
 */
using UnityEngine;
using com.brabenor.commonality;
using System.Collections.Generic;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.common.bullstate;
using com.brabenor.niuniu.game4;

namespace com.brabenor.niuniu.game4
{
/// <summary>
/// 用户座位坐标系
/// </summary>
public class BullTable:IBullTable
{
    /// <summary>
    /// The local player, kept outside seats; it must be set before any lookup by ID, because
    /// GetPlayer(UserID) reads it first.
    /// </summary>
    BullPlayer player;
    List<BullPlayer> seats;

    StateHis[][] stat;
    UserID banker_id;
    DataNameCoinAvatar banker;

    bool in_banker_queue;
    BullClient m_client;
    public BullTable(BullClient client)
    {
        seats = new List<BullPlayer>();
        this.m_client = client;
        
    }

    #region player

    public BullPlayer GetPlayer()
    {
        return player;
    }

    public void SetPlayer(BullPlayer player)
    {
        this.player = player;
    }

    public UserID GetPlayerID()
    {
        return GetPlayer().GetID();
    }

    public BullPlayer GetPlayer(UserID id)
    {
        if (id == player.GetID())
        {
            return player;
        }
        for (int i = 0; i < seats.Count; i++)
        {
            if (seats[i] != null && seats[i].GetID() == id)
            {
                return seats[i];
            }
        }
        return null;
    }

    public void UpdateSeats(BullPlayer player)
    {
        this.player = player;
    }

    /// <summary>
    /// Valid seats are 0..7; a null player or any other seat number gives -1.
    /// </summary>
    public int GetSeatIndex(BullPlayer p)
    {
        if(p==null)
        {
            return -1;
        }
        int s=p.GetSeat();
        if (s >= 0 && s < 8)
        {
            return s;
        }
        return -1;
    }

    public int GetSeatIndex(UserID id)
    {
        BullPlayer p=GetPlayer(id);
        return GetSeatIndex(p);
    }

    /// <summary>
    /// Returns 8 for the local player, the seat number 0..7 for other seated players, and 9 for a
    /// null player or an out-of-range seat. The local check comes before the range check, so a
    /// local player in seat 3 still gets 8.
    /// </summary>
    public int GetFlowIndex(BullPlayer p)
    {
        if(p==null)
        {
            return 9;
        }
        int s =p.GetSeat();
        if(p==player)
        {
            return 8;
        }
        if (s >= 0 && s < 8)
        {
            return s;
        }
        return 9;
    }

    public int GetFlowIndex(UserID id)
    {
        BullPlayer p = GetPlayer(id);
        return GetFlowIndex(p);
    }
    #endregion

    #region banker

    ///////////////////banker/////////////////////////
    public bool IsBanker(UserID id)
    {
        // Compares against the ID stored by SetBanker(UserID), not the display data from
        // SetBanker(DataNameCoinAvatar).
        return banker_id == id;
    }

    public void SetBanker(DataNameCoinAvatar banker)
    {
        this.banker = banker;

    }

    
    
    #endregion
    public BullPlayer[] GetPlayers()
    {
        return seats.ToArray();
    }

  
    public void RemovePlayer(UserID p)
    {
        BullPlayer sp= GetPlayer(p);
        if (sp != null)
        {
            seats.Remove(sp);
        }
    }

    public void AddPlayer(BullPlayer bullPlayer)
    {
        seats.Add(bullPlayer);
    }



    internal StateHis[][] GetBaccaratStat()
    {
        return stat;
    }

    internal void SetStat(StateHis[][] stat)
    {
        this.stat = stat;
    }

    internal bool IsInBankerQueue()
    {
        return in_banker_queue;
    }

    internal void SetBankerQueue(bool p)
    {
        in_banker_queue = p;
    }

    internal void RemovePlayerSeat(int seat)
    {
        BullPlayer player = null;
        // Removes only the first player whose seat matches; with no match, the list is left
        // unchanged.
        for (int i = 0; i < seats.Count; i++)
        {
            if (seats[i].GetSeat() == seat)
            {
                player = seats[i];
                break;
            }
        }
        if(player!=null)
        {
            seats.Remove(player);
        }
    }

    public DataNameCoinAvatar GetWinPlayer(int win)
    {
        return new DataNameCoinAvatar(player.GetName(), win, player.GetIcon(), 0);
    }

    /// <summary>
    /// Needs SetBanker(DataNameCoinAvatar) to have run first; like GetWinPlayer, it sets vip to 0.
    /// </summary>
    public DataNameCoinAvatar GetWinBanker(int win_banker)
    {
        return new DataNameCoinAvatar(banker.name, win_banker, banker.icon, 0);
    }


    public DataNameCoinAvatar GetBanker()
    {
        return banker;
    }

    public void SetBanker(UserID id)
    {
        this.banker_id = id;
    }

    public UserID GetBankerID()
    {
        if (banker_id!=null)
        {
            return banker_id;
        }
        return null;
    }

    public void SetLack()
    {
    }

    public bool IsNeedSync { get; set; }

    public bool IsVipTable
    {
        get
        {
            return false;
        }
        set
        {
        }
    }

    public UserID GuizuFailedUserId
    {
        get
        {
            return null;
        }
        set
        {
        }
    }

    public void GameMoneyChange(int moneyChange)
    {
        // Asks the server to resync money first, then updates the client's buttons with the
        // change.
        m_client.GetServerRequest().RequestSyncMoney();
        m_client.CoinChangeUpdateButton(moneyChange);
    }
}
}
