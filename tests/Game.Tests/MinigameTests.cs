/*
 * Plays each career's shift minigame through the same taps, drags and looks a player gives the
 * host. The helpers enter the house for a career, go through the Minigames gate into the game, and
 * tap a component by its parent, name and index among same-named siblings. They also read the
 * HUD's coin line, and accept the result popup before checking that the minigame is put away
 * without errors. The tests win Computing by turning pipe tiles along a path from the
 * pipesolutions resource, and Art by dragging each jigsaw piece to its cell. Fashion is won by
 * picking rack items that OutfitValidator still lists as missing, and losing by timeout is checked
 * too. Wins pay 20 coins and losses 10.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MinigameTests : GameTest
	{
		// A new account's player of that career, waiting in the house with the tutorial closed.
		internal static void EnterHouse(string career)
		{
			NewPlayer.EnterHouse("alice", career);
			// The extra wait comes before the tutorial's Done button is tapped.
			PlayerHost.Wait(2);
			Run("tap DoneButton");
		}

		// The HUD's Minigames button, the list's career game, the gate's Play Now and the game's Play Now.
		internal static T StartShift<T>() where T : MinigamePanel
		{
			Run("tap MinigamesButton");
			Run("tap CareerGame");
			// An empty reply means each Play Now tap went through.
			Assert.Equal("", Run("tap PlayNow"));
			Assert.Equal("", Run("tap PlayNowButton"));
			// One frame lets the minigame be created before it is looked up.
			PlayerHost.Frame();
			return Object.FindObjectOfType<T>();
		}

		// A tap on that control as the host gives it: by its name among same-named siblings, as show prints it.
		internal static string Tap(Component control)
		{
			Transform t = control.transform;
			List<Transform> siblings = new List<Transform>();
			// Siblings are the parent's children, or the scene's root objects when the control has
			// no parent.
			if (t.parent != null)
			{
				for (int i = 0; i < t.parent.childCount; i++)
				{
					siblings.Add(t.parent.GetChild(i));
				}
			}
			else
			{
				siblings.AddRange(PlayerHost.RootObjects().Select(g => g.transform));
			}
			// k is the 1-based place among siblings of the same name. For example, the third
			// "Tile" among three gives "Tile#3".
			int k = siblings.Where(s => s.name == t.name).ToList().IndexOf(t) + 1;
			return Run("tap " + (t.parent != null ? t.parent.name + "/" : "") + t.name + "#" + k);
		}

		internal static string Coins()
		{
			// First throws if the HUD prints no coin line.
			return Show().Split('\n').First(line => line.Contains("HUD/TopBar/Coins: "));
		}

		// The result popup's title, then "done": the shift ends and the minigame is put away.
		internal static void AssertResultThenDone(string title, int coins)
		{
			Assert.Contains("EZGUIController/PopupPanel/Title: " + title, Show());
			Run("tap RightButton");
			PlayerHost.Wait(0.2f);
			// After Done the HUD shows the balance the shift paid.
			Assert.EndsWith("Coins: " + coins, Coins());
			Assert.Contains("panel: Panels -> (none)", Show());
			Assert.False(EZGUIController.minigameActive);
			Assert.Equal(0, PlayerHost.ErrorCount);
		}

		[Fact]
		public void TheGateOffersTheCareerShiftOnlyWhenTheWorkWaitIsOver()
		{
			EnterHouse("Computing");
			Run("tap MinigamesButton");
			Run("tap CareerGame");
			string gate = Show();
			Assert.Contains("PopupLabel: Circuit Flow", gate);
			// The gate shows the shift's pay rate of 10.
			Assert.Contains("CareerAvailable/money_panel/txt_salary: 10", gate);
			Assert.Contains("CareerAvailable/PlayNow: Play Now", gate);

			Run("tap PlayNow");
			// Declining after Play Now still ends the shift with its rate paid, which is the 10
			// coins, and starts the work wait.
			Run("tap NoThanksButton");
			PlayerHost.Wait(0.2f);
			Assert.EndsWith("Coins: 10", Coins());
			Run("tap MinigamesButton");
			Run("tap CareerGame");
			gate = Show();
			// Matching "3:59:5" takes any time from 3:59:50 to 3:59:59, however long the steps
			// take.
			Assert.Contains("CareerLocked/timer_panel/txt_timer: 3:59:5", gate);
			Assert.DoesNotContain("PlayNow", gate);

			TimedAction work = TimedActionManager.instance.getAction(TimedActionType.WAITING_TO_WORK, "Player");
			// Moving the last use back by a whole wait time ends the wait without real time
			// passing.
			work.lastTimeUsed -= work.waitTime;
			Run("tap CloseButton");
			Run("tap MinigamesButton");
			Run("tap CareerGame");
			Assert.Contains("CareerAvailable/PlayNow: Play Now", Show());
		}

		[Fact]
		public void AConnectedCircuitWinsAndTheShiftPaysTheRateAndTheBonus()
		{
			EnterHouse("Computing");
			ComputingMinigame game = StartShift<ComputingMinigame>();
			List<PipeTile> tiles = game.GetComponentsInChildren<PipeTile>().ToList();
			// The board is square. For example, 36 tiles make a size of 6.
			int size = (int)Mathf.Sqrt(tiles.Count);
			PipeTile At(int x, int y) => tiles.First(t => t.x == x && t.y == y);

			// The first solution path of the board's size whose tile types the board has.
			TextAsset data = (TextAsset)Resources.Load("xml/minigames/pipesolutions", typeof(TextAsset));
			// Only the Grid whose w attribute is the board's size is used. Its first path is taken
			// whose every node type matches the tile at that node's place.
			XMLNode grid = new XPath().parse(new XMLReader().read(data.text), "Grid")
				.Cast<XMLNode>().First(g => g.attributes["w"] == size.ToString());
			List<XMLNode> path = grid.children.Cast<XMLNode>().Select(p => p.children.Cast<XMLNode>().ToList())
				.First(p => p.All(n => At(int.Parse(n.attributes["x"]), int.Parse(n.attributes["y"])).type == n.attributes["type"]));

			// The path's first tile is entered from S and its last tile leaves by N.
			string enter = PipeSides.S;
			for (int i = 0; i < path.Count; i++)
			{
				PipeTile tile = At(int.Parse(path[i].attributes["x"]), int.Parse(path[i].attributes["y"]));
				string exit = PipeSides.N;
				if (i + 1 < path.Count)
				{
					PipeTile next = At(int.Parse(path[i + 1].attributes["x"]), int.Parse(path[i + 1].attributes["y"]));
					// The exit faces the next tile. For example, a next tile at y+1 gives S,
					// because y grows toward S.
					exit = next.x > tile.x ? PipeSides.E : next.x < tile.x ? PipeSides.W : next.y > tile.y ? PipeSides.S : PipeSides.N;
				}
				// At most four taps, a full turn, until the tile's connected sides include both
				// the side it is entered from and its exit.
				for (int turns = 0; turns < 4 && !(tile.getConnectedSides().Contains(enter) && tile.getConnectedSides().Contains(exit)); turns++)
				{
					Assert.Equal("", Tap(tile));
				}
				Assert.True(tile.Active);
				// The next tile is entered from the side facing this exit. For example, an exit of
				// E means entering by W.
				enter = PipeSides.getOpposite(exit);
			}
			PlayerHost.Wait(5);

			AssertResultThenDone("CONGRATULATIONS!", 20);
		}

		[Fact]
		public void RunningOutOfTimeLosesAndTheShiftPaysOnlyTheRate()
		{
			EnterHouse("Computing");
			StartShift<ComputingMinigame>();

			// The wait runs the shift's clock out with the board untouched.
			PlayerHost.Wait(81);

			AssertResultThenDone("OH NO!", 10);
		}

		[Fact]
		public void ASolvedPuzzleWinsAndTheShiftPaysTheRateAndTheBonus()
		{
			EnterHouse("Art");
			StartShift<ArtMinigame>();
			ArtJigsawPuzzle puzzle = Object.FindObjectOfType<ArtJigsawPuzzle>();
			int columns = (int)puzzle.size.x;
			int rows = (int)puzzle.size.y;
			Assert.Equal(12, columns * rows);
			// While the puzzle runs its camera is the one main camera; the others are untagged, and so is it after.
			Assert.All(Camera.allCameras, c => Assert.Equal(c == puzzle.cameraToUse ? "MainCamera" : "Untagged", c.tag));

			// Each piece is dragged from where it lies to its place on the board.
			for (int row = 0; row < rows; row++)
			{
				for (int column = 0; column < columns; column++)
				{
					// A piece's name is columns, "x", rows, then its column letter and 1-based
					// row. For example, column B, row 1 on a 3 by 4 board is "3x4B1".
					Transform piece = puzzle.transform.Find(columns + "x" + rows + (char)('A' + column) + (row + 1));
					// This is the cell's centre in the puzzle's local space, counted from the left
					// edge and down from the top. For example, column 0 of 3 lies at -W/2 + W/6,
					// which is -W/3.
					Vector3 place = puzzle.transform.TransformPoint(new Vector3(
						-puzzle.boardSize.x / 2 + (column + 0.5f) * puzzle.boardSize.x / columns,
						puzzle.boardSize.y / 2 - (row + 0.5f) * puzzle.boardSize.y / rows, 0));
					Vector3 from = puzzle.cameraToUse.WorldToScreenPoint(piece.position);
					Vector3 to = puzzle.cameraToUse.WorldToScreenPoint(place);
					Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
				}
			}

			Assert.True(puzzle.solved);
			AssertResultThenDone("CONGRATULATIONS!", 20);
			Assert.Equal("Untagged", puzzle.cameraToUse.tag);
		}

		[Fact]
		public void ValidOutfitsInTheStyleWinAndAnIncompleteOneIsRefused()
		{
			EnterHouse("Fashion");
			FashionMinigame game = StartShift<FashionMinigame>();
			ModelStand model = game.GetComponent<ModelStand>();
			Run("tap GoButton");
			Assert.True(game.transform.Find("MissingShoes").gameObject.activeSelf);
			Assert.Contains("SubmitCount: 0 / 6", Show());
			PlayerHost.Wait(1);
			Assert.False(game.transform.Find("MissingShoes").gameObject.activeSelf);

			// Each outfit: the rack's items in the model's style that it still misses, a new rack while some are missing.
			for (int outfit = 0; outfit < 6; outfit++)
			{
				for (int racks = 0; OutfitValidator.getMissingClothes(model.clothes).Count > 0; racks++)
				{
					// The check caps the racks tried, so an outfit that can't be completed fails
					// rather than loops forever.
					Assert.True(racks < 100);
					foreach (RackItem item in Object.FindObjectsOfType(typeof(RackItem)).Cast<RackItem>().Where(r => !r.placed && r.xmlData.attributes["styles"].Split(',').Contains(model.style)))
					{
						List<string> missing = OutfitValidator.getMissingClothes(model.clothes);
						// One OUTFIT item stands in for both a shirt and pants, so it is taken
						// only when both are missing.
						if (missing.Contains(item.type) || (item.type == ClothingTypes.OUTFIT && missing.Contains(ClothingTypes.SHIRT) && missing.Contains(ClothingTypes.PANTS)))
						{
							Tap(item);
						}
					}
					// A new rack is fetched only while the outfit still lacks something.
					if (OutfitValidator.getMissingClothes(model.clothes).Count > 0)
					{
						Run("tap NewRackButton");
					}
				}
				// Go submits the finished outfit, and six submissions end the game.
				Run("tap GoButton");
			}

			AssertResultThenDone("CONGRATULATIONS!", 20);
		}

		[Fact]
		public void ThePuzzleIsWonByDraggingEachPieceFromWhereLookShowsItToItsPlaceOnTheBoard()
		{
			EnterHouse("Art");
			StartShift<ArtMinigame>();
			ArtJigsawPuzzle puzzle = Object.FindObjectOfType<ArtJigsawPuzzle>();
			Dictionary<string, Vector2> at = new Dictionary<string, Vector2>();
			// The regex takes each look line's object name and its whole-number screen point after
			// "@".
			foreach (Match m in Regex.Matches(Run("look Puzzle/"), @"/(\w+) @(\d+),(\d+) "))
			{
				at[m.Groups[1].Value] = new Vector2(float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value));
			}
			Assert.Equal(12, at.Keys.Count(k => k.StartsWith("3x4")));

			// The board's centre is puzzlePlane's point; the GUI camera shows one world unit a pixel. Piece "3x4B1" is
			// column B, row 1 (the top).
			Vector2 board = at["puzzlePlane"];
			Vector2 piece = new Vector2(puzzle.boardSize.x / puzzle.size.x, puzzle.boardSize.y / puzzle.size.y);
			foreach (string name in at.Keys.Where(k => k.StartsWith("3x4")))
			{
				// name[3] is the column letter and name[4] the row digit. For "3x4B1", x is
				// board.x - W/2 + 1.5 piece widths and y is board.y + H/2 - 0.5 piece heights.
				float x = board.x - puzzle.boardSize.x / 2 + (name[3] - 'A' + 0.5f) * piece.x;
				float y = board.y + puzzle.boardSize.y / 2 - (name[4] - '1' + 0.5f) * piece.y;
				Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", at[name].x, at[name].y, x, y));
			}

			AssertResultThenDone("CONGRATULATIONS!", 20);
		}
	}
}
