// Stand-in for the Unity engine, not Unity itself: its vector and math types, with only the
// members that the scripts in src/ and the example's host part call.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static float Distance(Vector2 a, Vector2 b) {
			return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		/// <summary>
		/// Exact comparison in this stub; Unity's == treats vectors whose difference is tiny as
		/// equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector2 vector && this == vector; }
		public override int GetHashCode() { return HashCode.Combine(x, y); }

		public static implicit operator Vector3(Vector2 vector) { return new Vector3(vector.x, vector.y, 0); }
		public static implicit operator Vector2(Vector3 vector) { return new Vector2(vector.x, vector.y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, where Unity throws.
		/// </summary>
		public float this[int index] { get { return index == 0 ? x : index == 1 ? y : z; } }

		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

		public void Set(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		/// <summary>
		/// Turns the point by the Euler angles: around Z, then X, then Y, as Unity does.
		/// </summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point) {
			Vector3 angles = rotation.eulerAngles * Mathf.Deg2Rad;
			float x = point.x * MathF.Cos(angles.z) - point.y * MathF.Sin(angles.z);
			float y = point.x * MathF.Sin(angles.z) + point.y * MathF.Cos(angles.z);
			float z = y * MathF.Sin(angles.x) + point.z * MathF.Cos(angles.x);
			y = y * MathF.Cos(angles.x) - point.z * MathF.Sin(angles.x);
			return new Vector3(x * MathF.Cos(angles.y) + z * MathF.Sin(angles.y), y, z * MathF.Cos(angles.y) - x * MathF.Sin(angles.y));
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			// A zero direction gives NaN here; Unity's Ray normalizes it to zero instead.
			this.direction = direction * (1f / direction.magnitude);
		}

		public Vector3 GetPoint(float distance) {
			return origin + direction * distance;
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180f;
	}

	public static class Random {
		private static readonly System.Random generator = new System.Random();

		/// <summary>
		/// From min up to but not including max.
		/// </summary>
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}
}
