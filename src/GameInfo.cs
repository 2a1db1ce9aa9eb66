/// <summary>
/// Holds one room mode, set when the object is built and never changed, and translates it into a
/// room key and a scene name through two switches. The instance GetModeString passes the stored
/// mode to the static one, which callers can also use on any mode without making an object. Several
/// mode names are aliases that share a number, so code cannot tell them apart.
/// </summary>
public class GameInfo
{
    public enum Lobby_Btn
    {
        RECHARGE=0,
        MAIL=1,
        GIFTS=2,
    }
    public enum Mode
    {
        ROOM_TYPE_PRACTISE = 0,
        ROOM_TYPE_NORMAL = 1,
        ROOM_TYPE_THOUSAND = 2,
        ROOM_TYPE_10000 = 3,
        ROOM_TYPE_TEN_THOUSAND = 4,
        ROOM_TYPE_FACC1v1 = 5,
		ROOM_TYPE_ZHAJINHUA = 6,
        ROOM_TYPE_TREASURE = 7,
        ROOM_TYPE_PEARL_TABLE = 8,
        ROOM_TYPE_SLOT = 9,

        ROOM_TYPE_DAILYMATCH=10,
        ROOM_TYPE_WEEKMATCH=11,
        ROOM_TYPE_VIPMATCH=12,
        ROOM_TYPE_MOREMATCH = 13,
        /// <summary>
        /// These aliases share the practise value, so a switch can hold only one case label for the
        /// value, and each alias takes that case.
        /// </summary>
        ROOM_TYPE_SINGLE = ROOM_TYPE_PRACTISE, SINGLE = ROOM_TYPE_PRACTISE, ROOM_TYPE_NEW_BEE = ROOM_TYPE_PRACTISE, ROOM_TYPE_PRIMARY = ROOM_TYPE_PRACTISE,
        /// <summary>
        /// Example: ROOM_TYPE_HIGH equals ROOM_TYPE_10000 (3), so it gives "ROOM4" and the scene
        /// "game".
        /// </summary>
        ROOM_TYPE_LOW = ROOM_TYPE_NORMAL, ROOM_TYPE_MIDDLE = ROOM_TYPE_THOUSAND, ROOM_TYPE_HIGH = ROOM_TYPE_10000,

        /// <summary>
        /// Menu and login match no case in either switch, so both give empty strings.
        /// </summary>
        ROOM_MENU = 20,
        ROOM_LOGIN = 30
    }

    /// <summary>
    /// This default is always replaced by the constructor argument.
    /// </summary>
    private Mode mode = Mode.ROOM_TYPE_DAILYMATCH;

    public GameInfo(Mode mode)
    {
        this.mode = mode;
    }

    public Mode GameMode
    {
        get { return mode; }
    }

    public string GetModeString()
    {
        return GetModeString(mode);
    }

    /// <summary>
    /// Normal and the three match modes share "ROOM2". Zhajinhua, treasure, slot, the extra match
    /// mode, menu and login give an empty string.
    /// </summary>
    public static string GetModeString(Mode mode)
    {
        // Any number cast to Mode that is not listed falls to default, as named modes without a
        // case do.
        switch (mode)
        {
            case Mode.ROOM_TYPE_PRACTISE:
                return "ROOM1";

            case Mode.ROOM_TYPE_NORMAL:
            case Mode.ROOM_TYPE_DAILYMATCH:
            case Mode.ROOM_TYPE_WEEKMATCH:
            case Mode.ROOM_TYPE_VIPMATCH:
                return "ROOM2";

            case Mode.ROOM_TYPE_THOUSAND:
                return "ROOM3";

            case Mode.ROOM_TYPE_10000:
                return "ROOM4";
            case Mode.ROOM_TYPE_TEN_THOUSAND:
                return "ROOM5";

            case Mode.ROOM_TYPE_FACC1v1:
                return "ROOM6";
            case Mode.ROOM_TYPE_PEARL_TABLE:
                 return "PEA8";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Modes without a scene, such as ROOM_MENU, ROOM_LOGIN and ROOM_TYPE_MOREMATCH, give an empty
    /// string, so callers must check before loading.
    /// </summary>
    internal string GetSecenName()
    {
        switch (mode)
        {
            case Mode.ROOM_TYPE_PRACTISE:
            case Mode.ROOM_TYPE_NORMAL:
            case Mode.ROOM_TYPE_THOUSAND:
            case Mode.ROOM_TYPE_10000:
            case Mode.ROOM_TYPE_DAILYMATCH:
            case Mode.ROOM_TYPE_WEEKMATCH:
            case Mode.ROOM_TYPE_VIPMATCH:
                return "game";
            // These two modes give different room keys but share one scene.
            case Mode.ROOM_TYPE_TEN_THOUSAND:
            case Mode.ROOM_TYPE_FACC1v1:
                return "game2";
            case Mode.ROOM_TYPE_ZHAJINHUA:
                return "game4";
            case Mode.ROOM_TYPE_TREASURE:
                return "game5";
            case Mode.ROOM_TYPE_PEARL_TABLE:
                return "pearl_table";
            case Mode.ROOM_TYPE_SLOT:
                return "SlotMachine";
            default: return string.Empty;
        }
    }
}
