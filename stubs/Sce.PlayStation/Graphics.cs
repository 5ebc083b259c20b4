// A stand-in for the console SDK: graphics that draw nothing, with blank placeholder textures.
using System;

namespace Sce.PlayStation.Core.Graphics
{
	public class GraphicsContext
	{
		/// <summary>The console gives every program /Documents for its saves.</summary>
		public GraphicsContext()
		{
			System.IO.Directory.CreateDirectory("/Documents");
		}

		public void SetShaderProgram(ShaderProgram program) { }
		public void SetVertexBuffer(int index, VertexBuffer buffer) { }
		public void SetTexture(int index, Texture texture) { }
		public void DrawArrays(DrawMode mode, int first, int count) { }
		public void SwapBuffers() { }
	}

	public enum DrawMode { TriangleStrip }

	public class ShaderProgram
	{
		public ShaderProgram(string filename) { }
		public void SetUniformBinding(int index, string name) { }
		public void SetUniformValue(int index, ref Matrix4 value) { }
	}

	public enum VertexFormat { Float2, Float3, Float4 }

	public class VertexBuffer
	{
		public VertexBuffer(int vertexCount, int indexCount, VertexFormat[] formats) { }
		public void SetVertices(Array vertices, int to, int from, int count) { }
		public void SetIndices(ushort[] indices, int to, int from, int count) { }
	}

	public enum TextureFilterMode { Linear }

	public class Texture
	{
		public int Width { get; protected set; }
		public int Height { get; protected set; }
		public void Dispose() { }
	}

	/// <summary>A blank placeholder of a fixed size; the path is a name only.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(string filename, bool mipmap)
		{
			Width = 64;
			Height = 64;
		}

		public void SetFilter(TextureFilterMode mode) { }
	}
}
