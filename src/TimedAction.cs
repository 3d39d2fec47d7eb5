/*
 * One timed action of the household: a TimedActionType on an object (a character, an insurance uid,
 * a garden, or "default"), with the time it was last used in milliseconds since 1970 (UTC; 0 means
 * never, so it is due at once). Its wait is copied from the type when it is made, so an insurance
 * payment can stretch it by the policy's interval. A recurring action falls due once per wait that
 * has passed; any other falls due once, when its wait is over. update() marks it used now and raises
 * TimedActionEvent.Updated.
 */
using System;

public class TimedAction
{
	private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public TimedActionType actionType;
	public string objectId;
	public double lastTimeUsed;
	public float waitTime;

	public TimedAction(TimedActionType type) : this(type, "default")
	{
	}

	public TimedAction(TimedActionType type, string objectId)
	{
		actionType = type;
		this.objectId = objectId;
		waitTime = type.waitTime;
	}

	private static double now
	{
		get { return (DateTime.UtcNow - _epoch).TotalMilliseconds; }
	}

	/// <summary>
	/// Milliseconds since the action was last used.
	/// </summary>
	public double timeSinceLastUse
	{
		get { return now - lastTimeUsed; }
	}

	/// <summary>
	/// How many waits have passed since the last use: at most 1 for an action that does not recur.
	/// </summary>
	public int usesSinceLastUpdate
	{
		get
		{
			double since = timeSinceLastUse;
			if (since < 0)
			{
				return 0;
			}
			if (waitTime <= 0)
			{
				return 1;
			}
			double uses = Math.Floor(since / waitTime);
			if (!actionType.isRecurring && uses > 1)
			{
				uses = 1;
			}
			return (int)Math.Min(uses, int.MaxValue);
		}
	}

	/// <summary>
	/// The time left before the action falls due, as BraveBexUtils.GetTimeString writes it
	/// ("2 hours 5 minutes 10 seconds ").
	/// </summary>
	public string timeStringBeforeNextUse
	{
		get { return BraveBexUtils.GetTimeString(waitTime - timeSinceLastUse); }
	}

	/// <summary>
	/// Recurring actions are applied by TimedActionManager whenever they fall due; the others are
	/// waits that their own features read (work, rewards, the garden, the treasure).
	/// </summary>
	public bool isActive
	{
		get { return actionType.isRecurring; }
	}

	public void update()
	{
		lastTimeUsed = now;
		TimedActionEvent.ActionUpdated(this);
	}
}
