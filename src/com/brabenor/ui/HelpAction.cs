namespace com.brabenor.ui
{
	public enum HelpAction
	{
		OPEN = 0,
		CLOSE = 1
	}
}
