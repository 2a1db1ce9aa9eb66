
/// <summary>
/// Same three fields as AccrossTokenEntry, under another class name.
/// </summary>
public class AcrossTokenEntry
{
	public AcrossTokenEntry()
	{
	}
    public string userid { get; set; }
    public string acrossDeviceToken { get; set; }
    public string token { get; set; }
}
