namespace com.brabenor.ui
{
	/// <summary>
	/// Why the game went back to the menu scene; read by Menu when it starts.
	/// </summary>
	public enum FishSocketBackEvent
	{
		Login = 0,
		Menu = 1,
		IntoGame = 2,
		OnLogout = 3,
		OnAnotherLogin = 4,
		Connect_Timeout = 5
	}
}
