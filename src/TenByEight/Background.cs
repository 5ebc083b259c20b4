/*
 * Draws a tiled colour backdrop that scrolls endlessly and cross-fades from one of four colours to
 * another. The constructor loads all four textures once and stacks an overlay sprite above the
 * backdrop. Tick, given elapsed seconds, moves both sprites together and fades the overlay away.
 * FadeToColor first gives the overlay the current texture at full opacity, then swaps the
 * backdrop's texture underneath it.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	public class Background : Node
	{
		TBESpriteTile background;
		TBESpriteTile fadeOverlay;
		float horizontalScrollSpeed, verticalScrollSpeed;
		/// <summary>
		/// Signs of the scroll: the constructor sets the vertical one to 1, and
		/// RandomizeHorizontalDirection sets the horizontal one.
		/// </summary>
		float horizontalDirection, verticalDirection;
		
		TextureInfo bgBlue;
		TextureInfo bgGreen;
		TextureInfo bgOrange;
		TextureInfo bgPurple;
		
		/// <summary>
		/// Alpha lost per second by the overlay; at 2.0 a fade from full opacity lasts 0.5 seconds.
		/// </summary>
		float fadeSpeed;

		/// <summary>
		/// Starts on the title's orange, scrolling up and to a random side.
		/// </summary>
		public Background()
		{
			Name = "Background";
			bgBlue = new TextureInfo(Support.TextureFromFilename("/Application/assets/images/backgroundBlue.png"), new Vector2i(1, 1));
			bgGreen = new TextureInfo(Support.TextureFromFilename("/Application/assets/images/backgroundGreen.png"), new Vector2i(1, 1));
			bgOrange = new TextureInfo(Support.TextureFromFilename("/Application/assets/images/backgroundOrange.png"), new Vector2i(1, 1));
			bgPurple = new TextureInfo(Support.TextureFromFilename("/Application/assets/images/backgroundPurple.png"), new Vector2i(1, 1));

			horizontalScrollSpeed = 20.0f;
			verticalScrollSpeed = 10.0f;
			RandomizeHorizontalDirection();
			verticalDirection = 1;
			fadeSpeed = 2.0f;

			background = new TBESpriteTile(bgOrange);
			fadeOverlay = new TBESpriteTile(bgOrange);
			fadeOverlay.Visible = false;
			AddChild(background);
			// Added after the backdrop so the overlay is stacked above it.
			AddChild(fadeOverlay);
		}

		/// <summary>
		/// Scrolls the backdrop, wrapping every texture length, and fades the overlay out.
		/// </summary>
		public void Tick(float dt)
		{
			Vector2 size = background.TextureInfo.TextureSizef;
			Vector2 position = background.Position + new Vector2(horizontalDirection * horizontalScrollSpeed, verticalDirection * verticalScrollSpeed) * dt;
			// The % wraps each axis to within one texture length, keeping the sign of the left
			// operand: with a 256-wide texture, x = 260 becomes 4 and x = -260 becomes -4.
			background.Position = new Vector2(position.X % size.X, position.Y % size.Y);
			fadeOverlay.Position = background.Position;

			if (fadeOverlay.Visible)
			{
				fadeOverlay.Color.W -= fadeSpeed * dt;
				if (fadeOverlay.Color.W <= 0)
					fadeOverlay.Visible = false;
			}
		}

		/// <summary>
		/// The overlay keeps the old colour on top and fades it out over the new one.
		/// </summary>
		public void FadeToColor(int color)
		{
			// Copied before the switch below; in the other order the overlay would hold the new
			// colour and the fade would show no change.
			fadeOverlay.TextureInfo = background.TextureInfo;
			fadeOverlay.Color.W = 1.0f;
			fadeOverlay.Visible = true;

			switch (color)
			{
				case BackgroundColors.Blue:
					background.TextureInfo = bgBlue;
					break;
				case BackgroundColors.Green:
					background.TextureInfo = bgGreen;
					break;
				case BackgroundColors.Orange:
					background.TextureInfo = bgOrange;
					break;
				case BackgroundColors.Purple:
					background.TextureInfo = bgPurple;
					break;
			}
		}

		public void RandomizeHorizontalDirection()
		{
			// A draw of 0 is turned into -1, so the backdrop always drifts sideways rather than
			// standing still.
			horizontalDirection = Game.Instance.Random.Next(0, 2);
			if (horizontalDirection == 0)
				horizontalDirection = -1;
		}
	}
}
