/*
 * Keeps the score of the current game and drives the score overlay and the frame for the current
 * mode. While a chain is cleared, TallyTile is called once per tile to build a pending tempScore
 * along with star and edge multipliers. AddCurrentToTotal then applies the multiplier, banks the
 * result into score and clears the pending state through ResetTemp. Tick rolls the displayed
 * rollingScore up towards score and hides the match badges once scoreTimer runs out. When the
 * total passes an entry of mascotPrices, measured against the saved total that Refresh loads, the
 * board locks while a new-character dialog shows.
 */
using System;
using System.Collections.Generic;
using TenByEightUI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

namespace TenByEight
{
	public class ScoreBoard : Node
	{
		/// <summary>
		/// Points banked in this game. Score adds the board's PreviousScore to them, and RawScore
		/// does not.
		/// </summary>
		private uint score;
		public uint Score {
			get { return score + Game.Instance.Board.PreviousScore; }
		}
		
		public uint RawScore {
			get { return score; }
		}
		
		/// <summary>
		/// Value shown on the overlay, raised towards score by Tick instead of jumping to it.
		/// </summary>
		private uint rollingScore;
		/// <summary>
		/// Points of the chain being tallied, not yet multiplied or banked.
		/// </summary>
		private uint tempScore;
		
		private uint talliedTiles;
		private uint talliedStars;
		private float[] starBonus;
		
		private uint[] tileValue; 
		private uint additionalTileValue;
		
		/// <summary>
		/// Thresholds on the saved total plus the current score. The two zero entries can never be
		/// crossed, since a uint total is never below zero.
		/// </summary>
		private List<uint> mascotPrices;
		public List<uint> MascotPrices { get { return mascotPrices; } }
		/// <summary>
		/// Total score from the saved profile, loaded by Refresh, or 0 when no stats are saved.
		/// </summary>
		uint previousTotalScore;
		
		/// <summary>
		/// Per-chain tile counts for each edge, indexed by the Edge constants, so those constants
		/// must lie in 0 to 3.
		/// </summary>
		private int[] edgeTiles;
		private float starMultiplier;
		private float edgeMultiplier;
		
		/// <summary>
		/// How long the "+points" badge stays up after a chain is banked, counted down by Tick in
		/// the units of its dt.
		/// </summary>
		private float MatchScoreDisplayTime = 1.3f;
		
		private float scoreTimer;
		
		private ScoreBoardOverlay scoreOverlay;
		
		private TBESpriteTile endlessBoard;
		private TBESpriteTile timedBoard;
		private TBESpriteTile zenBoard;
		
		public ScoreBoard ()
		{
			// Indexed per star count.
			starBonus = new float[25] {
				// star bonus values
				2, 4, 6, 8, 10,
				11, 12, 12.5f, 13, 13.5f, 14, 14.5f, 15, 15.5f, 16, 16.5f, 17, 17.5f, 18, 18.5f, 19, 19.5f, 20, 20.5f, 21
			};
			
			// Per-tile score table indexed by count, with additionalTileValue beyond it.
			tileValue = new uint[13] {
				// tile scores
				0, 0, 1, 8, 16, 32, 64, 108, 128, 148, 178, 208, 256
			};
			
			// Each tile beyond the twelfth adds this flat amount, so a 14-tile chain is worth 256
			// + 32 + 32 = 320 before multipliers.
			additionalTileValue = 32;
			
			mascotPrices = new List<uint>();
			mascotPrices.Add(0);
			mascotPrices.Add(0);
			mascotPrices.Add(1000);
			mascotPrices.Add(10000);
			mascotPrices.Add(30000);
			mascotPrices.Add(50000);
			mascotPrices.Add(75000);
			mascotPrices.Add(100000);
			mascotPrices.Add(150000);
			mascotPrices.Add(250000);
			mascotPrices.Add(350000);
			mascotPrices.Add(1000000);
			mascotPrices.Add(1500000);
			
			Name = "Score Board";
			
			scoreOverlay = new ScoreBoardOverlay();
			
			endlessBoard = Support.SpriteFromFile("/Application/assets/images/frameEndless.png");
			endlessBoard.Name = "Endless Frame";
			endlessBoard.Position = new Vector2(672.0f, -5.0f);
			AddChild(endlessBoard);
			
			timedBoard = Support.SpriteFromFile("/Application/assets/images/scoreboard.png");
			timedBoard.Position = new Vector2(672.0f, -5.0f);
			AddChild(timedBoard);
			
			zenBoard = Support.SpriteFromFile("/Application/assets/images/frameZen.png");
			zenBoard.Position = new Vector2(672.0f, -5.0f);
			AddChild(zenBoard);
			
			score = 0;
			rollingScore = 0;
			scoreTimer = 0;
			
			edgeTiles = new int[4];
			
			// edgeTiles must already be allocated here, because ResetTemp clears it in a loop.
			ResetTemp();
		}
		
