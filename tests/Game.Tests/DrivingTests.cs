using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class DrivingTests : GameTest
	{
		private readonly ITestOutputHelper _out;

		public DrivingTests(ITestOutputHelper output)
		{
			_out = output;
			TimedActionManager.instance.Dispose();
			if (EquipedHouseholdItemManager.hasInstance())
			{
				EquipedHouseholdItemManager.instance.Dispose();
			}
		}

		[Fact]
		public void Explore()
		{
			MinigameTests.EnterHouse("Computing");
			DrivingGameLauncher.instance.Dispose();
			ItemStateManager.instance.Dispose();
			DrivingGameLauncher.instance.HandleVehicleClickAction("car", 430002);
			PlayerHost.Frame(); PlayerHost.Frame(); PlayerHost.Frame();
			_out.WriteLine(Show());
			_out.WriteLine(Run("tap PlayNowButton"));
			_out.WriteLine(Show());
			_out.WriteLine(Run("tap SuperMarketButton"));
			PlayerHost.Wait(5);
			_out.WriteLine(Show());
			foreach (var o in Object.FindObjectsOfType<ScrollingRoadObstacleObject>())
				_out.WriteLine(o.name + " " + o.transform.localPosition + " hidden " + o.Hidden + " " + o.gameObject.activeSelf);
			var v = Object.FindObjectOfType<VehicleController>();
			_out.WriteLine("car " + v.transform.localPosition + " " + v.transform.position);
		}
	}
}
