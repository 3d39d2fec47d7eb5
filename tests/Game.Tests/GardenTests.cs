using System;
using BraveBexMobile.WebServices.ReturnObjects.Structs;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A garden bought in the store and put down in the yard; its plot 3 used by the player as a touch on it does.
	// A plant's age runs by the wall clock: time passing is its plot record's planted and watered times moved back.
	public class GardenTests : GameTest
	{
		private const string Popup = "EZGUIController/PopupPanel/";

		private static GlobalDataModel Model
		{
			get { return GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>(); }
		}

		private static GardenPlot Plot
		{
			get { return GameObject.Find("House Architecture/Items/AFItem_Outdoor_Garden_Four_Plot/3").GetComponent<GardenPlot>(); }
		}

		private static ServerHousehold ServerHome
		{
			get { return GameServer.Instance.GetHousehold(GameServer.Instance.GetAccount("gina").HouseholdId); }
		}

		// A new player (gina) in the house with the coins given besides the garden's price, the garden bought and put
		// down in the yard, and a touch on its empty plot 3: the player walks there and the seed choice opens.
		private static void OpenAnEmptyPlot(int coins)
		{
			NewPlayer.EnterHouse("gina");
			Run("tap DoneButton");
			// the controller would still hold the data model of an earlier test
			PlantAndHarvestController.instance.Dispose();
			Model.houseHold.AddToBankBalance(400 + coins);
			foreach (string command in new[] { "tap StoreButton", "tap HouseholdButton", "tap Outdoor", "tap Item410156", "wait 0.5",
				"touch 860 240", "tap ExitButton", "wait 0.5", "touch 811 274", "wait 8" })
			{
				Run(command);
			}
			Assert.Equal("SeedTypeSelectionPanel", UIPanelManager.instance.CurrentPanel.name);
			Assert.Equal(coins, Model.houseHold.BankBalance);
		}

		// A touch on plot 3 from where the player stands beside the garden.
		private static void UseThePlot()
		{
			Run("touch 532 356");
			PlayerHost.Wait(3);
		}

		private static void PlantACarrot()
		{
			Run("tap VegetablesButton");
			Run("tap CarrotPurchaseButton");
			Run("tap RightButton");
			PlayerHost.Wait(0.5f);
		}

		// Time passes for the plant in plot 3; the garden's next check (every 5 seconds) finds its state.
		private static void Age(TimeSpan time)
		{
			GardenPlotData plot = Model.houseHold.gardenPlots.Find(p => p.Position == 3);
			plot.PlantedTime -= time;
			plot.WateredTime -= time;
			PlayerHost.Wait(5.1f);
		}

		private static void GrowACarrot()
		{
			OpenAnEmptyPlot(100);
			PlantACarrot();
			Age(TimeSpan.FromHours(2).Add(TimeSpan.FromSeconds(1)));
			UseThePlot();
			Assert.Equal("HarvestOrSellPanel", UIPanelManager.instance.CurrentPanel.name);
		}

		[Fact]
		public void PlantingTakesTheSeedsPriceAndStartsGrowthOnTheServer()
		{
			OpenAnEmptyPlot(100);

			Run("tap VegetablesButton");
			Run("tap CarrotPurchaseButton");
			string shown = Show();
			Assert.Contains(Popup + "Title: ARE YOU SURE?", shown);
			Assert.Contains("Spend 10 to plant a", shown);
			Run("tap RightButton");
			PlayerHost.Wait(0.5f);

			Assert.Equal(90, Model.houseHold.BankBalance);
			Assert.Equal(GardenPlot.State.Planted, Plot.PlotState);
			GardenPlotData stored = Assert.Single(ServerHome.GardenPlots);
			Assert.Equal(PlantSeedType.CARROT.typeID, stored.PlotType);
			Assert.Equal(3, stored.Position);
			Assert.True(Plot.PlotID > 0);
			UseThePlot();
			Assert.Contains("This Carrot will be finished growing in:\\n\\n1 hours 59 minutes", Show());
		}

		[Fact]
		public void APlantIsGrownAfterItsGrowTimeWiltsAfterItsWiltTimeAndRevivesWithWater()
		{
			OpenAnEmptyPlot(100);
			PlantACarrot();

			Age(TimeSpan.FromHours(1));
			Assert.Equal(GardenPlot.State.Seedling, Plot.PlotState);
			Age(TimeSpan.FromHours(1).Add(TimeSpan.FromSeconds(1)));
			Assert.Equal(GardenPlot.State.Grown, Plot.PlotState);
			Age(TimeSpan.FromDays(1).Subtract(TimeSpan.FromMinutes(1)));
			Assert.Equal(GardenPlot.State.Grown, Plot.PlotState);
			Age(TimeSpan.FromMinutes(1));
			Assert.Equal(GardenPlot.State.VegetableWilted, Plot.PlotState);

			UseThePlot();
			Assert.Equal("VegetableMaintenancePanel", UIPanelManager.instance.CurrentPanel.name);
			Run("tap ReviveCarrotButton");
			PlayerHost.Wait(0.5f);
			Assert.Equal(GardenPlot.State.Grown, Plot.PlotState);
			Assert.InRange((DateTime.UtcNow - Assert.Single(ServerHome.GardenPlots).WateredTime).TotalSeconds, 0, 10);
		}

		[Fact]
		public void HarvestingAddsTheFoodValueAndClearsThePlot()
		{
			GrowACarrot();
			int food = Model.houseHold.FoodSupply;

			Run("tap HarvestCarrotButton");
			PlayerHost.Wait(0.5f);

			Assert.Equal(food + 2, Model.houseHold.FoodSupply);
			Assert.Contains(Popup + "Title: Homegrown Goodness!", Show());
			Assert.Equal(GardenPlot.State.Empty, Plot.PlotState);
			Assert.Equal(0, Assert.Single(ServerHome.GardenPlots).PlotType);
			Assert.Equal(90, Model.houseHold.BankBalance);
		}

		[Fact]
		public void SellingAddsTheSaleValueAndClearsThePlot()
		{
			GrowACarrot();
			int food = Model.houseHold.FoodSupply;

			Run("tap SellCarrotButton");
			PlayerHost.Wait(0.5f);

			Assert.Equal(110, Model.houseHold.BankBalance);
			Assert.Contains(Popup + "Title: SOLD", Show());
			Assert.Equal(GardenPlot.State.Empty, Plot.PlotState);
			Assert.Equal(food, Model.houseHold.FoodSupply);
		}

		[Fact]
		public void PlantingWithoutTheMoneyShowsTheSorryPopupAndChangesNothing()
		{
			OpenAnEmptyPlot(5);

			Run("tap VegetablesButton");
			Run("tap CarrotPurchaseButton");
			PlayerHost.Wait(0.5f);

			string shown = Show();
			Assert.Contains(Popup + "Title: SORRY", shown);
			Assert.Contains("You can't afford to plant this right now.", shown);
			Assert.DoesNotContain("ARE YOU SURE?", shown);
			Assert.Equal(5, Model.houseHold.BankBalance);
			Assert.Equal(GardenPlot.State.Empty, Plot.PlotState);
			Assert.Empty(ServerHome.GardenPlots);
		}
	}
}
