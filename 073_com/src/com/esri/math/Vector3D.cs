/*
 * Holds a mutable double-precision 3D vector whose components live in the three-element array c,
 * with arithmetic in two styles. The AndSet methods, MulEq and the Set overloads change this
 * instance and, where they return a value, return it for chaining. Add, Sub, Mult, Mul, Negated
 * and Normalized build a new vector instead. Subtract, Cross and Sub with a result argument write
 * into a vector the caller supplies, so repeated calls can reuse one object. Values can also come
 * from a float array at an offset or from a Vector3Df.
 */
using System;
using System.Runtime.CompilerServices;
namespace com.esri.math
{
	using C3DBoundingBox = com.esri.lib3d.C3DBoundingBox;
	
	using com.esri.math;
	internal sealed class Vector3D
	{
		/// <summary>
		/// Components in x, y, z order; X, Y and Z read and write these same slots, and every Set
		/// overload copies into this array rather than replacing it.
		/// </summary>
		internal double[] c = new double[3];
		internal Vector3D(double x, double y, double z)
		{
			this.c[0] = x;
			this.c[1] = y;
			this.c[2] = z;
		}

		/// <summary>
		/// Reads three consecutive floats starting at idx and widens each to double; idx 3 reads
		/// vs[3] to vs[5], the second point of a flat coordinate array.
		/// </summary>
		internal Vector3D(float[] vs, int idx)
		{
			this.c[0] = vs[idx];
			this.c[1] = vs[idx + 1];
			this.c[2] = vs[idx + 2];
		}

		/// <summary>
		/// calls new Vector3D(0.0, 0.0, 0.0)
		/// </summary>
		internal Vector3D() : this(0.0, 0.0, 0.0)
		{
		}

		internal Vector3D(Vector3D v) : this(v.c[0], v.c[1], v.c[2])
		{
		}

		/// <summary>
		/// calls new Vector3D(v[0], v[1], v[2])
		/// </summary>
		internal Vector3D(Vector3Df v) : this((double)v.c[0], (double)v.c[1], (double)v.c[2])
		{
		}

		internal double Length
		{
			get
			{
				return Math.Sqrt(LengthSquared);
			}
		}

		internal double LengthSquared
		{
			get
			{
				return c[0] * c[0] + c[1] * c[1] + c[2] * c[2];
			}
		}

		/// <summary>
		/// vector is normalized and set to the result, If the length is 0, the vector is not changed </summary>
		internal Vector3D NormalizeAndSet()
		{
			double l = Length;
			// Only an exact zero length is skipped; any nonzero length, however small, is divided
			// through.
			if (l != 0)
			{
				c[0] /= l;
				c[1] /= l;
				c[2] /= l;
			}
			return this;
		}

		internal Vector3D Subtract(Vector3D s, Vector3D r)
		{
			if (r == null)
			{
				// When r is given, it may even be this or s, because all three differences are
				// evaluated as arguments before Set writes any of them.
				r = new Vector3D();
			}
			return r.Set(c[0] - s.c[0], c[1] - s.c[1], c[2] - s.c[2]);
		}

		internal Vector3D Mult(double f)
		{
			return new Vector3D(c[0] * f, c[1] * f, c[2] * f);
		}

		internal double Dot(Vector3D v)
		{
			return c[0] * v.c[0] + c[1] * v.c[1] + c[2] * v.c[2];
		}


		internal Vector3D Cross(Vector3D v, Vector3D result = null)
		{
			if (result == null)
			{
				Vector3D temp = new Vector3D();
				result = temp;
			}
			// All three components are computed before Set writes, so result may be this or v; for
			// (1,0,0) crossed with (0,1,0) the result is (0,0,1).
			return result.Set(c[1] * v.c[2] - c[2] * v.c[1], c[2] * v.c[0] - c[0] * v.c[2], c[0] * v.c[1] - c[1] * v.c[0]);
		}

		internal Vector3D Set(double x, double y, double z)
		{
			c[0] = x;
			c[1] = y;
			c[2] = z;
			return this;
		}

		internal void Set(Vector3D vector)
		{
			c[0] = vector.c[0];
			c[1] = vector.c[1];
			c[2] = vector.c[2];
		}

