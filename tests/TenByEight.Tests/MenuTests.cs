/*
 * Taps the title, options, pause, confirmation, game over and tutorial screens at fixed screen
 * points, then checks the printed screen, the saved files and UI state read by reflection. Print
 * checks match the two-space indented "label" lines. Field and UI reach private state such as the
 * current scene, the open dialogs and button images. Several tests restart the game midway to
 * check what the saves carry over.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.UI;
using TenByEightUI;
using Xunit;

namespace TenByEight.Tests
{
	/// <summary>Menus and dialogs, tapped where their layouts place the buttons.</summary>
	public class MenuTests
	{
		// Title, Options scene (tabs, back, the options panel's toggles).
		const string OptionsOpen = "tap 47 500", TutorialOpen = "tap 123 501";
		const string OptionsTab = "tap 331 80", ProfileTab = "tap 566 80", ShopTab = "tap 799 80", Back = "tap 65 457";
		const string Music = "tap 389 411", Sfx = "tap 689 411";
		// Pause dialog, home confirmation, game over dialog, tutorial scene.
		const string Resume = "tap 810 458", Home = "tap 107 436", PauseMusic = "tap 810 80", PauseSfx = "tap 810 269";
		const string No = "tap 360 331", Yes = "tap 599 333", Replay = "tap 599 453", OverHome = "tap 360 451";
		const string Next = "tap 895 454", Previous = "tap 55 454", Exit = "tap 918 58";
		// Drags a list up by 280 pixels.
		const string Drag = "touch 500 480\ntouch 500 200\nrelease";

		static string Run(string commands)
		{
			return GameDriver.Run(commands);
		}

		static string Row(string description, string number)
		{
			// One list row as printed: its description label, then its number label, each on its
			// own line indented two spaces.
			return "  label " + description + "\n  label " + number + "\n";
		}

		static string[] Lines(string screen)
		{
			return screen.Split('\n');
		}

		static object Field(object owner, string name)
		{
			// Climbs the base types because GetField with NonPublic does not return private fields
			// declared on a base class; it throws if no type in the chain has the field.
			for (System.Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return f.GetValue(owner);
			}
			throw new System.MissingFieldException(owner.GetType().Name, name);
		}

		static object UI(string name)
		{
			// Reads a private static field of UISystem; the tests use it for the current scene and
			// the open dialog list.
			return typeof(UISystem).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		}

		/// <summary>The image file a button of the owner shows.</summary>
		static string Icon(object owner, string button)
		{
			// Goes from the button field to its custom image's normal background, then to that
			// image's Path field.
			return (string)Field(((Button)Field(owner, button)).CustomImage.BackgroundNormalImage, "Path");
		}

		/// <summary>Clears three tiles at the top right; a stone on the bottom row makes the landing end the round.</summary>
		static void ClearThree(bool stone)
		{
			GameDriver.PlainBoard();
			if (stone)
				GameDriver.TileAt(0, 0).SetType(0);
			for (int x = 7; x < 10; x++)
				GameDriver.TileAt(x, 7).SetType(2);
			// No wait follows, so each caller chooses how long the clear and landing get.
			Run(GameDriver.Drag(7, 7, 8, 7, 9, 7) + "release");
		}

		[Fact]
		public void OptionsTogglesMusicAndSoundAndTheNextStartKeepsThem()
		{
			GameDriver.StartAtTitle();
			// Going to Profile and back checks that the options tab replaces the profile rows.
			Run(OptionsOpen + "\n" + ProfileTab);
			string screen = Run(OptionsTab + "\nscreen");
			Assert.Contains("label OPTIONS", screen);
			Assert.DoesNotContain("label Total points", screen);

			// Each tap mutes one system and writes it as off to the options file.
			Run(Music + "\n" + Sfx);
			Assert.True(Support.MusicSystem.Instance.IsMuted());
			Assert.True(Support.SoundSystem.Instance.IsMuted());
			object panel = Field(UI("current"), "optionsPanel");
			Assert.EndsWith("/musicOff.png", Icon(panel, "MusicButton"));
			Assert.EndsWith("/sfxOff.png", Icon(panel, "SfxButton"));
			Assert.False(DataManager.LoadOptions().musicOn);
			Assert.False(DataManager.LoadOptions().sfxOn);

			// Restarting without removing saves keeps both muted; unmuting music leaves the sound
			// icon off.
			GameDriver.Start();
			Run("wait 3.1");
			Assert.True(Support.MusicSystem.Instance.IsMuted());
			Assert.True(Support.SoundSystem.Instance.IsMuted());
			Run(OptionsOpen + "\n" + Music);
			panel = Field(UI("current"), "optionsPanel");
			Assert.False(Support.MusicSystem.Instance.IsMuted());
			Assert.EndsWith("/musicOn.png", Icon(panel, "MusicButton"));
			Assert.EndsWith("/sfxOff.png", Icon(panel, "SfxButton"));
			Assert.True(DataManager.LoadOptions().musicOn);
		}

		[Fact]
		public void ProfileListsTheLifetimeStatsWithTheFavouriteColour()
		{
			GameDriver.StartAtTitle();
			// The stats file is removed after the start, so every profile value shows zero.
			File.Delete(GameDriver.Stats);
			string screen = Run(OptionsOpen + "\n" + ProfileTab + "\nscreen");
			Assert.DoesNotContain("label OPTIONS", screen);
			Assert.Contains(Row("Total points", "0"), screen);
			Assert.Contains(Row("Total tiles cleared", "0"), screen);
			Assert.Contains(Row("Total time played", "00:00:00"), screen);
			Assert.Contains(Row("Longest chain", "0 tiles"), screen);

			DataManager.SaveStats(new ProfileSaveData
			{
				totalScore = 1234, totalTiles = 56, totalTime = 93725, longestChain = 21, triangles = 9, circles = 4,
				endless_highScore = 4321, endless_longestGame = 90.7f, timed_highScore = 2468, timed_roundsPlayed = 12,
				zen_totalTime = 65, zen_longestChain = 7
			});
			string all = Run(Back + "\n" + OptionsOpen + "\n" + ProfileTab + "\nscreen");
			// The list shows only some rows at a time, so eight drags of 280 pixels gather every
			// view into one text.
			for (int i = 0; i < 8; i++)
				all += screen = Run(Drag + "\nscreen");
			Assert.Contains(Row("Total points", "1234"), all);
			Assert.Contains(Row("Total tiles cleared", "56"), all);
			// 93725 s is 26 h (93600 s) plus 125 s, printed 26:02:05; 90.7 s prints as 90 seconds.
			Assert.Contains(Row("Total time played", "26:02:05"), all);
			Assert.Contains(Row("Longest chain", "21 tiles"), all);
			Assert.Contains(Row("High score", "4321"), all);
			Assert.Contains(Row("Longest game", "90 seconds"), all);
			Assert.Contains(Row("High score", "2468"), all);
			Assert.Contains(Row("Total rounds completed", "12"), all);
			Assert.Contains(Row("Amount of time spent", "00:01:05"), all);
			// The last of the 34 rows ends the list.
			Assert.Contains(Row("Longest chain", "7 tiles") + "  label \n  button ProfileButton", screen);

			object list = Field(Field(UI("current"), "profilePanel"), "ProfileList");
			ProfileItem[] rows = ((IEnumerable)Field(list, "children")).OfType<ProfileItem>().ToArray();
			// Nine triangles against four circles put the triangle icon on the fourth row.
			Assert.Equal(34, rows.Length);
			Assert.True(rows[3].RightIcon.Visible);
			Assert.EndsWith("/triangleTileIcon.png", (string)Field(rows[3].RightIcon.Image, "Path"));
		}

		[Fact]
		public void ShopEquipsAffordableMascotsAndOnlyMissesOnTheOthers()
		{
			ProfileSaveData profile = GameDriver.Played();
			// 12000 points cover the 1000 listed for Alien Freak Blue but not the prices at the
			// end of the list.
			profile.totalScore = 12000;
			GameDriver.StartAtTitle(profile);
			string screen = Run(OptionsOpen + "\n" + ShopTab + "\nscreen");
			Assert.Contains("  label 12000", Lines(screen));
			Assert.Contains(Row("Drippy", "EQUIPPED"), screen);
			Assert.Contains(Row("Tuffy", "tap to equip"), screen);
			Assert.Contains(Row("Alien Freak Blue", "(1000) tap to equip"), screen);

			screen = Run("tap 500 497\nscreen");
			Assert.Equal(2, Mascot.Instance.CurrentMascot);
			Assert.Contains(Row("Drippy", "tap to equip"), screen);
			Assert.Contains(Row("Alien Freak Blue", "(1000) EQUIPPED"), screen);

			// Scrolled to the end, the last row sits at the bottom of the panel.
			screen = Run(Drag + "\n" + Drag + "\n" + Drag + "\n" + Drag + "\nscreen");
			Assert.Contains(Row("Captain Ahab 20XX", "1000000"), screen);
			Assert.Contains(Row("The Last Human", "1500000"), screen);
			// Stopping miss.wav first means Playing can only come from the tap below on a row
			// priced above the points, which leaves mascot 2 equipped.
			Support.SoundSystem.Instance.Stop("miss.wav");
			Run("tap 500 448");
			Assert.Equal(SoundStatus.Playing, Support.SoundSystem.Instance.SoundDatabase["miss.wav"].Status);
			Assert.Equal(2, Mascot.Instance.CurrentMascot);

			Assert.Contains("scene TitleScreenUI", Run(Back + "\nscreen"));
		}

		[Fact]
		public void PauseShowsTheScoreTogglesSoundResumesAndQuitsZen()
		{
			GameDriver.StartMode(2);
			Board board = Game.Instance.Board;
			ClearThree(false);
			Run("wait 1.5");
			uint score = board.ScoreBoard.Score;
			Assert.True(score > 0);

			string screen = Run("press start\nscreen");
			Assert.Contains("dialog PauseDialog", screen);
			Assert.Contains("  label PAUSED", Lines(screen));
			Assert.Contains("  label " + score, Lines(screen));
			float timer = board.Timer;
			// While paused, a second of waiting leaves the timer unchanged; the dialog's toggles
			// mute both and show the white off icons.
			Run(PauseMusic + "\n" + PauseSfx + "\nwait 1");
			Assert.Equal(timer, board.Timer);
			Assert.True(Support.MusicSystem.Instance.IsMuted());
			Assert.True(Support.SoundSystem.Instance.IsMuted());
			object dialog = ((IList)UI("dialogs"))[0];
			Assert.EndsWith("/musicOffWhite.png", Icon(dialog, "MusicButton"));
			Assert.EndsWith("/sfxOffWhite.png", Icon(dialog, "SfxButton"));

			Assert.DoesNotContain("dialog", Run(Resume + "\nwait 1\nscreen"));
			// After resuming, the same one-second wait moves the timer by more than 0.9 s.
			Assert.True(board.Timer > timer + 0.9f);

			Assert.Contains("dialog PauseDialog", Run("tap 900 500\nscreen"));
			Assert.Contains("  label Sure you want to quit?", Lines(Run(Home + "\nscreen")));
			screen = Run(Yes + "\nscreen");
			Assert.Contains("scene TitleScreenUI", screen);
			Assert.DoesNotContain("dialog", screen);
			// Played sets no zen points, so the stored total equals this round's score.
			Assert.Equal(score, DataManager.LoadStats().zen_totalPoints);
		}

		[Fact]
		public void HomeAsksByModeAndNoLeavesTheRoundPaused()
		{
			GameDriver.StartMode(1);
			Board board = Game.Instance.Board;
			// Timed mode asks "Sure you want to quit?"; No returns to the pause dialog with the
			// timer still held.
			Assert.Contains("  label Sure you want to quit?", Lines(Run("press start\n" + Home + "\nscreen")));
			float timer = board.Timer;
			string screen = Run(No + "\nwait 1\nscreen");
			Assert.DoesNotContain("HomeConfirmation", screen);
			Assert.Contains("dialog PauseDialog", screen);
			Assert.Equal(timer, board.Timer);

			GameDriver.StartMode(0);
			// Endless asks "Save and quit?", and Yes writes save.dat.
			Assert.Contains("  label Save and quit?", Lines(Run("press start\n" + Home + "\nscreen")));
			Assert.Contains("scene TitleScreenUI", Run(Yes + "\nscreen"));
			Assert.True(File.Exists(GameDriver.Save));

			Run("tap 220 340\nwait 1\npress start\n" + Home);
			// No there leads to "Quit without saving?", whose No returns to the paused round.
			Assert.Contains("  label Quit without saving?", Lines(Run(No + "\nscreen")));
			timer = board.Timer;
			screen = Run(No + "\nwait 1\nscreen");
			Assert.DoesNotContain("HomeConfirmation", screen);
			Assert.Contains("dialog PauseDialog", screen);
			Assert.Equal(timer, board.Timer);

			Run(Home + "\n" + No);
			// Yes asks once more, and the final Yes goes to the title and removes save.dat.
			Assert.Contains("  label Your game data will not be saved. OK?", Lines(Run(Yes + "\nscreen")));
			screen = Run(Yes + "\nscreen");
			Assert.Contains("scene TitleScreenUI", screen);
			Assert.DoesNotContain("dialog", screen);
			Assert.False(File.Exists(GameDriver.Save));
		}

		[Fact]
		public void GameOverShowsTheRoundThenReplaysOrGoesHome()
		{
			GameDriver.StartMode(0);
			Board board = Game.Instance.Board;
			ClearThree(true);
			Run("wait 1");
			Assert.True(board.IsGameOver);
			// The dialog appears 3.1 s after the round ends, with the score, one clear and three
			// tiles.
			string[] lines = Lines(Run("wait 3.1\nscreen"));
			Assert.Contains("dialog GameOverDialog", lines);
			Assert.Contains("  label " + board.ScoreBoard.Score, lines);
			Assert.Contains("  label 1", lines);
			Assert.Contains("  label 3", lines);

			// Replay starts a fresh endless round with a zero score.
			string screen = Run(Replay + "\nwait 1\nscreen");
			Assert.DoesNotContain("dialog", screen);
			Assert.Contains("scene ScoreBoardOverlay", screen);
			Assert.Equal(0, board.GameMode);
			Assert.False(board.IsGameOver);
			Assert.Equal(0u, board.ScoreBoard.Score);

			ClearThree(true);
			// 4.1 s covers both waits from the first round before Home.
			Run("wait 4.1");
			screen = Run(OverHome + "\nscreen");
			Assert.Contains("scene TitleScreenUI", screen);
			Assert.DoesNotContain("dialog", screen);
		}

		[Fact]
		public void NewCharacterShowsInTheEndlessRoundAndAfterTheTimedOne()
		{
			ProfileSaveData profile = GameDriver.Played();
			// With 999 points, the clear below lifts the total past 1000, the price the shop lists
			// for Alien Freak Blue.
			profile.totalScore = 999;
			GameDriver.StartAtTitle(profile);
			Run("tap 220 340\nwait 1");
			Board board = Game.Instance.Board;
			ClearThree(false);
			string screen = Run("wait 0.5\nscreen");
			// In endless the unlock dialog opens mid-round, and the round goes on.
			Assert.Contains("dialog NewCharacterDialog", screen);
			Assert.Contains("  label New character unlocked!", Lines(screen));
			Assert.False(board.IsGameOver);

			GameDriver.StartAtTitle(profile);
			Run("tap 480 340\nwait 1");
			board = Game.Instance.Board;
			ClearThree(false);
			// In timed mode it waits for the end of the round and shows beside the game over
			// dialog.
			Assert.DoesNotContain("NewCharacterDialog", Run("wait 0.5\nscreen"));
			while (!board.IsGameOver)
				Run("wait 1");
			screen = Run("wait 3.1\nscreen");
			Assert.Contains("dialog GameOverDialog", screen);
			Assert.Contains("dialog NewCharacterDialog", screen);
		}

		[Fact]
		public void TutorialsStepAndLeaveToTheTitleOrTheirMode()
		{
			GameDriver.RemoveSaves();
			GameDriver.Start();
			Assert.Contains("  label Welcome to Ten by Eight!", Lines(Run("wait 3.1\nscreen")));
			// Seventeen Next taps reach the welcome tutorial's last slide; one more leaves to the
			// title.
			string screen = Run(string.Concat(Enumerable.Repeat(Next + "\n", 17)) + "screen");
			Assert.Contains("  label Also, there might be a million or so other secret things you can do.", Lines(screen));
			Assert.Contains("scene TitleScreenUI", Run(Next + "\nscreen"));

			screen = Run(TutorialOpen + "\nscreen");
			Assert.Contains("  label Touch a tile.", Lines(screen));
			Assert.Contains("  label You can push a tile up, down, left or right.", Lines(Run(Next + "\nscreen")));
			// Previous steps back; on the first slide it leaves to the title, as Exit does.
			Assert.Contains("  label Touch a tile.", Lines(Run(Previous + "\nscreen")));
			Assert.Contains("scene TitleScreenUI", Run(Previous + "\nscreen"));
			Assert.Contains("scene TitleScreenUI", Run(TutorialOpen + "\n" + Exit + "\nscreen"));

			string[] first = { "Take your time; think carefully; clear long chains; get big points.", "Get as many points as you can in three minutes!", "No pressure: relax and clear tiles at your own pace." };
			int[] slides = { 4, 2, 2 };
			for (int mode = 0; mode < 3; mode++)
			{
				GameDriver.RemoveSaves();
				GameDriver.Start();
				Run("wait 3.1\n" + Previous);
				// A mode never played before opens its tutorial before the round.
				screen = Run("tap " + (220 + 260 * mode) + " 340\nscreen");
				Assert.Contains("scene TutorialScene", screen);
				Assert.Contains("  label " + first[mode], Lines(screen));
				// Endless leaves by Exit, while timed and zen go through their two slides with
				// Next; either way the mode's round then starts.
				string leave = mode == 0 ? Exit : string.Join("\n", Enumerable.Repeat(Next, slides[mode]));
				screen = Run(leave + "\nwait 1\nscreen");
				Assert.Contains("scene ScoreBoardOverlay", screen);
				Assert.Equal(mode, Game.Instance.Board.GameMode);
				Assert.False(Game.Instance.Board.IsGameOver);
			}
		}
	}
}
