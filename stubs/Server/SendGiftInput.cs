// Stand-in for the maker's web-service request record of a gift sent to a friend (BraveBexMobile.WebServices.ReturnObjects.Structs).
namespace BraveBexMobile.WebServices.ReturnObjects.Structs
{
	/// <summary>
	/// A gift to send: the gift's uid in the gift catalogue and the friend's social id.
	/// </summary>
	public partial class SendGiftInput
	{
		public long GiftID;
		public string RecipientID;
	}
}
