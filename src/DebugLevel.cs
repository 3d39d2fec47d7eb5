/// <summary>
/// Log-flag values for BraveBexUtils.DebugLog, named by what is being logged. Loading carries the
/// flag LoadManager's own loading messages use (Load and OnLevelWasLoaded).
/// </summary>
public enum DebugLevel : long
{
	Loading = BraveBexUtils.LF_INTERNAL_ONLY
}
