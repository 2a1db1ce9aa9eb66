namespace com.brabenor.cmd_fish
{
    public enum ChairId
    {
        kChairIdMax = 4,
    }
}
