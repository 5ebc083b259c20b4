/*
 * Integer code tables shared across the game, grouped as constants in static classes instead of
 * enums. There are codes for tile kinds, background colours, mascots and their moods, board edges
 * and game modes. Two structs serve the sprite renderer: one marks where a texture batch starts in
 * the index list, and the other is the memory layout of one vertex.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace TenByEight
{
		// Constants
		internal static class TileTypes
		{
				/// <summary>
				/// Blank is -1, so it sits outside the 0 to 5 range used by real tile kinds.
				/// </summary>
				public const int Blank = -1;
				public const int Danger = 0;
				public const int Star = 1;
				public const int Triangle = 2;
				public const int Square = 3;
				public const int X = 4;
				public const int Circle = 5;
		}
		
		internal static class BackgroundColors
		{
				public const int Blue = 0;
				public const int Green = 1;
				public const int Orange = 2;
				public const int Purple = 3;
		}
		
		internal static class Mascots 
		{
				public const int Zig = 0;
				public const int Tuffy = 1;
				public const int FreakBlue = 2;
				public const int FreakRed = 3;
				public const int Cat = 4;
				public const int Ahab = 5;
				public const int Cloak = 6;
				public const int Manatops = 7;
				public const int Octopus = 8;
				public const int Robot = 9;
				public const int Steeley = 10;
				public const int Stone = 11;
				public const int Trackie = 12;
		}
		
		internal static class MascotMoods 
		{
				public const int Idle = 0;
				public const int Happy = 1;
				public const int VeryHappy = 2;
				public const int Anxious = 3;
				public const int Thinking = 4;
				public const int Lose = 5;
		}
		
		internal static class Edge 
		{
				public const int Left = 0;
				public const int Right = 1;
				public const int Top = 2;
				public const int Bottom = 3;
		}
		
		internal static class GameModes
		{
				public const int Endless = 0;
				public const int Timed = 1;
				public const int Zen = 2;
				public const int IntroTutorial = 3;
				public const int FullTutorial = 4;
		}
		
		// SpriteRenderer
		internal struct SpriteOffsetTextureCameraTriplet
		{
				/// <summary>
				/// Marker is the index-list position where this batch's indices begin; the renderer
				/// takes the next entry's Marker, or the total index count for the last batch, as
				/// where it ends.
				/// </summary>
				public int Marker;
				public Texture Texture;
				public bool CameraEnabled;
		}
		
		internal struct SpriteVertex 
		{
				/// <summary>
				/// Field order Pos, UV, Color matches the Float3, Float2, Float4 vertex format the
				/// renderer declares for its VertexBuffer.
				/// </summary>
				public Vector3 Pos;
				public Vector2 UV;
				public Vector4 Color;
		}
		
}
