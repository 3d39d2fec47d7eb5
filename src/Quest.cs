/*
 * Names for quest action codes on the eQuestActionType numbering, as HouseGame uses them.
 */
public class Quest
{
	public class ActionType
	{
		// HouseGame raises it when the house game starts away from home, that is on a visit to a
		// friend's house.
		public const int EnterStore = eQuestActionType.visitFriend;
	}
}
