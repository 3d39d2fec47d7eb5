// Stand-in for the maker's web-service record of a Facebook friend (BraveBexMobile.WebServices.ReturnObjects.Structs), the game's BraveBexFacebookUser.friendInfo.
namespace BraveBexMobile.WebServices.ReturnObjects.Structs
{
	/// <summary>
	/// What is known of a friend beyond their name and id; the game reads nothing from it yet.
	/// </summary>
	public partial class BraveBexFacebookFriendData
	{
	}
}
