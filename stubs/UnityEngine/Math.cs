// Stand-in for the Unity engine, which can't run here: vectors, rotations, colours and Mathf.
// Rotations hand on to System.Numerics.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Has no == operator, unlike Unity's Vector3, whose == treats vectors less than 1e-5 apart as
	/// equal; Equals here compares exactly.
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0, 1, 0); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public void Normalize()
		{
			var length = (float)Math.Sqrt(sqrMagnitude);
			this = length > 1e-5f ? this / length : zero;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a)
		{
			return a * d;
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		private System.Numerics.Quaternion q;

		Quaternion(System.Numerics.Quaternion q)
		{
			this.q = q;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(System.Numerics.Quaternion.Identity); }
		}

		/// <summary>
		/// The rotation that turns forward (0, 0, 1) toward the direction, y up.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			var flat = Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
			return new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll((float)Math.Atan2(forward.x, forward.z), (float)Math.Atan2(-forward.y, flat), 0));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			return new Quaternion(System.Numerics.Quaternion.Lerp(a.q, b.q, Mathf.Clamp01(t)));
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			var turned = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(point.x, point.y, point.z), rotation.q);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1.0f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1, 1, 1); }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Min(float a, float b)
		{
			return Math.Min(a, b);
		}

		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}

		public static float Clamp01(float value)
		{
			return Math.Clamp(value, 0.0f, 1.0f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
	}
}
