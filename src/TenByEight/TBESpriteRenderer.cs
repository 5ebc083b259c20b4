/*
 * Batches sprites by texture and draws them from one vertex buffer per frame. DrawScene walks the
 * node tree and files each visible TBESpriteTile under its texture, along with its world position.
 * Render then writes four vertices per sprite and records where each texture's batch starts. It
 * uploads vertices and indices once, draws each sprite as a four-index triangle strip, and finally
 * clears all collected state. Each frame DrawScene must run before Render, because Render consumes
 * and empties what DrawScene gathered.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
	public class TBESpriteRenderer
	{
		/// <summary>
		/// Points at the most recently constructed renderer.
		/// </summary>
		public static TBESpriteRenderer Instance;
		public GraphicsContext Context;
		private ShaderProgram shader;
		private VertexBuffer currentBuffer;


		/// <summary>
		/// Keyed by texture so each texture is bound once per frame; each list keeps its sprites in
		/// the order the tree walk found them.
		/// </summary>
		private Dictionary<Texture, List<TBESpriteTile>> images 
						= new Dictionary<Texture, List<TBESpriteTile>>();
		
		/// <summary>
		/// Capacity in sprites: each sprite takes four vertices and four indices, so 1024 sprites
		/// fill 4096 of each.
		/// </summary>
		private const int MAX_SPRITES = 1*1024;
		
		private ushort[] indices = new ushort[4 * MAX_SPRITES];
		private int vertexCounter = 0;
		private int indexCounter = 0;
		

		private const int MAX_VERTICES     = 4 * MAX_SPRITES;
		private const int MAX_VERTEX_FLOATS = 3 * MAX_VERTICES;
         private const int MAX_INDICES      = 4 * MAX_SPRITES;
         private const int MAX_COLOR_FLOATS = 4 * MAX_VERTICES;
         private const int MAX_UV_FLOATS    = 2 * MAX_VERTICES;

         /// <summary>
         /// Staging array that AddVertex fills; Render uploads it in one call.
         /// </summary>
         private SpriteVertex[] spriteData = new SpriteVertex[MAX_VERTICES];
         private int currentSpriteVertex   = 0;


         private List<SpriteOffsetTextureCameraTriplet> drawOffsets = new List<SpriteOffsetTextureCameraTriplet>();
         	private Matrix4 viewMatrix;

		public TBESpriteRenderer(GraphicsContext context, ShaderProgram shader)
		{
				viewMatrix = new Matrix4();

				Instance = this;
				Context  = context;
				currentBuffer = new VertexBuffer(MAX_VERTICES,
				                                 MAX_INDICES,
				                                 new [] { VertexFormat.Float3, VertexFormat.Float2, VertexFormat.Float4 });

				this.shader = shader;
				Context.SetShaderProgram(this.shader);
		}
		
		public void AddImage(TBESpriteTile sprite, TextureInfo info, Vector2 parentPosition)

		{
				// A sprite is dropped when it is invisible, or when neither the sprite nor its
				// parent list supplies texture info.
				if ((sprite.TextureInfo == null && info == null) || !sprite.Visible) return;
				
				// Render needs this info for the tile grid size, and a sprite may be borrowing its
				// parent list's info.
				sprite.tempTextureInfo = info;

				// The clamp is written onto the sprite itself, so it lasts beyond this frame.
				if (sprite.VertexZ < 1.0f)
					sprite.VertexZ = 1.0f;
				
				if (images.ContainsKey (info.Texture))
				{
                                                List<TBESpriteTile> spriteList = images[info.Texture];
                                                spriteList.Add(sprite);
				}
                                else
                                {
                                                List<TBESpriteTile> spriteList = new List<TBESpriteTile>();
                                                spriteList.Add(sprite);
                                                images.Add(info.Texture, spriteList);
                                }
		
	
				// World position is the accumulated parent offset plus the sprite's local
				// position; AddVertex reads it.
				sprite.temporaryPosition = parentPosition+sprite.Position;
		
		}
		
		/// <summary>
		/// Resets the counters so the next frame fills the arrays from index zero.
		/// </summary>
		private void Clear()
		{
				images.Clear();
				currentSpriteVertex = 0;
				vertexCounter = 0;
				indexCounter = 0;
				
				drawOffsets.Clear();
		}
		
		/// <summary>
		/// Builds four vertices for each collected sprite, batch by batch, hands them with the
		/// camera's view matrix to the graphics context and draws each batch with its texture,
		/// then clears the batches for the next frame.
		/// </summary>
		public void Render(TBECamera camera)
		{
			foreach (KeyValuePair<Texture, List<TBESpriteTile>> batch in images)
			{
				// Each texture starts a new batch at the current end of the index list.
				drawOffsets.Add(new SpriteOffsetTextureCameraTriplet { Marker = indexCounter, Texture = batch.Key, CameraEnabled = true });

				foreach (TBESpriteTile sprite in batch.Value)
				{
					// The UV corners of the sprite's tile within its texture's grid of tiles.
					Vector2i tiles = sprite.tempTextureInfo.NumTiles;
					// Example: a texture of 2 by 1 tiles gives uvSize (0.5, 1), and tile (1,0)
					// starts at uv (0.5, 0).
					Vector2 uvSize = new Vector2(1.0f / tiles.X, 1.0f / tiles.Y);
					Vector2 uv = new Vector2(sprite.TileIndex2D.X * uvSize.X, sprite.TileIndex2D.Y * uvSize.Y);

					// Corner order 00, 10, 01, 11 lets the two triangles of a strip cover the
					// whole quad.
					AddVertex(sprite, sprite.RotatedPoint00(), uv);
					AddVertex(sprite, sprite.RotatedPoint10(), uv + new Vector2(uvSize.X, 0.0f));
					AddVertex(sprite, sprite.RotatedPoint01(), uv + new Vector2(0.0f, uvSize.Y));
					AddVertex(sprite, sprite.RotatedPoint11(), uv + uvSize);
				}
			}

			camera.GetViewMatrix(ref viewMatrix);
			shader.SetUniformValue(0, ref viewMatrix);
			// Only the vertices and indices written this frame are uploaded.
			currentBuffer.SetVertices(spriteData, 0, 0, currentSpriteVertex);
			currentBuffer.SetIndices(indices, 0, 0, indexCounter);
			Context.SetShaderProgram(shader);
			Context.SetVertexBuffer(0, currentBuffer);

			// Each sprite is a strip of four indices; a batch binds its texture once.
			for (int i = 0; i < drawOffsets.Count; i++)
			{
				// A batch ends where the next one begins; the last batch ends at the total index
				// count.
				int end = (i + 1 < drawOffsets.Count) ? drawOffsets[i + 1].Marker : indexCounter;
				Context.SetTexture(0, drawOffsets[i].Texture);
				for (int index = drawOffsets[i].Marker; index < end; index += 4)
				{
					// Index positions equal vertex numbers, so each strip starts at the sprite's
					// first vertex.
					Context.DrawArrays(DrawMode.TriangleStrip, index, 4);
				}
			}

			Clear();
		}

		/// <summary>
		/// The sprite's scale applies about its pivot, as its rotation does, and its depth is its
		/// VertexZ.
		/// </summary>
		private void AddVertex(TBESpriteTile sprite, Vector2 point, Vector2 uv)
		{
			// Example: pivot (8,8), corner (16,0) and scale (2,2) give (8,8) + (8,-8)*2 = (24,-8),
			// which is then offset by temporaryPosition.
			Vector2 position = sprite.temporaryPosition + sprite.Pivot + (point - sprite.Pivot) * sprite.Scale;
			spriteData[currentSpriteVertex].Pos = new Vector3(position.X, position.Y, sprite.VertexZ);
			spriteData[currentSpriteVertex].UV = uv;
			spriteData[currentSpriteVertex].Color = sprite.Color;
			// Each vertex receives the next index, keeping the index list equal to 0, 1, 2, and so
			// on.
			indices[indexCounter++] = (ushort)currentSpriteVertex++;
		}
		
		public void DrawScene(Scene scene)
		{
				DrawNode(scene, null, new Vector2(0.0f, 0.0f));
		}
		
		public void DrawNode(Node node, TextureInfo info, Vector2 position)
		{
				// Children are not visited, so an invisible node hides its whole subtree.
				if (!node.Visible) return;
				
				// A sprite with its own TextureInfo uses it; otherwise it uses the info its caller
				// passed down.
				if (node is TBESpriteTile)
				{
						TBESpriteTile sprite = (node as TBESpriteTile);
						// Does this sprite have a textureinfo?
						if (sprite.TextureInfo == null)
						{
								AddImage(sprite, info, position);

						}
						else
						{
								AddImage(sprite, sprite.TextureInfo, position);
						}
				}
				
			
        		if (node.Children != null)
				{
						foreach(Node child in node.Children)
						{
								// Only children of a TBESpriteList inherit texture info; children
								// of any other node receive null.
								if (node is TBESpriteList)
								{
										TBESpriteList list = (node as TBESpriteList);
										// Positions add up down the tree, so each child is placed
										// relative to all its ancestors.
										DrawNode(child, list.TextureInfo, position+node.Position);
								}
								else
								{
										DrawNode(child, null, position+node.Position);
								}
						}
				}
		}
	}
}