		internal void Set(float[] c)
		{
			// The parameter c hides the field, hence this.c on the left; only the first three
			// floats are read.
			this.c[0] = c[0];
			this.c[1] = c[1];
			this.c[2] = c[2];
		}
		public override int GetHashCode()
		{
            // XORs the raw 64-bit patterns of the three components and keeps the low 32 bits of
            // the result.
            return (int) (BitConverter.DoubleToInt64Bits(c[0]) ^ BitConverter.DoubleToInt64Bits(c[1]) ^ BitConverter.DoubleToInt64Bits(c[2]));
		}
		public override bool Equals(object o)
		{
			if (o is Vector3D)
			{
				Vector3D o2 = (Vector3D)o;
				// Exact comparison with no tolerance, and a NaN component never compares equal.
				return (c[0]) == (o2.c[0]) && (c[1]) == (o2.c[1]) && (c[2]) == (o2.c[2]);
			}
			return false;
		}

		internal Vector3D Add(Vector3D v)
		{
            return new Vector3D(c[0] + v.c[0], c[1] + v.c[1], c[2] + v.c[2]);
		}

		internal Vector3D AddAndSet(float[] vs, int i)
		{
			// Adds in place the three floats from vs[i] onward; i = 6 adds the third point of a
			// flat array.
			c[0] += vs[i];
			c[1] += vs[i + 1];
			c[2] += vs[i + 2];
			return this;
		}

		internal Vector3D AddAndSet(float x, float y, float z)
		{
			c[0] += x;
			c[1] += y;
			c[2] += z;
			return this;
		}

		internal Vector3D Sub(Vector3D v)
		{
			return new Vector3D(c[0] - v.c[0], c[1] - v.c[1], c[2] - v.c[2]);
		}

		internal Vector3D Mul(double f)
		{
			return new Vector3D(c[0] * f, c[1] * f, c[2] * f);
		}

		internal Vector3D MulEq(double v)
		{
			c[0] *= v;
			c[1] *= v;
			c[2] *= v;
			return this;
		}

		internal Vector3D Sub(Vector3D v, Vector3D r)
		{
			// Unlike Subtract, a null r makes this return a new vector directly; a non-null r is
			// overwritten and returned.
			if (r == null)
			{
				return new Vector3D(c[0] - v.c[0], c[1] - v.c[1], c[2] - v.c[2]);
			}
			return r.Set(c[0] - v.c[0], c[1] - v.c[1], c[2] - v.c[2]);
		}

		internal Vector3D MultAndSet(double f)
		{
			c[0] *= f;
			c[1] *= f;
			c[2] *= f;
			return this;
		}

		internal Vector3D NegateAndSet()
		{
			c[0] = -c[0];
			c[1] = -c[1];
			c[2] = -c[2];
			return this;
		}

		internal double DistanceSquared(Vector3D v)
		{
			// Skipping the square root keeps this cheap for comparing which point is nearer;
			// Distance takes the root afterwards.
			double a = ((c[0] - v.c[0]) * (c[0] - v.c[0]) + (c[1] - v.c[1]) * (c[1] - v.c[1]) + (c[2] - v.c[2]) * (c[2] - v.c[2]));
			return a;
		}

		internal double Distance(Vector3D v)
		{
			double a = DistanceSquared(v);
			return Math.Sqrt(a);
		}

		internal Vector3D Negated
		{
			get
			{
				return new Vector3D(-c[0], -c[1], -c[2]);
			}
		}

		internal double X
		{
			get
			{
				return c[0];
			}
			set
			{
				c[0] = value;
			}
		}


		internal double Y
		{
			get
			{
				return c[1];
			}
			set
			{
				c[1] = value;
			}
		}


		internal double Z
		{
			get
			{
				return c[2];
			}
			set
			{
				c[2] = value;
			}
		}


		public Vector3D Normalized
		{
			get
			{
				double l = Length;
				if (l != 0)
				{
					return new Vector3D(c[0] / l, c[1] / l, c[2] / l);
				}
				// A zero-length vector returns this same instance, not a copy, so changing the
				// result changes the original.
				return this;
			}
		}
		public override string ToString()
		{
			// Uses default double-to-string conversion, so (1, 2.5, 0) prints as [1,2.5,0] where
			// the culture uses a dot as the decimal separator.
			return "[" + c[0] + "," + c[1] + "," + c[2] + "]";
		}
	}
}
