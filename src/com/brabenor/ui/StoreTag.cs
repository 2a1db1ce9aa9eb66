namespace com.brabenor.ui
{
	/// <summary>
	/// Store page to open; the value is passed on as the page index.
	/// </summary>
	public enum StoreTag
	{
		Money = 0,
		Rmb = 1,
		TurretSkin = 2,
		icon = 3
	}
}
