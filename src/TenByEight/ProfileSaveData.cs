/*
 * Holds the player's lifetime statistics: totals shared by every mode, then groups prefixed
 * endless_, timed_ and zen_. DataManager.ReportStats adds round values into the totals and raises
 * the record fields, and the HasPlayed checks read the tile totals and zen_longestChain. The
 * record is written and read by key through ISerializable, so the field list, GetObjectData and
 * the serialization constructor have to be kept in step.
 */
using System;
using System.Runtime.Serialization;

namespace TenByEight
{
	[Serializable]
	public class ProfileSaveData : ISerializable
	{
		/// <summary>
		/// Every field starts at 0, which is what a new profile created by ReportStats begins from.
		/// </summary>
		public uint totalScore = 0;
		public uint totalTiles = 0;
		public float totalTime = 0;
		
		public uint circles = 0;
		public uint crosses = 0;
		public uint squares = 0;
		public uint triangles = 0;

		/// <summary>
		/// Stored as a maximum rather than a sum.
		/// </summary>
		public uint longestChain = 0;
		public uint starsCleared = 0;
		public uint starsGenerated = 0;

		/// <summary>
		/// Counts of chains, each increased by the matching round count in ReportStats.
		/// </summary>
		public uint twentyChains = 0;
		public uint fiftyChains = 0;
		public uint sixtyChains = 0;
		public uint eightyChains = 0;
		
		/*
		 *  Endless
		 */
		public uint endless_highScore = 0;
		/// <summary>
		/// The only endless record kept as a float; ReportStats raises it from a round's timer
		/// value.
		/// </summary>
		public float endless_longestGame = 0;
		public uint endless_longestChain = 0;
		public uint endless_mostStarsInChain = 0;
		public uint endless_starsCleared = 0;
		public uint endless_stonesDestroyed = 0;
		public uint endless_tilesCleared = 0;
		public float endless_totalTime = 0;
		public uint endless_totalPoints = 0;
		
		/*
		 * Timed
		 */
		public uint timed_highScore = 0;
		public uint timed_longestChain = 0;
		public uint timed_mostStarsInChain = 0;
		public uint timed_mostStarsInGame = 0;
		public uint timed_mostTiles = 0;
		public uint timed_tilesCleared = 0;
		/// <summary>
		/// Increased only for rounds whose statistics report gameOver.
		/// </summary>
		public uint timed_roundsPlayed = 0;
		public uint timed_totalPoints = 0;

		/*
		 * Zen
		 */
		public uint zen_totalPoints = 0;
		public float zen_totalTime = 0;
		/// <summary>
		/// A nonzero value is what HasPlayedZen treats as having played Zen.
		/// </summary>
		public uint zen_longestChain = 0;

		public ProfileSaveData()
		{
		}

