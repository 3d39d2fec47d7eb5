/*
 * Tests of the Finance, Jewelry and Writing board minigames. Each test enters the house with
 * MinigameTests.EnterHouse, starts a shift, then plays by tapping the game's own tile components
 * and reading its on-screen numbers through Text. Helpers work out moves from the live board:
 * tiles summing to a target, jewel swaps on a grid rebuilt from piece positions, and list words
 * spelt from letter tiles. PlayerHost.Wait and PlayerHost.Frame move time forward, and most tests
 * end by checking the result popup with MinigameTests.AssertResultThenDone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BoardGameTests : GameTest
	{
		/// <summary>
		/// Reads the SpriteText of a named child of the game panel; a name with no child makes Find
		/// return null, so the call throws.
		/// </summary>
		private static string Text(MinigamePanel game, string name)
		{
			return game.transform.Find(name).GetComponent<SpriteText>().Text;
		}

		#region Finance
		// Taps shown tiles, largest values first, that add up to the target; returns them.
		private static List<NumberTile> TapSumToTarget(FinanceMinigame game)
		{
			// Greedy pick: with target 7 and shown tiles 5, 4 and 2, it takes 5 (2 left), skips 4
			// and takes 2 (0 left). A board where greed misses a sum that does exist leaves left
			// above 0, and the test fails at the assert.
			int left = int.Parse(Text(game, "TargetNumber"));
			List<NumberTile> chosen = new List<NumberTile>();
			// Hidden tiles are left out, because tiles already used for a target are hidden, as
			// the caller asserts.
			foreach (NumberTile tile in game.GetComponentsInChildren<NumberTile>().Where(t => !t.IsHidden()).OrderByDescending(t => t.NumberValue))
			{
				if (tile.NumberValue <= left)
				{
					chosen.Add(tile);
					left -= tile.NumberValue;
				}
			}
			Assert.Equal(0, left);
			// Tapping comes only after the choice is complete, so the game never sees a partial
			// set that is later dropped.
			foreach (NumberTile tile in chosen)
			{
				MinigameTests.Tap(tile);
			}
			return chosen;
		}

		[Fact]
		public void FinanceTilesAddingUpToEachTargetWinAndTheShiftPaysTheRateAndTheBonus()
		{
			MinigameTests.EnterHouse("Finance");
			Run("tap MinigamesButton");
			Run("tap CareerGame");
			Run("tap PlayNow");
			// Before PlayNowButton the tiles refuse taps, and Run returns this error text; Trim
			// removes the surrounding whitespace.
			Assert.Equal("error: control NumberTile(Clone) is disabled", Run("tap NumberTile(Clone)").Trim());
			Run("tap PlayNowButton");
			FinanceMinigame game = UnityEngine.Object.FindObjectOfType<FinanceMinigame>();
			Assert.Equal("3", Text(game, "ToDoNumber"));

			for (int sum = 1; sum <= 3; sum++)
			{
				List<NumberTile> used = TapSumToTarget(game);
				Assert.All(used, t => Assert.True(t.IsHidden()));
				Assert.Equal(sum.ToString(), Text(game, "CompletedNumber"));
			}

			MinigameTests.AssertResultThenDone("CONGRATULATIONS!", 20);
		}

		[Fact]
		public void FinanceGoingOverTheTargetClearsTheSelectionAndRunningOutOfTimeLoses()
		{
			MinigameTests.EnterHouse("Finance");
			FinanceMinigame game = MinigameTests.StartShift<FinanceMinigame>();
			int target = int.Parse(Text(game, "TargetNumber"));
			int total = 0;
			// Adds tiles from the largest down while the total is at most the target, skipping any
			// tile that would hit it exactly. With target 10 and tiles 9 and 8, it takes 9 (total
			// 9), then 8 (total 17), and takes no more. ToList fixes the order before the taps
			// change the board.
			foreach (NumberTile tile in game.GetComponentsInChildren<NumberTile>().OrderByDescending(t => t.NumberValue).ToList())
			{
				if (total <= target && total + tile.NumberValue != target)
				{
					total += tile.NumberValue;
					MinigameTests.Tap(tile);
				}
			}
			// Going over resets the shown total, completes no target and leaves all 64 tiles
			// showing with state 0.
			Assert.Equal("0", Text(game, "YourTotalNumber"));
			Assert.Equal("0", Text(game, "CompletedNumber"));
			Assert.Equal(64, game.GetComponentsInChildren<NumberTile>().Count(t => !t.IsHidden() && t.StateNum == 0));

			// 27 seconds with no target met lets the timer run out.
			PlayerHost.Wait(27);

			MinigameTests.AssertResultThenDone("OH NO!", 10);
		}
		#endregion

		#region Jewelry
		// The pieces by column and row, from where each sits on the board.
		private static JewelPiece[,] Grid(JewelryMinigame game)
		{
			JewelPiece[] pieces = game.GetComponentsInChildren<JewelPiece>();
			// Columns come from the distinct rounded x values in ascending order and rows from the
			// rounded y values in descending order, so row 0 is the highest row. currentPosition
			// is used, so a piece still moving counts in its slot. Rounding absorbs float noise.
			List<float> xs = pieces.Select(p => Mathf.Round(p.currentPosition.x)).Distinct().OrderBy(v => v).ToList();
			List<float> ys = pieces.Select(p => Mathf.Round(p.currentPosition.y)).Distinct().OrderByDescending(v => v).ToList();
			JewelPiece[,] grid = new JewelPiece[xs.Count, ys.Count];
			foreach (JewelPiece p in pieces)
			{
				grid[xs.IndexOf(Mathf.Round(p.currentPosition.x)), ys.IndexOf(Mathf.Round(p.currentPosition.y))] = p;
			}
			return grid;
		}

		// Whether three or more of the same jewel stand in a row or column once a and b trade places.
		private static bool SwapMakesGroup(JewelPiece[,] grid, int ax, int ay, int bx, int by)
		{
			int w = grid.GetLength(0);
			int h = grid.GetLength(1);
			// Reads the board as if a and b had traded jewels: either square yields the other's
			// state. The whole board is scanned, so any group already standing also gives true.
			Func<int, int, int> state = (x, y) => (x == ax && y == ay) ? grid[bx, by].StateNum : (x == bx && y == by) ? grid[ax, ay].StateNum : grid[x, y].StateNum;
			for (int x = 0; x < w; x++)
			{
				for (int y = 0; y < h; y++)
				{
					// A group is three equal states running right from (x, y) or three running
					// down from it.
					if ((x + 2 < w && state(x, y) == state(x + 1, y) && state(x, y) == state(x + 2, y)) ||
						(y + 2 < h && state(x, y) == state(x, y + 1) && state(x, y) == state(x, y + 2)))
					{
						return true;
					}
				}
			}
			return false;
		}

		// Taps two neighbours (a jewel, then the one right of or below it) whose swap makes a group or not, as asked.
		private static void TapSwap(JewelryMinigame game, bool makesGroup)
		{
			JewelPiece[,] grid = Grid(game);
			for (int x = 0; x < grid.GetLength(0); x++)
			{
				for (int y = 0; y < grid.GetLength(1); y++)
				{
					// Only the right and lower neighbours are tried, so each adjacent pair is
					// visited once. Pairs with equal jewels are skipped because swapping them
					// changes nothing.
					foreach (int[] b in new[] { new[] { x + 1, y }, new[] { x, y + 1 } })
					{
						if (b[0] < grid.GetLength(0) && b[1] < grid.GetLength(1) && grid[x, y].StateNum != grid[b[0], b[1]].StateNum &&
							SwapMakesGroup(grid, x, y, b[0], b[1]) == makesGroup)
						{
							MinigameTests.Tap(grid[x, y]);
							MinigameTests.Tap(grid[b[0], b[1]]);
							return;
						}
					}
				}
			}
			throw new InvalidOperationException("no such swap on the board");
		}

		// Runs frames until every jewel rests where it belongs and no cleared ones are left.
		private static void Settle(JewelryMinigame game)
		{
			// Waits at most 300 frames. Settled means 64 pieces are present (cleared ones
			// refilled), none is matched, and each transform sits exactly on its slot.
			for (int frames = 0; frames < 300; frames++)
			{
				JewelPiece[] pieces = game.GetComponentsInChildren<JewelPiece>();
				if (pieces.Length == 64 && pieces.All(p => !p.matched && p.transform.position.x == p.currentPosition.x && p.transform.position.y == p.currentPosition.y))
				{
					return;
				}
				PlayerHost.Frame();
			}
			Assert.Fail("the jewels never settled");
		}

		[Fact]
		public void JewelSwapsMakingGroupsScoreUpToTheTargetAndWinWhenTimeIsUp()
		{
			MinigameTests.EnterHouse("Jewelry");
			JewelryMinigame game = MinigameTests.StartShift<JewelryMinigame>();
			int target = int.Parse(Text(game, "TargetNumber"));

			// Swaps that make groups are repeated until the shown total reaches the target. Settle
			// runs after each swap, so the next Grid reads resting pieces.
			while (int.Parse(Text(game, "YourTotalNumber")) < target)
			{
				TapSwap(game, true);
				Settle(game);
			}
			// The result is judged once the timer ends, not when the target is reached, so the
			// test waits past it.
			PlayerHost.Wait(46);

			MinigameTests.AssertResultThenDone("CONGRATULATIONS!", 20);
		}

		[Fact]
		public void AJewelSwapThatMakesNoGroupIsUndone()
		{
			MinigameTests.EnterHouse("Jewelry");
			JewelryMinigame game = MinigameTests.StartShift<JewelryMinigame>();
			Settle(game);
			JewelPiece[,] before = Grid(game);

			TapSwap(game, false);
			// Straight after the taps the two pieces hold each other's slots, so the order
			// differs. Once settled, the original order is back and nothing has been scored.
			Assert.NotEqual(before.Cast<JewelPiece>(), Grid(game).Cast<JewelPiece>());
			Settle(game);

			Assert.Equal(before.Cast<JewelPiece>(), Grid(game).Cast<JewelPiece>());
			Assert.Equal("0", Text(game, "YourTotalNumber"));
			// A swap that does group afterwards still scores, which shows the refused swap did not
			// break the game.
			TapSwap(game, true);
			Settle(game);
			Assert.NotEqual("0", Text(game, "YourTotalNumber"));
		}

		[Fact]
		public void JewelryRunningOutOfTimeBelowTheTargetLoses()
		{
			MinigameTests.EnterHouse("Jewelry");
			MinigameTests.StartShift<JewelryMinigame>();

			PlayerHost.Wait(46);

			MinigameTests.AssertResultThenDone("OH NO!", 10);
		}
		#endregion

		#region Writing
		private static List<LetterTile> Letters(WritingMinigame game)
		{
			return game.GetComponentsInChildren<LetterTile>().ToList();
		}

		// The words of the game's word list by length.
		private static ILookup<int, string> WordList()
		{
			// Takes every LengthGroup element at any depth, then the text of each of its children,
			// keyed by length, so "cat" goes under 3.
			TextAsset data = (TextAsset)Resources.Load("xml/minigames/wordlist", typeof(TextAsset));
			return new XPath().parse(new XMLReader().read(data.text), "LengthGroup").Cast<XMLNode>()
				.SelectMany(g => g.children.Cast<XMLNode>().Select(w => w.innerText))
				.ToLookup(w => w.Length);
		}

		// Tiles spelling the word, each tile once, or null when the board lacks its letters.
		private static List<LetterTile> Spell(WritingMinigame game, string word)
		{
			// Claims one free tile per letter and removes it, so a word with two O's needs two O
			// tiles. Letters are compared upper-cased.
			List<LetterTile> free = Letters(game);
			List<LetterTile> spelt = new List<LetterTile>();
			foreach (char c in word.ToUpper())
			{
				LetterTile tile = free.FirstOrDefault(t => t.LetterValue == c);
				if (tile == null)
				{
					return null;
				}
				spelt.Add(tile);
				free.Remove(tile);
			}
			return spelt;
		}

		private static void Submit(List<LetterTile> tiles)
		{
			foreach (LetterTile tile in tiles)
			{
				MinigameTests.Tap(tile);
			}
			// An empty reply from the submit tap is treated as a successful tap.
			Assert.Equal("", Run("tap SubmitWordButton"));
		}

		[Fact]
		public void WordsFromTheListFillingEveryBoxWinAndTheShiftPaysTheRateAndTheBonus()
		{
			MinigameTests.EnterHouse("Writing");
			WritingMinigame game = MinigameTests.StartShift<WritingMinigame>();
			ILookup<int, string> words = WordList();
			// The boxes' lengths: each word row's letter boxes on show.
			List<int> boxes = Enumerable.Range(1, 5).Select(i => game.transform.Find("Words/Word" + i).GetComponentsInChildren<PackedSprite>().Count(s => !s.IsHidden())).ToList();
			Assert.Equal(new[] { 3, 3, 3, 4, 4 }, boxes);
			List<string> used = new List<string>();

			foreach (int length in boxes)
			{
				// Picks the first unused list word of that length that the current tiles can
				// spell. Spell is then run again on the same board, so it yields the same tiles.
				string word = words[length].First(w => !used.Contains(w) && Spell(game, w) != null);
				used.Add(word);
				Submit(Spell(game, word));
			}

			// The last box must show the fourth letter of the fifth word, upper-cased.
			Assert.Contains("Words/Word5/Letter4/control_text: " + used[4][3].ToString().ToUpper(), Show());
			MinigameTests.AssertResultThenDone("CONGRATULATIONS!", 20);
		}

		[Fact]
		public void LettersWaitForPlayNowAndAWordNotInTheListIsRefused()
		{
			MinigameTests.EnterHouse("Writing");
			Run("tap MinigamesButton");
			Run("tap CareerGame");
			Run("tap PlayNow");
			Assert.Equal("error: control LetterTile(Clone) is disabled", Run("tap LetterTile(Clone)").Trim());
			Run("tap PlayNowButton");
			WritingMinigame game = UnityEngine.Object.FindObjectOfType<WritingMinigame>();
			ILookup<int, string> words = WordList();
			string letters = new string(Letters(game).Select(t => t.LetterValue).ToArray());
			// Tries each run of three adjacent board letters in order. With letters "CATXQ" it
			// tries CAT, ATX and TXQ, and takes the first whose lower-case form is not a 3-letter
			// list word. If all of them are words, First throws.
			string nonWord = Enumerable.Range(0, letters.Length - 2).Select(i => letters.Substring(i, 3))
				.First(w => !words[3].Contains(w.ToLower()));

			Submit(Spell(game, nonWord));

			// A refused word shows InvalidWordSprite, stays in CurrentWord and fills no box. After
			// a second the sprite is hidden again.
			Assert.False(game.transform.Find("InvalidWordSprite").GetComponent<PackedSprite>().IsHidden());
			Assert.Contains("CurrentWord: " + nonWord, Show());
			Assert.DoesNotContain("control_text: ", Show());
			PlayerHost.Wait(1);
			Assert.True(game.transform.Find("InvalidWordSprite").GetComponent<PackedSprite>().IsHidden());
		}

		[Fact]
		public void WritingRunningOutOfTimeLoses()
		{
			MinigameTests.EnterHouse("Writing");
			WritingMinigame game = MinigameTests.StartShift<WritingMinigame>();
			// Two letters are left selected as the 61-second wait runs the timer out.
			MinigameTests.Tap(Letters(game)[0]);
			MinigameTests.Tap(Letters(game)[1]);

			PlayerHost.Wait(61);

			// Letters still selected when time ran out are no part of the next round's word.
			Assert.Contains("PopupPanel/Title: OH NO!", Show());
			Run("tap LeftButton");
			Run("tap PlayNowButton");
			// One fresh tap after the restart must make up the whole current word.
			MinigameTests.Tap(Letters(game)[5]);
			Assert.Equal(Letters(game)[5].LetterValue.ToString(), Text(game, "CurrentWord"));
			PlayerHost.Wait(61);
			MinigameTests.AssertResultThenDone("OH NO!", 10);
		}
		#endregion
	}
}
