/*
 * Numbers each client-to-server fish command by game mode in separate ranges; the last line adds
 * alias names that reuse V2 codes.
 */
namespace com.brabenor.protocol.fish
{
    public enum C2SCMD_FISH
    {
        /// <summary>
        /// Table codes start at 1001, race at 1501, FACC at 1601, 1v1 at 1701, CBT table at 2600.
        /// </summary>
        FIND_TABLE = 1001,
        LEAVE_TABLE = 1002,
        FIRE = 1003,
        SHOT_FISH = 1004,
        ITEM_EFFECT = 1005,
        AUTOFIRE_ON = 1006,
        AUTOFIRE_OFF = 1007,
        SYNC_MONEY = 1008,
        LOCK_ON = 1009,
        LOCK_OFF = 1010,
        IMONLINE = 1011,
        /// <summary>
        /// V2 codes run from 1100; V3 codes continue at 1107 and 1108.
        /// </summary>
        V2_SWITCH_PAO = 1100,
        V2_FINAL_FIRE = 1101,
        V2_FINAL_FIRE_SHOT = 1102,
        V2_SYNC_VIPPAO = 1103,
        V2_RESET_FINALFIRE = 1104,
        V2_FIRE_PAO6 = 1105,
        V3_USE_SKILL = 1107,
        V3_NEWBEE_123 = 1108,
        /// <summary>
        /// Race and FACC share one layout: offsets 1 to 6 are enter, leave, bet, online, sync state
        /// and history.
        /// </summary>
        RACE_ENTER = 1501,
        RACE_LEAVE = 1502,
        RACE_BET = 1503,
        RACE_IAM_ONLINE = 1504,
        RACE_SYNC_STATE = 1505,
        RACE_HISTORY = 1506,
        FACC_ENTER = 1601,
        FACC_LEAVE = 1602,
        FACC_BET = 1603,
        FACC_IAM_ONLINE = 1604,
        FACC_SYNC_STATE = 1605,
        FACC_HISTORY = 1606,
        /// <summary>
        /// Enter and leave are split into bank and player codes here, which moves online, sync and
        /// history to 1706 to 1708.
        /// </summary>
        FACC1V1_BANK_ENTER = 1701,
        FACC1V1_PLAYER_ENTER = 1702,
        FACC1V1_BANK_LEAVE = 1703,
        FACC1V1_PLAYER_LEAVE = 1704,
        FACC1V1_BET = 1705,
        FACC1V1_IAM_ONLINE = 1706,
        FACC1V1_SYNC_STATE = 1707,
        FACC1V1_HISTORY = 1708,
        CBTTABLE_OPEN = 2600,
        CBTTABLE_STARTUP = 2601,
        CBTTABLE_SHOT_FISH = 2602,
        CBTTABLE_FINISH = 2603,
        /// <summary>
        /// These equal V2_RESET_FINALFIRE, V2_FINAL_FIRE and V2_FIRE_PAO6, so the number alone
        /// cannot tell which name was meant.
        /// </summary>
        POWERGAUCE_OPEN_FIRE = 1104, POWERGAUCE_USE_GUN = 1101, JIGUANGPAO_TIMEOUT = 1105,
    }
}
