namespace com.brabenor.ui
{
	/// <summary>
	/// Buttons of the in-game setting panel.
	/// </summary>
	public enum GameUIBtnType
	{
		SHOW_HELP = 0,
		BACK_MENU = 1,
		OpenSettingView = 2,
		CloseSettingView = 3
	}
}
