/*
 * Drives a started game through GameDriver's typed commands and checks the board after each input.
 * It covers touch and pad chains of same-type tiles, swaps that only happen when they form a
 * match, the score and counters, stars made by enclosing a tile, and the timed mode's clock
 * freeze. Each test starts a mode, then paints a known layout with PlainBoard and SetType, so only
 * the planted tiles can chain.
 */
using System;
using System.Linq;
using Sce.PlayStation.Core;
using Xunit;

namespace TenByEight.Tests
{
	/// <summary>Chaining, swapping, scoring and clearing, by touch and by pad; stars; the timed freeze.</summary>
	public class ChainTests
	{
		/// <summary>The texts of the visible labels in a screen print, in order.</summary>
		static string[] Labels(string screen)
		{
			// Keeps only the trimmed lines that begin with "label " and drops those six
			// characters, so "  label +8" becomes "+8", in screen order.
			return screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("label ")).Select(l => l.Substring(6)).ToArray();
		}

		static bool Highlighted(int x, int y)
		{
			// A tile counts as highlighted when its sprite shows any sheet column but 0; the tests
			// see it go back to 0 once a chain ends.
			return GameDriver.TileAt(x, y).Sprite.TileIndex2D.X != 0;
		}

		[Fact]
		public void TouchChainsClearAndScore()
		{
			GameDriver.StartMode(0);
			Board board = Game.Instance.Board;

			// PlainBoard sets type 2 + (x + 2y) % 4, so side neighbours differ by 1 and vertical
			// ones by 2 (mod 4); only tiles set after it can match.
			GameDriver.PlainBoard();
			GameDriver.TileAt(4, 4).SetType(5);
			GameDriver.TileAt(5, 4).SetType(5);
			GameDriver.Run(GameDriver.Drag(4, 4, 5, 4));
			Assert.True(Highlighted(4, 4) && Highlighted(5, 4));
			// Two tiles chain and light up, but letting go clears nothing: both stay type 5 and
			// ClearActions stays 0.
			GameDriver.Run("release\nwait 1");
			Assert.False(Highlighted(4, 4) || Highlighted(5, 4));
			Assert.Equal(5, GameDriver.TileAt(5, 4).Type);
			Assert.Equal(0u, board.ClearActions);

			GameDriver.PlainBoard();
			for (int x = 2; x < 5; x++)
				GameDriver.TileAt(x, 3).SetType(5);
			// Three tiles clear, and half a second after release the print shows a "+8" label.
			Assert.Contains("+8", Labels(GameDriver.Run(GameDriver.Drag(2, 3, 3, 3, 4, 3) + "release\nwait 0.5\nscreen")));
			Assert.Equal(8u, board.ScoreBoard.Score);
			Assert.Equal(1u, board.ClearActions);
			Assert.Equal(3u, board.TilesCleared);
			// A second and a half later the "+8" is gone and exactly four labels remain; the
			// second is skipped, and the rest read score, clears and tiles.
			Assert.Equal(new[] { "8", "1", "3" }, Labels(GameDriver.Run("wait 1.5\nscreen")).Where((l, i) => i != 1));

			// The whole bottom row touches the left and right edges: 10 tiles are 178, times 4.
			GameDriver.PlainBoard();
			for (int x = 0; x < 10; x++)
				GameDriver.TileAt(x, 0).SetType(5);
			string[] labels = Labels(GameDriver.Run(GameDriver.Drag(0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0, 8, 0, 9, 0) + "release\nwait 0.5\nscreen"));
			// 712 is 178 × 4, and 720 adds the earlier 8; the counters reach 2 clears and 3 + 10 =
			// 13 tiles.
			Assert.Contains("+712", labels);
			Assert.Equal(720u, board.ScoreBoard.Score);
			Assert.Equal(new[] { "720", "2", "13" }, Labels(GameDriver.Run("wait 1.5\nscreen")).Where((l, i) => i != 1));
		}

		[Fact]
		public void ADragOntoAnotherTypeSwapsOnlyIntoAMatch()
		{
			GameDriver.StartMode(0);
			Board board = Game.Instance.Board;
			// Row 2 holds type 5 at columns 3 and 4, so moving the type-5 tile at (5, 3) up into
			// (5, 2) lines up three.
			GameDriver.PlainBoard();
			GameDriver.TileAt(3, 2).SetType(5);
			GameDriver.TileAt(4, 2).SetType(5);
			GameDriver.TileAt(5, 3).SetType(5);
			Tile a = GameDriver.TileAt(5, 3), b = GameDriver.TileAt(5, 2);
			GameDriver.Run(GameDriver.Drag(5, 3, 5, 2) + "release\nwait 0.5");
			// The two Tile objects trade cells, and each takes the position of its new cell.
			Assert.Same(a, GameDriver.TileAt(5, 2));
			Assert.Same(b, GameDriver.TileAt(5, 3));
			Assert.Equal(board.GetPositionAtCoordinates(5, 2), a.Position);
			Assert.Equal(board.GetPositionAtCoordinates(5, 3), b.Position);

			// Neighbours on the plain board never make a match when swapped.
			Tile c = GameDriver.TileAt(0, 6), d = GameDriver.TileAt(1, 6);
			// On the plain board (0, 6) is type 2 and (1, 6) is type 3; swapped, neither joins a
			// match, so both stay put.
			GameDriver.Run(GameDriver.Drag(0, 6, 1, 6) + "release\nwait 0.5");
			Assert.Same(c, GameDriver.TileAt(0, 6));
			Assert.Same(d, GameDriver.TileAt(1, 6));
			Assert.Equal(board.GetPositionAtCoordinates(0, 6), c.Position);
			// Neither drag counts as a clear, not even the swap that lined up three.
			Assert.Equal(0u, board.ClearActions);
		}

