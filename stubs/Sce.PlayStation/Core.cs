// A stand-in for the console SDK: core maths, real as the game uses it.
using System;

namespace Sce.PlayStation.Core
{
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y) { X = x; Y = y; }
		public Vector2(float xy) { X = xy; Y = xy; }

		public bool IsZero() { return X == 0.0f && Y == 0.0f; }
		public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }

		/// <summary>Turns the vector by angle radians, counter-clockwise.</summary>
		public Vector2 Rotate(float angle)
		{
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			return new Vector2(X * c - Y * s, X * s + Y * c);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
		public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.X * b.X, a.Y * b.Y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.X * f, a.Y * f); }
		public static Vector2 operator /(Vector2 a, float f) { return new Vector2(a.X / f, a.Y / f); }
		public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector2 && (Vector2)o == this; }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 31); }
		public override string ToString() { return "(" + X + "," + Y + ")"; }
	}

	/// <summary>
	/// Only the fields and a constructor exist here, whereas the SDK's Vector3 also has arithmetic
	/// operators and methods such as Length.
	/// </summary>
	public struct Vector3
	{
		public float X, Y, Z;
		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
	}

	public struct Vector4
	{
		public float X, Y, Z, W;
		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
	}

	/// <summary>Column-major 4x4 matrix; only the orthographic projection is built.</summary>
	public struct Matrix4
	{
		public Vector4 ColumnX, ColumnY, ColumnZ, ColumnW;

		public static Matrix4 Ortho(float left, float right, float bottom, float top, float near, float far)
		{
			Matrix4 m;
			Ortho(left, right, bottom, top, near, far, out m);
			return m;
		}

		public static void Ortho(float left, float right, float bottom, float top, float near, float far, out Matrix4 result)
		{
			result = new Matrix4();
			result.ColumnX = new Vector4(2.0f / (right - left), 0, 0, 0);
			result.ColumnY = new Vector4(0, 2.0f / (top - bottom), 0, 0);
			result.ColumnZ = new Vector4(0, 0, -2.0f / (far - near), 0);
			result.ColumnW = new Vector4(-(right + left) / (right - left), -(top + bottom) / (top - bottom), -(far + near) / (far - near), 1);
		}
	}

	/// <summary>
	/// Only PI, DegToRad and Floor exist here, whereas the SDK's FMath also has functions such as
	/// Sin, Cos and Sqrt.
	/// </summary>
	public static class FMath
	{
		public const float PI = (float)Math.PI;
		public const float DegToRad = PI / 180.0f;

		public static float Floor(float x) { return (float)Math.Floor(x); }
	}
}

namespace Sce.PlayStation.Core.Imaging
{
	public enum FontAlias { System }
	public enum FontStyle { Regular, Bold }
}
