/// <summary>
/// Sound groups of GameSound; each group is a list of clips played by index.
/// </summary>
public enum SoundGroupType
{
    V2_Normal = 0,
    Fire = 1,
    Coin = 2,
    FishRun = 3,
    Zhajinhua = 4
}

/// <summary>
/// Named indexes in the V2_Normal group.
/// </summary>
public enum SoundGroupNormal
{
    CashIn_Fail = 19
}

/// <summary>
/// Named indexes in the V2_Normal group used by the pearl table.
/// </summary>
public enum SoundV2
{
    Sound_Got_Pea = 22
}
