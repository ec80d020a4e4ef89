// Stand-in for Unity's math types: real vector, rotation and colour math, only the members the game calls.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float p_x, float p_y) { x = p_x; y = p_y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public void Normalize()
		{
			float m = magnitude;
			if (m > 1e-5f) { x /= m; y /= m; }
			else { x = 0; y = 0; }
		}

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float p_x, float p_y, float p_z) { x = p_x; y = p_y; z = p_z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized
		{
			get { float m = magnitude; return m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero; }
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		/// <summary>
		/// Cross is internal here, while Unity's Vector3.Cross is public, so game code outside this
		/// assembly cannot call it.
		/// </summary>
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		/// <summary>Degrees between the two directions, 0 to 180.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			float cos = Math.Max(-1, Math.Min(1, Dot(from.normalized, to.normalized)));
			return (float)(Math.Acos(cos) * 180 / Math.PI);
		}

		/// <summary>t is clamped to 0..1.</summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Max(0, Math.Min(1, t));
			return a + (b - a) * t;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float p_x, float p_y, float p_z, float p_w) { x = p_x; y = p_y; z = p_z; w = p_w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float p_degrees, Vector3 p_axis)
		{
			Vector3 axis = p_axis.normalized;
			return AngleAxis(p_degrees, axis.x, axis.y, axis.z);
		}

		static Quaternion AngleAxis(float p_degrees, float p_ax, float p_ay, float p_az)
		{
			double half = p_degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(p_ax * s, p_ay * s, p_az * s, (float)Math.Cos(half));
		}

		// Unity applies z, then x, then y.
		public static Quaternion Euler(float p_x, float p_y, float p_z)
		{
			return AngleAxis(p_y, 0, 1, 0) * AngleAxis(p_x, 1, 0, 0) * AngleAxis(p_z, 0, 0, 1);
		}
		public static Quaternion Euler(Vector3 p_euler) { return Euler(p_euler.x, p_euler.y, p_euler.z); }

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>The rotation whose z axis is p_forward and whose y axis is as close to p_up as it can be.</summary>
		internal static Quaternion LookRotation(Vector3 p_forward, Vector3 p_up)
		{
			// A zero p_forward does not give identity here, as Unity's LookRotation does along
			// with a logged message. Every cross product below is then zero, none of the axis
			// tests passes, and the last branch returns (0, 0, 0.5, 0), which is not a unit
			// rotation. Transform.LookAt avoids this by skipping a zero direction.
			Vector3 z = p_forward.normalized;
			Vector3 x = Vector3.Cross(p_up, z).normalized;
			if (x.magnitude < 0.5f) x = Vector3.Cross(new Vector3(1, 0, 0), z).normalized;
			Vector3 y = Vector3.Cross(z, x);
			float trace = x.x + y.y + z.z;
			if (trace > 0)
			{
				float s = 0.5f / (float)Math.Sqrt(trace + 1);
				return new Quaternion((y.z - z.y) * s, (z.x - x.z) * s, (x.y - y.x) * s, 0.25f / s);
			}
			if (x.x > y.y && x.x > z.z)
			{
				float s = 2 * (float)Math.Sqrt(1 + x.x - y.y - z.z);
				return new Quaternion(0.25f * s, (y.x + x.y) / s, (z.x + x.z) / s, (y.z - z.y) / s);
			}
			if (y.y > z.z)
			{
				float s = 2 * (float)Math.Sqrt(1 + y.y - x.x - z.z);
				return new Quaternion((y.x + x.y) / s, 0.25f * s, (z.y + y.z) / s, (z.x - x.z) / s);
			}
			float t = 2 * (float)Math.Sqrt(1 + z.z - x.x - y.y);
			return new Quaternion((z.x + x.z) / t, (z.y + y.z) / t, 0.25f * t, (x.y - y.x) / t);
		}

		public Vector3 eulerAngles
		{
			get
			{
				float sinX = 2 * (w * x - y * z);
				float ex = Math.Abs(sinX) >= 1 ? Math.Sign(sinX) * 90f : (float)(Math.Asin(sinX) * 180 / Math.PI);
				float ey = (float)(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * 180 / Math.PI);
				float ez = (float)(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * 180 / Math.PI);
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		static float Wrap(float p_angle)
		{
			p_angle %= 360f;
			if (p_angle < 0) p_angle += 360f;
			return Math.Abs(p_angle - 360f) < 1e-3f ? 0 : p_angle;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float p_r, float p_g, float p_b, float p_a) { r = p_r; g = p_g; b = p_b; a = p_a; }
		public Color(float p_r, float p_g, float p_b) : this(p_r, p_g, p_b, 1) { }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color grey { get { return gray; } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }

		public static Color Lerp(Color p_a, Color p_b, float t)
		{
			// Unity's Color.Lerp clamps t to 0..1, but here t is used as given. With t = 2 between
			// black and white, r = 0 + (1 - 0) * 2 = 2, so the result is (2, 2, 2, 1) rather than
			// white.
			return new Color(p_a.r + (p_b.r - p_a.r) * t, p_a.g + (p_b.g - p_a.g) * t, p_a.b + (p_b.b - p_a.b) * t, p_a.a + (p_b.a - p_a.a) * t);
		}
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte p_r, byte p_g, byte p_b, byte p_a) { r = p_r; g = p_g; b = p_b; a = p_a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Clamp(float p_value, float p_min, float p_max) { return Math.Max(p_min, Math.Min(p_max, p_value)); }
		public static float Clamp01(float p_value) { return Clamp(p_value, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
		/// <summary>
		/// NextDouble never returns 1, so the result lies in [min, max) and max itself never comes
		/// back, while Unity's float Range can return both ends. With min greater than max, for
		/// example 5 and 1, the values fall in (1, 5].
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 p_origin, Vector3 p_direction) { origin = p_origin; direction = p_direction.normalized; }
	}

	public struct Bounds
	{
		public Vector3 min, max;

		public Vector3 center { get { return (min + max) * 0.5f; } }
		public Vector3 size { get { return max - min; } }

		/// <summary>True when the boxes overlap or touch.</summary>
		public bool Intersects(Bounds p_other)
		{
			return min.x <= p_other.max.x && max.x >= p_other.min.x && min.y <= p_other.max.y && max.y >= p_other.min.y
				&& min.z <= p_other.max.z && max.z >= p_other.min.z;
		}

		internal bool Contains(Vector3 p)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		}

		public Vector3 ClosestPoint(Vector3 p)
		{
			return new Vector3(Math.Max(min.x, Math.Min(max.x, p.x)), Math.Max(min.y, Math.Min(max.y, p.y)), Math.Max(min.z, Math.Min(max.z, p.z)));
		}

		/// <summary>Distance along the ray to the box, or -1 when it misses (slab test).</summary>
		internal float Intersect(Ray p_ray)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { p_ray.origin.x, p_ray.origin.y, p_ray.origin.z };
			float[] d = { p_ray.direction.x, p_ray.direction.y, p_ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (hi[i] - lo[i] < 1e-5f) return -1;
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return -1;
			}
			return near;
		}
	}
}
