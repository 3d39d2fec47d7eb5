// Stand-in for the game server's client-side record of the kids who left a household (part of HouseholdData).
using System.Collections.Generic;

namespace BraveBexMobile.WebServices.ReturnObjects.Structs
{
	public partial class HouseholdData
	{
		// Kids who left the house (CharacterType 3 college, 4 work, 5 married to a friend's child) and, for
		// each, the Facebook id of the friend whose child it married (-1 for none).
		public List<CharacterData> OldKids = new List<CharacterData>();
		public List<long> OldKidFriendIDs = new List<long>();
	}
}
