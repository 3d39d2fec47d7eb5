using System;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Every test starts from a reset host, server and sign-in service, with the game's own singletons
	// that outlive a level let go, booted at the Loading level.
	public abstract class GameTest
	{
		protected GameTest()
		{
			GameServer.Reset();
			SocialSignIn.Reset();
			AFUIPanelLoader.instance.Dispose();
			TimedActionManager.instance.Dispose();
			GardenPlotManager.Instance.Dispose();
			if (EquipedHouseholdItemManager.hasInstance())
			{
				EquipedHouseholdItemManager.instance.Dispose();
			}
			PlayerHost.Boot();
		}

		protected static string Run(string command)
		{
			return PlayerHost.Run(command);
		}

		protected static string Show()
		{
			return PlayerHost.Run("show");
		}
	}
}
