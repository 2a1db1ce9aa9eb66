namespace com.brabenor.commonality.inter
{
    /// <summary>
    /// The stored user JSON (AccountManager.matchVSUserJson): user id and token.
    /// </summary>
    public class MatchVSUser
    {
        public int userID;
        public string token;
    }
}
