/// <summary>
/// The client's version as eight digits (shown as "v01.00.00.00"); the server's version check
/// compares it with the lowest version it accepts.
/// </summary>
public class BuildVersion
{
	public const string versionCode = "01000000";
}
