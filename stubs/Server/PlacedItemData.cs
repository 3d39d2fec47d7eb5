// Stand-in for the maker's web-service record of a household item placed in the house (BraveBexMobile.WebServices.ReturnObjects.Structs).
namespace BraveBexMobile.WebServices.ReturnObjects.Structs
{
	/// <summary>
	/// An item the player has placed: the server's id of the placing (0 until stored), the item's
	/// uid, where it stands (PosX along Unity z, PosY along Unity x) and its turn in degrees.
	/// </summary>
	public partial class PlacedItemData
	{
		public long ID;
		public long ItemID;
		public int PosX;
		public int PosY;
		public int Orientation;
	}
}
