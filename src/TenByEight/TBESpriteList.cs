/*
 * A SpriteList subclass that adds no behaviour; the renderer checks for this type to hand its
 * TextureInfo to child sprites that lack their own.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	public class TBESpriteList : SpriteList
	{
		public TBESpriteList(TextureInfo info) : base(info) {

		}
	}
}
