/*
 * One quest of the "quests" text asset: its id, name and description, the dream quest (1, 2 or 3)
 * it belongs to, the quest action it counts (an eQuestActionType code) and the count that
 * completes it (EventValue, as written; empty when a single action completes it).
 * Its progress is the quest's item state in ItemStateManager (keyed by the id); it is completed once
 * the progress reaches the target, and available when it belongs to the dream quest the notebook
 * shows.
 */
public class QuestListItem
{
	private long _id;
	private string _name;
	private string _description;
	private int _dreamQuest;
	private int _actionType;
	private string _eventValue;

	public QuestListItem(long id, string name, string description, int dreamQuest, int actionType, string eventValue)
	{
		_id = id;
		_name = name;
		_description = description;
		_dreamQuest = dreamQuest;
		_actionType = actionType;
		_eventValue = eventValue;
	}

	public long Id
	{
		get { return _id; }
	}

	public string Name
	{
		get { return _name; }
	}

	public string Description
	{
		get { return _description; }
	}

	public int ActionType
	{
		get { return _actionType; }
	}

	public string EventValue
	{
		get { return _eventValue; }
	}

	/// <summary>
	/// The count that completes the quest: EventValue, or 1 when it is empty.
	/// </summary>
	public int Target
	{
		get { return string.IsNullOrEmpty(_eventValue) ? 1 : System.Convert.ToInt32(_eventValue); }
	}

	public int Progress
	{
		get { return ItemStateManager.instance.GetItemState(_id.ToString()); }
	}

	public bool Completed
	{
		get { return Progress >= Target; }
	}

	public bool Available
	{
		get { return _dreamQuest == QuestManager.instance.CurrentDreamQuest; }
	}
}
