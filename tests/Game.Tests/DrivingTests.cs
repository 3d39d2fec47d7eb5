using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DrivingTests : GameTest
	{
		private const long CAR = 430002;
		// The four lanes' heights on the screen, top to bottom.
		private static readonly float[] Lanes = { 240, 180, 120, 60 };

		public DrivingTests()
		{
			TimedActionManager.instance.Dispose();
			if (EquipedHouseholdItemManager.hasInstance())
			{
				EquipedHouseholdItemManager.instance.Dispose();
			}
		}

		// A new player in the house with fresh driving singletons, the car launched as the gate launches it and Play Now tapped.
		private static void LaunchCar()
		{
			MinigameTests.EnterHouse("Computing");
			DrivingGameLauncher.instance.Dispose();
			ItemStateManager.instance.Dispose();
			OpenCar();
		}

		private static void OpenCar()
		{
			DrivingGameLauncher.instance.HandleVehicleClickAction("car", CAR);
			PlayerHost.Frame();
			PlayerHost.Frame();
			PlayerHost.Frame();
			Assert.Equal("DrivingInstructionsPanel", UIPanelManager.instance.CurrentPanel.name);
			Run("tap PlayNowButton");
			Assert.Equal("ChooseDrivingDestinationPanel", UIPanelManager.instance.CurrentPanel.name);
		}

		private static VehicleController Car
		{
			get { return Object.FindObjectOfType<VehicleController>(); }
		}

		// The obstacles on the road ahead of the car, nearest first.
		private static ScrollingRoadObstacleObject[] ObstaclesAhead()
		{
			VehicleController car = Car;
			return Object.FindObjectsOfType(typeof(ScrollingRoadObstacleObject)).Cast<ScrollingRoadObstacleObject>()
				.Where(o => !o.Hidden && o.x + o.width > car.transform.localPosition.x).OrderBy(o => o.x).ToArray();
		}

		private static void Touch(float x, float y)
		{
			Run(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", x, y));
		}

		// Touches the road every tenth of a second, toward the lane the choice gives, until a panel comes in;
		// gives the last number the green floating text showed (the time bonus at the store).
		private static string Drive(System.Func<float> lane, float x)
		{
			string lastGreen = null;
			for (int i = 0; i < 1500 && UIPanelManager.instance.CurrentPanel == null; i++)
			{
				Touch(x, lane());
				PlayerHost.Wait(0.1f);
				Transform green = GameObject.Find("DrivingGame/HUD/FloatingTextGreen").transform;
				if (green.childCount > 0)
				{
					lastGreen = green.GetChild(green.childCount - 1).GetComponent<SpriteText>().Text;
				}
			}
			return lastGreen;
		}

		[Fact]
		public void ADriveThatMeetsThreeObstaclesFailsAndUsesOneFuel()
		{
			LaunchCar();
			Assert.Equal(5, ItemStateManager.instance.GetAvailableFuelForVehicleUID(CAR));

			Run("tap GymButton");
			Assert.Equal(4, ItemStateManager.instance.GetAvailableFuelForVehicleUID(CAR));
			PlayerHost.Wait(4.1f);
			// Into the lane of the nearest obstacle ahead.
			Drive(() =>
			{
				ScrollingRoadObstacleObject next = ObstaclesAhead().FirstOrDefault();
				return next == null ? 180 : next.transform.position.y + 320;
			}, 100);

			Assert.Equal("DrivingFailurePanel", UIPanelManager.instance.CurrentPanel.name);
			Assert.Equal(3, Object.FindObjectsOfType(typeof(LifeIcon)).Cast<LifeIcon>().Count(l => l.GetComponent<PackedSprite>().CurAnimName == "lost"));
			Assert.Equal(0, PlayerHost.ErrorCount);
		}

		[Fact]
		public void ADriveThatReachesTheStoreSucceedsWithTheRulesScore()
		{
			LaunchCar();
			Run("tap SuperMarketButton");
			PlayerHost.Wait(4.1f);
			// Fast, in a lane with no obstacle near ahead, staying in the current one while it is clear.
			string timeShown = Drive(() =>
			{
				float carX = Car.transform.localPosition.x;
				ScrollingRoadObstacleObject[] ahead = ObstaclesAhead().Where(o => o.x < carX + 500).ToArray();
				float current = Car.transform.localPosition.y + 320;
				return new[] { current }.Concat(Lanes)
					.First(l => ahead.All(o => Mathf.Abs(o.transform.position.y + 320 - l) > 30));
			}, 600);

			// 500 a safety point, -1000 a crash, 100 a second left (the bonus shown as the car arrives), never below 0.
			Assert.Equal("DrivingSuccessPanel", UIPanelManager.instance.CurrentPanel.name);
			int points = int.Parse(GameObject.Find("DrivingGame/HUD/SafetyPointsText").GetComponent<SpriteText>().Text);
			int hits = Object.FindObjectsOfType(typeof(LifeIcon)).Cast<LifeIcon>().Count(l => l.GetComponent<PackedSprite>().CurAnimName == "lost");
			int timeBonus = int.Parse(timeShown);
			Assert.InRange(timeBonus, 1, 8600);
			Assert.Contains("DrivingSuccessPanel/TotalScore: " + System.Math.Max(0, 500 * points - 1000 * hits + timeBonus) + "\n", Show());
			Assert.Contains("DrivingSuccessPanel/SafetyPoints: " + points + "\n", Show());
			Assert.Equal(0, PlayerHost.ErrorCount);
		}

		[Fact]
		public void WithNoFuelLeftTheNeedGasPanelOpensAndBuyingFillsTheTankFor50Coins()
		{
			LaunchCar();
			ItemStateManager.instance.SetAvailableFuelForVehicleUID(CAR, 1);
			Run("tap GymButton");
			Assert.Equal(0, ItemStateManager.instance.GetAvailableFuelForVehicleUID(CAR));

			// Back to the house and out again: the empty tank sends a destination to the need-gas panel.
			PlayerHost.Wait(4.1f);
			Run("tap PauseButton");
			Run("tap QuitButton");
			Run("tap RightButton");
			PlayerHost.Wait(0.2f);
			OpenCar();
			Run("tap GymButton");
			Assert.Equal("DrivingNeedGasPanel", UIPanelManager.instance.CurrentPanel.name);

			Run("tap BuyGasButton");
			Assert.Contains("EZGUIController/PopupPanel/Title: INSUFFICIENT FUNDS", Show());
			Assert.Equal(0, ItemStateManager.instance.GetAvailableFuelForVehicleUID(CAR));
			Run("tap CenterButton");

			NewPlayer.Model.houseHold.AddToBankBalance(120);
			Run("tap BuyGasButton");
			Assert.Equal(5, ItemStateManager.instance.GetAvailableFuelForVehicleUID(CAR));
			Assert.Equal(70, NewPlayer.Model.houseHold.BankBalance);
			Assert.Equal("ChooseDrivingDestinationPanel", UIPanelManager.instance.CurrentPanel.name);
			Assert.Equal(0, PlayerHost.ErrorCount);
		}
	}
}
