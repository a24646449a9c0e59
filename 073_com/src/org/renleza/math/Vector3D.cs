/*
 * A mutable three-component double vector stored in the public array c as x, y, z. Some operations
 * change this vector and return it (set, normalize, subtract(v)), and mul and multed return a
 * fresh vector. subtract(s, r), sub(v, r) and cross write into an optional target that is created
 * when null. A Vector3D can be built from a Vector3Df by widening its three float values, and
 * equals and hashCode both work from the bit patterns of the components.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;

namespace org.renleza.math
{
	[Modifiers(Modifiers.Super, true)]
	public class Vector3D : java.lang.Object
	{
		/// <summary>
		/// Widens each float of v.c to double; v keeps its own array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 136, 98, 127, 5
		})]
		public Vector3D(Vector3Df v) : this((double)v.c[0], (double)v.c[1], (double)v.c[2])
		{
		}

		/// <summary>
		/// Overwrites the three coordinates and returns this, so the target-taking methods can
		/// return their target directly.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 123, 66, 107, 107, 107
		})]
		public virtual Vector3D set(double x, double y, double z)
		{
			this.c[0] = (double)x;
			this.c[1] = (double)y;
			this.c[2] = (double)z;
			return this;
		}

		/// <summary>
		/// Divides each coordinate by the length in place and leaves a zero vector unchanged; (0,
		/// 3, 4) becomes (0, 0.6, 0.8).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 133, 98, 105, 105, 115, 115, 147
		})]
		public virtual Vector3D normalize()
		{
			double len = (double)this.length();
			checked
			{
				bool notZero = len != 0f;
				if (notZero)
				{
					ref double x = ref this.c[0];
					x /= len;
					ref double y = ref this.c[1];
					y /= len;
					ref double z = ref this.c[2];
					z /= len;
				}
				return this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 138, 98, 120
		})]
		public Vector3D() : this((double)0f, (double)0f, (double)0f)
		{
		}

		/// <summary>
		/// Copies the first three floats of c into this vector, widening them to double; the
		/// argument must hold at least three elements.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 120, 98, 109, 109, 109
		})]
		public virtual void set(float[] c)
		{
			this.c[0] = c[0];
			this.c[1] = c[1];
			this.c[2] = c[2];
		}

		/// <summary>
		/// Returns a new vector scaled by f with the same computation as mul, leaving this
		/// unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(61)]
		public virtual Vector3D multed(double f)
		{
			checked
			{
				return new Vector3D(this.c[0] * f, this.c[1] * f, this.c[2] * f);
			}
		}

		/// <summary>
		/// Writes this minus s into r, allocating r when null. All three differences are computed
		/// before set runs, so r may be this or s.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 131, 162, 100, 136
		})]
		public virtual Vector3D subtract(Vector3D s, Vector3D r)
		{
			bool noTarget = r == null;
			if (noTarget)
			{
				r = new Vector3D();
			}
			return r.set(this.c[0] - s.c[0], this.c[1] - s.c[1], this.c[2] - s.c[2]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 137, 98, 127, 2
		})]
		public Vector3D(Vector3D v) : this(v.c[0], v.c[1], v.c[2])
		{
		}

		[LineNumberTable(new byte[]
		{
			159, 122, 162, 113, 113, 113
		})]
		public virtual void set(Vector3D vector)
		{
			this.c[0] = vector.c[0];
			this.c[1] = vector.c[1];
			this.c[2] = vector.c[2];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(109)]
		public virtual Vector3D mul(double f)
		{
			checked
			{
				return new Vector3D(this.c[0] * f, this.c[1] * f, this.c[2] * f);
			}
		}

		/// <summary>
		/// Gives the same values as subtract(s, r), but when r is null it builds the result
		/// directly with the constructor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 114, 98, 100, 159, 29
		})]
		public virtual Vector3D sub(Vector3D v, Vector3D r)
		{
			checked
			{
				Vector3D result;
				if (r == null)
				{
					result = new Vector3D(this.c[0] - v.c[0], this.c[1] - v.c[1], this.c[2] - v.c[2]);
				}
				else
				{
					result = r.set(this.c[0] - v.c[0], this.c[1] - v.c[1], this.c[2] - v.c[2]);
				}
				return result;
			}
		}

		/// <summary>
		/// Allocates a fresh three-element array, so each vector owns its coordinates.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 140, 130, 9, 173, 107, 107, 107
		})]
		public Vector3D(double x, double y, double z)
		{
			this.c = new double[3];
			this.c[0] = (double)x;
			this.c[1] = (double)y;
			this.c[2] = (double)z;
		}

		/// <summary>
		/// Writes the cross product into result, allocating it when null. Every term is computed
		/// before set writes, so result may alias this or v; (1, 0, 0) crossed with (0, 1, 0) gives
		/// (0, 0, 1).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 125, 98, 100, 136
		})]
		public virtual Vector3D cross(Vector3D v, Vector3D result)
		{
			bool noTarget = result == null;
			if (noTarget)
			{
				result = new Vector3D();
			}
			return result.set(this.c[1] * v.c[2] - this.c[2] * v.c[1], this.c[2] * v.c[0] - this.c[0] * v.c[2], this.c[0] * v.c[1] - this.c[1] * v.c[0]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(29)]
		public virtual double length()
		{
			return (double)global::java.lang.Math.sqrt((double)this.lengthSquared());
		}

		[LineNumberTable(65)]
		public virtual double dot(Vector3D v)
		{
			return (double)(this.c[0] * (double)v.c[0] + this.c[1] * (double)v.c[1] + this.c[2] * (double)v.c[2]);
		}

		[LineNumberTable(33)]
		public virtual double lengthSquared()
		{
			return (double)(this.c[0] * (double)this.c[0] + this.c[1] * (double)this.c[1] + this.c[2] * (double)this.c[2]);
		}

		/// <summary>
		/// Subtracts v in place and returns this, unlike subtract(s, r), which leaves this
		/// untouched unless this is passed as r.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 129, 130, 122, 122, 122
		})]
		public virtual Vector3D subtract(Vector3D v)
		{
			ref double x = ref this.c[0];
			checked
			{
				x -= (double)v.c[0];
				ref double y = ref this.c[1];
				y -= (double)v.c[1];
				ref double z = ref this.c[2];
				z -= (double)v.c[2];
				return this;
			}
		}

		/// <summary>
		/// XORs the 64-bit patterns of all three components and keeps the low 32 bits through the
		/// int cast. Vectors that are equal under Arrays.equals share those bit patterns, so their
		/// hashes match.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(96)]
		public override int hashCode()
		{
			return (int)(global::java.lang.Double.doubleToLongBits(this.c[0]) ^ global::java.lang.Double.doubleToLongBits(this.c[1]) ^ global::java.lang.Double.doubleToLongBits(this.c[2]));
		}

		/// <summary>
		/// Any Vector3D, subclasses included, whose c contents match is equal, while null and
		/// non-vectors give false. An exception that maps to java.lang.Exception also yields false,
		/// and any other exception propagates.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 117, 130, 127, 33, 98
		})]
		public override bool equals(object o)
		{
			bool result;
			try
			{
				result = (((Vector3D)((o is Vector3D) ? o : null)) != null && global::java.util.Arrays.equals(this.c, ((Vector3D)((o is Vector3D) ? o : null)).c));
			}
			catch (global::System.Exception exception)
			{
				global::java.lang.Exception mapped = ByteCodeHelper.MapException<global::java.lang.Exception>(exception, ByteCodeHelper.MapFlags.None);
				bool unmapped = mapped == null;
				if (unmapped)
				{
					throw;
				}
				result = false;
				return result;
			}
			return result;
		}

		/// <summary>
		/// Coordinates x, y, z; because the array is public, callers may read, write or share it
		/// directly.
		/// </summary>
		public double[] c;
	}
}
