// Stand-in for Unity's math types (UnityEngine): vectors, a rotation about z, colours, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public static float Distance(Vector2 a, Vector2 b) => Vector3.Distance(a, b);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

		// A critically damped spring that reaches the target in about smoothTime seconds.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			// There is no maxSpeed and no guard against passing the target, unlike Unity's
			// SmoothDamp.
			float omega = 2 / smoothTime, x = omega * Time.deltaTime;
			float exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + change * omega) * Time.deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * exp;
			return target + (change + temp) * exp;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	// The game only turns about z.
	public struct Quaternion
	{
		internal float angle;

		/// <summary>
		/// Only the z part of the axis counts, so a turn about x or y gives angle 0 here, unlike
		/// Unity's AngleAxis.
		/// </summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { angle = angle * axis.z };
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
	}

	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI), Deg2Rad = (float)(Math.PI / 180);

		public static float Abs(float f) => Math.Abs(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sign(float f) => f >= 0 ? 1 : -1;
		public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// The int max is exclusive, the float max inclusive.
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
