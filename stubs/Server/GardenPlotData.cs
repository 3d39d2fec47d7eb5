// Stand-in for the maker's web-service record of one garden plot (BraveBexMobile.WebServices.ReturnObjects.Structs).
using System;

namespace BraveBexMobile.WebServices.ReturnObjects.Structs
{
	/// <summary>
	/// One plot of a placed garden as the server keeps it: the plot's id (negative until the
	/// server has stored it), the placed garden's id (its PlacedItemData.ID), the plot's position
	/// in the garden, what grows there (a PlantSeedType typeID, 0 for bare dirt), and when (UTC)
	/// it was planted and last watered.
	/// </summary>
	public partial class GardenPlotData
	{
		public long PlotID;
		public long PlacedItemID;
		public int Position;
		public int PlotType;
		public DateTime PlantedTime;
		public DateTime WateredTime;
	}
}
