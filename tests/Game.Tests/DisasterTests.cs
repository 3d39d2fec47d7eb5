/*
 * Signs up a new player, bob, moves him in with a chosen balance and a stove bought in the store,
 * then causes disasters through the debug call. Results are checked on the client household,
 * reached through the GlobalDataModel found in the scene, on two views of the stove (the
 * equipped-item manager's and the scene path), and on the game server's record for bob's
 * household. Taps that must work assert an empty reply, so a missing button fails at that step.
 */
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Disasters, repairs, the reward video, insurance and claims, good-news events.
	public class DisasterTests : GameTest
	{
		/// <summary>
		/// Set in MoveInWithStove, which every test calls first; Home and all balance checks read
		/// through it.
		/// </summary>
		private GlobalDataModel _gdm;

		private Household Home
		{
			get { return _gdm.houseHold; }
		}

		// A new player (bob) in the house, with the coins given and a stove bought in the store.
		private void MoveInWithStove(int coins)
		{
			// singletons an earlier test's house left behind, holding its data model
			ItemStateManager.instance.Dispose();
			string[] commands = {
				"wait 2", "tap CreateAccountButton", "wait 1",
				"type UserNameEntry bob", "type PasswordEntry secret1", "type VerifyPasswordEntry secret1", "type EmailEntry bob@example.com",
				"tap CreateButton", "wait 2", "tap CenterButton", "wait 1",
				"type NameEntry Bob", "tap AcceptButton", "wait 2", "tap Computing", "wait 5", "tap DoneButton"
			};
			foreach (string command in commands)
			{
				Run(command);
			}
			_gdm = GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>();
			PurchaseController.instance.Dispose();
			// 600 above the wanted balance is added before buying; the final assert checks that
			// exactly the asked-for coins remain, so MoveInWithStove(1000) leaves 1000.
			Home.AddToBankBalance(600 + coins);
			PlayerHost.Wait(0.2f);
			Buy("Appliances", 410030);
			Assert.Equal(coins, Home.BankBalance);
		}

		private static void Buy(string category, long uid)
		{
			// Store path to one item: store, household, category, the item's button by uid, then
			// back out and close, each tap answering empty.
			foreach (string command in new string[] { "tap StoreButton", "tap HouseholdButton", "tap " + category, "tap Item" + uid, "wait 0.5", "tap BackButton", "tap CloseButton" })
			{
				Assert.Equal("", Run(command));
			}
		}

		/// <summary>
		/// The stove as the equipped-item manager holds it; after a fire this object is destroyed.
		/// </summary>
		private GameObject Stove()
		{
			return EquipedHouseholdItemManager.instance.getFirstEquippedItemOfType("Stove").gameObject;
		}

		/// <summary>
		/// The stove found in the scene by path, which is present both before and after the damage.
		/// </summary>
		private GameObject StoveInTheHouse()
		{
			return GameObject.Find("House Architecture/Items/AFItem_Appliances_Stove");
		}

		private void Fire()
		{
			DisasterManager.instance.DebugCauseDisaster(DisasterType.FIRE);
			// Half a second lets the disaster take effect and its popup appear.
			PlayerHost.Wait(0.5f);
		}

		private void BuyPolicy(string policy)
		{
			Assert.Equal("", Run("tap StatsButton"));
			Assert.Equal("", Run("tap InsuranceButton"));
			Assert.Equal("", Run("tap " + policy));
			Assert.Equal("", Run("tap BuyButton"));
			PlayerHost.Wait(0.5f);
		}

		private ServerHousehold ServerHome()
		{
			// Read from the game server, not the client model, so server-side effects can be
			// checked.
			return GameServer.Instance.GetHousehold(GameServer.Instance.GetAccount("bob").HouseholdId);
		}

		[Fact]
		public void AFireOnTheOwnedStoveDamagesItAndShowsTheDialog()
		{
			MoveInWithStove(1000);
			GameObject stove = Stove();

			Fire();

			// Unity's == null is true for a destroyed object: the equipped stove object is gone
			// while a stove object still stands in the house.
			Assert.True(stove == null);
			Assert.NotNull(StoveInTheHouse());
			Assert.True(Home.hasDisaster(DisasterType.FIRE));
			// The server lists this item id among the active items while damaged; a repair removes
			// it again.
			Assert.Contains(520008L, ServerHome().ActiveItems);
			string screen = Show();
			Assert.Contains("DisasterPopupPanel/PopupLabel: Fire!", screen);
			Assert.Contains("DisasterPopupPanel/RepairButton: Repair", screen);
		}

		[Fact]
		public void ADisasterWithNothingToDamageDoesNotHappen()
		{
			MoveInWithStove(1000);

			// Nothing in this house can take a burst pipe, so no disaster starts and no popup
			// shows.
			DisasterManager.instance.DebugCauseDisaster(DisasterType.BURST_PIPE);
			PlayerHost.Wait(0.5f);

			Assert.False(Home.hasDisaster(DisasterType.BURST_PIPE));
			Assert.DoesNotContain("DisasterPopupPanel", Show());
		}

		[Fact]
		public void RepairTakesTheCostAndRestoresTheStove()
		{
			MoveInWithStove(1000);
			Fire();
			GameObject damaged = StoveInTheHouse();

			Assert.Equal("", Run("tap RepairButton"));
			PlayerHost.Wait(0.5f);

			// 1000 less the 500 repair cost named in the message leaves 500.
			Assert.Equal(500, Home.BankBalance);
			Assert.False(Home.hasDisaster(DisasterType.FIRE));
			Assert.True(damaged == null);
			Assert.NotNull(StoveInTheHouse());
			Assert.DoesNotContain(520008L, ServerHome().ActiveItems);
			Assert.Contains("PopupPanel/Message: This item was succesfully Repaired for 500 coins.", Show());
		}

		[Fact]
		public void RepairIsRefusedWithoutTheMoney()
		{
			MoveInWithStove(100);
			Fire();

			Run("tap RepairButton");

			// 100 is short of the repair cost, so the balance and the fire both stay and an
			// apology shows.
			Assert.Equal(100, Home.BankBalance);
			Assert.True(Home.hasDisaster(DisasterType.FIRE));
			Assert.Contains("PopupPanel/Title: We're Sorry", Show());
		}

		[Fact]
		public void AWatchedVideoRepairsForFree()
		{
			MoveInWithStove(1000);
			Fire();

			Assert.Equal("", Run("tap MediabrixButton"));
			PlayerHost.Wait(0.5f);

			Assert.False(Home.hasDisaster(DisasterType.FIRE));
			// The video repair costs nothing, so the balance stays at 1000.
			Assert.Equal(1000, Home.BankBalance);
			Assert.DoesNotContain("DisasterPopupPanel", Show());
		}

		[Fact]
		public void AVideoRequestThatFailedDoesNotStopTheNextOne()
		{
			MoveInWithStove(1000);
			// The minigames screen makes a rewarded-video request forced to fail; the repair video
			// afterwards must still play and pay out.
			FyberPlugin.RewardedVideoRequester.FailNextRequest = true;
			Run("tap MinigamesButton");
			PlayerHost.Wait(0.5f);
			Run("tap CloseButton");
			Fire();

			Assert.Equal("", Run("tap MediabrixButton"));
			PlayerHost.Wait(0.5f);

			Assert.False(Home.hasDisaster(DisasterType.FIRE));
			Assert.Equal(1000, Home.BankBalance);
		}

		[Fact]
		public void ADisasterOutlastsAReloadOfTheHouseFromTheServer()
		{
			MoveInWithStove(1000);
			Fire();
			Run("tap IgnoreButton");

			// Reloading the household from the server must keep the fire and the damaged stove;
			// three seconds let the coroutine finish.
			_gdm.StartCoroutine(_gdm.prepareDataToReturnHome());
			PlayerHost.Wait(3);

			Assert.True(Home.hasDisaster(DisasterType.FIRE));
			Assert.True(Stove() == null);
			Assert.NotNull(StoveInTheHouse());
		}

		[Fact]
		public void APolicyIsNotSoldWithoutTheMoneyNorForDamageAlreadyDone()
		{
			// 10 coins cannot buy the policy; CenterButton then dismisses the funds popup.
			MoveInWithStove(10);
			BuyPolicy("homeInsurance");
			Assert.Contains("PopupPanel/Title: Insufficient Funds", Show());
			Run("tap CenterButton");

			Home.AddToBankBalance(1000);
			Fire();
			Run("tap IgnoreButton");
			// With the fire already there, the policy is refused as covering an existing claim.
			Assert.Equal("", Run("tap BuyButton"));
			PlayerHost.Wait(0.5f);

			Assert.Contains("PopupPanel/Title: Existing Claim", Show());
			Assert.False(Home.hasInsuranceType(InsuranceType.HOME_INSURANCE));
		}

		[Fact]
		public void AClaimWithAPolicyCostsTheDeductableAndFixesTheDamage()
		{
			MoveInWithStove(1000);
			BuyPolicy("homeInsurance");
			Run("tap CenterButton");
			// the claim screen is open, with nothing to claim yet, when the fire breaks out
			Run("tap BackButton");
			Assert.Equal("", Run("tap ClaimButton"));
			Fire();

			Assert.Equal("", Run("tap ClaimButton"));
			Assert.Equal("", Run("tap fire"));
			Assert.Contains("Your deductable is 100", Show());
			Assert.Equal("", Run("tap YesButton"));

			// 1000 less the policy price and the 100 deductible leaves the asserted 840.
			Assert.Equal(840, Home.BankBalance);
			Assert.False(Home.hasDisaster(DisasterType.FIRE));
			Assert.Contains("panel: Panels -> ClaimScreen3", Show());
			Assert.Equal("", Run("tap DoneButton"));
			Assert.Contains("panel: Panels -> (none)", Show());
		}

		[Fact]
		public void AnUmbrellaPolicyWaivesTheDeductable()
		{
			MoveInWithStove(1000);
			BuyPolicy("homeInsurance");
			Run("tap CenterButton");
			BuyPolicy("umbrellaPolicy");
			Run("tap CenterButton");
			Fire();

			Run("tap ClaimButton");
			Run("tap fire");
			Assert.Contains("Your Umbrella Policy means you owe no deductable", Show());
			Run("tap YesButton");

			// No deductible is taken this time; 1000 less the two policies leaves 860.
			Assert.Equal(860, Home.BankBalance);
			Assert.False(Home.hasDisaster(DisasterType.FIRE));
		}

		[Fact]
		public void AClaimWithoutAPolicyShowsNoInsurance()
		{
			MoveInWithStove(1000);
			Fire();

			Run("tap ClaimButton");

			Assert.Contains("PopupPanel/Title: No Insurance!", Show());
			Assert.True(Home.hasDisaster(DisasterType.FIRE));
		}

		[Fact]
		public void AClaimThatCannotPayTheDeductableLeavesCloseAsTheWayOut()
		{
			MoveInWithStove(1000);
			BuyPolicy("homeInsurance");
			Run("tap CenterButton");
			Fire();
			Run("tap ClaimButton");
			Run("tap fire");
			// Sets the balance to exactly 50, below the 100 deductible.
			Home.AddToBankBalance(-Home.BankBalance + 50);

			Run("tap YesButton");
			string screen = Show();
			Assert.Contains("Sorry, you can't afford the deductable", screen);
			// Only Close is offered; the claim is dropped, the fire stays and the 50 is untouched.
			Assert.DoesNotContain("YesButton", screen);
			Assert.Equal("", Run("tap CloseButton"));

			Assert.Contains("panel: Panels -> (none)", Show());
			Assert.True(Home.hasDisaster(DisasterType.FIRE));
			Assert.Equal(50, Home.BankBalance);
		}

		[Fact]
		public void AGoodNewsEventPaysItsBenefitWithItsPopup()
		{
			MoveInWithStove(0);

			// The good-news timer runs out within the longest disaster interval, 900 s.
			PlayerHost.Wait(900);

			// The expected values come from MARATHON, so the test holds only when that is the
			// event that fires; from a balance of 0 the balance then equals its coin value.
			PositiveEventType happened = PositiveEventType.MARATHON;

			Assert.Equal("coins", happened.benefit);
			Assert.Equal(happened.value, Home.BankBalance);
			Assert.Contains("PopupPanel/Title: " + happened.title, Show());
		}
	}
}
