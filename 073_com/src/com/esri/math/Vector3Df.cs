using System;

namespace com.esri.math
{
	/// <summary>
	/// Mutable 3D vector of floats, components in c. Methods named after an operation return a new
	/// vector, or fill the result argument when one is given; the ...Eq methods, Set, Scale(f),
	/// Normalize and ToLength change this vector. The C_ constants are shared: copy them with
	/// Clone before changing them.
	/// </summary>
	internal sealed class Vector3Df : IComparable
	{
		internal static readonly Vector3Df C_ZERO = new Vector3Df(0f, 0f, 0f);
		internal static readonly Vector3Df C_ONE = new Vector3Df(1f, 1f, 1f);
		internal static readonly Vector3Df C_X = new Vector3Df(1f, 0f, 0f);
		internal static readonly Vector3Df C_Y = new Vector3Df(0f, 1f, 0f);
		internal static readonly Vector3Df C_Z = new Vector3Df(0f, 0f, 1f);
		internal static readonly Vector3Df C_NY = new Vector3Df(0f, -1f, 0f);
		internal static readonly Vector3Df C_NZ = new Vector3Df(0f, 0f, -1f);
		internal static readonly Vector3Df C_NaN = new Vector3Df(float.NaN, float.NaN, float.NaN);

		internal readonly float[] c;

		internal Vector3Df() : this(0f, 0f, 0f)
		{
		}

		internal Vector3Df(float x, float y, float z)
		{
			c = new[] { x, y, z };
		}

		internal Vector3Df(double x, double y, double z) : this((float)x, (float)y, (float)z)
		{
		}

		internal Vector3Df(Vector3Df v) : this(v.c[0], v.c[1], v.c[2])
		{
		}

		internal Vector3Df(float[] v) : this(v[0], v[1], v[2])
		{
		}

		internal Vector3Df(float[] v, int offset) : this(v[offset], v[offset + 1], v[offset + 2])
		{
		}

		internal Vector3Df(Vector3D v) : this((float)v.c[0], (float)v.c[1], (float)v.c[2])
		{
		}

		internal float X { get => c[0]; set => c[0] = value; }

		internal float Y { get => c[1]; set => c[1] = value; }

		internal float Z { get => c[2]; set => c[2] = value; }

		internal float LengthSquared => Dot(this);

		internal float Length => (float)Math.Sqrt(LengthSquared);

		/// <summary>
		/// False when a component is NaN, as in C_NaN, which marks "no position".
		/// </summary>
		internal bool IsValid => !float.IsNaN(c[0]) && !float.IsNaN(c[1]) && !float.IsNaN(c[2]);

		internal Vector3Df Negated => Negate(null);

		internal Vector3Df Normalized => Clone().Normalize();

		/// <summary>
		/// A new unit vector perpendicular to this one.
		/// </summary>
		internal Vector3Df Orthogonal
		{
			get
			{
				float ax = Math.Abs(c[0]), ay = Math.Abs(c[1]), az = Math.Abs(c[2]);
				Vector3Df helper = ax < ay ? (ax < az ? C_X : C_Z) : (ay < az ? C_Y : C_Z);
				return Cross(helper, null).Normalize();
			}
		}

		internal Vector3D Vector3D => new Vector3D(c[0], c[1], c[2]);

		internal Vector3D ToVector3D() => Vector3D;

		private static Vector3Df Target(Vector3Df result) => result ?? new Vector3Df();

		internal Vector3Df Clone() => new Vector3Df(this);

		internal Vector3Df Set(float[] v) => Set(v[0], v[1], v[2]);

		/// <summary>
		/// This vector made unit length into result (a new vector when null); zero stays zero.
		/// </summary>
		internal Vector3Df Normalize(Vector3Df result) => Target(result).Set(this).Normalize();

		internal string ToString(string format) => "(" + c[0].ToString(format, System.Globalization.CultureInfo.InvariantCulture) + "," + c[1].ToString(format, System.Globalization.CultureInfo.InvariantCulture) + "," + c[2].ToString(format, System.Globalization.CultureInfo.InvariantCulture) + ")";

		internal Vector3Df Set(float x, float y, float z)
		{
			c[0] = x;
			c[1] = y;
			c[2] = z;
			return this;
		}

		internal Vector3Df Set(Vector3Df v) => Set(v.c[0], v.c[1], v.c[2]);

		internal Vector3Df Add(Vector3Df v) => new Vector3Df(c[0] + v.c[0], c[1] + v.c[1], c[2] + v.c[2]);

		internal Vector3Df Add(Vector3Df v, Vector3Df result) => Target(result).Set(c[0] + v.c[0], c[1] + v.c[1], c[2] + v.c[2]);

