
/// <summary>
/// Plain data record for a cross-device login token.
/// </summary>
public class AccrossTokenEntry
{
	public AccrossTokenEntry()
	{
	}
    public string userid { get; set; }
    public string acrossDeviceToken { get; set; }
    public string token { get; set; }
}
