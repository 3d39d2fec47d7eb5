/*
 * Drives the quest system through the hosted game for the account "quester" and checks the results
 * in three places: the HUD's quest count, the quest notebook panels, and the item states the game
 * server keeps for the household. Each test enters the house as a new player and makes quest
 * progress, either by tapping through the UI or by calling QuestManager directly. It then lets the
 * game run and reads the screen dump from Show along with the server household. The newspaper test
 * also redirects standard error to catch the URL the game opens.
 */
using System;
using System.IO;
using BraveBexMobile.WebServices.ServiceProxies;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class QuestTests : GameTest
	{
		private const string Hud = "HUD/TopRight/QuestCount: ";

		/// <summary>
		/// A quest the server never stored reads as 0 rather than throwing, and the last assertion
		/// of the counting test relies on that.
		/// </summary>
		private static int ServerQuestValue(long questId)
		{
			ServerHousehold household = GameServer.Instance.GetHousehold(GameServer.Instance.GetAccount("quester").HouseholdId);
			int value;
			return household.ItemStates.TryGetValue(questId, out value) ? value : 0;
		}

		[Fact]
		public void MarryingFinishesTheMarriageQuestAndTheHudCountDrops()
		{
			NewPlayer.EnterHouse("quester");
			Assert.Contains(Hud + "12", Show());

			Run("tap StatsButton");
			Run("tap DatingButton");
			Run("tap SelectButton1");
			// Lets the game run for a second before the server's item state is read.
			PlayerHost.Wait(1);

			Assert.Contains(Hud + "11", Show());
			Assert.Equal(1, ServerQuestValue(450001));
		}

		[Fact]
		public void AnActionCountsTowardsEveryQuestOfItsCodeUpToEachTarget()
		{
			NewPlayer.EnterHouse("quester");

			QuestManager.instance.HandleQuestRelatedAction(QuestActionType.PURCHASE, null);
			QuestManager.instance.HandleQuestRelatedAction(QuestActionType.PURCHASE, null);
			Assert.Contains(Hud + "12", Show());

			// After two purchases the count is still 12; the third and fourth finish one quest, so
			// it drops to 11, while 450005 stops at 3 despite four actions and 450008 counts all
			// 4.
			QuestManager.instance.HandleQuestRelatedAction(QuestActionType.PURCHASE, null);
			QuestManager.instance.HandleQuestRelatedAction(QuestActionType.PURCHASE, null);
			PlayerHost.Wait(1);

			Assert.Contains(Hud + "11", Show());
			Assert.Equal(3, ServerQuestValue(450005));
			Assert.Equal(4, ServerQuestValue(450008));
			Assert.Equal(0, ServerQuestValue(450006));
		}

		[Fact]
		public void ATabShowsItsQuestsAndATappedQuestItsProgress()
		{
			NewPlayer.EnterHouse("quester");
			// This single purchase, made before the panel opens, is what later shows as progress
			// 1/3.
			QuestManager.instance.HandleQuestRelatedAction(QuestActionType.PURCHASE, null);
			UIPanelManager.instance.BringIn("QuestsPanel");
			Run("tap StartButton");

			Run("tap TabBButton");
			string shown = Show();

			Assert.Contains("OpenNotebook/ChallengeTitle: Provide For Your Family", shown);
			Assert.Contains("QuestListItem(Clone)#1/Background: Shop for the Home", shown);
			Assert.Contains("QuestListItem(Clone)#4/Background: Furnish the House", shown);
			Assert.DoesNotContain("Get Married", shown);
			// Opening tab B also sets the model's current dream quest to 2.
			Assert.Equal(2, NewPlayer.Model.CurrentDreamQuest);

			Run("tap QuestListItem(Clone)#1/Background");
			shown = Show();
			Assert.Contains("OpenNotebook/Description: Buy 3 items for your home.", shown);
			Assert.Contains("OpenNotebook/Progress: Progress: 1/3", shown);
		}

		[Fact]
		public void AFinishedQuestIsTickedInTheList()
		{
			NewPlayer.EnterHouse("quester");
			// Uses the integer overload with the marriage counter, so list item #1 ends ticked
			// while #2 stays unticked.
			QuestManager.instance.HandleQuestRelatedAction((int)QuestActionCounters.MARRIAGE);
			UIPanelManager.instance.BringIn("QuestsPanel");
			Run("tap StartButton");

			string shown = Show();

			Assert.Contains("QuestListItem(Clone)#1/Checkbox: [Checked", shown);
			Assert.Contains("QuestListItem(Clone)#2/Checkbox: [Unchecked", shown);
		}

		[Fact]
		public void TheNewspaperShowsTheFeedsHeadlinesAndOnlyTheFirstCloseBringsInTheQuests()
		{
			NewPlayer.EnterHouse("quester");
			// The count is taken after entering the house, so only errors raised while the
			// newspaper loads are compared.
			int errors = PlayerHost.ErrorCount;
			UIPanelManager.instance.BringIn("NewspaperPanel");
			PlayerHost.Frame();

			string shown = Show();
			Assert.Contains("Articles/Headline1: Local Family Plants Record Garden", shown);
			Assert.Contains("Articles/Headline5: Family Dinners Make a Comeback", shown);
			Assert.DoesNotContain("Weekend Weather", shown);
			Assert.Equal(errors, PlayerHost.ErrorCount);

			// Standard error is swapped for a StringWriter because the host writes the opened URL
			// there; the finally restores it, so a throwing tap does not leave later output going
			// into this log.
			TextWriter stderr = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				Run("tap Headline2");
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.Contains("Application.OpenURL: http://news.example/storm-season", log.ToString());

			// The first close of the newspaper brings in QuestsPanel; the second close, below,
			// leaves no panel at all.
			Run("tap DoneButton");
			Assert.Contains("panel: Panels -> QuestsPanel", Show());

			UIPanelManager.instance.BringIn("NewspaperPanel");
			PlayerHost.Frame();
			Run("tap DoneButton");
			Assert.Contains("panel: Panels -> (none)", Show());
		}
	}
}
