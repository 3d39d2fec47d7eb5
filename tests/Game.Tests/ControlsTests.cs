/*
 * Tests of in-house controls: walking, flying the camera, cleaning dirt, using and buying
 * household items, cooking, the lemonade stand, the metal detector and fire disasters. Every test
 * enters the Computing house and acts through Run commands, "tap name" for buttons and "touch x y"
 * for screen points. Screen points come from Camera.main.WorldToScreenPoint applied to item
 * positions. Time is advanced with PlayerHost, and the results are read from the player's model,
 * scene objects and the shown screen.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ControlsTests : GameTest
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this runs before every test and disposes
		/// the managers left from the previous one. EquipedHouseholdItemManager is disposed only
		/// when hasInstance reports that one exists.
		/// </summary>
		public ControlsTests()
		{
			TimedActionManager.instance.Dispose();
			if (EquipedHouseholdItemManager.hasInstance())
			{
				EquipedHouseholdItemManager.instance.Dispose();
			}
			MetalDetectorManager.dispose();
		}

		private static GlobalDataModel Model
		{
			get { return NewPlayer.Model; }
		}

		// Buys a household item the way the store does: toolbar store, household list, category, item.
		private static void Buy(string category, long uid)
		{
			Run("tap StoreButton");
			Run("tap HouseholdButton");
			Run("tap " + category);
			Assert.Equal("", Run("tap Item" + uid));
			PlayerHost.Wait(0.1f);
		}

		private static GameObject Item(string name)
		{
			return GameObject.Find("House Architecture/Items/" + name);
		}

		private static Grid Grid
		{
			get { return GameObject.Find("House Architecture").GetComponent<Grid>(); }
		}

		private static Transform Player
		{
			get { return GameObject.Find("HouseControls/Player").transform; }
		}

		private static void Touch(Vector3 screen)
		{
			// The invariant culture keeps the decimal point, for example "touch 629 415.8",
			// whatever the machine's locale.
			Run(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", screen.x, screen.y));
		}

		[Fact]
		public void ATapOnTheGroundWalksTheCurrentCharacterToThatCell()
		{
			MinigameTests.EnterHouse("Computing");
			Assert.Equal(new Vector3(2144, 0, 2080), Player.position);

			// This touch moves the player 192 along x, from 2144 to 2336, with z unchanged at
			// 2080.
			Run("touch 629 415.8");
			PlayerHost.Wait(1);

			Assert.Equal(new Vector3(2336, 0, 2080), Player.position);
			// Assert.Same requires the cell under the player to be the very cell object the grid
			// gives for the target point.
			Assert.Same(Grid.TranslateToCell(2336, 2080), Grid.TranslateToCell(Player.position.x, Player.position.z));
		}

		[Fact]
		public void FlyingTheHouseCameraToAPointCentresItThereAndTellsOfTheArrivalOnce()
		{
			MinigameTests.EnterHouse("Computing");
			HouseGame house = GameObject.Find("HouseGame").GetComponent<HouseGame>();

			// The first flight has no listener and must log no error. The second counts arrivals
			// and must raise the event exactly once within 0.2 s.
			house.FlyCameraTo(new Vector3(1500, 0, 2500));
			PlayerHost.Wait(0.2f);
			Assert.True(house.cam2.enabled);
			Assert.Equal(new Vector3(1500, 0, 2500), house.cam2FocusXform.position);
			Assert.Equal(0, PlayerHost.ErrorCount);

			int arrivals = 0;
			house.flyCameraArrivedAtGoal += delegate { arrivals++; };
			house.FlyCameraTo(new Vector3(2000, 0, 2200));
			PlayerHost.Wait(0.2f);
			Assert.Equal(new Vector3(2000, 0, 2200), house.cam2FocusXform.position);
			Assert.Equal(1, arrivals);
		}

		[Fact]
		public void ADirtPileCleanedLeavesTheGridAndTheScene()
		{
			MinigameTests.EnterHouse("Computing");
			Transform items = GameObject.Find("House Architecture/Items").transform;
			// Children are recorded before the cleanliness drop, so the one new child after a
			// frame is the dirt pile. If no new child appears, First throws.
			Transform[] before = Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i)).ToArray();
			NewPlayer.Model.houseHold.AddCleanliness(-2);
			PlayerHost.Frame();
			GameObject pile = Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i))
				.First(t => !before.Contains(t)).gameObject;
			Cell cell = Grid.TranslateToCell(pile.transform.position.x, pile.transform.position.z);
			Assert.False(cell.empty);

			Touch(Camera.main.WorldToScreenPoint(pile.transform.position));
			PlayerHost.Wait(30);

			// The pile is compared with == null, which is how destroyed Unity objects are
			// detected.
			Assert.True(pile == null);
			Assert.True(cell.empty);
			Assert.Equal(0, PlayerHost.ErrorCount);
		}

		[Fact]
		public void UsingAnItemGivesTheCharacterItsBonus()
		{
			MinigameTests.EnterHouse("Computing");
			Model.houseHold.AddToBankBalance(1000);
			PlayerHost.Wait(0.1f);
			Buy("Electronics", 410026);
			int before = Model.CurrentCharacter.UnadjPositivesForDB;

			// The touch aims at a point 40 units above the TV's position; the bonus is seen as
			// UnadjPositivesForDB rising by exactly 1.
			Touch(Camera.main.WorldToScreenPoint(Item("AFItem_Electronics_Flat_Screen_TV").transform.position + new Vector3(0, 40, 0)));
			PlayerHost.Wait(8);

			Assert.Equal(before + 1, Model.CurrentCharacter.UnadjPositivesForDB);
			Assert.Equal(0, PlayerHost.ErrorCount);
		}

		[Fact]
		public void CookingWithNoFoodShowsTheCupboardIsBare()
		{
			MinigameTests.EnterHouse("Computing");
			Model.houseHold.AddToBankBalance(2000);
			PlayerHost.Wait(0.1f);
			Buy("Appliances", 410031);
			Buy("Appliances", 410030);

			Touch(Camera.main.WorldToScreenPoint(Item("AFItem_Appliances_Fridge").transform.position + new Vector3(0, 150, 0)));
			PlayerHost.Wait(8);
			Assert.Equal("OpenFridgePanel", UIPanelManager.instance.CurrentPanel.name);
			// Starting with no food is what makes the cook button report an empty cupboard.
			Assert.Equal(0, Model.houseHold.FoodSupply);

			Run("tap CookButton");
			Assert.Contains("The Cupboard is Bare!", Run("show"));
		}

		[Fact]
		public void AChildAtTheLemonadeStandSellsALemonForTenCoins()
		{
			MinigameTests.EnterHouse("Computing");
			// Dating and then the stork add a child to the household. At most four NextCharacter
			// taps are then made to select it.
			Run("tap StatsButton");
			Run("tap DatingButton");
			PlayerHost.Wait(1);
			Run("tap SelectButton1");
			PlayerHost.Wait(1);
			Run("tap StatsButton");
			Run("tap StorkButton");
			PlayerHost.Wait(1);
			Run("tap CenterButton");
			Model.houseHold.AddLemons(2);
			int balance = Model.houseHold.BankBalance;
			for (int i = 0; i < 4 && !(Model.CurrentCharacter is ChildCharacter); i++)
			{
				Run("tap NextCharacterButton");
			}
			Assert.IsType<ChildCharacter>(Model.CurrentCharacter);

			Touch(Camera.main.WorldToScreenPoint(GameObject.Find("AFItem_Outdoor_Lemonade_Stand").transform.position));
			// Polls every 0.1 s for up to 60 s, stopping as soon as a lemon is used. The sale must
			// use one lemon and add 10 coins.
			for (int i = 0; i < 600 && Model.houseHold.LemonSupply == 2; i++)
			{
				PlayerHost.Wait(0.1f);
			}

			Assert.Equal(1, Model.houseHold.LemonSupply);
			Assert.Equal(balance + 10, Model.houseHold.BankBalance);
		}

		[Fact]
		public void ABoughtMetalDetectorsGateStartsTheHuntWhoseMeterRisesNearTheTreasureThatPaysItsReward()
		{
			MinigameTests.EnterHouse("Computing");
			Model.houseHold.AddToBankBalance(300);
			PlayerHost.Wait(0.1f);
			Buy("Outdoor", 410048);
			int balance = Model.houseHold.BankBalance;
			CharacterControls controls = Model.CurrentCharacter.playerControls;
			Run("tap MinigamesButton");
			Run("tap MetalDetector");
			Assert.Equal("", Run("tap WatchAdButton"));
			PlayerHost.Frame();
			MetalDetectorManager detector = MetalDetectorManager.instance;
			// Reflection reads the detector's private field "position" as the treasure spot. If
			// the field is missing, GetField gives null and the test throws.
			Vector3 treasure = (Vector3)typeof(MetalDetectorManager).GetField("position",
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(detector);
			GameObject[] bars = detector.metalDetectorUI.bars;
			Assert.Equal("ToolBarPanel", detector.metalDetectorUI.transform.parent.name);

			int last = -1;
			// The character jumps 600, 300, 200 and then 0 units east of the treasure, with one
			// frame each. The lit bar count must rise at every step and reach 4 on the spot.
			foreach (float offset in new[] { 600f, 300f, 200f, 0f })
			{
				controls.MakeJump(treasure + new Vector3(offset, 0, 0));
				PlayerHost.Frame();
				int lit = bars.Count(b => b.activeSelf);
				Assert.True(lit > last);
				last = lit;
			}
			Assert.Equal(4, last);

			GameObject chest = Item("AFItem_Outdoor_Buried_Treasure");
			Touch(Camera.main.WorldToScreenPoint(chest.transform.position));
			PlayerHost.Wait(10);

			Assert.True(chest == null);
			Assert.False(detector.metalDetectorModeOn);
			// Digging up the chest removes it, ends the detector mode and pays 50.
			Assert.Equal(balance + 50, Model.houseHold.BankBalance);
		}

		[Fact]
		public void TouchingABurntStoveWithAnEmptyCupboardShowsTheDisaster()
		{
			MinigameTests.EnterHouse("Computing");
			Model.houseHold.AddToBankBalance(600);
			PlayerHost.Wait(0.1f);
			Buy("Appliances", 410030);
			// A fire is forced and its prompt dismissed with IgnoreButton. The stove touch must
			// then show the fire popup, not the empty-cupboard message.
			DisasterManager.instance.DebugCauseDisaster(DisasterType.FIRE);
			PlayerHost.Wait(0.5f);
			Run("tap IgnoreButton");

			Touch(Camera.main.WorldToScreenPoint(Item("AFItem_Appliances_Stove").transform.position + new Vector3(0, 40, 0)));
			PlayerHost.Wait(8);

			string screen = Show();
			Assert.Contains("DisasterPopupPanel/PopupLabel: Fire!", screen);
			Assert.DoesNotContain("The Cupboard is Bare!", screen);
		}
	}
}