		/// <summary>
		/// Every key must be present. GetValue throws a SerializationException on a missing name,
		/// DeserializeObject then returns null, and ReportStats starts from a fresh profile and
		/// saves it over the old file.
		/// </summary>
		public ProfileSaveData(SerializationInfo info, StreamingContext ctxt)
		{
			totalScore = (uint)info.GetValue("totalScore", typeof(uint));
			totalTiles = (uint)info.GetValue("totalTiles", typeof(uint));
			totalTime = (float)info.GetValue("totalTime", typeof(float));
			
			circles = (uint)info.GetValue("circles", typeof(uint));
			crosses = (uint)info.GetValue("crosses", typeof(uint));
			squares = (uint)info.GetValue("squares", typeof(uint));
			triangles = (uint)info.GetValue("triangles", typeof(uint));
			
			longestChain = (uint)info.GetValue("longestChain", typeof(uint));
			starsCleared = (uint)info.GetValue("starsCleared", typeof(uint));
			starsGenerated = (uint)info.GetValue("starsGenerated", typeof(uint));
			
			twentyChains = (uint)info.GetValue("twentyChains", typeof(uint));
			fiftyChains = (uint)info.GetValue("fiftyChains", typeof(uint));
			sixtyChains = (uint)info.GetValue("sixtyChains", typeof(uint));
			eightyChains = (uint)info.GetValue("eightyChains", typeof(uint));
			


			// Casts must match the stored types: the four time fields are floats and the rest are
			// uint.
			endless_highScore = (uint)info.GetValue("endless_highScore", typeof(uint));
			endless_longestGame = (float)info.GetValue("endless_longestGame", typeof(float));
			endless_longestChain = (uint)info.GetValue("endless_longestChain", typeof(uint));
			endless_mostStarsInChain = (uint)info.GetValue("endless_mostStarsInChain", typeof(uint));
			endless_starsCleared = (uint)info.GetValue("endless_starsCleared", typeof(uint));
			endless_stonesDestroyed = (uint)info.GetValue("endless_stonesDestroyed", typeof(uint));
			endless_tilesCleared = (uint)info.GetValue("endless_tilesCleared", typeof(uint));
			endless_totalTime = (float)info.GetValue("endless_totalTime", typeof(float));
			endless_totalPoints = (uint)info.GetValue("endless_totalPoints", typeof(uint));

			timed_highScore = (uint)info.GetValue("timed_highScore", typeof(uint));
			timed_longestChain = (uint)info.GetValue("timed_longestChain", typeof(uint));
			timed_mostStarsInChain = (uint)info.GetValue("timed_mostStarsInChain", typeof(uint));
			timed_mostStarsInGame = (uint)info.GetValue("timed_mostStarsInGame", typeof(uint));
			timed_mostTiles = (uint)info.GetValue("timed_mostTiles", typeof(uint));
			timed_tilesCleared = (uint)info.GetValue("timed_tilesCleared", typeof(uint));
			timed_roundsPlayed = (uint)info.GetValue("timed_roundsPlayed", typeof(uint));
			timed_totalPoints = (uint)info.GetValue("timed_totalPoints", typeof(uint));

			zen_totalPoints = (uint)info.GetValue("zen_totalPoints", typeof(uint));
			zen_totalTime = (float)info.GetValue("zen_totalTime", typeof(float));
			zen_longestChain = (uint)info.GetValue("zen_longestChain", typeof(uint));
		}

		/// <summary>
		/// Writes all 34 fields under keys equal to their names; these strings are the file format,
		/// so renaming one leaves already written files unreadable by the constructor above.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("totalScore", totalScore);
			info.AddValue("totalTiles", totalTiles);
			info.AddValue("totalTime", totalTime);
			
			info.AddValue("circles", circles);
			info.AddValue("crosses", crosses);
			info.AddValue("squares", squares);
			info.AddValue("triangles", triangles);

			info.AddValue("longestChain", longestChain);
			info.AddValue("starsCleared", starsCleared);
			info.AddValue("starsGenerated", starsGenerated);
			
			info.AddValue("twentyChains", twentyChains);
			info.AddValue("fiftyChains", fiftyChains);
			info.AddValue("sixtyChains", sixtyChains);
			info.AddValue("eightyChains", eightyChains);
			
			info.AddValue("endless_highScore", endless_highScore);
			info.AddValue("endless_longestGame", endless_longestGame);
			info.AddValue("endless_longestChain", endless_longestChain);
			info.AddValue("endless_mostStarsInChain", endless_mostStarsInChain);
			info.AddValue("endless_starsCleared", endless_starsCleared);
			info.AddValue("endless_stonesDestroyed", endless_stonesDestroyed);
			info.AddValue("endless_tilesCleared", endless_tilesCleared);
			info.AddValue("endless_totalTime", endless_totalTime);
			info.AddValue("endless_totalPoints", endless_totalPoints);
			
			info.AddValue("timed_highScore", timed_highScore);
			info.AddValue("timed_longestChain", timed_longestChain);
			info.AddValue("timed_mostStarsInChain", timed_mostStarsInChain);
			info.AddValue("timed_mostStarsInGame", timed_mostStarsInGame);
			info.AddValue("timed_mostTiles", timed_mostTiles);
			info.AddValue("timed_tilesCleared", timed_tilesCleared);
			info.AddValue("timed_roundsPlayed", timed_roundsPlayed);
			info.AddValue("timed_totalPoints", timed_totalPoints);
			
			info.AddValue("zen_totalPoints", zen_totalPoints);
			info.AddValue("zen_totalTime", zen_totalTime);
			info.AddValue("zen_longestChain", zen_longestChain);
		}
	}
}
