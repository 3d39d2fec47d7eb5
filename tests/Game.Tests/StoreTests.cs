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
			Run("touch 643.9 56.6");
			PlayerHost.Frame();
			var hg = GameObject.Find("HouseGame").GetComponent<HouseGame>();
			var f = typeof(HouseGame).GetField("editState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			s += " after touch bed " + bed.transform.position + " placeable " + grid.IsPlaceable(bed) + " state " + f.GetValue(hg);
			Run("hold 643.9 56.6 807.8 56.6");
			PlayerHost.Frame();
			s += " after hold bed " + bed.transform.position + " placeable " + grid.IsPlaceable(bed) + " state " + f.GetValue(hg) + " cam2 " + hg.cam2.enabled;
			s += " cell old " + grid.TranslateToCell(2048, 1856).empty + " new " + grid.TranslateToCell(bed.transform.position.x, bed.transform.position.z).empty;
			Assert.True(false, s);
		}
	}
}
