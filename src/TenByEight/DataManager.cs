/*
 * Saves and loads the game's options, the running profile statistics and one suspended
 * endless-mode game as BinaryFormatter files under /Documents. Each Load method returns null when
 * its file is absent or reading it raises a SerializationException, so callers must handle null.
 * ReportStats reads the profile, folds a finished round's statistics into it and writes it back,
 * and the HasPlayed checks reload the profile on every call. The Save methods read live state from
 * the audio systems, the mascot and the game board at the moment they are called.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Sce.PlayStation.Core;

namespace TenByEight
{
	public static class DataManager
	{
		private const string optionsFilepath = "/Documents/prefs.dat";
		private const string profileFilepath = "/Documents/stats.dat";
		private const string endlessFilepath = "/Documents/save.dat";

		public static void SerializeObject(string filename, object objectToSerialize)
		{
			// FileMode.Create makes the file or truncates an existing one, so every save replaces
			// the whole previous record.
			Stream stream = File.Open(filename, FileMode.Create);
			BinaryFormatter bFormatter = new BinaryFormatter();
			bFormatter.Serialize(stream, objectToSerialize);
			stream.Close();
		}

		/// <summary>
		/// Returns null when the file does not exist or the BinaryFormatter raises a
		/// SerializationException; any other exception reaches the caller.
		/// </summary>
		public static object DeserializeObject(string filename)
		{
			if (File.Exists(filename))
			{
				object objectToSerialize;
				Stream stream = File.Open(filename, FileMode.Open);
				try
				{
					BinaryFormatter bFormatter = new BinaryFormatter();
					objectToSerialize = bFormatter.Deserialize(stream);
				}
				catch (SerializationException e)
				{
					Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
					return null;
				}
				finally
				{
					// Runs on both the success path and the early null return from the catch, so
					// the file handle is released either way.
					stream.Close();
				}
				return objectToSerialize;
			}
			
			return null;
		}

		public static void SaveOptions()
		{
			OptionsSaveData saveData = new OptionsSaveData();
			// Stores on/off flags as the inverse of each audio system's mute state.
			saveData.musicOn = !Support.MusicSystem.Instance.IsMuted();
			saveData.sfxOn = !Support.SoundSystem.Instance.IsMuted();
			// Mascot holds -1 here until LoadMascot has run.
			saveData.selectedMascot = Mascot.Instance.CurrentMascot;
			SerializeObject(optionsFilepath, saveData);
		}

		public static OptionsSaveData LoadOptions()
		{
			return (OptionsSaveData)DeserializeObject(optionsFilepath);
		}

		public static void SaveEndlessGame(int[] tiles)
		{
			// Only the tile array comes from the caller; the other fields are read from the board
			// at the time of the call, and the record's time field stays at 0.
			EndlessSaveGame saveData = new EndlessSaveGame();
			saveData.tiles = tiles;
			saveData.timer = Game.Instance.Board.Timer;
			saveData.score = Game.Instance.Board.ScoreBoard.Score;
			saveData.clearActions = Game.Instance.Board.ClearActions;
			saveData.tilesCleared = Game.Instance.Board.TilesCleared;
			saveData.tilesUntilLvlUp = Game.Instance.Board.TilesUntilLvlUp;
			saveData.dangerProbability = Game.Instance.Board.DangerProbability;
			SerializeObject(endlessFilepath, saveData);

		}

		public static EndlessSaveGame LoadEndlessGame()
		{
			return (EndlessSaveGame)DeserializeObject(endlessFilepath);
		}

		public static void EraseEndlessGame()
		{
			// File.Delete does not throw when the file is absent, so this can run whether or not a
			// game was saved.
			File.Delete(endlessFilepath);
		}

		public static void SaveStats(ProfileSaveData profile)
		{
			SerializeObject(profileFilepath, profile);
		}

		public static ProfileSaveData LoadStats()
		{
			return (ProfileSaveData)DeserializeObject(profileFilepath);
		}

		public static void ReportStats(RoundStatistics stats)
		{

			//Load our file
			//Adjust any stats
			//Save the file
			ProfileSaveData profileData = LoadStats();

			//Welp..
			if (profileData == null)
				profileData = new ProfileSaveData();

			// Lifetime totals are summed for every mode, while longestChain keeps the larger
			// value: a stored 12 and a round of 9 leave 12, and a round of 15 stores 15.
			profileData.totalScore += stats.score;
			profileData.totalTiles += stats.tilesCleared;
			profileData.totalTime += stats.time;
			profileData.circles += stats.circlesCleared;
			profileData.crosses += stats.crossesCleared;
			profileData.squares += stats.squaresCleared;
			profileData.triangles += stats.trianglesCleared;
			if (stats.longestChain > profileData.longestChain)
			{
				profileData.longestChain = stats.longestChain;
			}
			profileData.starsCleared += stats.starsCleared;
			profileData.starsGenerated += stats.starsGenerated;
			profileData.twentyChains += stats.twentyChains;
			profileData.fiftyChains += stats.fiftyChains;
			profileData.sixtyChains += stats.sixtyChains;
			profileData.eightyChains += stats.eightyChains;

			// A gameType matching none of the three cases leaves only the shared totals above
			// updated.
			switch (stats.gameType)
			{
				//Endless
				case GameModes.Endless:
					//High Score
					if (stats.totalRoundScore > profileData.endless_highScore)
					{
						// The endless high score compares totalRoundScore, whereas the per-mode
						// point totals and the Timed high score use stats.score.
						profileData.endless_highScore = stats.totalRoundScore;
					}

					//Longest game
					if (stats.timer > profileData.endless_longestGame)
					{
						// The longest game is measured by stats.timer, while the time totals add
						// stats.time.
						profileData.endless_longestGame = stats.timer;
					}

					//Longest Chain
					if (stats.longestChain > profileData.endless_longestChain)
					{
						profileData.endless_longestChain = stats.longestChain;
					}

					//Most Stars in chain
					if (stats.mostStarsInChain > profileData.endless_mostStarsInChain)
					{
						profileData.endless_mostStarsInChain = stats.mostStarsInChain;
					}

					profileData.endless_starsCleared += stats.starsCleared;
					profileData.endless_stonesDestroyed += stats.stonesDestroyed;
					profileData.endless_tilesCleared += stats.tilesCleared;
					profileData.endless_totalTime += stats.time;
					profileData.endless_totalPoints += stats.score;

					break;

				//Timed
				case GameModes.Timed:
					//High Score
					if (stats.score > profileData.timed_highScore)
					{
						profileData.timed_highScore = stats.score;
					}

					//Longest Chain
					if (stats.longestChain > profileData.timed_longestChain)
					{
						profileData.timed_longestChain = stats.longestChain;
					}

					//Most stars in Chain
					if (stats.mostStarsInChain > profileData.timed_mostStarsInChain)
					{
						profileData.timed_mostStarsInChain = stats.mostStarsInChain;
					}

					//Most stars in game
					if (stats.starsCleared > profileData.timed_mostStarsInGame)
					{
						profileData.timed_mostStarsInGame = stats.starsCleared;
					}

					//MOst tiles
					if (stats.tilesCleared > profileData.timed_mostTiles)
					{
						profileData.timed_mostTiles = stats.tilesCleared;
					}
					
					//Rounds Played
					if(stats.gameOver)
						profileData.timed_roundsPlayed++;


					//Total points
					profileData.timed_totalPoints += stats.score;

					//Tiles cleared
					profileData.timed_tilesCleared += stats.tilesCleared;


					break;

				//Zen
				case GameModes.Zen:
					//Total points
					profileData.zen_totalPoints += stats.score;

					//Total time
					profileData.zen_totalTime += stats.time;

					//Longest Chain
					if(stats.longestChain > profileData.zen_longestChain)
					{
						profileData.zen_longestChain = stats.longestChain;
					}
								
					break;
			}

			// The merged profile is written back in full, replacing the previous stats file.
			SaveStats(profileData);
		}

		/// <summary>
		/// Each HasPlayed check reloads the stats file from disk, and a missing or unreadable file
		/// counts as not played.
		/// </summary>
		public static bool HasPlayedGame()
		{
			ProfileSaveData profileData = LoadStats();
			if (profileData == null)
				return false;

			// A nonzero lifetime tile total counts as having played any mode.
			return (profileData.totalTiles != 0);
		}
		
		public static bool HasPlayedEndless()
		{
			ProfileSaveData profileData = LoadStats();
			if (profileData == null)
				return false;

			return (profileData.endless_tilesCleared != 0);
		}
		
		public static bool HasPlayedTimed()
		{
			ProfileSaveData profileData = LoadStats();
			if (profileData == null)
				return false;

			return (profileData.timed_tilesCleared != 0);
		}
		
		
		public static bool HasPlayedZen()
		{
			ProfileSaveData profileData = LoadStats();
			if (profileData == null)
				return false;

			// Zen mode is detected by a nonzero longest chain, since there is no Zen tile counter.
			return (profileData.zen_longestChain != 0);
		}
	}
}
