using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ControlsTests : GameTest
	{
		public ControlsTests()
		{
			TimedActionManager.instance.Dispose();
			if (EquipedHouseholdItemManager.hasInstance())
			{
				EquipedHouseholdItemManager.instance.Dispose();
			}
		}

		private static Grid Grid
		{
			get { return GameObject.Find("House Architecture").GetComponent<Grid>(); }
		}

		private static Transform Player
		{
			get { return GameObject.Find("HouseControls/Player").transform; }
		}

		private static void Touch(Vector3 screen)
		{
			Run(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", screen.x, screen.y));
		}

		[Fact]
		public void ATapOnTheGroundWalksTheCurrentCharacterToThatCell()
		{
			MinigameTests.EnterHouse("Computing");
			Assert.Equal(new Vector3(2144, 0, 2080), Player.position);

			Run("touch 629 415.8");
			PlayerHost.Wait(1);

			Assert.Equal(new Vector3(2336, 0, 2080), Player.position);
			Assert.Same(Grid.TranslateToCell(2336, 2080), Grid.TranslateToCell(Player.position.x, Player.position.z));
		}

		[Fact]
		public void ADirtPileCleanedLeavesTheGridAndTheScene()
		{
			MinigameTests.EnterHouse("Computing");
			Transform items = GameObject.Find("House Architecture/Items").transform;
			Transform[] before = Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i)).ToArray();
			NewPlayer.Model.houseHold.AddCleanliness(-2);
			PlayerHost.Frame();
			GameObject pile = Enumerable.Range(0, items.childCount).Select(i => items.GetChild(i))
				.First(t => !before.Contains(t)).gameObject;
			Cell cell = Grid.TranslateToCell(pile.transform.position.x, pile.transform.position.z);
			Assert.False(cell.empty);

			Touch(Camera.main.WorldToScreenPoint(pile.transform.position));
			PlayerHost.Wait(30);

			Assert.True(pile == null);
			Assert.True(cell.empty);
			Assert.Equal(0, PlayerHost.ErrorCount);
		}
	}
}
