namespace com.brabenor.niuniu.common {
	/// <summary>
	/// How a hand is marked when shown: none, the banker's hand, a suit area that won or lost
	/// against the banker, or a player's win or loss.
	/// </summary>
	public enum PorkerResultType {
		none,
		banker,
		win,
		loss,
		playerwin,
		playerlose,
	}
}
