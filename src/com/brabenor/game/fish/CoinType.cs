namespace com.brabenor.game.fish
{
    /// <summary>
    /// Currency a score is shown for: money, coupons or the regular-gift score.
    /// </summary>
    public enum CoinType
    {
        CoinTypeJetton = 0,
        CoinTypeRuby = 1,
        CoinTypeScore = 2,
    }
}
