/*
 * Runs a brand-new account from the start screen into the house, the way a player would, and
 * checks what the house then holds. NewPlayer's steps build on one another: the account form, then
 * the sign-up popup, the character creator and the career choice. Each step ends with a wait long
 * enough for the server's answer or the level load before the next step's taps. HouseTests uses it
 * to check the grid cells, the equipped item models, the HUD, the tutorial and newspaper panels,
 * the need bubble, the toolbar and edit mode. Every test can reuse "alice" because GameTest resets
 * the server first.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// A new player's way from the start screen into the house, typed as a player would.
	internal static class NewPlayer
	{
		/// <summary>
		/// Looked up by scene path on every get rather than cached, so after StartOver or a new
		/// sign-in it returns whichever model is then in the scene.
		/// </summary>
		public static GlobalDataModel Model
		{
			get { return GameObject.Find("Data Model/GlobalDataModel").GetComponent<GlobalDataModel>(); }
		}

		// Waits for the start screen's version check, then opens the account form.
		public static void OpenAccountForm()
		{
			PlayerHost.Wait(1);
			PlayerHost.Run("tap CreateAccountButton");
		}

		// Sends the account form for the user name (password "secret") and waits for the server's answer.
		public static void CreateAccount(string userName)
		{
			OpenAccountForm();
			// The verify field must match PasswordEntry, or the form stops at its "Whoops" popup
			// instead of reaching the server.
			PlayerHost.Run("type UserNameEntry " + userName);
			PlayerHost.Run("type PasswordEntry secret");
			PlayerHost.Run("type VerifyPasswordEntry secret");
			PlayerHost.Run("type EmailEntry " + userName + "@example.com");
			// After half a second the server's "Congratulations!" popup is up, and ConfirmAccount
			// closes it.
			PlayerHost.Run("tap CreateButton");
			PlayerHost.Wait(0.5f);
		}

		// Closes the sign-up popup, which brings in the character creator.
		public static void ConfirmAccount()
		{
			PlayerHost.Run("tap CenterButton");
			PlayerHost.Wait(0.5f);
		}

		// A new account and an avatar of the default looks: the career choice is on screen.
		public static void ReachCareerChoice(string userName)
		{
			CreateAccount(userName);
			ConfirmAccount();
			// The character gets the user name as its name, so tests can match the server's
			// character to the account.
			PlayerHost.Run("type NameEntry " + userName);
			PlayerHost.Run("tap AcceptButton");
			PlayerHost.Wait(0.5f);
		}

		// A new player of the career in the house (first visit: the tutorial is open).
		public static void EnterHouse(string userName, string career = "Computing")
		{
			ReachCareerChoice(userName);
			// The career is tapped by its button name, such as "Computing", "Art" or "Fashion".
			PlayerHost.Run("tap " + career);
			PlayerHost.Wait(3);
		}
	}

	public class HouseTests : GameTest
	{
		private static Grid Grid
		{
			get { return GameObject.Find("House Architecture").GetComponent<Grid>(); }
		}

		[Fact]
		public void TheHouseBuiltFromItsLayoutPutsFloorsWallsAndItemsOnTheLayoutsCells()
		{
			NewPlayer.EnterHouse("alice");

			// Layout x is Unity z and layout y Unity x: the easy chair stands at layout (2016, 2080).
			Cell chair = Grid.TranslateToCell(2080, 2016);
			// The chair's cell is taken and keeps the inside floor under the item.
			Assert.False(chair.empty);
			Assert.Equal((int)TileGrid.FloorType.INSIDE, chair.floorType);
			Cell yard = Grid.TranslateToCell(100, 100);
			Assert.Equal((int)TileGrid.FloorType.OUTSIDE, yard.floorType);
			Assert.True(yard.empty);
			// The front wall runs along Unity x 2560 with the door gap at z 2048 to 2112.
			Assert.True(Grid.TranslateToCell(2528, 2016).walls.posX);
			// The cell across x 2560 holds the same wall as negX, so the wall is recorded on the
			// cells on both sides.
			Assert.True(Grid.TranslateToCell(2592, 2016).walls.negX);
			// At z 2080 the cell lies in the door gap, so it has no front wall.
			Assert.False(Grid.TranslateToCell(2528, 2080).walls.posX);
			Assert.NotNull(GameObject.Find("House Architecture/Items/AFItem_Furniture_Easy_Chair"));
		}

		[Fact]
		public void EquippingTheActiveItemAlreadyEquippedKeepsItsModelInTheHouse()
		{
			NewPlayer.EnterHouse("alice");
			// Item 410008's type is the key for finding the active item of that type that is
			// equipped now.
			string type = HouseholdItemManager.getHouseholdItemByID(410008).type;
			EquippedHouseholdItem chair = EquipedHouseholdItemManager.instance.getActiveItemCurrentlyEquippedByType(type);
			GameObject model = chair.gameObject;

			// The item that is already equipped is equipped again. The frame lets any Destroy on
			// its model take effect before the checks.
			EquipedHouseholdItemManager.instance.equipActiveItem(chair);
			PlayerHost.Frame();

			// Unity's != on an object is false once the object is destroyed, so this fails if
			// re-equipping removed the model.
			Assert.True(model != null);
			Assert.Same(model, chair.gameObject);
			Assert.False(Grid.TranslateToCell(model.transform.position.x, model.transform.position.z).empty);
		}

		[Fact]
		public void ANewPlayerAfterStartingOverGetsTheirOwnHouseOnTheNewGrid()
		{
			NewPlayer.EnterHouse("alice");
			// The coins are added before starting over, so bob's 0 coins shows that alice's
			// balance did not carry over.
			NewPlayer.Model.houseHold.AddToBankBalance(500);
			NewPlayer.Model.StartOver();

			NewPlayer.EnterHouse("bob");

			Assert.False(Grid.TranslateToCell(2080, 2016).empty);
			// The newline ends the match at the end of the line, so the shown value must be
			// exactly 0.
			Assert.Contains("HUD/TopBar/Coins: 0\n", Run("show"));
		}

		[Fact]
		public void TheHudShowsTheHouseholdsMoneyAndItemCountAndTheFirstVisitTheTutorial()
		{
			NewPlayer.EnterHouse("alice");

			string shown = Run("show");
			// show names the current panel as "panel: parent -> name".
			Assert.Contains("panel: Panels -> TutorialPanel-1", shown);
			Assert.Contains("TutorialPanel-1/Title: Welcome Home!", shown);
			Assert.Contains("HUD/TopBar/Coins: 0\n", shown);
			Assert.Contains("HUD/TopBar/ItemCount: 0/60", shown);

			NewPlayer.Model.houseHold.AddToBankBalance(120);
			// One frame lets the HUD pick up the new balance.
			PlayerHost.Frame();
			Assert.Contains("HUD/TopBar/Coins: 120", Run("show"));
		}

		[Fact]
		public void ASecondVisitBringsInTheNewspaperInsteadOfTheTutorial()
		{
			NewPlayer.EnterHouse("alice");
			Run("tap DoneButton");
			Run("tap MenuButton");
			Run("tap LogOutButton");
			// The wait covers the way back to the login level.
			PlayerHost.Wait(3);

			Run("type UserNameEntry alice");
			Run("type PasswordEntry secret");
			Run("tap LoginButton");
			PlayerHost.Wait(4);

			Assert.Equal("HouseGame", Application.loadedLevelName);
			// FirstLog being false is what brings in the newspaper rather than the tutorial.
			Assert.False(NewPlayer.Model.FirstLog);
			Assert.Equal("NewspaperPanel", UIPanelManager.instance.CurrentPanel.name);
			Assert.DoesNotContain("TutorialPanel-1", Run("show"));
		}

		[Fact]
		public void TheNeedBubbleShowsWorkAndThenTheRepairADisasterCallsFor()
		{
			NewPlayer.EnterHouse("alice");
			Assert.Contains("Player/All_Animations_Test/NeedBubble/Bubble/Label: work", Run("show"));

			NewPlayer.Model.houseHold.addDisaster(DisasterType.BURGLURY);
			// The wait gives the bubble time to check the household's needs again after the
			// burglary.
			PlayerHost.Wait(2.1f);

			Assert.Contains("Player/All_Animations_Test/NeedBubble/Bubble/Label: fix the house", Run("show"));
		}

		[Fact]
		public void EachToolbarButtonBringsInItsPanelAndTheToolbarCollapsesAndExpands()
		{
			NewPlayer.EnterHouse("alice");
			Run("tap DoneButton");

			foreach (string[] pair in new[] {
				new[] { "FriendsButton", "FriendsPanel" }, new[] { "MenuButton", "SettingsPanel" },
				new[] { "StatsButton", "StatsPanel" }, new[] { "StoreButton", "StorePanel" } })
			{
				Run("tap " + pair[0]);
				Assert.Equal(pair[1], UIPanelManager.instance.CurrentPanel.name);
			}

			Run("tap CollapseButton");
			// Once collapsed, the toolbar's buttons drop out of what show prints, and only the
			// HUD's expand button is left.
			Assert.DoesNotContain("ToolBarPanel/StoreButton", Run("show"));
			Assert.Contains("HUD/ExpandButton: Show", Run("show"));
			Run("tap ExpandButton");
			Assert.Contains("ToolBarPanel/StoreButton: Store", Run("show"));
		}

		[Fact]
		public void TheHouseholdPanelsEditButtonFindsTheHouseItMissedWhenLoaded()
		{
			NewPlayer.EnterHouse("alice");
			Run("tap DoneButton");
			GameObject house = GameObject.Find("HouseGame");
			// GameObject.Find skips inactive objects, so the household panel loads while the house
			// can't be found. Re-activating the house then leaves the Edit button to find it by
			// itself.
			house.SetActive(false);
			Run("tap StoreButton");
			Run("tap HouseholdButton");
			house.SetActive(true);

			// An empty reply, as other taps are checked for, means the tap went through.
			Assert.Equal("", Run("tap Edit"));
			Assert.Contains("EditMode(Clone)/ExitButton: Exit Edit Mode", Run("show"));
		}
	}
}
