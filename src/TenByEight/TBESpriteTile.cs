/*
 * Extends the engine's sprite tile with constructors that select the tile by 2D or 1D index, and
 * helpers that return each quad corner after the node's rotation about its pivot is applied.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	/**
	 * \brief Extends SpriteTile to deal with rotation correctly.
	 */
	public class TBESpriteTile : SpriteTile
	{
		public static int hierarchyCalls;
		
		public TextureInfo tempTextureInfo;
		public Vector2 temporaryPosition;
		public string TextureName;


		public TBESpriteTile()
		{}

		public TBESpriteTile(TextureInfo texture_info) : base(texture_info)
		{}

		public TBESpriteTile(TextureInfo texture_info, Vector2i index) : base(texture_info)
		{ TileIndex2D = index; }

		public TBESpriteTile(TextureInfo texture_info, int index) : base(texture_info)
		{ TileIndex1D = index; }

		//these auxilliary functions are necessary to avoid a Sony limitation where shapes are axis-aligned.
		public Vector2 RotatedPoint00()
		{ return (Quad.Point00 - Pivot).Rotate (Rotation) + Pivot; }

		/// <summary>
		/// Each helper shifts the corner so the pivot is the origin, rotates it by the Rotation
		/// vector, then shifts it back; for example, pivot (1,1), corner (0,0) and Rotation (0,1)
		/// give (-1,-1), which rotates to (1,-1) and ends at (2,0).
		/// </summary>
		public Vector2 RotatedPoint01()
		{ return (Quad.Point01 - Pivot).Rotate (Rotation) + Pivot; }

		public Vector2 RotatedPoint10()
		{ return (Quad.Point10 - Pivot).Rotate (Rotation) + Pivot; }

		public Vector2 RotatedPoint11()
		{ return (Quad.Point11 - Pivot).Rotate (Rotation) + Pivot; }
	}
}
