/*
 * Quest action codes passed with the thing that was bought (PurchaseController), on the
 * eQuestActionType numbering.
 */
public class QuestActionType
{
	public const int PURCHASE = eQuestActionType.purchaseItem;
	public const int HHINSURANCE = eQuestActionType.purchaseInsurance;
}