		[Fact]
		public void ThePadMovesTheCursorBuildsAChainAndCancels()
		{
			GameDriver.StartMode(0);
			Board board = Game.Instance.Board;
			GameDriver.PlainBoard();
			for (int x = 7; x < 10; x++)
				GameDriver.TileAt(x, 1).SetType(5);

			// The cursor stays hidden until the first pad press, which shows it at (0, 0) without
			// moving it.
			Assert.True(board.Cursor.Hidden());
			GameDriver.Run("press right");
			Assert.False(board.Cursor.Hidden());
			Assert.Equal(new Vector2(0, 0), board.Cursor.Coordinates);
			GameDriver.Run("press up");
			Assert.Equal(new Vector2(0, 1), board.Cursor.Coordinates);
			// Holding right for 0.3 s repeats the step until the cursor is on column 9, the last
			// of ten.
			GameDriver.Run("hold right\nwait 0.3\nlet right");
			Assert.Equal(new Vector2(9, 1), board.Cursor.Coordinates);

			// With cross held, each move adds the tile under the cursor: (9, 1), then (8, 1), then
			// (7, 1).
			GameDriver.Run("hold cross\npress left\npress left");
			Assert.Equal(3, board.CurrentSequence.Length);
			Assert.True(Highlighted(7, 1) && Highlighted(8, 1) && Highlighted(9, 1));
			// Triangle drops the chain: highlights go, tiles keep type 5 and nothing is counted.
			GameDriver.Run("press triangle\nlet cross\nwait 0.5");
			Assert.False(Highlighted(7, 1) || Highlighted(8, 1) || Highlighted(9, 1));
			Assert.Equal(5, GameDriver.TileAt(8, 1).Type);
			Assert.Equal(0u, board.ClearActions);

			// Circle builds a chain too, here from (7, 1) back to (9, 1), and letting go clears
			// three for the same 8 points as a touch chain.
			GameDriver.Run("hold circle\npress right\npress right\nlet circle\nwait 1");
			Assert.Equal(1u, board.ClearActions);
			Assert.Equal(3u, board.TilesCleared);
			Assert.Equal(8u, board.ScoreBoard.Score);
		}

		[Fact]
		public void EnclosedTilesTurnToStarsAndAnEnclosedStarClearsItsType()
		{
			GameDriver.StartMode(2);
			Board board = Game.Instance.Board;

			GameDriver.PlainBoard();
			// Ring holds x, y pairs, hence the step of 2.
			for (int i = 0; i < GameDriver.Ring.Length; i += 2)
				GameDriver.TileAt(GameDriver.Ring[i], GameDriver.Ring[i + 1]).SetType(2);
			Tile inside = GameDriver.TileAt(4, 4);
			inside.SetType(3);
			// Dragging the closed ring turns the enclosed type-3 tile into type 1.
			GameDriver.Run(GameDriver.Drag(GameDriver.Ring) + "release\nwait 1");
			Assert.Equal(1, inside.Type);

			GameDriver.PlainBoard();
			for (int i = 0; i < GameDriver.Ring.Length; i += 2)
				GameDriver.TileAt(GameDriver.Ring[i], GameDriver.Ring[i + 1]).SetType(2);
			GameDriver.TileAt(4, 4).SetType(1);
			uint before = board.TilesCleared;
			// Counted with the ring already type 2, so the check expects every type-2 tile plus
			// the enclosed type-1 tile to clear.
			int type2 = board.Tiles.Count(t => t.Type == 2);
			GameDriver.Run(GameDriver.Drag(GameDriver.Ring) + "release\nwait 1.5");
			Assert.Equal(type2 + 1, (int)(board.TilesCleared - before));
		}

		[Fact]
		public void ATimedClearFreezesTheClock()
		{
			GameDriver.StartMode(1);
			Board board = Game.Instance.Board;
			GameDriver.PlainBoard();
			for (int x = 0; x < 5; x++)
				GameDriver.TileAt(x, 0).SetType(5);
			GameDriver.Run(GameDriver.Drag(0, 0, 1, 0, 2, 0, 3, 0, 4, 0) + "release");
			// Read right after release, before the clear and refill finish.
			float frozenAt = board.Timer;

			// Five tiles freeze for 1 + 2 * 0.5 s once the clear and refill (about 0.65 s) are done.
			string[] labels = Labels(GameDriver.Run("wait 2.4\nscreen"));
			// 2.4 s is short of about 0.65 + 2 s, so the timer hasn't moved and the second label
			// shows its whole seconds.
			Assert.Equal(frozenAt, board.Timer);
			Assert.Equal(((int)Math.Floor(frozenAt)).ToString(), labels[1]);
			GameDriver.Run("wait 0.5");
			// By 2.9 s the freeze is over and the clock runs down again.
			Assert.True(board.Timer < frozenAt);
		}
	}
}
