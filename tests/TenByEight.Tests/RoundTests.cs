/*
 * Drives whole rounds through GameDriver's text commands (tap, touch, release, wait, press,
 * screen) and checks Board state, the score overlay, music, save files and stats after each step.
 * Each test starts the game fresh through the driver and reads Game.Instance.Board, so the
 * assertions depend on how much simulated time the preceding waits have advanced.
 */
using System.IO;
using System.Linq;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Xunit;

namespace TenByEight.Tests
{
	public class RoundTests
	{
		/// <summary>
		/// Indexed by game mode, so entry N is the track expected to play in mode N.
		/// </summary>
		static readonly string[] Music = { "TenByEndless.mp3", "TenByEight.mp3", "ZenByEight.mp3" };

		[Fact]
		public void EachModeStartsAFreshBoardByItsRules()
		{
			// Tapping x = 220, 480 and 740 on the title picks modes 0, 1 and 2, which the GameMode
			// assertion below confirms.
			for (int mode = 0; mode < 3; mode++)
			{
				GameDriver.StartAtTitle();
				GameDriver.Run("tap " + (220 + 260 * mode) + " 340\nwait 0.2");
				Board board = Game.Instance.Board;

				// Still falling: locked, so a touch starts no chain.
				GameDriver.Run("touch " + GameDriver.Cell(4, 4));
				// Zero means the touch on the falling board started no chain.
				Assert.Equal(0, board.CurrentSequence.Length);
				GameDriver.Run("release\nwait 1");

				Assert.Equal(mode, board.GameMode);
				Assert.False(board.IsGameOver);
				Assert.Equal(80, board.Tiles.Count);
				Assert.All(board.Tiles, t => Assert.InRange(t.Type, 1, 5));
				for (int i = 0; i < 80; i++)
				{
					Vector2i cell = board.GetCoordinatesFromIndex(i);
					Assert.Equal(board.GetPositionAtCoordinates(cell.X, cell.Y), board.Tiles[i].Position);
				}
				// About 1.2 s of waits have passed, so the mode 1 timer has just started counting
				// down.
				if (mode == 1)
					Assert.InRange(board.Timer, 178.0f, 179.9f);
				Assert.Equal(BgmStatus.Playing, Support.MusicSystem.Instance.MusicDatabase[Music[mode]].Status);

				string screen = GameDriver.Screen();
				Assert.Contains("scene ScoreBoardOverlay", screen);
				// Only label lines count; index 1 is skipped, so only labels 0, 2 and 3 must read
				// zero.
				string[] labels = screen.Split('\n').Where(l => l.StartsWith("  label")).ToArray();
				Assert.Equal(new[] { "  label 0", "  label 0", "  label 0" }, new[] { labels[0], labels[2], labels[3] });
				// Exactly one score board child is visible per mode, at the index matching the
				// mode.
				Assert.Equal(new[] { mode == 0, mode == 1, mode == 2 }, board.ScoreBoard.Children.Select(c => c.Visible));

				// Once the board has settled, the same touch does start a chain.
				GameDriver.Run("touch " + GameDriver.Cell(4, 4));
				Assert.Equal(1, board.CurrentSequence.Length);
				GameDriver.Run("release");
			}
		}

		[Fact]
		public void BeforeARoundTheBoardTakesNoInput()
		{
			// With no saves, startup goes to the splash and intro tutorial instead of the title,
			// as StartTests shows.
			GameDriver.RemoveSaves();
			GameDriver.Start();
			GameDriver.Run("wait 3.1\ntouch 900 500");
			Assert.Equal(0, Game.Instance.Board.CurrentSequence.Length);
			Assert.DoesNotContain("dialog", GameDriver.Run("release\nscreen"));

			GameDriver.StartAtTitle();
			// Neither pressing start nor tapping at the title may open a dialog or begin a chain.
			Assert.DoesNotContain("dialog", GameDriver.Run("press start\ntap 900 500\ntouch " + GameDriver.Cell(1, 1) + "\nscreen\nrelease"));
			Assert.Equal(0, Game.Instance.Board.CurrentSequence.Length);
		}

