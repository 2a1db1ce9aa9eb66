/// <summary>
/// Background maps and music of each scene; map1 (0) is the default fishing map.
/// </summary>
public enum BackGrourdType
{
    map1 = 0,
    Map_1,
    Map_2,
    Map_3,
    Map_5,
    Map_6,
    Map_7,
    Map_9,
    Treasure,
    PearlTable,
    ShenMiKa,
    Lobby,
    ZhaJinHua,
    pm_betbgmusie,
    pm_runbgmusie
}
