using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HiddenObjectTests : GameTest
	{
		public HiddenObjectTests()
		{
			TimedActionManager.instance.Dispose();
			if (EquipedHouseholdItemManager.hasInstance())
			{
				EquipedHouseholdItemManager.instance.Dispose();
			}
		}

		// A new player in the house with fresh launchers.
		private static void EnterHouse()
		{
			MinigameTests.EnterHouse("Computing");
			HiddenObjectGameLauncher.instance.Dispose();
			AtticGameLauncher.instance.Dispose();
		}

		// Play Now on the instructions, then the four-second countdown.
		private static void PlayNow()
		{
			Run("tap PlayNowButton");
			PlayerHost.Wait(4.1f);
		}

		// The wanted names still listed on the game's label slots.
		private static string[] Wanted(string game)
		{
			Transform names = GameObject.Find(game + "/Names").transform;
			return Enumerable.Range(0, names.childCount).Select(i => names.GetChild(i).GetComponent<SpriteText>().Text)
				.Where(t => !string.IsNullOrEmpty(t)).ToArray();
		}

		private static string Touch(Vector3 screen)
		{
			return Run(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", screen.x, screen.y));
		}

		// Where an unfound item of that name lies on the screen, through the GUI camera the game taps with.
		private static Vector3 ScreenPointOf(string itemName)
		{
			HiddenThing thing = Object.FindObjectsOfType(typeof(HiddenThing)).Cast<HiddenThing>()
				.First(t => t.itemname == itemName && !t.isMaskLayer && !t.isFound());
			Camera gui = GameObject.Find("House GUI/EZGui Camera").GetComponent<Camera>();
			return gui.WorldToScreenPoint(thing.transform.position);
		}

		// Touches the first listed item until none is left listed.
		private static void FindAll(string game)
		{
			for (int i = 0; i < 30 && Wanted(game).Length > 0; i++)
			{
				Touch(ScreenPointOf(Wanted(game)[0]));
			}
		}

		private static string Shown(string path)
		{
			string line = Show().Split('\n').FirstOrDefault(l => l.Contains(path + ": "));
			return line == null ? null : line.Substring(line.IndexOf(path + ": ") + path.Length + 2);
		}

		// The time left the success panel shows, in whole seconds.
		private static int SecondsLeft(string panel)
		{
			return int.Parse(Shown(panel + "/TimeRemaining").Replace(" sec", ""));
		}

		[Fact]
		public void TenFindsEndTheRoundWithTheRulesScoreAndPayCoinsOncePerRewardTimer()
		{
			EnterHouse();
			HiddenObjectGameLauncher.instance.enterModeFromHouse("shed");
			PlayerHost.Wait(0.1f);
			int balance = 0;
			for (int round = 1; round <= 4; round++)
			{
				// A touch on a listed item during the countdown finds nothing, in later rounds too.
				Run("tap PlayNowButton");
				Touch(ScreenPointOf(Wanted("HiddenObjectGame")[0]));
				PlayerHost.Wait(4.1f);
				Assert.Equal(10, Wanted("HiddenObjectGame").Length);
				FindAll("HiddenObjectGame");
				PlayerHost.Wait(2.2f);

				// Ten quick finds at 1250 each and 100 a whole second left; a fiftieth of it in coins for three rounds, then none.
				Assert.Equal("HiddenObjectSuccessPanel", UIPanelManager.instance.CurrentPanel.name);
				int score = 10 * 1250 + 100 * SecondsLeft("HiddenObjectSuccessPanel");
				Assert.Equal(score.ToString(), Shown("HiddenObjectSuccessPanel/TotalScore"));
				int coins = round <= 3 ? score / 50 : 0;
				Assert.Equal(coins.ToString(), Shown("HiddenObjectSuccessPanel/CoinsEarned"));
				balance += coins;
				Assert.Equal(balance, NewPlayer.Model.houseHold.BankBalance);
				Run("tap PlayAgainButton");
				Assert.Equal("HiddenObjectInstructionsPanel", UIPanelManager.instance.CurrentPanel.name);
			}
			Assert.Equal(0, PlayerHost.ErrorCount);
		}

		[Fact]
		public void ATapOnAnUnlistedItemOrWhilePausedFindsNothing()
		{
			EnterHouse();
			HiddenObjectGameLauncher.instance.enterModeFromHouse("shed");
			PlayerHost.Wait(0.1f);
			PlayNow();
			string[] wanted = Wanted("HiddenObjectGame");
			string unlisted = Object.FindObjectsOfType(typeof(HiddenThing)).Cast<HiddenThing>()
				.First(t => !t.isMaskLayer && !wanted.Contains(t.itemname)).itemname;

			Touch(ScreenPointOf(unlisted));
			Run("tap PauseButton");
			Touch(ScreenPointOf(wanted[0]));
			Run("tap ResumeButton");
			PlayerHost.Wait(0.1f);

			Assert.Equal(wanted, Wanted("HiddenObjectGame"));
			Assert.Equal("0", Shown("HiddenObjectGame/TopBar/Contents/ScoreText"));
			Touch(ScreenPointOf(wanted[0]));
			Assert.Equal(9, Wanted("HiddenObjectGame").Length);
		}

		[Fact]
		public void AnAtticRoundHandsItsScoreAndItemsToTheAppraisalWhichEndsOnTheSuccessPanel()
		{
			EnterHouse();
			AtticGameLauncher.instance.enterModeFromHouse();
			PlayerHost.Wait(0.1f);
			PlayNow();
			string[] found = Wanted("AtticGame");
			FindAll("AtticGame");
			PlayerHost.Wait(2.2f);
			Assert.Equal("AtticSuccessPanel", UIPanelManager.instance.CurrentPanel.name);
			string atticScore = Shown("AtticSuccessPanel/TotalScore");

			Run("tap PlayAgainButton");
			PlayerHost.Wait(0.1f);
			Assert.Equal("AppraisalInstructionsPanel", UIPanelManager.instance.CurrentPanel.name);
			Assert.Equal(atticScore, Shown("AppraisalGame/TopBar/ScoreText"));
			Run("tap PlayNowButton");
			PlayerHost.Wait(0.1f);
			HiddenAtticThing[] slots = GameObject.Find("AppraisalGame/Slots").GetComponentsInChildren<HiddenAtticThing>();
			Assert.Equal(found.OrderBy(n => n), slots.Select(t => t.itemname).OrderBy(n => n));

			// Cheapest to dearest, 500 each, then 100 a whole second left.
			Camera gui = GameObject.Find("House GUI/EZGui Camera").GetComponent<Camera>();
			foreach (HiddenAtticThing slot in slots.OrderBy(t => t.price).ToArray())
			{
				Touch(gui.WorldToScreenPoint(slot.transform.position));
			}
			PlayerHost.Frame();
			Assert.Equal("AppraisalSuccessPanel", UIPanelManager.instance.CurrentPanel.name);
			string[] clock = Shown("AppraisalGame/TopBar/TimeText").Split(':');
			int secondsLeft = int.Parse(clock[0]) * 60 + int.Parse(clock[1]);
			Assert.Equal((int.Parse(atticScore) + 10 * 500 + 100 * secondsLeft).ToString(), Shown("AppraisalSuccessPanel/TotalScore"));
			Assert.Equal(0, PlayerHost.ErrorCount);
		}
	}
}
