namespace com.brabenor.tool
{
	/// <summary>
	/// Selects which logo artwork is shown. Only 0 and 1 are defined.
	/// </summary>
	public enum LogoHoliday
	{
		Default = 0,//默认
		Holiday = 1//节日
	}
}
