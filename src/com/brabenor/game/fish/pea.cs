namespace com.brabenor.cmd_fish
{
    /// <summary>
    /// The two small pea monsters: D1 swims the top lane, D2 the bottom one.
    /// </summary>
    public static class pea
    {
        public const int D1 = 0;
        public const int D2 = 1;
    }
}
