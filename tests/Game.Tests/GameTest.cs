using System;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Every test starts from a reset host and server, booted at the Loading level.
	public abstract class GameTest
	{
		protected GameTest()
		{
			GameServer.Reset();
			AFUIPanelLoader.instance.Dispose();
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
