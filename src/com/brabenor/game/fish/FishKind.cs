namespace com.brabenor.cmd_fish
{
    /// <summary>
    /// Fish kinds as numbered in gameconfig, the treasure data and the server's fish messages:
    /// FISH_1 is 0. FISH_KIND_COUNT marks "no kind".
    /// </summary>
    public enum FishKind
    {
        FISH_1,
        FISH_2,
        FISH_3,
        FISH_4,
        FISH_5,
        FISH_6,
        FISH_7,
        FISH_8,
        FISH_9,
        FISH_10,
        FISH_11,
        FISH_12,
        FISH_13,
        FISH_14,
        FISH_15,
        FISH_16,
        FISH_17,
        FISH_18,
        FISH_19,
        FISH_20,
        FISH_21,
        FISH_22,
        FISH_23,
        FISH_24,
        FISH_25,
        FISH_26,
        FISH_27,
        FISH_28,
        FISH_29,
        FISH_30,
        FISH_31,
        FISH_32,
        FISH_33,
        FISH_34,
        FISH_35,
        FISH_KIND_COUNT
    }
}
