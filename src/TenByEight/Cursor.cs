using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace TenByEight
{
		// Cursor is a Node for displaying the Cursor sprite (via a TiledSprite)
		// It is also used for handling game interaction, both in and out of TBE Sequences
		public class Cursor : Node
		{
			private TBESpriteTile cursorSprite;
			private Vector2 coordinates;
			private bool inSequence;
			private float frameLength = 0.5f;
			private float timer;
			private float moveDuration = 0.1f;
		

			public Vector2 Coordinates {
					get { return coordinates; }
					set { coordinates = value; }
			}

			public bool InSequence {
				get { return inSequence; }
				set { inSequence = value; }
			}

			/// <summary>
			/// The sprite sheet is two frames side by side (2 columns, 1 row), toggled by Tick to
			/// make the cursor blink. The sprite starts hidden, so Hidden() reports true until
			/// something shows it.
			/// </summary>
			public Cursor()
			{
				cursorSprite = Support.TiledSpriteFromFile("/Application/assets/images/cursor.png", 2, 1);
				cursorSprite.Visible = false;
				this.AddChild(cursorSprite);
			}

			/// <summary>
			/// Frame advances every frameLength (0.5 s). Adding rather than resetting the timer
			/// keeps the rhythm steady when dt overshoots, e.g. timer -0.1 becomes 0.4.
			/// </summary>
			public void Tick(float dt)
			{
				timer -= dt;
				if (timer <= 0.0f)
				{
					timer += frameLength;
					if (++cursorSprite.TileIndex1D > 1)
					{
						cursorSprite.TileIndex1D = 0;
					}
				}
			}

			/// <summary>
			/// Moves one cell and returns false when the move is refused, in which case coordinates
			/// are restored and a miss sound plays. Off-board moves are refused; inside a sequence,
			/// a move the sequence rejects is refused too.
			/// </summary>
			public bool MoveOneSpace(Vector2 direction)
			{
				coordinates += direction;

				bool continueMove = true;

				if (coordinates.X < 0 || coordinates.X > Game.Instance.Board.BoardSize.X - 1 ||
				    coordinates.Y < 0 || coordinates.Y > Game.Instance.Board.BoardSize.Y - 1)
				{
						continueMove = false;
				}

				if (!continueMove)
				{
						coordinates -= direction;

						Support.SoundSystem.Instance.Play("miss.wav");
				}
				else
				{
						if (inSequence)
						{
							Tile targetTile =  Game.Instance.Board.GetTileAtCoordinates((int)coordinates.X, (int)coordinates.Y);

							// Stepping back onto the second-to-last tile undoes the last tile
							// instead of adding a duplicate.
							if (targetTile.Equals(Game.Instance.Board.CurrentSequence.PenultimateTile)) // undo the last tile, since replacing it over the last tile is the same as undo
							{
									Game.Instance.Board.CurrentSequence.UndoTile();
							}
							else continueMove = Game.Instance.Board.CurrentSequence.AddTile(targetTile);
						}

						if (continueMove)
						{
								// Cancels an unfinished slide so rapid moves don't fight over
								// Position.
								StopAllActions();
				
								Vector2 targetLocation = Game.Instance.Board.GetPositionAtCoordinates((int)coordinates.X, (int)coordinates.Y);
							
								MoveTo move = new MoveTo(targetLocation, moveDuration);
								move.Set = delegate(Node target, Vector2 t) { target.Position = t; };
								move.Get = delegate(Node target) { return target.Position; };
 
								RunAction(move);
						}
						else
						{
								coordinates -= direction;

								Support.SoundSystem.Instance.Play("miss.wav");
						}
				}
				return continueMove;
			}

			/// <summary>
			/// Repeats single moves until one fails, so the cursor stops at the board edge or at
			/// the first tile the sequence refuses.
			/// </summary>
			public void SnapInDirection(Vector2 direction)
			{
				bool success = true;
				while (success)
				{
						success = MoveOneSpace(direction);
				}
			}
	
			/// <summary>
			/// Brings the hidden cursor back onto the board at the cell it last stood on; the
			/// d-pad press that wakes it does not move it.
			/// </summary>
			public void Show(Vector2 direction)
			{
				Position = Game.Instance.Board.GetPositionAtCoordinates((int)coordinates.X, (int)coordinates.Y);
				this.cursorSprite.Visible = true;
			}
	
			public void Hide()
			{
				this.cursorSprite.Visible = false;
				this.inSequence = false;
			}

			public bool Hidden()
			{
				return !this.cursorSprite.Visible;
			}

		}
}
