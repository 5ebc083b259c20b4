using System;
using System.IO;
using Sce.PlayStation.Core.Environment;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TenByEight.Tests
{
	/// <summary>
	/// Starts the game as AppMain does and plays typed commands into the device, one frame per
	/// CheckEvents, Update and Render.
	/// </summary>
	public static class GameDriver
	{
		public const string Prefs = "/Documents/prefs.dat";
		public const string Stats = "/Documents/stats.dat";
		public const string Save = "/Documents/save.dat";

		public static void RemoveSaves()
		{
			foreach (string file in new[] { Prefs, Stats, Save })
			{
				if (File.Exists(file))
					File.Delete(file);
			}
		}

		/// <summary>A fresh start on the saves there are now, sound and music on.</summary>
		public static void Start()
		{
			Support.MusicSystem.Instance = new Support.MusicSystem("/Application/assets/music/");
			Support.SoundSystem.Instance = new Support.SoundSystem("/Application/assets/sounds/");
			AppMain.Initialize();
		}

		/// <summary>
		/// Starts with a profile that has played every mode, so the title shows after the splash
		/// and no mode's tutorial comes first. The profile is written once the console has made
		/// /Documents, before the splash ends.
		/// </summary>
		public static void StartAtTitle(ProfileSaveData profile = null)
		{
			RemoveSaves();
			Start();
			DataManager.SaveStats(profile ?? Played());
			Run("wait 3.1");
		}

		public static ProfileSaveData Played()
		{
			return new ProfileSaveData { totalTiles = 1, endless_tilesCleared = 1, timed_tilesCleared = 1, zen_longestChain = 1 };
		}

		/// <summary>Starts a mode from the title and waits for its tiles to land.</summary>
		public static void StartMode(int mode)
		{
			StartAtTitle();
			Run("tap " + (220 + 260 * mode) + " 340\nwait 1");
		}

		/// <summary>
		/// Plays the commands to their end and returns what was printed. A last idle frame is read
		/// with them, so that the input never runs out (that would end the process).
		/// </summary>
		public static string Run(string commands)
		{
			StringWriter output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetIn(new StringReader(commands + "\nlet select\n"));
			Console.SetOut(output);
			try
			{
				while (Console.In.Peek() >= 0)
				{
					SystemEvents.CheckEvents();
					AppMain.Update();
					AppMain.Render();
				}
			}
			finally
			{
				Console.SetOut(stdout);
			}
			return output.ToString();
		}

		public static string Screen()
		{
			return Run("screen");
		}

		/// <summary>The screen pixel at the middle of a board cell (x right, y up from the bottom row).</summary>
		public static string Cell(int x, int y)
		{
			return (12 + 65 * x + 32) + " " + (544 - (12 + 65 * y + 32));
		}

		/// <summary>A finger put down on the first cell and dragged over the rest, as (x, y) pairs.</summary>
		public static string Drag(params int[] cells)
		{
			string commands = "";
			for (int i = 0; i < cells.Length; i += 2)
				commands += "touch " + Cell(cells[i], cells[i + 1]) + "\n";
			return commands;
		}

		/// <summary>The eight cells around (4, 4) as a closed path, each orthogonally next to the one before.</summary>
		public static readonly int[] Ring = { 3, 3, 4, 3, 5, 3, 5, 4, 5, 5, 4, 5, 3, 5, 3, 4 };

		/// <summary>Gives every tile a type no orthogonal neighbour shares, so nothing matches by chance.</summary>
		public static void PlainBoard()
		{
			for (int x = 0; x < 10; x++)
				for (int y = 0; y < 8; y++)
					TileAt(x, y).SetType(2 + (x + 2 * y) % 4);
		}

		public static Tile TileAt(int x, int y)
		{
			return Game.Instance.Board.GetTileAtCoordinates(x, y);
		}
	}
}
