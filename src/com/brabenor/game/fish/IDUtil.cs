namespace com.brabenor.cmd_fish
{
    /// <summary>
    /// Two-letter ids "AA".."ZZ" (26x26) handed out in turn, as bullet ids on the wire.
    /// </summary>
    public static class IDUtil
    {
        private static string[] ids_;

        public static void IDUtil_Init()
        {
            ids_ = new string[26 * 26];
            for (int i = 0; i < ids_.Length; i++)
            {
                ids_[i] = new string(new char[] { (char)('A' + i / 26), (char)('A' + i % 26) });
            }
        }

        /// <summary>
        /// The id after prev, wrapping from "ZZ" to "AA"; any other prev gives "AA".
        /// </summary>
        public static string nextID26x26(string prev)
        {
            if (ids_ == null)
            {
                IDUtil_Init();
            }
            return ids_[(System.Array.IndexOf(ids_, prev) + 1) % ids_.Length];
        }
    }
}
