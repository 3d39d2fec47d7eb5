using System.Linq;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoreTests : GameTest
	{
		private static GlobalDataModel Model
		{
			get { return GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>(); }
		}

		private static ServerHousehold ServerHousehold
		{
			get { return GameServer.Instance.GetHousehold(GameServer.Instance.GetAccount("sam").HouseholdId); }
		}

		// A new account's player in the house with the coins given, the tutorial closed.
		private static void EnterHouse(int coins)
		{
			PlayerHost.Wait(1);
			Run("tap CreateAccountButton");
			Run("type UserNameEntry sam");
			Run("type PasswordEntry secret1");
			Run("type VerifyPasswordEntry secret1");
			Run("type EmailEntry sam@example.com");
			Run("tap CreateButton");
			PlayerHost.Wait(1);
			Run("tap CenterButton");
			PlayerHost.Wait(1);
			Run("type NameEntry Sam");
			Run("tap AcceptButton");
			PlayerHost.Wait(1);
			Run("tap Computing");
			PlayerHost.Wait(3);
			Run("tap DoneButton");
			Model.houseHold.AddToBankBalance(coins);
			PlayerHost.Wait(0.1f);
		}

		[Fact]
		public void Probe()
		{
			EnterHouse(10000);
			Run("tap StoreButton");
			Run("tap HouseholdButton");
			Run("tap Furniture");
			Run("tap Item410014");
			PlayerHost.Wait(0.1f);
			var grid = GameObject.Find("House Architecture").GetComponent<Grid>();
			var bed = GameObject.Find("House Architecture/Items/AFItem_Furniture_Canopy_Bed");
			string s = "bed " + bed.transform.position + " placeable " + grid.IsPlaceable(bed);
			var player = GameObject.Find("HouseControls/Player");
			s += " player " + player.transform.position;
			var cam = Model.CurrentCharacter.playerControls.cam;
			s += " cam " + cam.transform.position;
			int n = 0;
			for (int x = 1600; x < 2800 && n < 40; x += 64)
			for (int z = 1600; z < 2800 && n < 40; z += 64)
			{
				bed.transform.position = new Vector3(x, 0, z);
				Vector3 sp = cam.WorldToScreenPoint(new Vector3(x, 0, z));
				if (sp.x > 0 && sp.x < 960 && sp.y > 0 && sp.y < 640 && grid.IsPlaceable(bed)) { n++; s += " | " + x + "," + z + " -> " + cam.WorldToScreenPoint(new Vector3(x, 0, z)) + " cell " + grid.TranslateToCell(x, z).floorType; }
			}
			Assert.True(false, s);
		}
	}
}
