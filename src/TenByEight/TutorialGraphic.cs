/*
 * Plays a flip-book animation: a node holding one sprite per frame, all at the same position, with
 * only one visible at a time. Tick adds up elapsed time and moves the visible frame on, wrapping
 * back to the first. Clean disposes each frame's texture and detaches the sprites, after which no
 * frames remain.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;


namespace TenByEight
{
	public class TutorialGraphic : Node
	{
		float frameLength = 0.0f ;
		float frameTime = 0.0f ;
		int frame = 0 ;

		List<TBESpriteTile> frames ;
		
		/// <summary>
		/// Loads frameCount frames, prefix1.png onwards, placed at x, y; the first one shows.
		/// </summary>
		public TutorialGraphic(string prefix, int frameCount, float frameLength, float x, float y)
		{
			this.frameLength = frameLength;
			frames = new List<TBESpriteTile>();
			for (int i = 0; i < frameCount; i++)
			{
				TBESpriteTile frameSprite = Support.SpriteFromFile("/Application/assets/images/tutorial/" + prefix + (i + 1) + ".png");
				frameSprite.Position = new Vector2(x, y);
				frameSprite.Visible = (i == 0);
				frames.Add(frameSprite);
				AddChild(frameSprite);
			}
		}
		
		public void Tick(float dt)
		{
			frameTime += dt;
			if (frameTime > frameLength)
			{
				// Subtracting instead of zeroing keeps the overshoot; e.g. frameLength 1 and
				// frameTime 1.25 leave 0.25. Only one frame advances per Tick, however large dt
				// is.
				frameTime -= frameLength;
				// With three frames the shown index runs 0, 1, 2, 0. With a single frame it stays
				// at 0.
				if (++frame >= frames.Count)
				{
					frame = 0;
				}
				for(int i = 0; i < frames.Count; i++)
				{
					if (i == frame)
					{
						frames[i].Visible = true;
					}
					else
					{
						frames[i].Visible = false;
					}
				}
				
			}
		}
		
		public void Clean()
		{
			// Each frame's texture is disposed before its sprite is detached and the list emptied.
			foreach(TBESpriteTile frame in frames)
			{
				frame.TextureInfo.Dispose();
			}
			
			RemoveAllChildren(true);
			frames.Clear();
		}
	}
}
