using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	using static TenByEight.Support;

	public partial class Board : Node
	{
		public static float TileSize = 65.0f;
		private float TileSpriteSize = 60.0f;

		//Only static variables may be used in initializers. Non-static Vector2 initializers must be in constructor.
		private int gameMode; //0 is endless, 1 is 10x8, 2 is zen
		private Vector2 tilesOffset;
		private Vector2i boardSize;
		private List<uint> mascotPrices;

		//this will be for the visualization of the game board, separate from the actual stored tile types
		private TBESpriteList TBESpriteList;
		private TBESpriteList starTBESpriteList;
		private TileSequence currentSequence;

		private TBESpriteList explosionTBESpriteList;
		private TBESpriteList laserTBESpriteList;

		private List<TBESpriteTile> explosions;
		private List<TBESpriteTile> lasers;

		Queue<int> superclearQueue;

		private ScoreBoard scoreBoard;
		private List<Tile> tiles;
		private Cursor cursor;

		//Input across frames
		private Vector2 lastDpad; 
		private float dpadHeldLength = 0.0f;
		private float dpadHoldLengthToSnap = 0.18f;


		//Timing
		private int inputLocked = 0; //The board is locked for input during animations etc. This is a counter so locking while already locked will increment the counter and require two unlocks.
		private float timer = 0.0f;
		private float freezeTimer = 0.0f;
		int minimumTilesToFreeze = 3;
		float baseFreezeTime = 1.0f;
		float additionalFreezeTime = 0.5f;
		private float touchLength = 0.0f; //the length in seconds of a given touch, for face updating

		//Score keeping for chart

		//Time in this game is defined as the length in seconds of the round.
		//e.g. for 10x8 " where the timer < 0.0f, that is the total time of the round.
		private float roundTime = 0.0f;

		//the time in seconds the game has been running for the current round.
		//for 10x8, this is the time left on the timer
		//for endless, this is the total time so far
		//for zen, this is the total time so far
		//We show the timer on the scoreboard as an avatar for how long the game has been running.
		//When zen starts, set back to 0.0. When 10x8 starts, set to 180.0;

		private uint circlesCleared = 0;
		private uint crossesCleared = 0;
		private uint squaresCleared = 0;
		private uint trianglesCleared = 0;
		private uint longestChain = 0; //largest number of tiles cleared in one chain.
		private uint starsCleared = 0; //'cleared' is correct, not 'generated'
		private uint stonesDestroyed = 0;
		private uint starsGenerated = 0;

		private uint twentyChains = 0;
		private uint fiftyChains = 0;
		private uint sixtyChains = 0;
		private uint eightyChains = 0;

		private uint mostStarsInChain; //largest number of stars in a chain.

		//actual value of the probability, between 0.0f and 1.0f
		private double starProbability;

		private double dangerProbability;
		private double maxDangerProbability;
		private double dangerProbabilityIncrement;

		private uint clearActions;
		public int GameMode { get { return gameMode; } }
		public Vector2i BoardSize { get { return boardSize; } }
		public TileSequence CurrentSequence { get { return currentSequence; } }
		public ScoreBoard ScoreBoard { get { return scoreBoard; } }
		public List<Tile> Tiles { get { return tiles; } }
		public Cursor Cursor { get { return cursor; } }
		public float Timer { get { return timer; } }
		public double StarProbability { get { return starProbability; } }
		public double DangerProbability { get { return dangerProbability; } }

		public uint ClearActions{ get { return clearActions + previousClearActions; } }

		private uint tilesCleared = 0;
		public uint TilesCleared{ get { return tilesCleared + previousTilesCleared; } }
		private uint tilesUntilLvlUp;
		public uint TilesUntilLvlUp { get { return tilesUntilLvlUp; } }
		private bool gameOver = false;
		public bool IsGameOver { get { return gameOver; } }
		private bool firstUnlock;

		//Game state saving
		private int unpauseTag;
		private int tileActionTag;
		private uint previousScore;
		private uint previousClearActions;
		private uint previousTilesCleared;
		public uint PreviousScore { get { return previousScore; } }

		private int maxExplosions;
		private int maxLasers;

		/// <summary>
		/// Builds the 10x8 board of empty tiles, the cursor, the scoreboard and the effect pools.
		/// The board starts disabled: it takes no input until Refresh places the tiles and starts
		/// a round.
		/// </summary>
		public Board()
		{
			Name = "Board";
			boardSize = new Vector2i(10, 8);
			tilesOffset = new Vector2(12.0f, 12.0f);
			tilesUntilLvlUp = 80;
			dangerProbabilityIncrement = 0.01;
			maxDangerProbability = 0.2;
			unpauseTag = 1;
			tileActionTag = 2;
			maxExplosions = 80;
			maxLasers = 10;
			superclearQueue = new Queue<int>();
			currentSequence = new TileSequence();

			tiles = new List<Tile>();
			for (int i = 0; i < boardSize.X * boardSize.Y; i++)
			{
				Tile tile = new Tile();
				tiles.Add(tile);
				AddChild(tile);
			}

			explosionTBESpriteList = Support.TiledTBESpriteListFromFile("/Application/assets/images/explosion.png", 5, 1);
			laserTBESpriteList = Support.TiledTBESpriteListFromFile("/Application/assets/images/laser.png", 5, 1);
			explosions = new List<TBESpriteTile>();
			lasers = new List<TBESpriteTile>();
			for (int i = 0; i < maxExplosions; i++)
			{
				ExplosionEffect explosion = new ExplosionEffect(20.0f);
				explosions.Add(explosion);
				explosionTBESpriteList.AddChild(explosion);
			}
			for (int i = 0; i < maxLasers; i++)
			{
				ExplosionEffect laser = new ExplosionEffect(10.0f);
				lasers.Add(laser);
				laserTBESpriteList.AddChild(laser);
			}
			AddChild(explosionTBESpriteList);
			AddChild(laserTBESpriteList);

			cursor = new Cursor();
			AddChild(cursor);

			scoreBoard = new ScoreBoard();
			AddChild(scoreBoard);
			mascotPrices = scoreBoard.MascotPrices;

			DisableBoard();
		}

		/// <summary>
		/// Starts a round in the current mode: the counters, the lock and the sequence start
		/// afresh, and every tile goes back to its cell empty, so the refill drops a new board in
		/// from above. Endless mode then resumes a saved game if there is one.
		/// </summary>
		public void Refresh()
		{
			gameOver = false;
			firstUnlock = true;
			inputLocked = 0;
			roundTime = 0.0f;
			freezeTimer = 0.0f;
			touchLength = 0.0f;
			circlesCleared = crossesCleared = squaresCleared = trianglesCleared = 0;
			longestChain = starsCleared = stonesDestroyed = starsGenerated = mostStarsInChain = 0;
			twentyChains = fiftyChains = sixtyChains = eightyChains = 0;
			clearActions = tilesCleared = 0;
			previousScore = previousClearActions = previousTilesCleared = 0;
			tilesUntilLvlUp = 80;
			superclearQueue.Clear();
			currentSequence.Cancel();
			StopActionByTag(tileActionTag);

			for (int i = 0; i < tiles.Count; i++)
			{
				Vector2i coordinates = GetCoordinatesFromIndex(i);
				tiles[i].StopAllActions();
				tiles[i].Rotation = 0.0f;
				tiles[i].Position = GetPositionAtCoordinates(coordinates.X, coordinates.Y);
				tiles[i].SetType(TileTypes.Blank);
			}
			RefillBoard();

			scoreBoard.Refresh();
			Mascot.Instance.DefaultMood();
			RestoreEndlessGame();
		}

		//Only the four orthogonal neighbours are adjacent, so a path closes off every diagonal.
		public bool TilesAreAdjacent(Tile a, Tile b)
		{
			Vector2i coordinatesA = GetCoordinatesOfTile(a);
			Vector2i coordinatesB = GetCoordinatesOfTile(b);
			return System.Math.Abs(coordinatesA.X - coordinatesB.X) + System.Math.Abs(coordinatesA.Y - coordinatesB.Y) == 1;
		}

		/// <summary>
		/// Swaps two tiles, cells and sprites, only when that leaves one of them in a match of
		/// three. Returns whether they swapped.
		/// </summary>
		public bool SwapTiles(Tile a, Tile b)
		{
			if (!WillSwapMakeMatch(a, b))
				return false;

			Vector2 positionA = a.Position;
			SwapTileIndices(a, b);
			a.MoveTo(b.Position, 0.1f);
			b.MoveTo(positionA, 0.1f);
			SoundSystem.Instance.Play("swap.wav");
			return true;
		}

		public void SaveEndlessGame()
		{
			int[] tileTypes = new int[80];

			// The array is fixed at 80 entries, which assumes a board of 80 tiles at most.
			for (int i = 0; i < tiles.Count; i++)
			{
				tileTypes[i] = tiles[i].Type;
			}
            
			DataManager.SaveEndlessGame(tileTypes);
		}

		public void RestoreEndlessGame()
		{
			// Only endless mode keeps a saved game.
			if (gameMode != GameModes.Endless)
				return;

			EndlessSaveGame save = DataManager.LoadEndlessGame();
			if (save == null)
			{
				Console.WriteLine("No saved game found.");
				return;
			}

			Console.WriteLine("Loading saved game . . .");

			for (int i = 0; i < tiles.Count; i++)
			{
				tiles[i].SetType(save.tiles[i]);
			}

			// The restored totals are kept apart as previous* values and added in the public
			// getters, so counters for this session start from zero.
			previousScore = save.score;
			previousClearActions = save.clearActions;
			previousTilesCleared = save.tilesCleared;
			tilesUntilLvlUp = save.tilesUntilLvlUp;
			dangerProbability = save.dangerProbability;
			timer = save.timer;
			scoreBoard.UpdateScore();
			scoreBoard.UpdateActions();
			scoreBoard.UpdateTotalTiles();
			scoreBoard.UpdateTimer(timer, false);
		}

		public void InitGameMode(int mode)
		{
			gameMode = mode;

			switch (mode)
			{
				case GameModes.Endless:
					//Endless
					timer = 0.0f;
					dangerProbability = 0.07;
					starProbability = 0.07;
					Game.Instance.ChangeBGColor(BackgroundColors.Green);

					break;
				case GameModes.Timed:
					//10 by 8
					timer = 180.0f;
					dangerProbability = 0.00;

					double randomStarChance = Game.Instance.Random.NextDouble();

					if (randomStarChance <= 0.8)
					{
						starProbability = 0.2;
					}
					else
					{
						// Random.Next's upper bound is exclusive, so this yields 21 or 22, giving
						// a probability of 0.21 or 0.22.
						var starPercentageRange = Game.Instance.Random.Next(21, 23);
						starProbability = starPercentageRange / 100.0;
					}

					Game.Instance.ChangeBGColor(BackgroundColors.Orange);

					break;
				case GameModes.Zen:
					//Zen
					timer = 0.0f;
					dangerProbability = 0.0;
					starProbability = 0.04;
					Game.Instance.ChangeBGColor(BackgroundColors.Purple);

					break;

				default:
			break;

			}

			scoreBoard.UpdateTimer(timer, false);
		}

		public void Reinit()
		{
			InitGameMode(gameMode);
		}

		public void StartMusic()
		{
			MusicSystem.Instance.Resume();

			switch (gameMode)
			{
				case GameModes.Endless:
					MusicSystem.Instance.PlayNoClobber("TenByEndless.mp3");
					break;
				case GameModes.Timed: //10 by 8
					MusicSystem.Instance.PlayNoClobber("TenByEight.mp3");
					break;
				case GameModes.Zen:
					MusicSystem.Instance.PlayNoClobber("ZenByEight.mp3");
					break;
				default:
					break;
			}
		}

		public void LockBoard()
		{
			inputLocked += 1;
		}

		public void UnlockBoard()
		{
			// The lock count never goes below zero, so extra unlocks are harmless. The music
			// starts only when the count reaches zero the first time.
			if ((inputLocked -= 1) < 0)
				inputLocked = 0;

			//One time music begins upon first UnlockBoard call (And only if BGM is not muted)
			if(inputLocked == 0 && firstUnlock)
			{
				firstUnlock = false;
				if(MusicSystem.Instance.bgmVolume > 0.0f)
				{
					StartMusic();
				}
			}

		}

		public Vector2 GetPositionAtCoordinates(int x, int y)
		{
			float xAdjusted = TileSize * x;
			float yAdjusted = TileSize * y;

			return new Vector2(xAdjusted, yAdjusted) + tilesOffset;
		}

		public Vector2i GetCoordinatesAtPosition(Vector2 position)
		{
			position -= tilesOffset;
			// Truncation toward zero maps positions just left of or below the board to column or
			// row 0, the same as the clamp below.
			position /= TileSize;
			int x = (int)(position.X);
            int y = (int)(position.Y);

			//clamp to boardsize in case of erroneous input
			x = System.Math.Max(0, System.Math.Min(boardSize.X - 1, x));
			y = System.Math.Max(0, System.Math.Min(boardSize.Y - 1, y));

			return new Vector2i(x, y);
		}

		public Tile GetTileAtPosition(Vector2 position)
		{
			Vector2i coordinates = GetCoordinatesAtPosition(position);
			return GetTileAtCoordinates(coordinates.X, coordinates.Y);
		}

		public Tile GetTileAtCoordinates(int x, int y)
		{
			if (x < 0 || x >= boardSize.X)
				return null;
			else if (y < 0 || y >= boardSize.Y)
				return null;

			// Tiles are stored row-major: index = y * boardSize.X + x, so on a 10-wide board (5,
			// 2) is index 25. Out-of-range x or y returns null rather than wrapping into the next
			// row.
			return tiles[y * boardSize.X + x];
		}

		public Vector2i GetCoordinatesFromIndex(int index)
		{
			int y = 0;

			// Integer division by repeated subtraction, e.g. index 25 on a 10-wide board gives x =
			// 5, y = 2. An index of -1 (tile not found) skips the loop and yields (-1, 0).
			while (index > boardSize.X - 1) {
				index -= boardSize.X;
				y++;
			}

			int x = index;

			return new Vector2i(x, y);
		}

		public Vector2i GetCoordinatesOfTile(Tile tile)
		{
			int index = GetIndexOfTile(tile);
			return GetCoordinatesFromIndex(index);
		}

		public int GetIndexOfTile(Tile tile)
		{
			return tiles.FindIndex(x => x == tile);
		}

		public bool WillSwapMakeMatch(Tile a, Tile b)
		{
			if (a == null || b == null)
				return false;

			// This temporarily swaps the two tiles in the list, tests for a match, then swaps them
			// back. Any early return between the two swaps would leave the board altered.
			SwapTileIndices(a, b);
			var swapAMatches = false;
			var swapBMatches = false;
			var matchingTiles = 0;

			ClearCheckedFlags();
			CountMatchingTiles (a, ref matchingTiles);
			if (matchingTiles >= 3)
				swapAMatches = true;
			else
			{
				matchingTiles = 0;
				ClearCheckedFlags();
				CountMatchingTiles (b, ref matchingTiles);
				if (matchingTiles >= 3)
					swapBMatches = true;

			}

			SwapTileIndices(b, a);

			return swapAMatches || swapBMatches;
		}

		public void CountMatchingTiles(Tile tile, ref int matchingTiles)
		{
			// The search stops once three connected same-type tiles are found, so matchingTiles
			// only tells whether the count reached three. It is not a full group size. The caller
			// must clear checked flags first.
			matchingTiles++;
			tile.checkedFlag = true;

			Vector2i currentCoordinates = GetCoordinatesOfTile(tile);

			Tile upTile = GetTileAtCoordinates (currentCoordinates.X, currentCoordinates.Y + 1);
			Tile rightTile = GetTileAtCoordinates (currentCoordinates.X + 1, currentCoordinates.Y);
			Tile downTile = GetTileAtCoordinates (currentCoordinates.X, currentCoordinates.Y - 1);
			Tile leftTile = GetTileAtCoordinates (currentCoordinates.X - 1, currentCoordinates.Y);

			if (upTile != null && !upTile.checkedFlag && matchingTiles < 3)
			{
				if (tile.Type == upTile.Type)
				{
					CountMatchingTiles (upTile, ref matchingTiles);
				}
			} 

			if (rightTile != null && !rightTile.checkedFlag && matchingTiles < 3)
			{
				if (tile.Type == rightTile.Type)
				{
					CountMatchingTiles (rightTile, ref matchingTiles);
				}
			}

			if (downTile != null && !downTile.checkedFlag && matchingTiles < 3)
			{
				if (tile.Type == downTile.Type)
				{
					CountMatchingTiles (downTile, ref matchingTiles);
				}
			}

			if (leftTile != null && !leftTile.checkedFlag && matchingTiles < 3)
			{
				if (tile.Type == leftTile.Type)
				{
					CountMatchingTiles (leftTile, ref matchingTiles);
				}
			}

		}

		public void SwapTileIndices(Tile a, Tile b)
		{
			int indexA = GetIndexOfTile(a);
			int indexB = GetIndexOfTile(b);
			tiles[indexA] = b;
			tiles[indexB] = a;
		}

		public void CheckForSuperclears()
		{
			foreach (Tile t in tiles)
			{
				//it's a star
				if (t.Type == TileTypes.Star)
				{
					int enclosedType = EnclosedBySingleType(t);

					// A star enclosed by stars is ignored, and each type is queued at most once.
					// The star itself is added so it clears along with the sequence.
					if (enclosedType != -1 && enclosedType != TileTypes.Star && !superclearQueue.Contains(enclosedType))
					{
						superclearQueue.Enqueue(enclosedType);
						if(!currentSequence.ContainsTile(t))
							currentSequence.AddTile(t, true);
					}
				}
			}

		}

		public void ExecuteSuperclears()
		{
			// Only one queued type is cleared per call. Any others stay in the queue until later
			// clears run.
			var tileTypeToClear = superclearQueue.Dequeue();

			foreach (Tile t in tiles)
			{
				if (t.Type == tileTypeToClear)
				{
					currentSequence.AddTile(t, true);
				}
			}

			if(currentSequence.Length > 0)
				SoundSystem.Instance.Play("starclear.wav");

			currentSequence.PopSequence(true);
		}

		public void FormNewStars()
		{

			ClearCheckedFlags();

			//Exclude the outer rim of tiles, because this only needs to operate on inner tiles
			for (int x = 1; x < boardSize.X - 1; x++)
			{
				for (int y = 1; y < boardSize.Y - 1; y++)
				{
					Tile currentTile = GetTileAtCoordinates(x, y);

					// This skips empty, stone and star tiles, and tiles already visited or already
					// decided by an earlier fill.
					if (currentTile.Type != TileTypes.Blank && currentTile.Type != TileTypes.Danger && currentTile.Type != TileTypes.Star && !currentTile.checkedFlag && currentTile.willFormStar == 0)
					{
						if (IsInsideLoop(currentTile, true))
						{
							FormStarClusterFromTile(currentTile);

						}
					}
				}
			}

			// Stars are formed only after every flood fill has finished. Converting them during
			// the scan would change the types that IsInsideLoop compares.
			foreach (Tile t in tiles)
			{
				if (t.willFormStar > 0)
				{
					t.willFormStar = 0;
					t.FormStar ();
				}
			}

		}

		//Will try to form stars from a given tile and any adjacent tiles
		public void FormStarClusterFromTile(Tile tile)
		{
			// The bonus and the starsGenerated count apply once per tile. The recursion below only
			// visits neighbours still at 0, so it terminates.
			if (tile.willFormStar != 1)
			{
				tile.willFormStar = 1;
			    Game.Instance.Board.ScoreBoard.AddBonus(64);
				starsGenerated++;
			}


			List<Tile> neighbors = new List<Tile>();

			Vector2i position = GetCoordinatesOfTile(tile);

			//iterate a three by three square around the original tile
			for (int x = position.X - 1; x <= position.X + 1; x++)
			{
				for (int y = position.Y - 1; y <= position.Y + 1; y++)
				{
					//don't get information for the original tile
					if (x != position.X || y != position.Y)
					{

						Tile neighbor = GetTileAtCoordinates(x, y);

						//a tile was valid to check in that position
						if (neighbor != null)
						{
							//if the type is not a wall and the tile is not already designated to create a star
							if (neighbor.Type != TileTypes.Blank && neighbor.willFormStar == 0)
							{
								neighbors.Add(neighbor);
							}
						}
					}
				}
			}

			foreach (Tile t in neighbors)
			{
				FormStarClusterFromTile(t);
			}
		}

		public void ClearDangerTiles()
		{
			bool cleared = false;

			//We only interact with tiles not on the edge of the board
			for (int x = 1; x < boardSize.X - 1; x++)
			{
				for (int y = 1; y < boardSize.Y - 1; y++)
				{

					Tile t = GetTileAtCoordinates(x, y);

					if (t.Type == TileTypes.Danger)
					{

						//set checked for all other tiles except the current one.
						ClearCheckedFlags();

						if (IsInsideLoop(t))
						{
							cleared = true;
							ExplodeTile(t);
							LaserExplodeTile(t);
							IncrementTilesCleared(TileTypes.Danger);
							t.SetType(TileTypes.Blank);

							SoundSystem.Instance.PlayNoClobber("garbagecrack.wav");
							SoundSystem.Instance.PlayNoClobber("laser.wav");
						}
					}
				}
			}

			Sequence sequence = new Sequence();
			if (cleared)
			{
				sequence.Add(new DelayTime
					{
						Duration = 0.3f
					});
			}

			sequence.Add(new CallFunc(RefillBoard));
			RunAction(sequence);

		}

		/// <summary>
		/// This is a flood fill over the 8-neighbourhood. The region containing the tile is
		/// enclosed only if no tile in it touches the board edge. With requireSameType, it also
		/// fails if the region touches any non-empty tile of another type. Empty (-1) neighbours
		/// are skipped. A failed region marks willFormStar = -1 so later visits fail fast. The
		/// caller must clear checked flags before calling.
		/// </summary>
		public bool IsInsideLoop(Tile tile, bool requireSameType = false)
		{

			tile.checkedFlag = true;

			List<Tile> neighbors = new List<Tile>();
			Vector2i position = GetCoordinatesOfTile(tile);
			bool enclosed = true;

			//iterate a three by three square around the original tile
			for (int x = position.X - 1; x <= position.X + 1; x++)
			{
				for (int y = position.Y - 1; y <= position.Y + 1; y++)
				{
					//don't get information for the original tile
					if (x != position.X || y != position.Y)
					{

						Tile neighbor = GetTileAtCoordinates(x, y);

						//a tile was valid to check in that position
						if (neighbor != null)
						{
							//if the type is not empty
							if (neighbor.Type != TileTypes.Blank)
							{

								//if the neighbor tile is the same as the given tile, or say, we don't care about the type
								if (neighbor.Type == tile.Type || requireSameType == false)
								{
									neighbors.Add(neighbor);
								}

								//otherwise fail the check
								else
								{
									enclosed = false;
								}
							}

						}
						//an adjacent position was out of bounds, therefore the loop isn't completed
						else
						{
							enclosed = false;
						}
					}
				}
			}

			if (enclosed)
			{
				foreach (Tile t in neighbors)
				{
					//if a matching neighbor's neighbor is already tagged to be a star formation, this one should also star
					if (requireSameType && t.willFormStar == -1)
					{
						tile.willFormStar = -1;
						enclosed = false;
						break;
					}

					if (!t.checkedFlag)
					{
						enclosed = IsInsideLoop(t, requireSameType);
						if (!enclosed)
							break;
					}

				}
			}
			else
			{
				tile.willFormStar = -1;
			}

			return enclosed;

		}

		// Checks if a given tile is surrounded on all eight sides by tiles of the same type that are all in the current sequence. - For superclears
		public int EnclosedBySingleType(Tile tile)
		{
			Vector2i position = GetCoordinatesOfTile(tile);

			int typeToMatch = -1;

			//iterate a three by three square around the original tile
			for (int x = position.X - 1; x <= position.X + 1; x++)
			{
				for (int y = position.Y - 1; y <= position.Y + 1; y++)
				{
					//don't get information for the original tile
					if (x != position.X || y != position.Y)
					{
						Tile neighbor = GetTileAtCoordinates(x, y);

						if (neighbor != null)
						{
							//set the initial type to match on
							if (typeToMatch == -1)
							{
								typeToMatch = neighbor.Type;
							}

							//if a neighbor is not in the sequence
							if (!currentSequence.ContainsTile(neighbor))
								return -1;

							//if a neighbor does not match
							if (typeToMatch != neighbor.Type)
								return -1;
							
						}

						else
						{
							return -1;
						}
					}
				}
			}

			return typeToMatch;
		}

		//I want certain checks to run more later so they compose well with animations, so taken out of callback for now.
		public void RefillBoard()
		{

			//First, handle all new tiles entering the board.
			for (int x = 0; x < boardSize.X; x++)
			{
				//For each column x, iterate through the column from top down to discover
				//   How many new tiles will spawn (spawn offset) and...
				//   How many new tiles are in the column (will need to fall further)
				int numberOfTilesToAnimate = 0;
				bool atBottom = false;

				for (int y = 0; y < boardSize.Y; y++)
				{
					Tile tile = GetTileAtCoordinates(x, y);

					if (tile.Type == TileTypes.Blank)
					{
						atBottom = true;

						if (y == boardSize.Y-1)
							tile.atBottom = true;
						else 
							tile.atBottom = false;
						tile.AddToSpawnOffset(numberOfTilesToAnimate + boardSize.Y - y);
						numberOfTilesToAnimate++;
					}
					else
					{
						if (atBottom)
						{
							tile.atBottom = true;
							atBottom = false;
						}

						tile.AddToFallQueue(numberOfTilesToAnimate);
					}

				}

				for (int y = 0; y < boardSize.Y; y++)
				{
					Tile tile = GetTileAtCoordinates(x, y);

					if (tile.Type == TileTypes.Blank)
					{
						tile.AddToFallQueue(numberOfTilesToAnimate);
					}
				}
			}

			// Sorting after the queues are set moves empty tiles above filled ones in each column,
			// so list order matches where the tiles will land.
			SortTileIndices();

			foreach (Tile t in tiles)
			{
				t.Fall();
			}
		}

		public void CheckBottomRow()
		{
			bool foundDanger = false;

			for (int x = 0; x < boardSize.X; x++)
			{
				Tile bottomTile = GetTileAtCoordinates(x, 0);

				if (bottomTile.Type == TileTypes.Danger)
					foundDanger = true;
			}

			//not in attract mode
			if (foundDanger && inputLocked == 0)
			{
				GameOver();
			}
		}

		public bool DangerInBottomRows(int rows)
		{
			bool foundDanger = false;

			// Row 0 is skipped, so this checks rows 1 through rows - 1. Here x is the row and y
			// the column.
			for (int x = 1; x < rows; x++)
			{
				for (int y = 0; y < boardSize.X; y++)
				{
					Tile bottomTile = GetTileAtCoordinates(y, x);

					if (bottomTile.Type == TileTypes.Danger)
						foundDanger = true;
				}
			}

			return foundDanger;
		}

		public void GameOver()
		{
			if(!gameOver)
			{
				gameOver = true;
				LockBoard();

				bool newCharacter = false;
				if(gameMode == GameModes.Timed)
				{
					//Unlock New Characters
					uint totalScore = 0;
					var savedStats = DataManager.LoadStats ();
					if (savedStats != null) {
						totalScore = savedStats.totalScore;
					}

					foreach(uint price in mascotPrices)
					{
						if(totalScore < price && (totalScore + scoreBoard.Score) >= price)
						{
							newCharacter = true;
						}
					}
				}

				if (gameMode == GameModes.Endless) {
					DataManager.EraseEndlessGame ();
				}
				ReportScore ();

				cursor.Hide ();

				foreach (var tile in tiles) {
					tile.DropOffBoard ();
				}

				currentSequence.StopDrone();

				MusicSystem.Instance.StopAll();

				if(gameMode == GameModes.Timed)
				{
					SoundSystem.Instance.PlayNoClobber("gameoverjingle.wav");
				}
				else
				{
					SoundSystem.Instance.PlayNoClobber("gameover.wav");
				}

				Sequence seq = new Sequence();
				seq.Add(new DelayTime{ Duration = 3.0f });
				seq.Add(new CallFunc(ShowGameOverDialog));
				if(newCharacter)
				{
					TenByEightUI.NewCharacterDialog newCharacterDialog = new TenByEightUI.NewCharacterDialog();
					seq.Add(new CallFunc(newCharacterDialog.Show));
					seq.Add(new DelayTime{ Duration = 4.0f});
					seq.Add(new CallFunc(newCharacterDialog.Hide));
				}
				RunAction(seq);

				Mascot.Instance.ChangeMood(MascotMoods.Lose, -1, false);

				Game.Instance.bg.RandomizeHorizontalDirection();
			}
		}

		public void ReportScore ()
		{
			DataManager.ReportStats (new RoundStatistics () {
				gameOver = Game.Instance.Board.gameOver, 
				gameType = gameMode, 
				score = scoreBoard.RawScore, 
				totalRoundScore = scoreBoard.Score, 
				tilesCleared = tilesCleared, 
				time = roundTime, 
				timer = timer,
				circlesCleared = circlesCleared,
				crossesCleared = crossesCleared,
				squaresCleared = squaresCleared,
				trianglesCleared = trianglesCleared,
				longestChain = longestChain,
				starsCleared = starsCleared,
				starsGenerated = starsGenerated,
				twentyChains = twentyChains,
				fiftyChains = fiftyChains,
				sixtyChains = sixtyChains,
				eightyChains = eightyChains,
				mostStarsInChain = mostStarsInChain,
				stonesDestroyed = stonesDestroyed
			});
		}

		public void DisableBoard()
		{
			gameOver = true;
			cursor.Hide();
			LockBoard();
			currentSequence.Refresh();

			StopActionByTag(tileActionTag);

			foreach(Tile t in tiles)
			{
				t.SetType(TileTypes.Blank);
			}
		}

		public void ShowGameOverDialog()
		{
			TenByEightUI.GameOverDialog gameOverDialog = new TenByEightUI.GameOverDialog();
			scoreBoard.HideUI();
			gameOverDialog.RefreshColor();
			gameOverDialog.Show();
		}

		public void SortTileIndices()
		{
			for (int x = 0; x < boardSize.X; x++)
			{
				bool swapped = true;

				// This is a bubble sort per column that repeats until no empty tile sits below a
				// filled one. Only the empty/filled order changes, so the relative order of filled
				// tiles is kept.
				while (swapped)
				{
					swapped = false;

					for (int y = 0; y < boardSize.Y-1; y++)
					{
						if (GetTileAtCoordinates(x, y).Type == TileTypes.Blank && GetTileAtCoordinates(x, y+1).Type != TileTypes.Blank)
						{
							SwapTileIndices(GetTileAtCoordinates(x, y), GetTileAtCoordinates(x, y+1));
							swapped = true;
						}
					}
				}

			}

		}

		public void IncrementClearActions()
		{
			clearActions++;
			scoreBoard.UpdateActions ();
		}

		public void IncrementTilesCleared(int tileType)
		{
			tilesCleared++;

			switch (tileType)
			{
				case TileTypes.Circle:
					circlesCleared++;
					break;
				case TileTypes.X: //cross
					crossesCleared++;
					break;
				case TileTypes.Square:
					squaresCleared++;
					break;
				case TileTypes.Triangle:
					trianglesCleared++;
					break;
				case TileTypes.Star:
					starsCleared++;
					break;
				case TileTypes.Danger: //stone
					stonesDestroyed++;
					break;
			}

			// tilesUntilLvlUp is unsigned, so decrementing from 0 wraps to a large value instead
			// of reaching <= 0. The level-up fires only when it falls exactly to 0, and then 80
			// more tiles are needed. The level-up applies only in endless mode and never goes past
			// maxDangerProbability.
			if ((tilesUntilLvlUp -= 1) <= 0 && gameMode == GameModes.Endless) {
				dangerProbability += dangerProbabilityIncrement;
				if(dangerProbability > maxDangerProbability) dangerProbability = maxDangerProbability;
				tilesUntilLvlUp += 80;
			}

			scoreBoard.UpdateTotalTiles();
		}

		public void ClearCheckedFlags()
		{
			foreach (Tile t in tiles)
			{
				t.checkedFlag = false;
				t.willFormStar = 0;
			}
		}

		public void CheckStarsRecord(uint stars)
		{
			if (stars > mostStarsInChain)
			{
				mostStarsInChain = stars;
			}
		}

		public void ExplodeTile(Tile tile)
		{
			bool found = false;

			foreach (ExplosionEffect e in explosions)
			{
				if (e.Ready())
				{
					found = true;
					e.ExplodeOnTile(tile);
					break;
				}
			}

			//currently just gave up
			if (!found)
				Console.WriteLine("Reached explosion effect cap");
		}

		//Like ExplodeTile, from the laser pool.
		public void LaserExplodeTile(Tile tile)
		{
			ExplosionEffect laser = (ExplosionEffect)lasers.Find(l => ((ExplosionEffect)l).Ready());
			if (laser != null)
				laser.ExplodeOnTile(tile);
		}

		public void ClearTiles(List<Tile> tiles)
		{
			LockBoard();

			uint tileCount = (uint)tiles.Count;

			//Chain records
			if (tileCount > longestChain) longestChain = tileCount;

			// The buckets are exclusive: 80 counts only as eighty, and 60–79 counts only as sixty.
			if (tileCount == 80) eightyChains++;
			else if (tileCount >= 60) sixtyChains++;
			else if (tileCount >= 50) fiftyChains++;
			else if (tileCount >= 20) twentyChains++;

			var seq = new Sequence ();
			// The tag lets DisableBoard stop a clear that is still running.
			seq.Tag = tileActionTag;

			int counter = 0;
			foreach (Tile tile in tiles) {

				seq.Add (new DelayTime (0.001f));
				seq.Add (new CallFunc (tile.Tally));
				seq.Add (new CallFunc (tile.Clear));

				const float pitchIncrement = 0.02f;

				// The clear sound changes every ten tiles, and within each group the pitch rises
				// by 0.02 per tile. Tile 1 plays at 1.02, and tile 11 plays at 1.0 with the second
				// sound. Tiles past 40 use a fixed sound at default pitch.
				if (++counter <= 10)
				{
					var pitch = 1f + counter * pitchIncrement;
					seq.Add (new CallFunc (() => SoundSystem.Instance.Play("clear1.wav", pitch)));
				}
				else if (counter <= 20)
				{
					var pitch = 1f + (counter-11) * pitchIncrement;
					seq.Add (new CallFunc (() => SoundSystem.Instance.Play("clear2.wav", pitch)));
				}
				else if (counter <= 30)
				{
					var pitch = 1f + (counter-21) * pitchIncrement;
					seq.Add (new CallFunc (() => SoundSystem.Instance.Play("clear3.wav", pitch)));
				}
				else if (counter <= 40)
				{
					var pitch = 1f + (counter-31) * pitchIncrement;
					seq.Add (new CallFunc (() => SoundSystem.Instance.Play("clear4.wav", pitch)));
				}
				else
				{
					seq.Add (new CallFunc (() => SoundSystem.Instance.Play("clear5.wav")));
				}

				if(tile.Type == TileTypes.Star)
				{
					seq.Add(new CallFunc(() => SoundSystem.Instance.Play("starclear.wav", 1.0f)));
				}
			}

			if(counter > 20)
			{
				//Chain sound to coincide with chain text drawing. 
				//This checks the counter, but also happens regardles of whether chain text is present due to it firing off after counter during a wave
				seq.Add(new CallFunc(() => SoundSystem.Instance.Play("chainjingle.wav")));
			}

			seq.Add(new CallFunc(tiles.Clear));
			seq.Add(new CallFunc(FormNewStars));
			seq.Add(new CallFunc(Game.Instance.Board.ScoreBoard.AddCurrentToTotal));
			// The superclear queue is read when the sequence is built, not when it runs. A
			// superclear branch therefore replaces the stone check and refill that would otherwise
			// follow.
			if(superclearQueue.Count == 0)
			{
				seq.Add (new CallFunc (ClearDangerTiles));
				// The clear action is counted immediately, while the clear itself plays out later
				// through the sequence.
				IncrementClearActions ();
			}
			else
			{
				seq.Add(new CallFunc(ExecuteSuperclears));
				seq.Add(new CallFunc(Game.Instance.Board.ScoreBoard.AddCurrentToTotal));
				IncrementClearActions ();
			}
			// This pairs with the LockBoard at the start of ClearTiles. It runs only after the
			// whole sequence finishes.
			seq.Add(new CallFunc(UnlockBoard));

			RunAction(seq);
		}

		//this is for the unlock powerup
		public void ClearTilesInstant(List<Tile> tiles)
		{
			foreach (Tile tile in tiles) {
				tile.Tally ();
				tile.Clear ();
			}
			tiles.Clear ();
			Game.Instance.Board.ScoreBoard.AddCurrentToTotal();
			if(superclearQueue.Count == 0)
			{
				ClearDangerTiles ();
			}
			else
			{
				ExecuteSuperclears();
				Game.Instance.Board.ScoreBoard.AddCurrentToTotal();
			}
		}

		public void AddFreezeTime(int tiles)
		{
			if(gameMode == GameModes.Timed)
			{
				if (tiles >= minimumTilesToFreeze)
				{
					float freezeTime = baseFreezeTime;
					// In 10x8 mode, clearing 3 tiles freezes the timer for 1.0 s, and each extra
					// tile adds 0.5 s, so 7 tiles give 3.0 s. Freeze time adds up across clears.
					freezeTime += additionalFreezeTime * (tiles - minimumTilesToFreeze);

					freezeTimer += freezeTime;
				}
			}
		}

		public void Tick(float dt)
		{
			//Update tiles and explosion systems
			roundTime += dt;

			if (!gameOver)
			{
				UpdateInput (dt);
				UpdateGamePadInput (dt);
			}
				
			foreach (Tile tile in tiles) {
				tile.Tick (dt);
			}
			foreach (ExplosionEffect e in explosions) {
				e.Tick (dt);
			}
			foreach (ExplosionEffect e in lasers) {
				e.Tick (dt);
			}

			switch (gameMode)
			{
				case GameModes.Endless:
				case GameModes.Zen:

					//In zen and endless the timer counts up, on screen it is replaced by an avatar to display how long the game has been run
					if (inputLocked == 0) //important for preseqencing tile filling
					{
						timer += dt;
						scoreBoard.UpdateTimer(timer, false);
					}
					break; //Note: while endless and zen appear to be identical in execution, this way is a little readable and we have a nice switch already

				case GameModes.Timed: //10 by 8

					//As a countdown timer, the timer needs different function flow

					if (inputLocked == 0)
					{
						//Tell the scoreboard to show the flashy colors while freezing
						if (freezeTimer > 0.0f)
						{
							freezeTimer -= dt;
							if (freezeTimer < 0.0f)
								freezeTimer = 0.0f; //prevent time from appearing to speed up after stopping

							scoreBoard.UpdateTimer(timer, true);
						}
						//When not freezing, count down
						else
						{
							timer -= dt;
							scoreBoard.UpdateTimer(timer, false);
						}
					}


					// Time running out waits for a traced sequence to be released, so a chain in
					// progress can still finish.
					if (timer <= 0.0f && inputLocked == 0 && currentSequence.Length == 0)
					{
						GameOver();
					}
					break;

				default: break;
			}

			cursor.Tick (dt);

			scoreBoard.Tick (dt);

			currentSequence.UpdateSequenceGleam (dt);

			// The clack-sound flag is reset once per frame, limiting that sound to one play per
			// tick.
			SoundSystem.Instance.playedClack = false; //clack sound/volume governor
		}

		public bool PauseGame()
		{
			if (!gameOver)
			{
				Director.Instance.Pause();
				MusicSystem.Instance.Pause();
				SoundSystem.Instance.Play("pause.wav", 1.0f);
				return true;
			}
			else
			{
				return false;
			}
		}

		public void UnpauseGame()
		{
			Director.Instance.Resume ();

			Sequence unpause = new Sequence();
			unpause.Tag = unpauseTag;
			unpause.Add (new CallFunc (() => SoundSystem.Instance.Play ("pause.wav", 1.0f)));
			if (!MusicSystem.Instance.IsMuted())
			{
				if(!SoundSystem.Instance.IsMuted())
				{
					// The delay lets the pause sound finish before the music resumes.
					unpause.Add (new DelayTime (0.9f));
				}
				unpause.Add (new CallFunc (Game.Instance.Board.StartMusic));
			}

			// Stopping the tagged sequence first means unpausing twice in a row keeps only one
			// pending music start.
			StopActionByTag (unpauseTag);
			RunAction (unpause);
		}


		private delegate bool CheckMakeChain(int x, int y, int type);

		private bool WouldMakeHorizontalChain (int x, int y, int type) {
			Tile tile = GetTileAtCoordinates(x-2,y);
			Tile nextTile = GetTileAtCoordinates(x-1, y);
			Tile next2Tile = GetTileAtCoordinates(x+1, y);
			Tile next3Tile = GetTileAtCoordinates(x+2, y);

			if (tile != null && tile.Type == type && nextTile != null && nextTile.Type == type)
			{
				return true;
			}
			else if (nextTile != null && nextTile.Type == type && next2Tile != null && next2Tile.Type == type)
			{
				return true;
			}
			else if (next2Tile != null && next2Tile.Type == type && next3Tile != null && next3Tile.Type == type)
			{
				return true;
			}

			return false;
		}

		private bool WouldMakeVerticalChain (int x, int y, int type) {
			Tile tile = GetTileAtCoordinates(x,y-2);
			Tile nextTile = GetTileAtCoordinates(x, y-1);
			Tile next2Tile = GetTileAtCoordinates(x, y+1);
			Tile next3Tile = GetTileAtCoordinates(x, y+2);

			if (tile != null && tile.Type == type && nextTile != null && nextTile.Type == type)
			{
				return true;
			}
			else if (nextTile != null && nextTile.Type == type && next2Tile != null && next2Tile.Type == type)
			{
				return true;
			}
			else if (next2Tile != null && next2Tile.Type == type && next3Tile != null && next3Tile.Type == type)
			{
				return true;
			}

			return false;
		}

		private void UpdateInput(float dt)
		{
			var touch = Input2.Touch00;
			var touchPos = touch.Pos; //for front camera, <912,0> is bottom left
			var worldTouchPos = Game.Instance.PlayScene.Camera.NormalizedToWorld(touchPos);

			//the x-coordinate of the touch is in bounds of the board. Otherwise, no changes in sequencing should take place.
			var withinBoardBounds = worldTouchPos.X - tilesOffset.X < boardSize.X * TileSize; //world bounds aside from tilesOffset shifting for board centering

			if (inputLocked <= 0)
			{
			if (withinBoardBounds)
			{
				var t = GetTileAtPosition(worldTouchPos);

				//On a new touch, we should get the tile at the given position and add it to our sequence

				if (touch.Press)
				{
					cursor.Hide();

					if (currentSequence.Length == 0 && t != null)
					{   
						currentSequence.AddTile (t, false);
						currentSequence.StartGleam ();
					}

					SoundSystem.Instance.Play ("touch.wav", 1.0f);

					//Refresh the touch length for face updates
					touchLength = 0.0f;

				}

				else if (touch.Down)
				{
					//Facial state handling
					touchLength += dt;
					if (touchLength > 2.0f)
					{
						Mascot.Instance.ChangeMood(MascotMoods.Thinking, 1, false);

					}

					if (currentSequence.Length > 0 && !currentSequence.ContainsTile(t))
					{
						//if it's the next tile along, add it
						Tile lastTile = currentSequence.FrontTile;

						if (TilesAreAdjacent(lastTile, t))
						{
							currentSequence.AddTile(t, false);
						}
							
					}
					//if it's the second to last one, remove the last
					else if (currentSequence.Length > 1 && t.Equals(currentSequence.PenultimateTile))
					{
						currentSequence.UndoTile();
					}
				}
			}
			//detecting a release of touch on the board needs to run regardless of whether the last release position was within bounds for consistency
			if (touch.Release && currentSequence.Length > 0)
			{
				CheckForSuperclears();
				currentSequence.PopSequence(); //pop the sequence to activate it
				SoundSystem.Instance.Play("release.wav", 1.0f);
			}
			else if (touch.Release)
			{
				SoundSystem.Instance.Play("release.wav", 1.0f);
			}

			}

			//Pause button
			if (worldTouchPos.X > 864 && worldTouchPos.Y < 100 && !gameOver && touch.Press)
			{
				if (Game.Instance.Board.PauseGame ())
				{
					var pausedDialog = new TenByEightUI.PauseDialog ();
					pausedDialog.Show ();
				}
			}

		}

		public void UpdateGamePadInput(float dt)
		{
			if (gameOver)
				return;

			var gamepad = Input2.GamePad0;
			var dpad = gamepad.Dpad;


			//Pause button
			if (gamepad.Start.Press)
			{
				if (Game.Instance.Board.PauseGame ())
				{
					var pausedDialog = new TenByEightUI.PauseDialog ();
					pausedDialog.Show ();
				}
			}



			//Only use cursor inputs if the board isn't locked
			if (inputLocked <= 0)
			{
				if ((gamepad.Cross.Down || gamepad.Circle.Down) && !cursor.Hidden() && !cursor.InSequence)
				{
					cursor.InSequence = currentSequence.AddTile (GetTileAtCoordinates((int)cursor.Coordinates.X, (int)cursor.Coordinates.Y));
				}
				else if ((gamepad.Cross.Release || gamepad.Circle.Release) && !cursor.Hidden () && cursor.InSequence)
				{
					cursor.InSequence = false;
					CheckForSuperclears();
					currentSequence.PopSequence ();
				}
			}
			else
			{
				//Pop a sequence from another input
				if (gamepad.Cross.Release || gamepad.Circle.Release)
				{
					cursor.InSequence = false;
				}
			}

			if (gamepad.Triangle.Press || gamepad.Square.Press)
			{
				cursor.InSequence = false;
				currentSequence.Cancel ();
			}

			//Movement

			//If the dpad first gets input, initiate movement if the cursor is on field
			//if it's off field, bring it on field
			if (!dpad.IsZero() && lastDpad.IsZero() && dpad.Length().Equals(1.0f))
			{
				if (cursor.Hidden ())
				{
					cursor.Show (dpad);
				}
				else if(inputLocked <= 0 || (!gamepad.Cross.Down && !gamepad.Circle.Down))
				{
					cursor.MoveOneSpace (dpad);

					SoundSystem.Instance.Play("tick.wav", 1.0f);
				}

			}

			//If the dpad has been held while the cursor is on field, move one direction at a time
			// use dpad length rather than == vector since we don't want small discrepancies to break the chain
			if (dpad == lastDpad && dpad.Length().Equals(1.0f))
			{
				// The hold timer does not advance while the board is locked, so the cursor does
				// not auto-repeat during animations.
				if (inputLocked == 0)
				{
					dpadHeldLength += dt;
				}

				if (dpadHeldLength > dpadHoldLengthToSnap)
				{
					dpadHeldLength = 0.0f;
					cursor.SnapInDirection (dpad);
				}
					
			}
			//lost dpad input held condition, reset hold timer
			else
			{
				dpadHeldLength = 0.0f;
			}

			lastDpad = dpad;

		}

	}
}
