/*
 * Keeps the tutorial animation as a scene node that shows at most one TutorialGraphic, chosen by
 * number. LoadGraphic(-1) cleans out whatever is showing. Any other number builds a graphic from
 * the matching entries of two parallel lists, unless that number is already showing. Tick passes
 * elapsed time on to the graphic that is showing.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;

namespace TenByEight
{
	public class Tutorial : Node
	{
		private float x ;
		private float y ;

		private float frameLength = 0.0f ;

		private TutorialGraphic displayedGraphic ;
		
		/// <summary>
		/// Parallel to frameCounts: entry i here gives the file prefix, and entry i there gives its
		/// frame count. Both lists must keep the same order and length, so the valid numbers are 0
		/// to 7.
		/// </summary>
		List<string> graphicsPrefixes;
		List<int> frameCounts;
		
		int currentGraphic;
		
		public Tutorial()
		{
			x = 0f;
			// Screen position given to every frame of every graphic.
			y = 170f;
			frameLength = 1f;

			graphicsPrefixes = new List<string>();
			graphicsPrefixes.Add("movingTiles");
			graphicsPrefixes.Add("simpleClear");
			graphicsPrefixes.Add("clearingTiles");
			graphicsPrefixes.Add("stars");
			graphicsPrefixes.Add("stones");
			graphicsPrefixes.Add("timed");
			graphicsPrefixes.Add("endless");
			graphicsPrefixes.Add("zen");
			
			frameCounts = new List<int>();
			frameCounts.Add(2);
			frameCounts.Add(2);
			frameCounts.Add(3);
			frameCounts.Add(3);
			frameCounts.Add(2);
			frameCounts.Add(1);
			frameCounts.Add(1);
			frameCounts.Add(1);
			
			// -1 marks that nothing is shown, so the LoadGraphic(-1) below finds no graphic to
			// clean.
			currentGraphic = -1;
			
			LoadGraphic(-1);
		}
		
		public void LoadGraphic(int graphic)
		{
			// Runs on every call, even when the number asked for is the one already showing.
			Support.ClearTextureCache() ;
			
			if (graphic == -1)
			{
				RemoveAllChildren(true);
				
				if (displayedGraphic != null)
				{
					displayedGraphic.Clean();
					displayedGraphic = null;
				}

			}
			else if (graphic != currentGraphic)
			{

				// Children are detached before the old graphic disposes its own textures, and the
				// new graphic then replaces it.
				RemoveAllChildren(true);
				
				if (displayedGraphic != null)
				{
					displayedGraphic.Clean();
				}
				
				displayedGraphic = new TutorialGraphic(graphicsPrefixes[graphic], frameCounts[graphic], frameLength, x, y) ;
				AddChild(displayedGraphic);

			}
			
			currentGraphic = graphic;
		}

		public void Tick(float dt)
		{
			if ( displayedGraphic != null )
			{
				displayedGraphic.Tick(dt);
			}
		}
	}
}
