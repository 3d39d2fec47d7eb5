public class QuestCount : SpriteText
{
} // end class - QuestCount
