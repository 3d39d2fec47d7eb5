/*
 * Buys, places, moves, sells and redeems household items through the store UI of the hosted game,
 * then checks the client data model, the scene, the house grid and the server household for the
 * account "sam". Most tests start with EnterHouse, which creates the account and sets a starting
 * balance, and then call Buy, which taps through the store's categories. Placeable items then sit
 * in edit mode and are positioned with touch and hold commands on screen coordinates. After each
 * step a short wait lets the game run before client and server records are compared. Every balance
 * asserted is the starting coins less the prices paid, plus any sale.
 */
using System.Linq;
using BraveBexMobile.WebServices.Enums;
using BraveBexMobile.WebServices.ReturnObjects.Structs;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoreTests : GameTest
	{
		// On screen in the player's view at the start: a free outdoor spot (2048, 1856) where the canopy bed
		// fits, and a spot by the house's wall where it does not.
		private const string FreeSpot = "643.9 56.6";
		private const string WallSpot = "480 355";

		// The item managers outlive a reboot of the host; each test's house starts with new ones.
		public StoreTests()
		{
			if (EquipedHouseholdItemManager.hasInstance())
			{
				EquipedHouseholdItemManager.instance.Dispose();
			}
			PetController.instance.Dispose();
		}

		/// <summary>
		/// Looked up on each read rather than cached, so it follows whichever GlobalDataModel the
		/// current scene holds.
		/// </summary>
		private static GlobalDataModel Model
		{
			get { return GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>(); }
		}

		private static ServerHousehold ServerHousehold
		{
			// The same account that EnterHouse creates.
			get { return GameServer.Instance.GetHousehold(GameServer.Instance.GetAccount("sam").HouseholdId); }
		}

		private static Grid Grid
		{
			get { return GameObject.Find("House Architecture").GetComponent<Grid>(); }
		}

		// A new account's player in the house with the coins given (on the server too), the tutorial closed.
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

		// Buys an item from a household store category (or from the toolbar store's Clothing or Groceries list).
		private static void Buy(string category, long uid)
		{
			Run("tap StoreButton");
			// Clothing and Groceries sit directly under the toolbar store, while every other
			// category is reached through HouseholdButton.
			if (category == "ClothingButton" || category == "GroceriesButton")
			{
				Run("tap " + category);
			}
			else
			{
				Run("tap HouseholdButton");
				Run("tap " + category);
			}
			// Requires the item tap to answer with an empty string, so any text from the command
			// stops the test at the purchase.
			Assert.Equal("", Run("tap Item" + uid));
			PlayerHost.Wait(0.1f);
		}

		private static GameObject Bed
		{
			get { return GameObject.Find("House Architecture/Items/AFItem_Furniture_Canopy_Bed"); }
		}

		[Fact]
		public void APurchaseTakesThePriceAndTheServerRecordsTheEquippedItem()
		{
			EnterHouse(1000);

			Buy("Electronics", 410026);

			// 200 is the 1000 starting coins less the TV's 800 price, on the client and on the
			// server alike.
			Assert.Equal(200, Model.houseHold.BankBalance);
			Assert.Equal(200, ServerHousehold.BankBalance);
			Assert.Contains(ServerHousehold.Purchases, p => p.ItemId == 410026 && p.Price == 800);
			Assert.Contains(410026L, ServerHousehold.OwnedItems);
			Assert.Contains(410026L, ServerHousehold.ActiveItems);
			Assert.NotNull(GameObject.Find("House Architecture/Items/AFItem_Electronics_Flat_Screen_TV"));
			Assert.Contains("Flat Screen TV - 800 coins (owned)", Show());
		}

		[Fact]
		public void APurchaseTheHouseholdCannotAffordIsRefusedByTheStoreAndByTheServer()
		{
			EnterHouse(100);

			Buy("Electronics", 410026);

			Assert.Contains("Sorry, you need 800 coins", Show());
			Assert.Equal(100, Model.houseHold.BankBalance);
			// Starting at -1 lets the assertion tell a missing callback apart from any error code.
			int answer = -1;
			// Calls PurchaseItem directly, past the store's own refusal, to show that the server
			// refuses too; the frame lets the callback run.
			Model.PurchaseItem(delegate(int e, StoreItem item, Character c) { answer = e; }, XMLStoreItemProvider.findItemByUID(410026), null);
			PlayerHost.Frame();
			Assert.Equal((int)eBraveBexError.NOT_ENOUGH_MONEY, answer);
			Assert.Empty(ServerHousehold.Purchases);
			Assert.DoesNotContain(410026L, ServerHousehold.OwnedItems);
		}

		[Fact]
		public void ClothingDressesTheCurrentCharacterAndItsMannequinAndIsPosted()
		{
			EnterHouse(1000);

			Buy("ClothingButton", 20003);

			Character player = Model.CurrentCharacter;
			Assert.Equal("accs_m_03", player.Profile.AccessoryName);
			StoreCharacter mannequin = player.storeCharacter.GetComponent<StoreCharacter>();
			Assert.Contains(mannequin.accessory.Cast<GameObject>(), go => go.name.StartsWith("accs_m_03"));
			// The server character's Accessory field holds 3 for the item named accs_m_03.
			Assert.Equal(3, GameServer.Instance.GetCharacter(ServerHousehold.CharacterIds[0]).Data.Accessory);
		}

		[Fact]
		public void GroceriesReachTheHouseholdsSuppliesAndAreNotOwned()
		{
			EnterHouse(1000);
			int food = Model.houseHold.FoodSupply;
			int lemons = Model.houseHold.LemonSupply;

			Buy("GroceriesButton", 460001);
			Run("tap BackButton");
			Buy("GroceriesButton", 460032);

			StoreGroceryItem groceries = (StoreGroceryItem)XMLStoreItemProvider.findItemByUID(460001);
			StoreGroceryItem crate = (StoreGroceryItem)XMLStoreItemProvider.findItemByUID(460032);
			// Each supply grows by the bought item's units; food is compared on the server as
			// well.
			Assert.Equal(food + groceries.units, Model.houseHold.FoodSupply);
			Assert.Equal(lemons + crate.units, Model.houseHold.LemonSupply);
			Assert.Equal(food + groceries.units, ServerHousehold.FoodSupply);
			Assert.DoesNotContain(460001L, ServerHousehold.OwnedItems);
			Assert.DoesNotContain(460001L, Model.Player.OwnedItems);
		}

		[Fact]
		public void ABoughtPetAppearsAndWallpaperGoesOnTheWalls()
		{
			EnterHouse(1000);

			Buy("Pets", 470001);
			// After BackButton the household categories are showing, so Wallpaper and its item are
			// tapped directly rather than through Buy.
			Run("tap BackButton");
			Run("tap Wallpaper");
			Run("tap Item500001");
			PlayerHost.Wait(0.1f);

			Assert.NotNull(PetController.instance.Dog);
			Assert.NotNull(GameObject.Find("Dog"));
			Assert.Contains(500001L, Model.houseHold.activeItems);
			Assert.Contains(500001L, ServerHousehold.ActiveItems);
			MeshRenderer[] walls = GameObject.Find("House Architecture/Walls").GetComponentsInChildren<MeshRenderer>();
			Assert.Contains(walls, w => w.materials.Any(m => m.name.Contains("Wallpaper_Blue_Stripes")));
		}

		[Fact]
		public void ABoughtPlaceableItemIsRefusedAnUnplaceableSpotAndPlacedAndPostedOnAFreeOne()
		{
			EnterHouse(2000);

			Buy("Furniture", 410014);
			// The bed follows the touch to the wall spot, where the grid refuses it: ExitButton is
			// hidden while SellButton stays.
			Run("touch " + WallSpot);

			Assert.False(Grid.IsPlaceable(Bed));
			Assert.DoesNotContain("ExitButton", Show());
			Assert.Contains("SellButton", Show());

			Run("touch " + FreeSpot);
			Run("tap ExitButton");
			PlayerHost.Wait(0.1f);

			// Rounded because the world position can carry a fraction.
			Assert.Equal(2048, (int)System.Math.Round(Bed.transform.position.x));
			Assert.Equal(1856, (int)System.Math.Round(Bed.transform.position.z));
			Assert.False(Grid.TranslateToCell(2048, 1856).empty);
			Assert.Equal(1, EquipedHouseholdItemManager.instance.GetPlacedItemsCount());
			Assert.Contains("ItemCount: 1/60", Show());
			PlacedItemData placed = Assert.Single(ServerHousehold.PlacedItems);
			Assert.Equal(410014, placed.ItemID);
			// The server record stores world z as PosX and x as PosY, and these assertions pin
			// that swap; the int cast truncates.
			Assert.Equal((int)Bed.transform.position.z, placed.PosX);
			Assert.Equal((int)Bed.transform.position.x, placed.PosY);
		}

		[Fact]
		public void AMovedAndTurnedItemLeavesItsOldCellsTakesTheNewOnesAndIsPosted()
		{
			EnterHouse(2000);
			Buy("Furniture", 410014);
			Run("touch " + FreeSpot);

			Run("tap RotateButton");
			// After one turn the bed is held at FreeSpot and dragged 163.9 screen units to the
			// right.
			Run("hold " + FreeSpot + " 807.8 56.6");
			Run("tap ExitButton");
			PlayerHost.Wait(0.1f);

			Vector3 moved = Bed.transform.position;
			// The summed axis distance above 64 shows the bed left its first spot; the single
			// RotateButton tap gives Orientation 90.
			Assert.True(Mathf.Abs(moved.x - 2048) + Mathf.Abs(moved.z - 1856) > 64);
			Assert.True(Grid.TranslateToCell(2048, 1856).empty);
			Assert.False(Grid.TranslateToCell(moved.x, moved.z).empty);
			PlacedItemData placed = Assert.Single(ServerHousehold.PlacedItems);
			Assert.Equal((int)moved.z, placed.PosX);
			Assert.Equal((int)moved.x, placed.PosY);
			Assert.Equal(90, placed.Orientation);
		}

		[Fact]
		public void SellingAPlacedItemRemovesItAndPaysItsPrice()
		{
			EnterHouse(2000);
			Buy("Furniture", 410014);
			Run("touch " + FreeSpot);
			PlayerHost.Wait(0.1f);
			// 800 is 2000 less the bed's 1200; the sale pays the 1200 back, returning the balance
			// to 2000.
			Assert.Equal(800, Model.houseHold.BankBalance);

			Run("tap SellButton");
			PlayerHost.Wait(0.1f);

			Assert.Null(Bed);
			Assert.True(Grid.TranslateToCell(2048, 1856).empty);
			Assert.Equal(0, EquipedHouseholdItemManager.instance.GetPlacedItemsCount());
			Assert.Equal(2000, Model.houseHold.BankBalance);
			Assert.Equal(2000, ServerHousehold.BankBalance);
			Assert.Empty(ServerHousehold.PlacedItems);
			Assert.Contains(ServerHousehold.Sales, s => s.ItemId == 410014 && s.Price == 1200);
			Assert.DoesNotContain(410014L, ServerHousehold.OwnedItems);
			Assert.DoesNotContain(410014L, Model.Player.OwnedItems);
		}

		[Fact]
		public void BuyingAnotherHouseRebuildsTheHouseFromItsLayout()
		{
			EnterHouse(20200);
			Buy("Pets", 470002);
			// Counting indoor cells before and after shows that the grid was rebuilt from the
			// ranch layout.
			int capeIndoorCells = Grid.GetCells(c => c.floorType == (int)TileGrid.FloorType.INSIDE).Length;

			Run("tap StoreButton");
			Run("tap RealEstateButton");
			Run("tap RanchButton");
			Assert.Contains("15000 coins", Show());
			Run("tap RightButton");
			PlayerHost.Wait(0.5f);

			Assert.Equal(1, Model.houseHold.HouseType);
			Assert.Equal(1, ServerHousehold.HouseType);
			// 5000 is 20200 less 15000 for the ranch and 200 for the pet bought above.
			Assert.Equal(5000, Model.houseHold.BankBalance);
			Assert.Contains(510001L, ServerHousehold.OwnedItems);
			int ranchIndoorCells = Grid.GetCells(c => c.floorType == (int)TileGrid.FloorType.INSIDE).Length;
			Assert.True(ranchIndoorCells > 0);
			Assert.NotEqual(capeIndoorCells, ranchIndoorCells);
			Assert.NotNull(GameObject.Find("House Architecture/Walls"));
			// the fish goes into the new house's items
			Assert.NotNull(GameObject.Find("House Architecture/Items/fish"));
			Assert.Contains("panel: Panels -> (none)", Show());
		}

		[Fact]
		public void AValidCodeGivesItsItemOnceAndOtherCodesGetTheirPopups()
		{
			EnterHouse(0);
			Run("tap StoreButton");
			Run("tap HouseholdButton");
			Run("tap Redeem");

			// The redeemed bed costs nothing, so the balance is still 0 after it is placed.
			Run("type CodeEntry freebed");
			Run("tap RedeemButton");
			PlayerHost.Wait(0.1f);

			Assert.Contains("Your code has been redeemed for your gift.", Show());
			Assert.NotNull(Bed);
			Assert.Contains(410014L, ServerHousehold.OwnedItems);
			Run("tap CenterButton");
			Run("touch " + FreeSpot);
			Run("tap ExitButton");
			PlayerHost.Wait(0.1f);
			Assert.Equal(0, Model.houseHold.BankBalance);
			Assert.Single(ServerHousehold.PlacedItems);

			Run("tap StoreButton");
			Run("tap HouseholdButton");
			Run("tap Redeem");
			// The upper-case entry is taken as the same code and gets the already-used popup.
			Run("type CodeEntry FREEBED");
			Run("tap RedeemButton");
			PlayerHost.Wait(0.1f);
			Assert.Contains("You have already used this code, or already have the item.", Show());

			Run("tap CenterButton");
			Run("type CodeEntry NOSUCHCODE");
			Run("tap RedeemButton");
			PlayerHost.Wait(0.1f);
			Assert.Contains("You have entered an invalid redemption code.", Show());
			// Neither later code adds an item; exactly one placed item remains.
			Assert.Single(ServerHousehold.PlacedItems);
		}

		[Fact]
		public void AHouseOverTheItemLimitRefusesAPlaceableItemAndLeadsToEditMode()
		{
			// MAX_ITEM_COUNT is static and outlives this test, so it is saved here and restored in
			// finally.
			int limit = Settings.MAX_ITEM_COUNT;
			try
			{
				EnterHouse(5000);
				Buy("Furniture", 410014);
				Run("touch " + FreeSpot);
				Run("tap ExitButton");
				// With one bed placed, a limit of 0 puts the house over it.
				Settings.MAX_ITEM_COUNT = 0;

				Buy("Furniture", 410021);

				Assert.Contains("panel: Panels -> ItemLimitIntroPanel", Show());
				// 3800 is 5000 less the bed's 1200: the refused item 410021 is not charged.
				Assert.Equal(3800, Model.houseHold.BankBalance);
				Run("tap DoneButton");
				string shown = Show();
				// 1/0 pairs the one placed item with the limit of 0, so one item must be sold.
				Assert.Contains("OverItemLimitPanel/ItemCount: 1/0", shown);
				Assert.Contains("TOO MANY ITEMS", shown);
				Assert.Contains("You'll need to sell 1 of the items", shown);
				Run("tap EditModeButton");
				Assert.Contains("EditMode(Clone)/ExitButton: Exit Edit Mode", Show());
			}
			finally
			{
				Settings.MAX_ITEM_COUNT = limit;
			}
		}

		[Fact]
		public void ASeedPacketDroppedOnAnEmptyPlotPlantsItAndIsUsedUp()
		{
			EnterHouse(1000);
			Buy("Outdoor", 410156);
			Run("touch " + FreeSpot);
			Run("tap ExitButton");
			PlayerHost.Wait(0.1f);
			// the free camera takes over the view, as a pan does
			Run("drag 480 320 481 320");
			PlayerHost.Wait(0.2f);

			Buy("Outdoor", 410160);
			Camera cam2 = GameObject.Find("HouseGame").GetComponent<HouseGame>().cam2;
			GameObject plot = GameObject.Find("House Architecture/Items/AFItem_Outdoor_Garden_Four_Plot/3");
			// Aims 32 units above plot 3 through cam2, so a hold that starts and ends on the same
			// point drops the seed packet onto that plot.
			Vector3 p = cam2.WorldToScreenPoint(plot.transform.position + new Vector3(0, 32, 0));
			Run("hold " + p.x + " " + p.y + " " + p.x + " " + p.y);
			PlayerHost.Wait(0.1f);

			Assert.Equal(GardenPlot.State.Planted, plot.GetComponent<GardenPlot>().PlotState);
			Assert.Null(GameObject.Find("House Architecture/Items/AFItem_Seed_Carrot"));
			// 1000 less 400 for the garden plot and 10 for the seed packet.
			Assert.Equal(1000 - 400 - 10, Model.houseHold.BankBalance);
			// The server keeps one garden record at position 3, typed as carrot.
			Assert.Equal(PlantSeedType.CARROT.typeID, Assert.Single(ServerHousehold.GardenPlots, g => g.Position == 3).PlotType);
			Assert.Single(ServerHousehold.PlacedItems);
		}

		[Fact]
		public void TheCurrentCharactersModelHoldsTheBoughtClothing()
		{
			EnterHouse(1000);

			Buy("ClothingButton", 20003);

			// The bought clothing is found as a child named accs_m_03 of the character's player
			// object.
			Assert.NotNull(Model.CurrentCharacter.objPlayer.transform.Find("accs_m_03"));
		}

		[Fact]
		public void AnItemTurnedFromAWallIntoAFittingTurnCanLeaveEditMode()
		{
			EnterHouse(1000);
			Buy("Furniture", 410021);
			// This touch leaves the item where it does not fit, so ExitButton stays hidden until
			// one turn makes it fit.
			Run("touch 150 300.7");
			Assert.DoesNotContain("ExitButton", Show());

			Run("tap RotateButton");
			Assert.Equal("", Run("tap ExitButton"));

			Assert.Contains("HUD/ToolBarPanel/StoreButton: Store", Show());
		}
	}
}
