/// <summary>
/// The bet chip a flying coin shows; the value is the chip's index in the table's bet chips.
/// </summary>
public enum CoinFlowType
{
    Bet1,
    Bet2,
    Bet3,
    Bet4,
    Bet5,
}
