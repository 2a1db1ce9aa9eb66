namespace com.brabenor.cmd_fish
{
    public enum C2SCMD_UISHOP
    {
        USE_LOCK_COMMAND = 1107,    //V3_USE_SKILL
    }
}
