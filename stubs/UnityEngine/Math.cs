// Stand-in for the Unity engine: vectors, rotations, colours and random numbers.
using static System.MathF;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);

		public float magnitude => Sqrt(Dot(this, this));

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		public static float Angle(Vector3 from, Vector3 to) {
			float lengths = from.magnitude * to.magnitude;
			return lengths == 0 ? 0 : Acos(Mathf.Clamp(Dot(from, to) / lengths, -1, 1)) * Quaternion.degrees;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;

		public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
	}

	public struct Quaternion {
		internal const float degrees = 180 / PI;
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		// Unity's order: around z, then x, then y.
		public static Quaternion Euler(Vector3 euler) {
			Vector3 half = euler * (0.5f / degrees);
			return new Quaternion(0, Sin(half.y), 0, Cos(half.y)) * new Quaternion(Sin(half.x), 0, 0, Cos(half.x)) * new Quaternion(0, 0, Sin(half.z), Cos(half.z));
		}

		public Vector3 eulerAngles {
			get {
				float ex = Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
				float ey = Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(wrap(ex), wrap(ey), wrap(ez));
			}
		}

		static float wrap(float radians) {
			float angle = radians * degrees % 360;
			angle = angle < 0 ? angle + 360 : angle;
			return angle >= 359.9995f ? 0 : angle;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(turned.x, turned.y, turned.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Abs(float f) => System.Math.Abs(f);

		public static float Max(float a, float b) => a > b ? a : b;

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
	}

	public static class Random {
		static System.Random generator = new System.Random();

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		/// <summary>
		/// Gives values from 0 up to but not including 1, whereas Unity's Random.value can return
		/// 1; the float Range below inherits this and so never returns max, which Unity's can.
		/// </summary>
		public static float value => (float)generator.NextDouble();

		public static int Range(int min, int max) => generator.Next(min, max);

		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
