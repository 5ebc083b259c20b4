/*
 * Describes a 2D camera as a center and a size, and turns it into an orthographic projection
 * covering exactly that rectangle, with depth running from -1 to 1000.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	public class TBECamera
	{
		
		private const float FAR_DRAW_PLANE = 1000.0f;
		private Matrix4 viewMatrix;
		
		public Vector2 Center { get; set; }
		public Vector2 Size   { get; set; }
		
		public TBECamera ()
		{
		}
		
		public Matrix4 GetViewMatrix()
		{
				// Example: Center (480,272) and Size (960,544) give left 0, right 960, bottom 0
				// and top 544.
				return Matrix4.Ortho(Center.X - Size.X / 2, Center.X + Size.X / 2,
				                     Center.Y - Size.Y / 2, Center.Y + Size.Y / 2, -1, FAR_DRAW_PLANE);
		}
		
		/// <summary>
		/// Builds the same matrix but writes it into the caller's variable; the renderer uses this
		/// form each frame.
		/// </summary>
		public void GetViewMatrix(ref Matrix4 referenceMatrix)
		{
				Matrix4.Ortho(Center.X - Size.X / 2, Center.X + Size.X / 2,
				              Center.Y - Size.Y / 2, Center.Y + Size.Y / 2, -1, FAR_DRAW_PLANE, out referenceMatrix);
		}
	}
}
