// Stand-in for the maker's web-service error codes (BraveBexMobile.WebServices.Enums) and their texts.
namespace BraveBexMobile.WebServices.Enums
{
	/// <summary>
	/// Error numbers the game server answers with; 0 is success (the code names it both ways).
	/// 15 and 16 are the numbers CodeRedemptionPanel treats as a lost session.
	/// </summary>
	public enum eBraveBexError
	{
		NO_ERROR = 0,
		eBraveBexError_no_error = 0,
		USER_NAME_TAKEN = 1,
		LOGIN_FAILED = 2,
		NOT_FOUND = 3,
		NOT_ENOUGH_MONEY = 4,
		ITEM_CODE_NOT_FOUND = 5,
		ITEM_CODE_ITEM_OWNED = 6,
		SESSION_EXPIRED = 15,
		SESSION_LOGGED_IN_ELSEWHERE = 16
	}

	public static class eBraveBexErrorLookup
	{
		/// <summary>
		/// The error as a phrase; the game puts "Your " or "The " in front of it.
		/// </summary>
		public static string eBraveBexErrorToString(eBraveBexError e)
		{
			switch (e)
			{
				case eBraveBexError.NO_ERROR: return "request succeeded";
				case eBraveBexError.USER_NAME_TAKEN: return "user name is already taken";
				case eBraveBexError.LOGIN_FAILED: return "user name or password is incorrect";
				case eBraveBexError.NOT_FOUND: return "requested item was not found";
				case eBraveBexError.NOT_ENOUGH_MONEY: return "bank balance is too low for this purchase";
				case eBraveBexError.ITEM_CODE_NOT_FOUND: return "redemption code was not found";
				case eBraveBexError.ITEM_CODE_ITEM_OWNED: return "redemption code was already used";
				case eBraveBexError.SESSION_EXPIRED: return "session has expired";
				case eBraveBexError.SESSION_LOGGED_IN_ELSEWHERE: return "session ended because you logged in elsewhere";
				default: return "request failed (error " + (int)e + ")";
			}
		}
	}
}
