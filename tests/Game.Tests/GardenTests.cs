using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GardenTests : GameTest
	{
		[Fact]
		public void Probe()
		{
			PlayerHost.Wait(1);
			Run("tap CreateAccountButton");
			Run("type UserNameEntry gina");
			Run("type PasswordEntry secret");
			Run("type VerifyPasswordEntry secret");
			Run("type EmailEntry gina@example.com");
			Run("tap CreateButton");
			PlayerHost.Wait(1);
			Run("tap CenterButton");
			PlayerHost.Wait(1);
			Run("type NameEntry Gina");
			Run("tap AcceptButton");
			PlayerHost.Wait(1);
			Run("tap Computing");
			PlayerHost.Wait(3);
			Run("tap DoneButton");
			var gdm = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
			gdm.houseHold.AddToBankBalance(1000);
			Run("tap StoreButton"); Run("tap HouseholdButton"); Run("tap Outdoor"); Run("tap Item410156");
			PlayerHost.Wait(0.5f);
			var garden = GameObject.Find("House Architecture/Items/AFItem_Outdoor_Garden_Four_Plot");
			var grid = GameObject.Find("House Architecture").GetComponent<Grid>();
			string s = "garden " + garden.transform.position + " placeable " + grid.IsPlaceable(garden);
			var cam = gdm.CurrentCharacter.playerControls.cam;
			s += " cam " + cam.transform.position + " screen " + cam.WorldToScreenPoint(garden.transform.position);
			s += " plot1 " + cam.WorldToScreenPoint(garden.transform.Find("1").position);
			s += " player " + GameObject.Find("HouseControls/Player").transform.position;
			s += " farmid " + garden.GetComponent<GardenFarm>().GardenID;
			foreach (var w in new[]{ new Vector3(2700,0,2080), new Vector3(2650,0,1900), new Vector3(2700,0,2300), new Vector3(2400,0,1700), new Vector3(1700,0,1700), new Vector3(2650,0,2000)}) {
				garden.transform.position = w;
				s += "\n" + w + " placeable " + grid.IsPlaceable(garden) + " screen " + cam.WorldToScreenPoint(w);
			}
			Assert.True(false, s);
		}
	}
}
