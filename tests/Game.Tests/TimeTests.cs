/*
 * Exercises timed actions, login coins, insurance payments, work shifts and weather for a new
 * player "tina", checking the client model, the HUD, the career screens and the actions the server
 * household stores. Helpers fetch an action by type and object id, open the career gate, or work
 * one shift through the minigame list. Times are in milliseconds since the Unix epoch, the scale
 * of lastTimeUsed, so tests move an action back by multiples of Hour or Day from Now and then wait
 * just over 5 seconds for a check to run.
 */
using System;
using BraveBexMobile.WebServices.ReturnObjects.Structs;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Timed actions (due by the wall clock, checked every 5 seconds of game time), work shifts and promotions.
	// A wait is made to have passed by moving the action's last use back, as time away would.
	public class TimeTests : GameTest
	{
		/// <summary>
		/// Milliseconds in an hour; Day is 86400000.
		/// </summary>
		private const double Hour = 3600000;
		private const double Day = 24 * Hour;

		private static GlobalDataModel Model
		{
			get { return GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>(); }
		}

		private static double Now
		{
			// Milliseconds since 1970 UTC, the same scale as lastTimeUsed.
			get { return (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds; }
		}

		private static ServerHousehold ServerHome
		{
			get { return GameServer.Instance.GetHousehold(GameServer.Instance.GetAccount("tina").HouseholdId); }
		}

		// A new player (tina, computing) in the house, the tutorial closed.
		private static void EnterHouse()
		{
			NewPlayer.EnterHouse("tina");
			Run("tap DoneButton");
		}

		private static TimedAction Action(TimedActionType type, string objectId = "default")
		{
			return TimedActionManager.instance.getAction(type, objectId);
		}

		// The career game's gate as the minigame list opens it: what it shows, then closed.
		private static string CareerGate()
		{
			Run("tap MinigamesButton");
			Run("tap CareerGame");
			string shown = Show();
			Run("tap CloseButton");
			return shown;
		}

		// One shift: the career game from the minigame list, played and left with "No Thanks".
		private static void WorkAShift()
		{
			Run("tap MinigamesButton");
			Run("tap CareerGame");
			Assert.Equal("", Run("tap PlayNow"));
			Run("tap NoThanksButton");
			PlayerHost.Wait(0.5f);
		}

		private static void EndTheWaitForWork()
		{
			// Four hours and one second back is one second past the 14400000 ms wait after a
			// shift, so canWork turns true.
			Action(TimedActionType.WAITING_TO_WORK, "Player").lastTimeUsed = Now - 4 * Hour - 1000;
		}

		[Fact]
		public void ATimedActionFiresOnlyAfterEachWaitTakingItsValueForEachWaitPassedAndTellsTheServer()
		{
			EnterHouse();
			int energy = Model.Player.UnadjEnergyForDB;
			TimedAction decay = Action(TimedActionType.ENERGY_DEGRADE);

			// 59 minutes ago is still inside the hour, so the 5.1 second wait leaves energy
			// unchanged.
			decay.lastTimeUsed = Now - Hour + 60000;
			PlayerHost.Wait(5.1f);
			Assert.Equal(energy, Model.Player.UnadjEnergyForDB);

			// 2.5 hours covers two whole waits, so energy drops by 2 and lastTimeUsed moves up to
			// within 10 seconds of now.
			decay.lastTimeUsed = Now - 2.5 * Hour;
			PlayerHost.Wait(5.1f);
			Assert.Equal(energy - 2, Model.Player.UnadjEnergyForDB);
			Assert.InRange(Now - decay.lastTimeUsed, 0, 10000);

			// the next wait over, it fires again
			decay.lastTimeUsed -= Hour;
			PlayerHost.Wait(5.1f);
			Assert.Equal(energy - 3, Model.Player.UnadjEnergyForDB);

			// The extra ten seconds give the game time to store the action on the server, whose
			// LastUsed must then be within 20 seconds.
			PlayerHost.Wait(10.1f);
			TimedActionData stored = ServerHome.TimedActions.Find(t => t.ActionType == TimedActionType.ENERGY_DEGRADE.id && t.ObjectID == "default");
			Assert.InRange((DateTime.UtcNow - stored.LastUsed).TotalSeconds, 0, 20);
		}

		[Fact]
		public void LoginCoinsArriveOncePerWaitHoweverLongThePlayerWasAway()
		{
			EnterHouse();
			Assert.Equal(0, Model.houseHold.BankBalance);

			// Three days and one second away still pays 50 only once; a further ten seconds adds
			// nothing.
			Action(TimedActionType.GIVE_LOGIN_COINS).lastTimeUsed = Now - 3 * Day - 1000;
			PlayerHost.Wait(5.1f);
			Assert.Equal(50, Model.houseHold.BankBalance);
			Assert.Contains("HUD/TopBar/Coins: 50\n", Show());

			PlayerHost.Wait(10.1f);
			Assert.Equal(50, Model.houseHold.BankBalance);
		}

		[Fact]
		public void AnInsurancePaymentLoadedAtLoginIsTakenFromTheBankOncePerPolicyInterval()
		{
			EnterHouse();
			Model.houseHold.AddToBankBalance(500);
			Run("tap StatsButton");
			Run("tap InsuranceButton");
			Run("tap homeInsurance");
			Run("tap BuyButton");
			PlayerHost.Wait(11);
			// 440 is 500 less one 60 payment taken after buying the policy.
			Assert.Equal(440, Model.houseHold.BankBalance);

			// six days away, then back
			Model.StartOver();
			PlayerHost.Wait(3);
			TimedActionData payment = ServerHome.TimedActions.Find(t => t.ActionType == TimedActionType.PAY_INSURANCE.id);
			Assert.Equal("480004", payment.ObjectID);
			// Moving the server's LastUsed back six days before the new login leaves the loaded
			// payment not yet due, so the balance stays 440.
			payment.LastUsed = payment.LastUsed.AddDays(-6);
			Model.Login("tina", "secret", error => LoadManager.Instance.Load(LoadManager.LoadState.LOAD_STATE_PLAY_GAME));
			PlayerHost.Wait(4);
			Assert.Equal("HouseGame", Application.loadedLevelName);
			Assert.Equal(440, Model.houseHold.BankBalance);

			// the seventh day
			Action(TimedActionType.PAY_INSURANCE, "480004").lastTimeUsed -= Day;
			PlayerHost.Wait(5.1f);
			Assert.Equal(380, Model.houseHold.BankBalance);
			PlayerHost.Wait(5.1f);
			Assert.Equal(380, Model.houseHold.BankBalance);
		}

		[Fact]
		public void AWorkerCannotWorkAgainUntilTheWaitAfterAShiftIsOver()
		{
			EnterHouse();
			Assert.Contains("CareerAvailable/money_panel/txt_salary: 10", CareerGate());

			WorkAShift();

			Assert.False(Model.Player.canWork);
			string shown = CareerGate();
			// Right after a shift about 3:59:5x remains; moving the wait three hours back leaves
			// 59:5x, and canWork stays false until the full wait is over.
			Assert.Contains("CareerLocked/timer_panel/txt_timer: 3:59:5", shown);
			Assert.DoesNotContain("PlayNow", shown);
			Action(TimedActionType.WAITING_TO_WORK, "Player").lastTimeUsed = Now - 3 * Hour;
			Assert.False(Model.Player.canWork);
			Assert.Contains("CareerLocked/timer_panel/txt_timer: 59:5", CareerGate());

			EndTheWaitForWork();
			Assert.True(Model.Player.canWork);
			Assert.Contains("CareerAvailable/PlayNow: Play Now", CareerGate());
		}

		[Fact]
		public void AShiftPaysThePositionsRateAndThePromotionComesAtThePositionsRequiredCount()
		{
			EnterHouse();
			Assert.Equal(1, Model.Player.PositionId);
			// The first position pays 10 a shift and needs 2 shifts: 10, then 20 with a promotion
			// to position 2 at rate 15, so the third shift brings 35.
			Assert.Equal(2, Model.Player.Position.promotionRequirement);

			WorkAShift();
			Assert.Equal(10, Model.houseHold.BankBalance);
			Assert.Equal(1, Model.Player.PositionId);

			EndTheWaitForWork();
			WorkAShift();
			Assert.Equal(20, Model.houseHold.BankBalance);
			Assert.Equal(2, Model.Player.PositionId);
			Assert.Equal(15, Model.Player.Position.rate);

			EndTheWaitForWork();
			WorkAShift();
			Assert.Equal(35, Model.houseHold.BankBalance);
			Assert.Equal(2, Model.Player.PositionId);
		}

		[Fact]
		public void RainInTheWeatherDataBringsRainToTheHouse()
		{
			// The weather file is rewritten before a reboot so the boot reads it; the saved text
			// goes back in finally so later boots read the original.
			string path = System.IO.Path.Combine(PlayerHost.DataRoot, "Services", "weather.xml");
			string saved = System.IO.File.ReadAllText(path);
			try
			{
				System.IO.File.WriteAllText(path, "<Weather condition=\"5\" temperature=\"55\" reachable=\"true\"/>");
				PlayerHost.Boot();
				EnterHouse();

				Assert.Equal(WeatherType.RAIN, Model.weatherManager.currentWeather);
				Assert.Equal(55, Model.weatherManager.currentTemp);
				Assert.NotNull(GameObject.Find("rain(Clone)"));
			}
			finally
			{
				System.IO.File.WriteAllText(path, saved);
			}
		}
	}
}
