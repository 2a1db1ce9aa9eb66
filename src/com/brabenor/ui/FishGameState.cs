namespace com.brabenor.ui
{
	/// <summary>
	/// Which part of the game the player is in.
	/// </summary>
	public enum FishGameState
	{
		None = 0,
		Login = 1,
		Menu = 2,
		Game = 3
	}
}