		/// <summary>
		/// Starts a new game's scoring: it zeroes the banked and displayed score, redraws the
		/// labels, and reloads the saved total that the mascot price check adds to.
		/// </summary>
		public void Refresh()
		{
			score = 0;
			rollingScore = 0;
			
			UpdateScore();
			UpdateTotalTiles();
			UpdateActions();
			
			ResetTemp();
			
			ProfileSaveData savedStats = DataManager.LoadStats();
			if (savedStats != null)
			{
				previousTotalScore = savedStats.totalScore;
			}
			else
			{
				previousTotalScore = 0;
			}
		}
		
		/// <summary>
		/// Clears only the per-chain accumulators; score and rollingScore are left untouched.
		/// </summary>
		public void ResetTemp()
		{
			tempScore = 0;
			
			talliedTiles = 0;
			talliedStars = 0;
			starMultiplier = 0;
			edgeMultiplier = 0;
			
			for (int i = 0; i < edgeTiles.Length; i++)
			{
				edgeTiles[i] = 0;
			}
		}
		
		/// <summary>
		/// Shows the score overlay, the mascot and the current mode's frame.
		/// </summary>
		public void DisplayUI()
		{
			UISystem.SetScene(scoreOverlay);
			scoreOverlay.Visible = true;
			Mascot.Instance.Visible = true;
			endlessBoard.Visible = (Game.Instance.Board.GameMode == GameModes.Endless);
			timedBoard.Visible = (Game.Instance.Board.GameMode == GameModes.Timed);
			zenBoard.Visible = (Game.Instance.Board.GameMode == GameModes.Zen);
		}
		
		public void HideUI()
		{
			scoreOverlay.Visible = false;
			Mascot.Instance.Visible = false;
			endlessBoard.Visible = false;
			timedBoard.Visible = false;
			zenBoard.Visible = false;
		}
		
		/// <summary>
		/// Adds a cleared tile to the pending score. tileValue[n] is what a chain of n tiles is
		/// worth, so the nth tile adds the step from n - 1, and each tile past the table adds
		/// additionalTileValue. Stars raise the star multiplier by starBonus, and a tile on the
		/// board's edge counts towards the edge multiplier.
		/// </summary>
		public void TallyTile(Tile tile)
		{
			talliedTiles++;
			// Trace: tiles 1, 2 and 3 add 0, 1 and 7, so a 3-tile chain totals tileValue[3] = 8.
			if (talliedTiles < tileValue.Length)
				tempScore += tileValue[talliedTiles] - tileValue[talliedTiles - 1];
			else
				tempScore += additionalTileValue;
			
			if (tile.Type == TileTypes.Star)
			{
				talliedStars++;
				// Clamped to the table: the first star gives 2x, the fifth gives 10x, and the 25th
				// and any later star give 21x.
				starMultiplier = starBonus[System.Math.Min(talliedStars, (uint)starBonus.Length) - 1];
			}
			
			Vector2i coordinates = Game.Instance.Board.GetCoordinatesOfTile(tile);
			// A corner tile passes two of these checks. A Y equal to the last row counts as Top.
			if (coordinates.X == 0)
				TouchedEdge(Edge.Left, tile.Position);
			if (coordinates.X == Game.Instance.Board.BoardSize.X - 1)
				TouchedEdge(Edge.Right, tile.Position);
			if (coordinates.Y == Game.Instance.Board.BoardSize.Y - 1)
				TouchedEdge(Edge.Top, tile.Position);
			if (coordinates.Y == 0)
				TouchedEdge(Edge.Bottom, tile.Position);
			
			UpdateTempScore();
		}
		
