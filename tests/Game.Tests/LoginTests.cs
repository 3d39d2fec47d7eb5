/*
 * Drives the LoginCreate level's start check, login form and account form through PlayerHost
 * against GameServer, and reads the results back from show's text. A test sets the server first
 * (service down, a required version, or an existing user) and then waits a second for the start
 * screen to act on it. The checks use popup lines under the Popup prefix and the "panel:" line for
 * the current panel. They then look at the server's accounts, households and sessions, or at the
 * data model, to confirm what was or wasn't created.
 */
using System.Reflection;
using BraveBexMobile.WebServices.ReturnObjects.Structs;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoginTests : GameTest
	{
		/// <summary>
		/// show prints each line of the popup under this path.
		/// </summary>
		private const string Popup = "EZGUIController/PopupPanel/";

		// Sends the account form and returns what the screen shows, then closes the popup.
		private static string TapCreateAndClosePopup()
		{
			Run("tap CreateButton");
			// The short wait lets the popup appear. show is read before CenterButton closes it, so
			// the next entry starts from the bare form.
			PlayerHost.Wait(0.1f);
			string shown = Show();
			Run("tap CenterButton");
			return shown;
		}

		[Fact]
		public void ADownServiceShowsTryAgainAndTheRetryBringsInTheLoginPanelOnceTheServiceIsBack()
		{
			// The service is set down before the one-second wait, so the start screen's check
			// already sees it down.
			GameServer.Instance.ServiceAvailable = false;
			PlayerHost.Wait(1);

			string shown = Show();
			Assert.Contains(Popup + "Title: Sorry", shown);
			Assert.Contains("Login service is unavailable at this time.", shown);
			Assert.Contains(Popup + "CenterButton: Try Again", shown);
			Assert.DoesNotContain("-> LoginPanel", shown);

			// The service comes back before Try Again, so the retry succeeds and the popup is
			// gone.
			GameServer.Instance.ServiceAvailable = true;
			Run("tap CenterButton");
			PlayerHost.Wait(0.1f);

			shown = Show();
			Assert.Contains("panel: LoginCreateGUI -> LoginPanel", shown);
			Assert.DoesNotContain(Popup, shown);
		}

		[Fact]
		public void AnOldVersionShowsTheUpdateInstructionsWithNoWayOn()
		{
			// The server requires a version the client doesn't meet.
			GameServer.Instance.AcceptedClientVersion = "99000000";
			PlayerHost.Wait(1);

			string shown = Show();
			Assert.Contains(Popup + "Title: Sorry", shown);
			Assert.Contains("An update is required.", shown);
			Assert.Contains(GameServer.Instance.UpdateInstructions, shown);
			// No popup line is a button, so the player has no way to dismiss the popup or go on.
			Assert.DoesNotContain(shown.Split('\n'), line => line.StartsWith(Popup) && line.Contains("Button:"));
			Assert.DoesNotContain("-> LoginPanel", shown);
		}

		[Fact]
		public void EachInvalidAccountFormShowsItsPopupAndCreatesNoAccount()
		{
			NewPlayer.OpenAccountForm();

			// The first tap sends the form with an empty user name.
			Assert.Contains(Popup + "Message: Please enter a username.", TapCreateAndClosePopup());
			Run("type UserNameEntry 12345");
			Assert.Contains(Popup + "Message: Number only usernames are not allowed.", TapCreateAndClosePopup());
			Run("type UserNameEntry bob");
			Run("type PasswordEntry pw");
			// The two password fields differ, which gives the Whoops popup.
			Run("type VerifyPasswordEntry px");
			string shown = TapCreateAndClosePopup();
			Assert.Contains(Popup + "Title: Whoops", shown);
			Assert.Contains(Popup + "Message: Your password and verify password must match.", shown);

			// None of the three forms reached the server, so neither name has an account.
			Assert.Null(GameServer.Instance.GetAccount("bob"));
			Assert.Null(GameServer.Instance.GetAccount("12345"));
			Assert.Contains("panel: LoginCreateGUI -> CreateAccountPanel", Show());
		}

		[Fact]
		public void ATakenUserNameShowsTheServersErrorAndLeavesTheFormUsable()
		{
			// The callback is empty because the account only needs to exist on the server before
			// the form is sent.
			GameServer.Instance.CreateUser("alice", "other", "other@example.com", (error, session) => { });

			NewPlayer.CreateAccount("alice");

			string shown = Show();
			Assert.Contains(Popup + "Title: We're Sorry", shown);
			Assert.Contains(Popup + "Message: Your user name is already taken.  Please try again.", shown);
			// With no Player set, the model never signed in.
			Assert.Null(NewPlayer.Model.Player);
			Run("tap CenterButton");
			// Only the user name changes. The password fields still hold "secret" from
			// CreateAccount, so the second send succeeds.
			Run("type UserNameEntry alice2");
			Run("tap CreateButton");
			PlayerHost.Wait(0.1f);
			Assert.Contains(Popup + "Title: Congratulations!", Show());
		}

		[Fact]
		public void AWrongPasswordShowsTheServersErrorAndStaysOnTheLoginPanel()
		{
			GameServer.Instance.CreateUser("erin", "secret", "erin@example.com", (error, session) => { });
			// The user is created before the wait, so the start screen's login panel is up when
			// the form is filled.
			PlayerHost.Wait(1);

			Run("type UserNameEntry erin");
			Run("type PasswordEntry wrong");
			Run("tap LoginButton");
			PlayerHost.Wait(0.5f);

			string shown = Show();
			Assert.Contains(Popup + "Title: We're Sorry", shown);
			Assert.Contains(Popup + "Message: Your user name or password is incorrect.  Please try again.", shown);
			Assert.Contains("panel: LoginCreateGUI -> LoginPanel", shown);
			// After the failed login the level is still LoginCreate and no house is loaded.
			Assert.Equal("LoginCreate", Application.loadedLevelName);
		}

		[Fact]
		public void TheAvatarChoicesWrapWithinTheSettingsCountsAndGoToTheProfile()
		{
			NewPlayer.CreateAccount("bobby");
			Assert.Contains(Popup + "Title: Congratulations!", Show());
			Assert.Contains("panel: LoginCreateGUI -> CreateAccountPanel", Show());
			CharacterProfile defaults = NewPlayer.Model.PlayerCharacterProfile;
			// The default looks' names match ProfileUtil's descriptions for their indices and sex.
			Assert.Equal(ProfileUtil.getDescriptionString(ProfileUtil.HAIR, defaults.HairStyle, defaults.Sex), defaults.HairStyleName);
			Assert.Equal(ProfileUtil.getDescriptionString(ProfileUtil.OUTFIT, defaults.Outfit, defaults.Sex), defaults.OutfitName);
			NewPlayer.ConfirmAccount();
			Assert.Contains("panel: LoginCreateGUI -> CreateCharacterPanel", Show());

			Run("type NameEntry Bobby");
			// The expected values below follow from the default looks and the wrap at Settings'
			// counts.
			Run("tap OutfitOptionLeftButton");
			for (int i = 0; i < 3; i++)
				Run("tap HairOptionRightButton");
			for (int i = 0; i < 4; i++)
				Run("tap AccessoryOptionRightButton");
			Run("tap BodyOptionLeftButton");
			Run("tap AcceptButton");

			CharacterProfile profile = NewPlayer.Model.PlayerCharacterProfile;
			Assert.Equal("Bobby", profile.Name);
			Assert.Equal(Settings.ADULT_MALE_OUTFIT_NUM, profile.Outfit);
			Assert.Equal(1, profile.HairStyle);
			Assert.Equal(2, profile.Accessory);
			Assert.Equal(Settings.ADULT_MALE_BODY_NUM, profile.BodyType);
			Assert.Contains("panel: LoginCreateGUI -> SelectCareerPanel", Show());
		}

		[Fact]
		public void ChoosingACareerCreatesTheCharacterOnTheServerAndLoadsTheHouse()
		{
			NewPlayer.ReachCareerChoice("carol");

			Run("tap Fashion");
			PlayerHost.Wait(3);

			ServerHousehold household = GameServer.Instance.GetHousehold(GameServer.Instance.GetAccount("carol").HouseholdId);
			// The new household has exactly one character, and its data carries the chosen career.
			CharacterData character = GameServer.Instance.GetCharacter(Assert.Single(household.CharacterIds)).Data;
			Assert.Equal("carol", character.Name);
			Assert.Equal((int)CareerType.eCareerType.FASHION, character.CurrentCareer.CareerType);
			Assert.Equal("HouseGame", Application.loadedLevelName);
		}

		[Fact]
		public void StartingOverLogsOutAndReturnsToTheStartScreen()
		{
			NewPlayer.EnterHouse("dave");
			GlobalDataModel oldModel = NewPlayer.Model;
			// The private session is read by reflection before StartOver, so that afterwards the
			// test can check the server ended it.
			string session = (string)typeof(GlobalDataModel).GetField("_session", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oldModel);

			oldModel.StartOver();
			PlayerHost.Wait(1);

			Assert.False(GameServer.Instance.IsLoggedIn(session));
			Assert.Equal("LoginCreate", Application.loadedLevelName);
			Assert.Contains("panel: LoginCreateGUI -> LoginPanel", Show());
			Assert.Null(GameObject.Find("HouseGame"));
			// Unity's bool conversion of an object is false once the object is destroyed, so the
			// old model must be gone.
			Assert.False(oldModel);
			Assert.Null(NewPlayer.Model.Player);
			// A single GlobalDataModel remains, so starting over left no duplicate model behind.
			Assert.Single(Object.FindObjectsOfType(typeof(GlobalDataModel)));
		}
	}
}
