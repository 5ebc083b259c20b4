/*
 * Bundles one round's results as public fields that callers fill in and read: score totals, tile,
 * shape and star counts, chain tallies, timing values and game-over state. The counters and times
 * start at zero.
 */
using Sce.PlayStation.Core;

namespace TenByEight
{
	public class RoundStatistics
	{
		public int gameType; 
		public bool gameOver;
		public uint score = 0;
		public uint totalRoundScore = 0;
		public uint tilesCleared = 0;
		public float time = 0.0f;
		public float timer = 0.0f;
		public uint circlesCleared = 0;
		public uint crossesCleared = 0;
		public uint squaresCleared = 0;
		public uint trianglesCleared = 0;
		public uint longestChain = 0;
		public uint starsCleared = 0;
		public uint starsGenerated = 0;
		public uint twentyChains = 0;
		public uint fiftyChains = 0;
		public uint sixtyChains = 0;
		public uint eightyChains = 0;
		public uint mostStarsInChain = 0;
		public uint stonesDestroyed = 0;
	}
}