		/// <summary>
		/// Hides the badges once the match score has been shown for its time, and rolls the shown
		/// score up to the real one, a tenth of the gap each frame.
		/// </summary>
		public void Tick(float dt)
		{
			if (scoreTimer > 0)
			{
				scoreTimer -= dt;
				if (scoreTimer <= 0)
				{
					scoreOverlay.TempScore.Visible = false;
					scoreOverlay.Multiplier.Visible = false;
				}
			}
			
			if (rollingScore < score)
			{
				// Adding (gap + 9) / 10 rounds up, so each frame moves at least 1 and never past
				// score. A gap of 100 adds 10, and a gap of 5 adds 1.
				rollingScore += (score - rollingScore + 9) / 10;
				UpdateScore();
			}
		}
		
		/// <summary>
		/// Bonus points join the pending total before the multiplier is applied, so
		/// AddCurrentToTotal multiplies them too.
		/// </summary>
		public void AddBonus(uint bonusPoints)
		{
			tempScore += bonusPoints;
		}
		
		public void AddCurrentToTotal()
		{
			Game.Instance.Board.CheckStarsRecord(talliedStars);
			
			// Star and edge multipliers add together rather than compound. Two stars (4x) plus a
			// left-right span (4x) give 8x; with neither, the multiplier is 1x.
			float mult = edgeMultiplier + starMultiplier;
			if (mult.Equals(0f))
				mult = 1f;
			
			// Floor truncates the float product: 8 points at 8x give 64.
			tempScore = (uint)System.Math.Floor(tempScore * mult);
			
			if (tempScore != 0)
			{
				scoreTimer = MatchScoreDisplayTime;
				
				scoreOverlay.TempScoreLabelText = "+" + tempScore.ToString();
			}
			
			// For chains over 30 tiles the mascot mood call gets 3 instead of 1.
			if (talliedTiles > 30)
			{
				Mascot.Instance.ChangeMood(MascotMoods.VeryHappy, 3, false);
			}
			else
			{
				Mascot.Instance.ChangeMood(MascotMoods.VeryHappy, 1, false);
			}
			
			bool newCharDialog = false;
			if (Game.Instance.Board.GameMode != GameModes.Timed)
			{
				// The check uses the total before this chain is added, so score must grow only
				// after this loop. A chain that passes several prices still opens one dialog.
				foreach (uint price in mascotPrices)
				{
					if (score + previousTotalScore < price && score + previousTotalScore + tempScore >= price)
					{
						newCharDialog = true;
					}
				}
			}
			
			if (newCharDialog)
			{
				NewCharacterDialog NCDialog = new NewCharacterDialog();
				
				// The same sequence locks the board, shows the dialog for 3 seconds, then hides it
				// and unlocks the board.
				Sequence seq = new Sequence();
				seq.Add(new CallFunc(Game.Instance.Board.LockBoard));
				seq.Add(new CallFunc(NCDialog.Show));
		        seq.Add(new DelayTime(3.0f));
				seq.Add(new CallFunc(NCDialog.Hide));
				seq.Add(new CallFunc(Game.Instance.Board.UnlockBoard));
				RunAction(seq);
			}
			
			score += tempScore;
			UpdateScore();
			ResetTemp();
			// After ResetTemp, tempScore is 0, so this leaves the "+points" label alone but hides
			// the multiplier. Tick hides the label later, when scoreTimer expires.
			UpdateTempScore();
		}
		
