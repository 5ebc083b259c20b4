using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	/// <summary>
	/// Scrolling backdrop drawn behind the play area, with four colour textures and a fade overlay
	/// sprite.
	/// </summary>
	public class Background : Node
	{
		TBESpriteTile background;
		TBESpriteTile fadeOverlay;
		float horizontalScrollSpeed, verticalScrollSpeed;
		float horizontalDirection, verticalDirection;
		
		TextureInfo bgBlue;
		TextureInfo bgGreen;
		TextureInfo bgOrange;
		TextureInfo bgPurple;
		
		float fadeSpeed;

		/// <summary>
		/// Next(0, 2) returns 0 or 1, so the direction ends up as either -1 or 1 and never 0.
		/// </summary>
		public void RandomizeHorizontalDirection()
		{
			horizontalDirection = Game.Instance.Random.Next(0, 2);
			if (horizontalDirection == 0)
				horizontalDirection = -1;
		}
	}
}
