/*
 * Plays a new account, pat, into the house and through the family features on the stats screen:
 * dating a spouse, the stork bringing a child, a child leaving for college, work or marriage, and
 * gifts to friends. Each test checks the client household in the GlobalDataModel, scene objects,
 * text from Show, and the server household tied to pat's account, whose character records carry a
 * numeric type that changes with each stage. The constructor clears social sign-in and timed
 * actions so nothing from an earlier test carries in.
 */
using System.Linq;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FamilyTests : GameTest
	{
		public FamilyTests()
		{
			SocialSignIn.Reset();
			TimedActionManager.instance.Dispose();
		}

		private static GlobalDataModel Model
		{
			// Looked up in the scene on every read rather than cached.
			get { return GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>(); }
		}

		private static ServerHousehold ServerHousehold
		{
			get { return GameServer.Instance.GetHousehold(GameServer.Instance.GetAccount("pat").HouseholdId); }
		}

		// A new account's player in the house, married to the first candidate, with one child if asked.
		private static void EnterHouse(bool married, bool withChild)
		{
			PlayerHost.Wait(1);
			Run("tap CreateAccountButton");
			Run("type UserNameEntry pat");
			Run("type PasswordEntry secret1");
			Run("type VerifyPasswordEntry secret1");
			Run("type EmailEntry pat@example.com");
			Run("tap CreateButton");
			PlayerHost.Wait(1);
			Run("tap CenterButton");
			PlayerHost.Wait(1);
			Run("type NameEntry Pat");
			Run("tap AcceptButton");
			PlayerHost.Wait(1);
			Run("tap Computing");
			PlayerHost.Wait(3);
			Run("tap StatsButton");
			// Marriage takes the first dating candidate and returns to stats; it comes before the
			// child step because the stork refuses unmarried players.
			if (married)
			{
				Run("tap DatingButton");
				PlayerHost.Wait(1);
				Run("tap SelectButton1");
				PlayerHost.Wait(1);
				Run("tap StatsButton");
			}
			if (withChild)
			{
				Run("tap StorkButton");
				PlayerHost.Wait(1);
				// CenterButton closes the stork's popup.
				Run("tap CenterButton");
			}
		}

		[Fact]
		public void ChoosingACandidateMakesTheSpouseAMemberOfTheHouseholdAndTheServerAtTheSpouseStart()
		{
			EnterHouse(false, false);
			Run("tap DatingButton");
			PlayerHost.Wait(1);
			// The name is read before selecting so the spouse can be matched to that exact
			// candidate.
			string candidate = UIPanelManager.instance.CurrentPanel.transform.Find("Candidate2/Name").GetComponent<SpriteText>().Text;

			Run("tap SelectButton2");
			PlayerHost.Wait(1);

			SpouseCharacter spouse = Model.houseHold.Spouse;
			Assert.Equal(candidate, spouse.Profile.Name);
			// The spouse is placed at the spouse start reference from the XML data.
			Assert.Equal(XMLData.GetAllObjectsWithIdString("SpouseStartReference")[0].Coordinates, spouse.objPlayer.transform.parent.position);
			// The server must hold a type 1 character with the candidate's name.
			Assert.Contains(ServerHousehold.CharacterIds, id => GameServer.Instance.GetCharacter(id).Data.CharacterType == 1 && GameServer.Instance.GetCharacter(id).Data.Name == candidate);
			Assert.Single(GameObject.Find("Data Model/GlobalDataModel").GetComponentsInChildren<SpouseCharacter>());
			Run("tap StatsButton");
			Assert.Contains("SpouseLabel: " + candidate, Show());
			// Once married, the dating button no longer shows.
			Assert.DoesNotContain("DatingButton", Show());
		}

		[Fact]
		public void TheStorkBringsAMarriedCoupleOneChildPerWait()
		{
			EnterHouse(false, false);
			Run("tap StorkButton");
			Assert.Contains("You need to be married", Show());
			Run("tap CenterButton");
			Run("tap DatingButton");
			PlayerHost.Wait(1);
			Run("tap SelectButton1");
			PlayerHost.Wait(1);
			Run("tap StatsButton");

			Run("tap StorkButton");
			PlayerHost.Wait(1);

			ChildCharacter child = Assert.IsType<ChildCharacter>(Assert.Single(Model.houseHold.Kids));
			Assert.Contains("Kid1: " + child.Profile.Name, Show());
			Assert.Equal(XMLData.GetAllObjectsWithIdString("ChildStartReference1")[0].Coordinates, child.objPlayer.transform.parent.position);
			// The server must hold a type 2 character for the new child.
			Assert.Contains(ServerHousehold.CharacterIds, id => GameServer.Instance.GetCharacter(id).Data.CharacterType == 2);
			Run("tap CenterButton");
			// An immediate second tap finds the stork busy, and the household still has one child.
			Run("tap StorkButton");
			Assert.Contains("The stork is busy", Show());
			Assert.Single(Model.houseHold.Kids);
		}

		[Fact]
		public void CollegeTakes2000CoinsAndTheChildAndIsRefusedWithoutThem()
		{
			EnterHouse(true, true);
			Run("tap LeaveNestButton1");
			Run("tap CollegeButton");
			Assert.Contains("Not Enough Money", Show());
			// Without the money, the child stays.
			Assert.Equal(1, Model.houseHold.NumKids);
			Run("tap CenterButton");

			Model.houseHold.AddToBankBalance(2500);
			Run("tap LeaveNestButton1");
			Run("tap CollegeButton");
			PlayerHost.Wait(1);

			// 2500 added and 2000 taken leaves 500.
			Assert.Equal(500, Model.houseHold.BankBalance);
			Assert.Equal(0, Model.houseHold.NumKids);
			Assert.Contains("Off to College!", Show());
			// The child becomes a former kid of type 3, on both client and server.
			Assert.Equal(3, Assert.Single(Model.houseHold.FormerKids).characterType);
			Assert.Equal(3, GameServer.Instance.GetCharacter(Assert.Single(ServerHousehold.OldKidIds)).Data.CharacterType);
		}

		[Fact]
		public void AChildLeavingTheHouseIsRemovedFromTheSceneAndKeptAsAFormerChild()
		{
			EnterHouse(true, true);
			ChildCharacter child = (ChildCharacter)Model.houseHold.Kids[0];
			GameObject controls = child.objPlayer.transform.parent.gameObject;
			string name = child.Profile.Name;

			Run("tap LeaveNestButton1");
			Run("tap WorkButton");
			PlayerHost.Wait(1);
			Run("tap CenterButton");

			// Unity's == null shows both the child's scene root and its character component were
			// destroyed.
			Assert.True(controls == null);
			Assert.True(child == null);
			Assert.Contains("panel: Panels -> StatsPanel", Show());
			Assert.Contains("ChildItem(Clone)/Text: " + name + " went off to work!", Show());
			Assert.Equal(name, Assert.Single(Model.OldKids).Name);
		}

		[Fact]
		public void FormerChildrenComeBackFromTheServerWhenTheHouseholdIsLoadedAgain()
		{
			EnterHouse(true, true);
			string name = Model.houseHold.Kids[0].Profile.Name;
			Run("tap LeaveNestButton1");
			Run("tap WorkButton");
			PlayerHost.Wait(1);

			Model.StartCoroutine(Model.prepareDataToReturnHome());
			PlayerHost.Wait(3);

			Assert.Equal(0, Model.houseHold.NumKids);
			Assert.NotNull(Model.houseHold.Spouse);
			TeenProfile formerKid = Assert.Single(Model.houseHold.FormerKids);
			Assert.Equal(name, formerKid.Name);
			// A child who left for work comes back from the server as type 4.
			Assert.Equal(4, formerKid.characterType);
			Assert.Equal(name, Assert.Single(Model.OldKids).Name);
		}

		[Fact]
		public void MarriageWithoutAConnectionShowsTheConnectPopupAndGivesNoHappiness()
		{
			EnterHouse(true, true);
			int positives = Model.Player.UnadjPositivesForDB;
			Run("tap LeaveNestButton1");

			Run("tap MarriageButton");

			Assert.Contains("Please first connect with facebook", Show());
			// Unconnected, the marriage adds no positives and the child stays.
			Assert.Equal(positives, Model.Player.UnadjPositivesForDB);
			Assert.Equal(1, Model.houseHold.NumKids);
			Run("tap CenterButton");
			Assert.Contains("panel: Panels -> StatsPanel", Show());
		}

		[Fact]
		public void MarriageAfterConnectingMarriesTheChildToTheChosenFriendsChild()
		{
			EnterHouse(true, true);
			string name = Model.houseHold.Kids[0].Profile.Name;
			Run("tap FriendsButton");
			Run("tap ConnectButton");
			Assert.Contains("Friend1/Name: Alex Rivera", Show());
			Run("tap StatsButton");
			Run("tap LeaveNestButton1");
			Run("tap MarriageButton");
			Assert.Contains("panel: Panels -> FriendsPanel", Show());

			// The second friend is picked; the server records that friend's id against the former
			// kid's id.
			Run("tap SelectButton2");
			PlayerHost.Wait(1);

			Assert.Equal(0, Model.houseHold.NumKids);
			Assert.Equal(5, Assert.Single(Model.houseHold.FormerKids).characterType);
			Assert.Contains("ChildItem(Clone)/Text: " + name + " married your friend Sam's child!", Show());
			Assert.Equal(100000003L, ServerHousehold.OldKidFriendIds[ServerHousehold.OldKidIds.Single()]);
		}

		[Fact]
		public void AFriendsGiftIsPaidForAndNoticedToTheFriendOnlyWhenAffordable()
		{
			EnterHouse(false, false);
			Run("tap FriendsButton");
			Assert.Contains("ConnectButton", Show());
			Run("tap ConnectButton");
			Run("tap SelectButton1");
			Run("tap GiftButton1");
			Assert.Contains("Not Enough Money", Show());
			Run("tap CenterButton");

			Model.houseHold.AddToBankBalance(100);
			Run("tap GiftButton1");
			PlayerHost.Wait(1);

			// 100 added and 75 left: the gift cost 25.
			Assert.Equal(75, Model.houseHold.BankBalance);
			Assert.Equal("100000002", Assert.Single(ServerHousehold.SentGifts).RecipientID);
			// The same recipient appears on the server's gift record and on the social request.
			Assert.Equal("100000002", Assert.Single(SocialSignIn.SentRequests).ToUid);
		}
	}
}
