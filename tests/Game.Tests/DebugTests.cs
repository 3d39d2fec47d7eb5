/*
 * Exercises debug tooling and a few screens through Run command strings and Show, which dumps the
 * visible panels and labels as text for Contains checks. Run answers an empty string when a
 * command works and text beginning with "error" when it does not. Tests that change global statics
 * (the action time override, the log function, the log level) restore them in finally blocks so
 * later tests start as expected.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The debug panel and console, the tutorial and thanks pages, the coin packs, the loading screen.
	public class DebugTests : GameTest
	{
		// An earlier test's house leaves its item manager behind.
		public DebugTests()
		{
			if (EquipedHouseholdItemManager.hasInstance())
				EquipedHouseholdItemManager.instance.Dispose();
		}

		private static Household House()
		{
			return NewPlayer.Model.houseHold;
		}

		/// <summary>
		/// Asserting the tap succeeded makes a missing debug button fail here rather than in a
		/// later step.
		/// </summary>
		private static void OpenDebugPanel()
		{
			NewPlayer.EnterHouse("bex");
			Assert.Equal("", Run("tap DebugButton"));
		}

		[Fact]
		public void TheHudsDebugButtonOpensTheDebugPanelWithTheVersionAndPageOne()
		{
			NewPlayer.EnterHouse("bex");
			HUDController hud = GameObject.Find("House GUI/EZGui Camera/Screen Placement/HUD").GetComponent<HUDController>();
			// With the override off the button is hidden, so a tap on it is answered with an
			// error.
			hud.ShowDebugButtonOverride(false);
			Assert.StartsWith("error", Run("tap DebugButton"));

			hud.ShowDebugButtonOverride(true);
			Assert.Equal("", Run("tap DebugButton"));

			string shown = Show();
			Assert.Contains("panel: Panels -> DebugPanel", shown);
			Assert.Contains("DebugPanel/Version: v01.00.00.00", shown);
			Assert.Contains("DebugPanel/op-a: Art Minigame", shown);
			Assert.Contains("DebugPanel/op-l: Fast Actions", shown);
			Assert.Contains("DebugPanel/op-m: Newspaper", shown);
			Assert.Contains("DebugPanel/op-n: Fast Garden", shown);
			Assert.DoesNotContain("DebugMenuButton", shown);
		}

		[Fact]
		public void PlusTenThousandAddsTenThousandCoins()
		{
			OpenDebugPanel();
			int before = House().BankBalance;

			// The balance must rise by exactly 10000, e.g. 500 before gives 10500, and the HUD
			// coin label must show that total.
			Run("tap op-g");

			Assert.Equal(before + 10000, House().BankBalance);
			Assert.Contains("HUD/TopBar/Coins: " + (before + 10000), Show());
		}

		[Fact]
		public void FireStartsAFireAndABurstPipeCannotJoinIt()
		{
			OpenDebugPanel();
			// A new household has neither the stove a fire needs nor the sink a burst pipe needs: bought ones.
			PurchaseController.instance.equipItem(410030);
			PurchaseController.instance.equipItem(410032);
			PlayerHost.Frame();

			Run("tap op-j");
			Assert.True(House().hasDisaster(DisasterType.FIRE));

			// With a fire already burning, the burst pipe is not added even though both items were
			// bought.
			Run("tap op-k");
			Assert.False(House().hasDisaster(DisasterType.BURST_PIPE));
		}

		[Fact]
		public void FastActionsShortensEveryActionUntilPressedAgain()
		{
			OpenDebugPanel();
			// The action is created before the toggle and its time read after, so the override
			// takes effect when time is read, not when the action is made.
			ActionData data = new ActionData("watch_tv");
			try
			{
				Run("tap op-l");
				Assert.Equal(1500, data.time);

				Run("tap op-l");
				Assert.Equal(-1, data.time);
			}
			finally
			{
				// The flag is static; left on, it would shorten actions in every later test.
				ActionData.bOverrideTime = false;
			}
		}

		[Fact]
		public void OpenGiftsBringsInTheGiftsView()
		{
			OpenDebugPanel();

			Run("tap op-h");

			Assert.Contains("panel: Panels -> TestGifts", Show());
		}

		[Fact]
		public void PagingWrapsAroundAndRelabelsTheSlots()
		{
			OpenDebugPanel();
			DebugPanelController controller = EZGUIController.debugPanelController;
			for (int i = 0; i < 3; i++)
				controller.AddDebugAction("Extra " + i, controller.DoNothing);

			// Back from page one wraps to the last page, where the three extras fill slots up to
			// op-c and op-d is empty.
			Run("tap PreviousPageButton");
			string shown = Show();
			Assert.Contains("DebugPanel/op-c: Extra 2", shown);
			Assert.Contains("DebugPanel/op-d: empty", shown);

			Run("tap NextPageButton");
			shown = Show();
			Assert.Contains("DebugPanel/op-a: Art Minigame", shown);
			Assert.Contains("DebugPanel/op-n: Fast Garden", shown);
		}

		[Fact]
		public void LogAndStoplogAddAndRemoveTheConsoleAsALogTarget()
		{
			try
			{
				Assert.Equal("console logging", Run("console log console").Trim());
				Logger.Log("hello");
				// Stopping returns the text captured while the console was a target, ending with
				// the removal notice.
				Assert.Equal("hello\nconsole\nconsole logging removed", Run("console stoplog console").Trim());

				Logger.Log("gone");
				// Once removed, nothing more is captured: stoplog with no target is a usage error
				// and its reply lacks the later message.
				string answer = Run("console stoplog");
				Assert.StartsWith("error in usage.", answer);
				Assert.DoesNotContain("gone", answer);
			}
			finally
			{
				Logger.LogFunc = Debug.Log;
			}
		}

		[Fact]
		public void LoglevelTakesANumberOrALowerCaseLevelName()
		{
			try
			{
				Assert.Equal("log level set!", Run("console loglevel 7").Trim());
				Assert.Equal(7, Logger._level);

				Assert.Equal("log level set!", Run("console loglevel warning").Trim());
				Assert.Equal(3, Logger._level);

				// Level names are matched in lower case only, so Error is rejected and the level
				// stays 3.
				Assert.StartsWith("error in usage.", Run("console loglevel Error"));
				Assert.Equal(3, Logger._level);
			}
			finally
			{
				// The level is static and is set back to 5 for later tests.
				Logger._level = 5;
			}
		}

		[Fact]
		public void ClearprefsDeletesThePlayerPrefs()
		{
			PlayerPrefs.SetInt("seen", 1);

			Assert.Equal("player prefs cleared", Run("console clearprefs").Trim());

			Assert.False(PlayerPrefs.HasKey("seen"));
		}

		[Fact]
		public void ACoinPackPurchaseIsRefusedAsNotPaid()
		{
			NewPlayer.EnterHouse("bex");
			Assert.True(LoadManager.IsIAPInit());
			int before = House().BankBalance;

			SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase("coins_1250");
			PlayerHost.Wait(0.5f);

			Assert.Contains("AndroidMessage/Title: Product Purchase Failed", Show());
			Assert.Equal(before, House().BankBalance);
			Run("tap OkButton");
			Assert.DoesNotContain("AndroidMessage", Show());
		}

		[Fact]
		public void TheLoadingTextSpinnerAndTruckShowWhileTheHouseLoads()
		{
			NewPlayer.ReachCareerChoice("bex");
			Run("tap Computing");
			// At most ten frames for the load manager to reach the game-loader state, while the
			// loading screen shows.
			for (int i = 0; i < 10 && LoadManager.Instance.loadState != LoadManager.LoadState.LOAD_STATE_GAME_LOADER; i++)
				PlayerHost.Frame();
			Assert.NotNull(GameObject.Find("Loader/LoadingText/LoadGameScreen"));
			Assert.NotNull(GameObject.Find("Loader/SpinnySprite"));
			Assert.Contains("Loader/LoadingText: Loading...", Show());

			// Two seconds let the load finish, after which the loading text and spinner are
			// removed.
			PlayerHost.Wait(2);

			Assert.Equal(LoadManager.LoadState.LOAD_STATE_PLAY_GAME, LoadManager.Instance.loadState);
			Assert.Null(GameObject.Find("Loader/LoadingText"));
			Assert.Null(GameObject.Find("Loader/SpinnySprite"));
		}

		[Fact]
		public void ThanksLeadsANewPlayerIntoTheTutorial()
		{
			NewPlayer.EnterHouse("bex");
			UIPanelManager.instance.BringIn("ThanksBraveBexPanel");
			PlayerHost.Frame();

			Run("tap RightButton");

			Assert.Contains("panel: Panels -> TutorialPanel-1", Show());
		}
	}
}
