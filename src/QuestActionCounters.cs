/*
 * Quest action codes the panels cast to int (DatingPanel, RealEstatePanel), on the
 * eQuestActionType numbering.
 */
public enum QuestActionCounters
{
	MARRIAGE = eQuestActionType.marriage,
	REAL_ESTATE = eQuestActionType.purchaseNewHouse
}
