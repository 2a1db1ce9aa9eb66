/*
 * Selects which web view page to open, with explicit values 0 to 4.
 */
namespace com.brabenor.ui
{
	public enum WebViewType
	{
		Exercise = 0,
		Exchange = 1,
		RankingList = 2,
		StimulationGame1 = 3,
		StimulationGame2 = 4,
	}
}
