/*
 * Checks the mascot: the shop choice surviving a restart, and the visible mood sprite following a
 * clear and a game over.
 */
using System.Linq;
using Xunit;

namespace TenByEight.Tests
{
	public class MascotTests
	{
		/// <summary>The mood whose sprite is showing (0 idle, 2 very happy, 5 lose).</summary>
		static int Mood()
		{
			// FindIndex gives -1 when no sprite is visible.
			return Mascot.Instance.Children.FindIndex(c => c.Visible);
		}

		[Fact]
		public void TheMascotEquippedInTheShopIsShownAfterARestart()
		{
			GameDriver.StartAtTitle();
			Assert.Equal(4, Mascot.Instance.CurrentMascot);

			// Options, the shop tab, then a shop row, which equips mascot 1.
			GameDriver.Run("tap 47 500\ntap 800 80\ntap 400 397");
			Assert.Equal(1, Mascot.Instance.CurrentMascot);

			GameDriver.Start();
			GameDriver.Run("wait 3.1");
			Assert.Equal(1, Mascot.Instance.CurrentMascot);
			Assert.Equal(6, Mascot.Instance.Children.Count);
		}

		[Fact]
		public void TheMoodFollowsAClearAndTheGameOver()
		{
			GameDriver.StartMode(0);
			GameDriver.PlainBoard();
			for (int x = 0; x < 3; x++)
				GameDriver.TileAt(x, 4).SetType(2);
			Assert.Equal(0, Mood());

			GameDriver.Run(GameDriver.Drag(0, 4, 1, 4, 2, 4) + "release\nwait 0.2");
			Assert.Equal(2, Mood());
			GameDriver.Run("wait 1.5");
			Assert.Equal(0, Mood());

			// A type-0 tile on the bottom row ends the round, shown by mood 5.
			GameDriver.TileAt(5, 0).SetType(0);
			Game.Instance.Board.CheckBottomRow();
			Assert.Equal(5, Mood());
		}
	}
}
