/*
 * The two things that happen to a timed action. Updated is raised by TimedAction.update() when an
 * action is used (TimedActionManager then queues the new time for the server); Completed is raised
 * through ActionComplete when the manager finds an action whose wait is over, for whoever applies
 * its effect. Dispose drops every handler.
 */
public static class TimedActionEvent
{
	public delegate void TimedActionHandler(TimedAction action);

	public static event TimedActionHandler Updated;
	public static event TimedActionHandler Completed;

	public static void ActionUpdated(TimedAction action)
	{
		if (Updated != null)
		{
			Updated(action);
		}
	}

	public static void ActionComplete(TimedAction action)
	{
		if (Completed != null)
		{
			Completed(action);
		}
	}

	public static void Dispose()
	{
		Updated = null;
		Completed = null;
	}
}
