/// <summary>
/// How soon TimedActionManager sends a queued timed-action change to the server: IMMEDIATE posts the
/// queue at once, LOW leaves it for the next post tick.
/// </summary>
public enum eTimeActionUpdatePostPriorityType
{
	IMMEDIATE = 0,
	LOW = 1,
}