		public void UpdateTempScore()
		{
			if(tempScore != 0)
			{
  				scoreOverlay.TempScoreLabelText = "+" + tempScore.ToString();
				scoreOverlay.TempScore.Visible = true;
			}
	
			float mult = starMultiplier + edgeMultiplier;
			if (mult.Equals(0f))
				mult = 1f;
				
			// Star bonuses start at 2x and edge ones at 3x, so mult is either 1 or at least 2
			// here. The badge therefore shows whenever any multiplier applies.
			if (mult > 1f) {
				scoreOverlay.MultiplierLabelText = mult.ToString() + "x";
				scoreOverlay.Multiplier.Visible = true;
			}
			else
			{
				scoreOverlay.MultiplierLabelText = "";
				scoreOverlay.Multiplier.Visible = false;
			}
		}
		
		public void UpdateScore()
		{
			// Shows rollingScore rather than score, so the label lags Score until Tick catches up.
			uint actualScore = rollingScore + Game.Instance.Board.PreviousScore;
			scoreOverlay.ScoreLabelText = actualScore.ToString();
		}
		
		public void UpdateTimer(float time, bool frozen)
		{
			// Floors first, then clamps below zero: 4.7 shows 4, and -0.3 floors to -1 and shows
			// 0.
			int currTime = (int)System.Math.Floor(time);
			if (currTime < 0)
				currTime = 0;
			
			scoreOverlay.TimerLabelText = currTime.ToString();
			
			if (!frozen)
			{
				scoreOverlay.UnfreezeClock();
			}
			else
			{
				scoreOverlay.FreezeClock();
			}
		}
		
		public void UpdateActions()
		{
			scoreOverlay.ActionsLabelText = Game.Instance.Board.ClearActions.ToString();
		}
		
		public void UpdateTotalTiles()
		{
			scoreOverlay.TilesLabelText = Game.Instance.Board.TilesCleared.ToString();
		}
		
		/// <summary>
		/// Left and right, and top and bottom, pair up. The first tile completing a pair sets 4x or
		/// 3x, or 7x if both pairs are touched. Later tiles on an edge change nothing, and
		/// atPosition is unused.
		/// </summary>
		public void TouchedEdge(int edge, Vector2 atPosition)
		{
			int count;
			
			// Trace: a chain touching Left and then Right sets 4x on the first Right tile, or 7x
			// if Top and Bottom were both already touched. Completing Top and Bottom after a
			// Left-Right pair raises 4x to 7x, while a Top-Bottom pair alone gives 3x.
			switch (edge)
			{
			case Edge.Left:
				count = ++edgeTiles[Edge.Left];
				if (count == 1 && edgeTiles[Edge.Right] > 0)
				{
					if (edgeTiles[Edge.Top] > 0 && edgeTiles[Edge.Bottom] > 0)
						edgeMultiplier = 7f;
					else
						edgeMultiplier = 4f;
				}
				break;
			case Edge.Right:
				count = ++edgeTiles[Edge.Right];
				if (count == 1 && edgeTiles[Edge.Left] > 0)
				{
					if (edgeTiles[Edge.Top] > 0 && edgeTiles[Edge.Bottom] > 0)
						edgeMultiplier = 7f;
					else
						edgeMultiplier = 4f;
				}
				break;
			case Edge.Top:
				count = ++edgeTiles[Edge.Top];
				if (count == 1 && edgeTiles[Edge.Bottom] > 0)
				{
					if (edgeTiles[Edge.Left] > 0 && edgeTiles[Edge.Right] > 0)
						edgeMultiplier = 7f;
					else
						edgeMultiplier = 3f;
				}
				break;
			case Edge.Bottom:
				count = ++edgeTiles[Edge.Bottom];
				if (count == 1 && edgeTiles[Edge.Top] > 0)
				{
					if (edgeTiles[Edge.Left] > 0 && edgeTiles[Edge.Right] > 0)
						edgeMultiplier = 7f;
					else
						edgeMultiplier = 3f;
				}
				break;
			}
		}
	}
}