		[Fact]
		public void EndlessSaveAndQuitResumesTheWholeBoard()
		{
			GameDriver.StartMode(0);
			Board board = Game.Instance.Board;
			GameDriver.PlainBoard();
			GameDriver.TileAt(7, 7).SetType(2);
			GameDriver.TileAt(8, 7).SetType(2);
			GameDriver.TileAt(9, 7).SetType(2);
			GameDriver.Run(GameDriver.Drag(7, 7, 8, 7, 9, 7) + "release\nwait 1.5");
			// A type 0 tile is set after the clear so the test checks that a hand-placed type
			// survives the save.
			GameDriver.TileAt(9, 7).SetType(0);
			int[] types = board.Tiles.Select(t => t.Type).ToArray();
			uint score = board.ScoreBoard.Score;
			Assert.True(score > 0);

			Assert.Contains("label Save and quit?", GameDriver.Run("press start\ntap 100 430\nscreen"));
			// Confirming the dialog must return to the title and write the save file.
			Assert.Contains("scene TitleScreenUI", GameDriver.Run("tap 600 330\nscreen"));
			Assert.True(File.Exists(GameDriver.Save));

			// Choosing mode 0 again must load the save instead of dealing a new board.
			GameDriver.Run("tap 220 340\nwait 1");
			Assert.Equal(types, board.Tiles.Select(t => t.Type).ToArray());
			Assert.Equal(score, board.ScoreBoard.Score);
			Assert.Equal(1u, board.ClearActions);
			Assert.Equal(3u, board.TilesCleared);
			Assert.Contains("label " + score, GameDriver.Screen());
		}

		[Fact]
		public void AClearLasersAnEnclosedStoneAndTheColumnsFall()
		{
			GameDriver.StartMode(0);
			Board board = Game.Instance.Board;
			GameDriver.PlainBoard();
			for (int i = 0; i < GameDriver.Ring.Length; i += 2)
				GameDriver.TileAt(GameDriver.Ring[i], GameDriver.Ring[i + 1]).SetType(2);
			GameDriver.TileAt(4, 4).SetType(0);
			// The cell above the stone and the top cell are recorded, since each should drop three
			// rows once the column falls.
			int above = GameDriver.TileAt(4, 6).Type, top = GameDriver.TileAt(4, 7).Type;

			GameDriver.Run(GameDriver.Drag(GameDriver.Ring) + "release\nwait 1.5");
			Assert.Equal(9u, board.TilesCleared);
			Assert.Equal(above, GameDriver.TileAt(4, 3).Type);
			Assert.Equal(top, GameDriver.TileAt(4, 4).Type);
			Assert.False(board.IsGameOver);
		}

		[Fact]
		public void AStoneOnTheBottomRowEndsTheEndlessRound()
		{
			GameDriver.StartMode(0);
			Board board = Game.Instance.Board;
			// Save and quit, then resume, so a save file exists that the round's end must delete.
			GameDriver.Run("press start\ntap 100 430\ntap 600 330\ntap 220 340\nwait 1");
			Assert.True(File.Exists(GameDriver.Save));
			GameDriver.PlainBoard();
			// This stone sits above the cleared bottom cell (4,0), so the clear drops it onto the
			// bottom row.
			GameDriver.TileAt(4, 1).SetType(0);
			for (int x = 3; x < 6; x++)
				GameDriver.TileAt(x, 0).SetType(3);

			GameDriver.Run(GameDriver.Drag(3, 0, 4, 0, 5, 0) + "release\nwait 1");
			Assert.True(board.IsGameOver);
			Assert.False(File.Exists(GameDriver.Save));
			Assert.Equal(1u + 3u, DataManager.LoadStats().endless_tilesCleared);

			GameDriver.Run("wait 1.5");
			// At game over, every tile is moved below the screen before the dialog appears.
			Assert.All(board.Tiles, t => Assert.True(t.Position.Y < 0));
			string screen = GameDriver.Run("wait 2\nscreen");
			Assert.Contains("dialog GameOverDialog", screen);
			Assert.True(screen.Contains("label " + board.ScoreBoard.Score), screen);
		}
	}
}
