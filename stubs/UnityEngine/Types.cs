// Stand-in for the Unity engine: its value types and small helpers (vectors, rects, colours,
// Mathf, Random, Debug).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color magenta { get { return new Color(1, 0, 1); } }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		// The seed of the generator; a test may set it for a repeatable run.
		public static int seed { set { rng = new System.Random(value); } }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// Never returns max, since NextDouble stays below 1; Unity's float Range can also return
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
