/*
 * Holds one suspended endless-mode game, the tile array plus score and board progress values, and
 * writes and reads it by key through ISerializable. The keys in GetObjectData must match those
 * read in the serialization constructor, and each cast must match the stored type. A missing key
 * makes GetValue throw a SerializationException, which DeserializeObject turns into null.
 */
using System;
using System.Runtime.Serialization;

namespace TenByEight
{
	[Serializable]
	public class EndlessSaveGame : ISerializable
	{
		public int[] tiles;
		public uint score;
		public float time;

		public float timer;
		public uint clearActions;
		public uint tilesCleared;
		public uint tilesUntilLvlUp;
		public double dangerProbability;

		public EndlessSaveGame ()
		{
		}
		
		/// <summary>
		/// BinaryFormatter calls this when reading a file, while SaveEndlessGame uses the
		/// parameterless constructor.
		/// </summary>
		public EndlessSaveGame (SerializationInfo info, StreamingContext ctxt)
		{
			score = (uint)info.GetValue("score", typeof(uint));
			tiles = (int[])info.GetValue("tiles", typeof(int[]));
			time = (float)info.GetValue("time", typeof(float));

			timer = (float)info.GetValue("timer", typeof(float));
			clearActions = (uint)info.GetValue("clearActions", typeof(uint));
			tilesCleared = (uint)info.GetValue("tilesCleared", typeof(uint));
			tilesUntilLvlUp = (uint)info.GetValue("tilesUntilLvlUp", typeof(uint));
			dangerProbability = (double)info.GetValue("dangerProbability", typeof(double));
		}
		
		public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("score", score);
			info.AddValue("tiles", tiles);
			info.AddValue("time", time);

			info.AddValue("timer", timer);
			info.AddValue("clearActions", clearActions);
			info.AddValue("tilesCleared", tilesCleared);
			info.AddValue("tilesUntilLvlUp", tilesUntilLvlUp);
			info.AddValue("dangerProbability", dangerProbability);
		}
	}
}