		internal Vector3Df AddEq(Vector3Df v) => Set(c[0] + v.c[0], c[1] + v.c[1], c[2] + v.c[2]);

		internal Vector3Df Sub(Vector3Df v) => new Vector3Df(c[0] - v.c[0], c[1] - v.c[1], c[2] - v.c[2]);

		internal Vector3Df Sub(Vector3Df v, Vector3Df result) => Target(result).Set(c[0] - v.c[0], c[1] - v.c[1], c[2] - v.c[2]);

		internal Vector3Df SubEq(Vector3Df v) => Set(c[0] - v.c[0], c[1] - v.c[1], c[2] - v.c[2]);

		internal Vector3Df Mul(float f) => new Vector3Df(c[0] * f, c[1] * f, c[2] * f);

		internal Vector3Df Mul(float f, Vector3Df result) => Target(result).Set(c[0] * f, c[1] * f, c[2] * f);

		internal Vector3Df MulEq(float f) => Set(c[0] * f, c[1] * f, c[2] * f);

		internal Vector3Df Scale(float f) => MulEq(f);

		internal Vector3Df Scale(float f, Vector3Df result) => Mul(f, result);

		internal Vector3Df Negate(Vector3Df result) => Target(result).Set(-c[0], -c[1], -c[2]);

		internal Vector3Df NegateEq() => Set(-c[0], -c[1], -c[2]);

		internal float Dot(Vector3Df v) => c[0] * v.c[0] + c[1] * v.c[1] + c[2] * v.c[2];

		internal float DotAbs(Vector3Df v) => Math.Abs(Dot(v));

		internal Vector3Df Cross(Vector3Df v) => Cross(v, null);

		internal Vector3Df Cross(Vector3Df v, Vector3Df result)
		{
			float x = c[1] * v.c[2] - c[2] * v.c[1];
			float y = c[2] * v.c[0] - c[0] * v.c[2];
			float z = c[0] * v.c[1] - c[1] * v.c[0];
			return Target(result).Set(x, y, z);
		}

		internal float DistanceSquared(Vector3Df v)
		{
			float dx = c[0] - v.c[0], dy = c[1] - v.c[1], dz = c[2] - v.c[2];
			return dx * dx + dy * dy + dz * dz;
		}

		internal float Distance(Vector3Df v) => (float)Math.Sqrt(DistanceSquared(v));

		internal float Distance(float x, float y, float z) => Distance(new Vector3Df(x, y, z));

		/// <summary>
		/// Scales this vector to unit length; a zero vector stays unchanged.
		/// </summary>
		internal Vector3Df Normalize()
		{
			float len = Length;
			return len != 0f ? Set(c[0] / len, c[1] / len, c[2] / len) : this;
		}

		/// <summary>
		/// Scales this vector to the given length.
		/// </summary>
		internal Vector3Df ToLength(float length) => Normalize().MulEq(length);

		internal Vector3Df ToLengthCopy(float length) => Clone().ToLength(length);

		/// <summary>
		/// Signed length of this vector along the direction n.
		/// </summary>
		internal float DirectionalComponent(Vector3Df n)
		{
			float len = n.Length;
			return len == 0f ? 0f : Dot(n) / len;
		}

		/// <summary>
		/// Angle in radians between this vector and v, 0..PI.
		/// </summary>
		internal float Angle(Vector3Df v)
		{
			float d = Length * v.Length;
			return d == 0f ? 0f : (float)Math.Acos(Math.Clamp(Dot(v) / d, -1f, 1f));
		}

		/// <summary>
		/// Angle in radians from this vector to v around the plane normal: positive when the turn
		/// is counter-clockwise seen from the normal's tip, -PI..PI.
		/// </summary>
		internal float AngleRefplane(Vector3Df v, Vector3Df normal)
		{
			float n = Math.Max(normal.Length, float.Epsilon);
			return (float)Math.Atan2(Cross(v, null).Dot(normal) / n, Dot(v));
		}

		/// <summary>
		/// Orders by x, then y, then z.
		/// </summary>
		public int CompareTo(object obj)
		{
			var v = (Vector3Df)obj;
			for (int i = 0; i < 3; i++)
			{
				int r = c[i].CompareTo(v.c[i]);
				if (r != 0)
				{
					return r;
				}
			}
			return 0;
		}

		public override bool Equals(object obj) => obj is Vector3Df v && c[0] == v.c[0] && c[1] == v.c[1] && c[2] == v.c[2];

		public override int GetHashCode() => HashCode.Combine(c[0], c[1], c[2]);

		public override string ToString() => FormattableString.Invariant($"({c[0]},{c[1]},{c[2]})");
	}
}
