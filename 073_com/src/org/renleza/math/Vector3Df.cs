namespace org.renleza.math
{
	using global::System;

	/// <summary>
	/// Mutable 3D vector of floats, components in c. Methods named after an operation return a new
	/// vector (or fill the result argument when one is given); the ...Eq methods, set, scale,
	/// normalize() and toLength change this vector and return it. The constants are shared, so
	/// callers copy them with vec() before changing them.
	/// </summary>
	public class Vector3Df : global::java.lang.Object, global::java.lang.Comparable
	{
		public static readonly Vector3Df ZERO = new Vector3Df(0f, 0f, 0f);
		public static readonly Vector3Df ONE = new Vector3Df(1f, 1f, 1f);
		public static readonly Vector3Df X = new Vector3Df(1f, 0f, 0f);
		public static readonly Vector3Df Y = new Vector3Df(0f, 1f, 0f);
		public static readonly Vector3Df Z = new Vector3Df(0f, 0f, 1f);
		public static readonly Vector3Df _X = new Vector3Df(-1f, 0f, 0f);
		public static readonly Vector3Df _Y = new Vector3Df(0f, -1f, 0f);
		public static readonly Vector3Df _Z = new Vector3Df(0f, 0f, -1f);
		public static readonly Vector3Df NaN = new Vector3Df(float.NaN, float.NaN, float.NaN);

		private static int allocations;

		public readonly float[] c;

		public Vector3Df() : this(0f, 0f, 0f)
		{
		}

		public Vector3Df(float x, float y, float z)
		{
			this.c = new float[] { x, y, z };
		}

		public Vector3Df(Vector3Df v) : this(v.c[0], v.c[1], v.c[2])
		{
		}

		public Vector3Df(Vector3D v) : this((float)v.c[0], (float)v.c[1], (float)v.c[2])
		{
		}

		public Vector3Df(float[] v) : this(v[0], v[1], v[2])
		{
		}

		public Vector3Df(float[] v, int offset) : this(v[offset], v[offset + 1], v[offset + 2])
		{
		}

		/// <summary>
		/// Counts an allocation site; callers mark places that make new vectors in a loop.
		/// </summary>
		public static int uk()
		{
			return ++allocations;
		}

		public virtual float x()
		{
			return this.c[0];
		}

		public virtual float y()
		{
			return this.c[1];
		}

		public virtual float z()
		{
			return this.c[2];
		}

		public virtual Vector3Df x(float x)
		{
			this.c[0] = x;
			return this;
		}

		public virtual Vector3Df y(float y)
		{
			this.c[1] = y;
			return this;
		}

		public virtual Vector3Df z(float z)
		{
			this.c[2] = z;
			return this;
		}

		/// <summary>
		/// A new vector with the same components.
		/// </summary>
		public virtual Vector3Df vec()
		{
			return new Vector3Df(this);
		}

		public virtual Vector3D toVector3D()
		{
			return new Vector3D(this);
		}

		public virtual Vector3Df set(float x, float y, float z)
		{
			this.c[0] = x;
			this.c[1] = y;
			this.c[2] = z;
			return this;
		}

		public virtual Vector3Df set(Vector3Df v)
		{
			return this.set(v.c[0], v.c[1], v.c[2]);
		}

		public virtual Vector3Df set(Vector3D v)
		{
			return this.set((float)v.c[0], (float)v.c[1], (float)v.c[2]);
		}

		public virtual Vector3Df set(float[] v)
		{
			return this.set(v[0], v[1], v[2]);
		}

		/// <summary>
		/// Reads x, y and z from v starting at offset.
		/// </summary>
		public virtual Vector3Df set(float[] v, int offset)
		{
			return this.set(v[offset], v[offset + 1], v[offset + 2]);
		}

		/// <summary>
		/// Reads x and y from v starting at offset; z becomes 0.
		/// </summary>
		public virtual Vector3Df set2D(float[] v, int offset)
		{
			return this.set(v[offset], v[offset + 1], 0f);
		}

		private static Vector3Df target(Vector3Df result)
		{
			return result ?? new Vector3Df();
		}

		public virtual Vector3Df add(Vector3Df v)
		{
			return new Vector3Df(this.c[0] + v.c[0], this.c[1] + v.c[1], this.c[2] + v.c[2]);
		}

		public virtual Vector3Df add(Vector3Df v, Vector3Df result)
		{
			return target(result).set(this.c[0] + v.c[0], this.c[1] + v.c[1], this.c[2] + v.c[2]);
		}

		public virtual Vector3Df addEq(Vector3Df v)
		{
			return this.set(this.c[0] + v.c[0], this.c[1] + v.c[1], this.c[2] + v.c[2]);
		}

		public virtual Vector3Df sub(Vector3Df v)
		{
			return new Vector3Df(this.c[0] - v.c[0], this.c[1] - v.c[1], this.c[2] - v.c[2]);
		}

		public virtual Vector3Df sub(Vector3Df v, Vector3Df result)
		{
			return target(result).set(this.c[0] - v.c[0], this.c[1] - v.c[1], this.c[2] - v.c[2]);
		}

		public virtual Vector3Df subEq(Vector3Df v)
		{
			return this.set(this.c[0] - v.c[0], this.c[1] - v.c[1], this.c[2] - v.c[2]);
		}

		public virtual Vector3Df mul(float f)
		{
			return new Vector3Df(this.c[0] * f, this.c[1] * f, this.c[2] * f);
		}

		public virtual Vector3Df mul(float f, Vector3Df result)
		{
			return target(result).set(this.c[0] * f, this.c[1] * f, this.c[2] * f);
		}

		public virtual Vector3Df mulEq(float f)
		{
			return this.set(this.c[0] * f, this.c[1] * f, this.c[2] * f);
		}

		public virtual Vector3Df scale(float f)
		{
			return this.mulEq(f);
		}

		public virtual Vector3Df scale(float f, Vector3Df result)
		{
			return this.mul(f, result);
		}

		public virtual Vector3Df negate(Vector3Df result)
		{
			return target(result).set(-this.c[0], -this.c[1], -this.c[2]);
		}

		public virtual Vector3Df negateEq()
		{
			return this.set(-this.c[0], -this.c[1], -this.c[2]);
		}

		public virtual float dot(Vector3Df v)
		{
			return this.c[0] * v.c[0] + this.c[1] * v.c[1] + this.c[2] * v.c[2];
		}

		public virtual float dotAbs(Vector3Df v)
		{
			return Math.Abs(this.dot(v));
		}

		public virtual Vector3Df cross(Vector3Df v)
		{
			return this.cross(v, null);
		}

		public virtual Vector3Df cross(Vector3Df v, Vector3Df result)
		{
			float x = this.c[1] * v.c[2] - this.c[2] * v.c[1];
			float y = this.c[2] * v.c[0] - this.c[0] * v.c[2];
			float z = this.c[0] * v.c[1] - this.c[1] * v.c[0];
			return target(result).set(x, y, z);
		}

		public virtual float lengthSquared()
		{
			return this.dot(this);
		}

		public virtual float length()
		{
			return (float)Math.Sqrt(this.lengthSquared());
		}

		public virtual float distanceSquared(Vector3Df v)
		{
			float dx = this.c[0] - v.c[0], dy = this.c[1] - v.c[1], dz = this.c[2] - v.c[2];
			return dx * dx + dy * dy + dz * dz;
		}

		public virtual float distance(Vector3Df v)
		{
			return (float)Math.Sqrt(this.distanceSquared(v));
		}

		public virtual float distance(float x, float y, float z)
		{
			return this.distance(new Vector3Df(x, y, z));
		}

		/// <summary>
		/// Scales this vector to unit length in place; a zero vector stays unchanged.
		/// </summary>
		public virtual Vector3Df normalize()
		{
			float len = this.length();
			if (len != 0f)
			{
				this.set(this.c[0] / len, this.c[1] / len, this.c[2] / len);
			}
			return this;
		}

		public virtual Vector3Df normalized()
		{
			return new Vector3Df(this).normalize();
		}

		public virtual Vector3Df normalize(Vector3Df result)
		{
			return target(result).set(this).normalize();
		}

		/// <summary>
		/// Scales this vector in place to the given length.
		/// </summary>
		public virtual Vector3Df toLength(float length)
		{
			return this.normalize().mulEq(length);
		}

		public virtual Vector3Df toLengthCopy(float length)
		{
			return new Vector3Df(this).toLength(length);
		}

		/// <summary>
		/// Signed length of this vector along the direction n.
		/// </summary>
		public virtual float directionalComponent(Vector3Df n)
		{
			float len = n.length();
			return len == 0f ? 0f : this.dot(n) / len;
		}

		/// <summary>
		/// Angle in radians between this vector and v, 0..PI.
		/// </summary>
		public virtual float angle(Vector3Df v)
		{
			float d = this.length() * v.length();
			if (d == 0f)
			{
				return 0f;
			}
			return (float)Math.Acos(Math.Clamp(this.dot(v) / d, -1f, 1f));
		}

		/// <summary>
		/// Angle in radians from this vector to v, measured around the plane normal: positive when
		/// the turn is counter-clockwise seen from the normal's tip, -PI..PI.
		/// </summary>
		public virtual float angleRefplane(Vector3Df v, Vector3Df normal)
		{
			Vector3Df cr = this.cross(v, null);
			return (float)Math.Atan2(cr.dot(normal) / Math.Max(normal.length(), float.Epsilon), this.dot(v));
		}

		/// <summary>
		/// A new unit vector perpendicular to this one.
		/// </summary>
		public virtual Vector3Df getOrthogonal()
		{
			Vector3Df helper = Math.Abs(this.c[0]) < Math.Abs(this.c[1]) ? (Math.Abs(this.c[0]) < Math.Abs(this.c[2]) ? X : Z) : (Math.Abs(this.c[1]) < Math.Abs(this.c[2]) ? Y : Z);
			return this.cross(helper, null).normalize();
		}

		/// <summary>
		/// Orders by x, then y, then z.
		/// </summary>
		public virtual int compareTo(object o)
		{
			Vector3Df v = (Vector3Df)o;
			for (int i = 0; i < 3; i++)
			{
				int r = this.c[i].CompareTo(v.c[i]);
				if (r != 0)
				{
					return r;
				}
			}
			return 0;
		}

		int IComparable.CompareTo(object o)
		{
			return this.compareTo(o);
		}

		public override bool equals(object o)
		{
			return o is Vector3Df v && this.c[0] == v.c[0] && this.c[1] == v.c[1] && this.c[2] == v.c[2];
		}

		public override int hashCode()
		{
			// As Arrays.hashCode, with -0 hashed as 0, since equals counts them equal.
			int h = 1;
			for (int i = 0; i < 3; i++)
			{
				h = 31 * h + global::java.lang.Float.floatToIntBits(this.c[i] == 0f ? 0f : this.c[i]);
			}
			return h;
		}

		public override string toString()
		{
			return "(" + global::java.lang.Float.toString(this.c[0]) + "," + global::java.lang.Float.toString(this.c[1]) + "," + global::java.lang.Float.toString(this.c[2]) + ")";
		}
	}
}
