namespace com.brabenor.cmd_fish
{
    public enum JettonColor
    {
        JetConBlue = 0,
        JetConPurple = 1,
    }
}
