using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	public class ExplosionEffect : TBESpriteTile
	{
		private float framesPerSecond;
		private float frameTime;
		private int frame;

		/// <summary>
		/// Frame starts at 5, the end value, so the effect is idle and hidden until something sets
		/// frame below 5.
		/// </summary>
		public ExplosionEffect(float fps)
		{
			framesPerSecond = fps;
			frame = 5;
			Visible = false;
		}

		public void Tick(float dt)
		{
			if (frame < 5)
			{
				frameTime += dt;
				// One frame time is 1/fps; at 20 fps a frame advances every 0.05 seconds.
				if (frameTime >= 1.0f/framesPerSecond)
				{
					TileIndex2D.X = ++frame;
					// Subtracting rather than resetting keeps leftover time, so a long dt still
					// keeps the average rate; only one frame advances per Tick.
					frameTime -= 1.0f/framesPerSecond;
					// The effect hides itself once frame reaches 5, which also makes Ready return
					// true.
					if (frame >= 5)
						Visible = false;
				}
			}
		}

		/// <summary>
		/// Plays the effect from its first frame over the tile, at the tile's size.
		/// </summary>
		public void ExplodeOnTile(Tile tile)
		{
			Position = tile.Position;
			Quad.S = tile.Sprite.Quad.S;
			frame = 0;
			frameTime = 0;
			TileIndex2D.X = 0;
			Visible = true;
		}

		/**
		 * \brief Checks and returns true if this spriteTile is ready to explode.
		 */
		public bool Ready()
		{
			return !Visible;
		}
	}
}
