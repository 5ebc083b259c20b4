/*
 * Holds the chain of tiles the player is building, decides which tiles may join it, and plays
 * pluck and drone sounds that scale with its length. On release, PopSequence trims a short run at
 * the front and hands the rest to the board to clear; a one-tile chain meeting a different tile
 * asks the board to swap the two instead. A pool of GleamIterator objects sweeps a gleam along the
 * chain. Every gleamDelay one idle iterator starts at index 0 and steps through the tiles by
 * reading Board.CurrentSequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;

namespace TenByEight
{
	public class TileSequence
	{
		private List<Tile> tiles;
		/// <summary>
		/// Set once a second same-type tile joins. While it is set, a different-type tile can't
		/// trigger a swap, and only PopSequence clears it.
		/// </summary>
		public bool SwapLock;
		/// <summary>
		/// Fewest same-type tiles at the front of the chain that are kept on release.
		/// </summary>
		private int minMatchLength = 3;
		private int[] droneLvls = new int[] { 20, 35, 50, 65 };
		/// <summary>
		/// Pool of maxIterators sweeps, so up to ten gleams can run along the chain at once.
		/// </summary>
		private List<GleamIterator> iterators;
		private int maxIterators = 10;
		private float gleamDelay = 0.4f;

		#region Properties
		public int Length {
			get { return tiles.Count; }
		}
		
		public Tile FrontTile {
			get {
				if (tiles.Count > 0)
					return tiles[tiles.Count - 1];
				else
					return null;
			}
		}
		
		public Tile PenultimateTile {
			get {
				if (tiles.Count > 1)
					return tiles[tiles.Count - 2];
				else
					return null;
			}
		}
		
		private float gleamTime;
		#endregion
		
		public TileSequence()
		{
			tiles = new List<Tile>();
			iterators = new List<GleamIterator>();
			
			for (int i = 0; i < maxIterators; i++)
			{
				iterators.Add(new GleamIterator());
			}
			
			SwapLock = false;
		}
		
		/// <summary>
		/// Returns whether the chain or the board changed; silent only suppresses sounds. An empty
		/// chain takes any tile, and chains of two or more ignore tiles already in them.
		/// </summary>
		public bool AddTile(Tile tile, bool silent = false)
		{
			bool sequenceChanged = false;

			if (tiles.Count == 0)
			{
				tiles.Add(tile);
				sequenceChanged = true;
			}
			else if (tiles.Count == 1)
			{
				if (tiles[0].Type != tile.Type)
				{
					if (!SwapLock)
					{
						Tile oldTile = tiles[0];
						tiles.Remove(oldTile);
						oldTile.HighlightOff();
						
						// The different tile is not added. The first tile leaves the chain, and
						// the board's swap result becomes the return value.
						sequenceChanged = Game.Instance.Board.SwapTiles(oldTile, tile);
				
						Game.Instance.Board.Cursor.InSequence = false;
					}
				}
				else
				{
					// A Danger tile can't start a pair, so a Danger first tile stays alone.
					if (tiles[0].Type != TileTypes.Danger)
					{
						SwapLock = true;
						tiles[0].HighlightOn();
						tiles.Add(tile);
						tile.HighlightOn();

						if (!silent) {
							SoundPluck();
							SoundDrone();
						}
							
						sequenceChanged = true;
					}
				}
			}
			else if (!tiles.Contains(tile))
			{
				// After a star, any non-Danger tile may follow, so a star lets the chain change
				// type.
				if (CurrentType() == TileTypes.Star)
				{
					if (tile.Type == TileTypes.Star)
					{
						tiles.Add(tile);
						tile.HighlightOn();
						
						if (!silent) {
							SoundPluck();
							SoundDrone();
						}
					
						sequenceChanged = true;
					}
					else if (tile.Type != TileTypes.Danger)
					{
						tiles.Add(tile);
						tile.HighlightOn();
						
						if (!silent) {
							SoundPluck();
							SoundDrone();
						}
						
						sequenceChanged = true;
					}
				}
				else
				{
					if (tile.Type == CurrentType())
					{
						tiles.Add(tile);
						tile.HighlightOn();
						
						if (!silent) {
							SoundPluck();
							SoundDrone();
						}
						
						sequenceChanged = true;
					}
					else if (MatchLength() >= minMatchLength && (tile.Type == TileTypes.Star))
					{
						tiles.Add(tile);
						tile.HighlightOn();
						
						if (!silent) {
							SoundPluck();
							SoundDrone();
						}
						
						sequenceChanged = true;
					}
				}
			}
			
			return sequenceChanged;
		}
		
		public void UndoTile()
		{ 
			// Keeps the first tile, so undo never empties the chain.
			if (tiles.Count > 1)
			{
				Tile tile = tiles[tiles.Count - 1];
				tile.HighlightOff();
				tiles.Remove(tile);
				SoundPluck();
				SoundDrone();
			}
		}
		
		public void SoundPluck()
		{
			int soundIndex = tiles.Count;
			// Any chain over 20 tiles replays pluck20.wav.
			if (soundIndex > 20)
				soundIndex = 20;
			
			Support.SoundSystem.Instance.Play("pluck" + soundIndex.ToString() + ".wav", 1f);
		}
		
		/// <summary>
		/// With levels 20, 35, 50 and 65, a 40-tile chain exceeds 20 and 35, which selects
		/// drone3.wav. Chains of 20 or fewer stay at drone1.
		/// </summary>
		public void SoundDrone()
		{
			int droneLvl = 1;
			for (int i = 0; i < droneLvls.Length; i++)
			{
				if(tiles.Count > droneLvls[i])
					droneLvl = i + 2;
			}
			
			// Stops every level first, so only one drone loops at a time.
			StopDrone();
			Support.SoundSystem.Instance.PlayLooping("drone" + droneLvl + ".wav");
		}
		
		public void StopDrone()
		{
			// droneLvls has four levels, so this stops drone1 through drone5.
			for (int i = 1; i <= droneLvls.Length + 1; i++)
			{
				Support.SoundSystem.Instance.Stop("drone" + i.ToString() + ".wav");
			}
		}
		
		public void StartGleam()
		{
			gleamTime = 0;
		}
		
		public void PopSequence(bool instant = false)
		{
			SwapLock = false;
			StopDrone();
			
			if (tiles.Count > 1)
			{
				// Example: for A,A,A,star,B,B the front run is 2, below 3, so both B tiles are
				// dropped and A,A,A,star is cleared. A two-tile A,A chain drops to empty, so
				// nothing is cleared and the mascot takes its default mood.
				int matchEntries = MatchLength();
				
				if (matchEntries < minMatchLength)
				{
					for (int i = tiles.Count - matchEntries; i < tiles.Count; i++)
					{
						tiles[i].HighlightOff();
					}
					
					tiles.RemoveRange(tiles.Count - matchEntries, matchEntries);
				}
				
				// Freeze time is granted from the length left after trimming.
				Game.Instance.Board.AddFreezeTime(tiles.Count);
				
				if (tiles.Count > 30)
				{
					Mascot.Instance.ChangeMood(MascotMoods.VeryHappy, -1, false);
				}
				else if (tiles.Count > 2)
				{
					Mascot.Instance.ChangeMood(MascotMoods.Happy, -1, false);
				}
				else
				{
					Mascot.Instance.DefaultMood();
				}
				
				if (tiles.Count > 0)
				{
					if (!instant)
					{
						Game.Instance.Board.ClearTiles(tiles);
					}
					else
					{
						Game.Instance.Board.ClearTilesInstant(tiles);
					}
				}
			}
			else if (tiles.Count > 0)
			{
				tiles[0].HighlightOff();
				tiles.Clear();
			}
			else 
			{
				// Releasing with no chain asks the board to refill.
				Game.Instance.Board.RefillBoard();
			}
		}
		
		public bool ContainsTile(Tile tile)
		{
			return tiles.Contains(tile);
		}

		/// <summary>
		/// Counts the run of the front tile's type back from the front. A star at the front returns
		/// minMatchLength, so a chain ending on a star always counts as complete.
		/// </summary>
		private int MatchLength()
		{
			if (tiles.Count != 0)
			{
				int index = tiles.Count - 1;
				int type = tiles[index].Type;
				
				if (type == TileTypes.Star)
				{
					return minMatchLength;
				}
				else
				{
					int matchEntries = 0;
					
					while (tiles[index].Type == type)
					{
						matchEntries++;
						if((index -= 1) < 0)
						{
							break;
						}
					}
					
					return matchEntries;
				}
			}
			else
			{
				return 0;
			}
		}
		
		public int CurrentType()
		{
			if (tiles.Count != 0)
			{
				return tiles[tiles.Count - 1].Type;
			}
			else
			{
				// -1 marks an empty chain, so it matches no tile type.
				return -1;
			}
		}
		
		/// <summary>
		/// Drops the chain without scoring it or changing the board.
		/// </summary>
		public void Cancel() 
		{
			StopDrone();
			
			foreach (Tile tile in tiles)
			{
				tile.HighlightOff();
			}
							
			tiles.Clear();			
		}
		
		public void UpdateSequenceGleam(float dt)
		{
			gleamTime += dt;
			if (gleamTime > gleamDelay)
			{
				// Subtracting keeps the leftover time, so sweeps start every 0.4 on average even
				// with uneven dt. If all ten iterators are busy, none starts this time.
				gleamTime -= gleamDelay;
				
				foreach (GleamIterator gI in iterators)
				{
					if(gI.Ready())
					{
						gI.Iterate();
						break;
					}
				}
			}
			
			foreach (Tile tile in tiles)
			{
				tile.UpdateGleam(dt);
			}
			
			// Iterators advance only while the chain has tiles; busy ones pause otherwise.
			if (tiles.Count > 0)
			foreach (GleamIterator gI in iterators)
			{
				gI.Update(dt);
			}
		}

		public void GleamTile(int index)
		{
			// Skips an index past the end, which GleamIterator reaches on its last step.
			if(tiles.Count > index)
			tiles[index].Gleam();
		}
		
		public void Refresh()
		{
			// Only empties the list; highlights and the drone are left as they are.
			tiles.Clear();
		}
	}
	
	/// <summary>
	/// One gleam sweep. An index of -1 means idle; otherwise Update gleams the tile at index every
	/// delay and moves on.
	/// </summary>
	public class GleamIterator
	{
		private float delay = 0.04f;
		private float timer = 0.0f;
		private int index = -1;
		
		public GleamIterator()
		{
		}
		
		public void Update(float dt)
		{
			if(index >= 0)
			{
				timer += dt;
				if(timer >= delay)
				{
					timer-=delay;
					
					TileSequence CurrentSequence = Game.Instance.Board.CurrentSequence;
					CurrentSequence.GleamTile(index);
					
					// Index runs from 0 through Length before the sweep goes idle: with 3 tiles it
					// gleams 0, 1 and 2, then takes one step at 3 that gleams nothing.
					if(++index > CurrentSequence.Length)
						index = -1;
				}
			}
		}
		
		public void Iterate()
		{
			index = 0;
			timer = 0;
		}
		
		public bool Ready()
		{
			return index == -1;
		}
		
		public void Reset()
		{
			index = -1;
			timer = 0;
		}
	}
}
