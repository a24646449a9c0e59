/*
 * A mutable two-component float vector whose coordinates live in the public array c, with x at
 * index 0 and y at index 1. Some operations return a fresh vector (add(v), sub(v), mul, vec,
 * normalized). Some change this vector and return it for chaining (set, scale, mulEq, dimMult,
 * normalize), and perpCW and perpCCW change it but return nothing. Others write into an optional
 * target that is allocated when null (add(v, r), sub(s, r), negate, toLength). Lengths, distances
 * and angles build on lengthSquared, distanceSquared and dot, and angleSigned, angleSignedPositive
 * and toTheLeftOf share one cross-product sign test.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;

namespace org.renleza.math
{
	[Modifiers(Modifiers.Super, true)]
	public class Vector2Df : java.lang.Object
	{
		/// <summary>
		/// Allocates a new two-element array, so each vector owns its coordinates.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 140, 130, 9, 173, 107, 107 })]
		public Vector2Df(float x, float y)
		{
			this.c = new float[2];
			this.c[0] = (float)x;
			this.c[1] = (float)y;
		}

		/// <summary>
		/// Scales this vector's direction to newLength and writes it into res, creating res when
		/// null, and returns null for a zero-length vector. For (3, 4) and newLength 10, len is 5
		/// and factor is 2, giving (6, 8). Passing this as res rescales in place, because each
		/// component is read before it is overwritten. A negative newLength flips the direction.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 134, 98, 104, 105, 131, 100, 136,
			103, 116, 116
		})]
		public virtual Vector2Df toLength(float newLength, Vector2Df res)
		{
			float len = this.length();
			bool isZero = len == 0f;
			checked
			{
				Vector2Df result;
				if (isZero)
				{
					result = null;
				}
				else
				{
					bool noTarget = res == null;
					if (noTarget)
					{
						res = new Vector2Df();
					}
					float factor = (float)((float)newLength / len);
					res.c[0] = (float)((float)this.c[0] * factor);
					res.c[1] = (float)((float)this.c[1] * factor);
					result = res;
				}
				return result;
			}
		}

		/// <summary>
		/// Writes this minus s into r, allocating r when null; both differences are computed before
		/// set runs, so r may be this or s.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 131, 162, 100, 136
		})]
		public virtual Vector2Df sub(Vector2Df s, Vector2Df r)
		{
			bool noTarget = r == null;
			if (noTarget)
			{
				r = new Vector2Df();
			}
			return r.set((float)((float)this.c[0] - (float)s.c[0]), (float)((float)this.c[1] - (float)s.c[1]));
		}

		/// <summary>
		/// Same pattern as sub(s, r) but for the sum, so r may also alias either operand.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 126, 130, 100, 136
		})]
		public virtual Vector2Df add(Vector2Df v, Vector2Df r)
		{
			bool noTarget = r == null;
			if (noTarget)
			{
				r = new Vector2Df();
			}
			return r.set((float)((float)this.c[0] + (float)v.c[0]), (float)((float)this.c[1] + (float)v.c[1]));
		}

		/// <summary>
		/// Multiplies component by component in place, so (2, 3) with (4, 5) becomes (8, 15); v is
		/// left untouched.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 114, 162, 122, 122
		})]
		public virtual Vector2Df dimMult(Vector2Df v)
		{
			ref float x = ref this.c[0];
			checked
			{
				x *= (float)v.c[0];
				ref float y = ref this.c[1];
				y *= (float)v.c[1];
				return this;
			}
		}

		/// <summary>
		/// Returns a new scaled vector, whereas scale and mulEq change this one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(211)]
		public virtual Vector2Df mul(float f)
		{
			checked
			{
				return new Vector2Df((float)((float)this.c[0] * (float)f), (float)((float)this.c[1] * (float)f));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(73)]
		public virtual Vector2Df add(Vector2Df v)
		{
			return new Vector2Df((float)((float)this.c[0] + (float)v.c[0]), (float)((float)this.c[1] + (float)v.c[1]));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(215)]
		public virtual Vector2Df sub(Vector2Df v)
		{
			return new Vector2Df((float)((float)this.c[0] - (float)v.c[0]), (float)((float)this.c[1] - (float)v.c[1]));
		}

		/// <summary>
		/// Square root of distanceSquared, taken in double by java.lang.Math.sqrt and narrowed back
		/// to float.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(54)]
		public virtual float distance(Vector2Df s)
		{
			return (float)global::java.lang.Math.sqrt((double)this.distanceSquared(s));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(25)]
		public virtual float length()
		{
			return (float)global::java.lang.Math.sqrt((double)this.lengthSquared());
		}

		/// <summary>
		/// Sum of squares without the root, e.g. 25 for (3, 4); length, and through it toLength,
		/// normalize and angle, build on it.
		/// </summary>
		[LineNumberTable(29)]
		public virtual float lengthSquared()
		{
			checked
			{
				return (float)((float)this.c[0] * (float)this.c[0] + (float)this.c[1] * (float)this.c[1]);
			}
		}

		/// <summary>
		/// Zero vector; the methods taking an optional target create one of these when that target
		/// is null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 138, 66, 115
		})]
		public Vector2Df() : this(0f, 0f)
		{
		}

		/// <summary>
		/// Overwrites both coordinates in the existing array and returns this, which lets the
		/// target-taking methods return their target in one expression.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 123, 98, 107, 107
		})]
		public virtual Vector2Df set(float x, float y)
		{
			this.c[0] = (float)x;
			this.c[1] = (float)y;
			return this;
		}

		[LineNumberTable(58)]
		public virtual float distanceSquared(Vector2Df s)
		{
			checked
			{
				return (float)((float)((float)this.c[0] - (float)s.c[0]) * (float)((float)this.c[0] - (float)s.c[0]) + (float)((float)this.c[1] - (float)s.c[1]) * (float)((float)this.c[1] - (float)s.c[1]));
			}
		}

		/// <summary>
		/// Unsigned angle in radians between this and v, from 0 to pi, found as acos of dot divided
		/// by the product of lengths. Rounding can push the ratio just past 1 or -1, so those cases
		/// are pinned to 0 and pi. For (1, 0) and (0, 1) the ratio is 0, giving pi/2. If either
		/// vector has zero length the ratio is NaN, both comparisons fail and acos returns NaN.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 106, 66, 185, 105, 105, 105, 137,
			138
		})]
		public virtual float angle(Vector2Df v)
		{
			float cos = (float)(this.dot(v) / checked((float)(this.length() * v.length())));
			checked
			{
				bool aboveOne = cos > 1f;
				float result;
				if (aboveOne)
				{
					result = 0f;
				}
				else
				{
					bool belowMinusOne = cos < -1f;
					if (belowMinusOne)
					{
						result = 3.1415927f;
					}
					else
					{
						result = (float)global::java.lang.Math.acos((double)cos);
					}
				}
				return result;
			}
		}

		[LineNumberTable(158)]
		public virtual float dot(Vector2Df v)
		{
			checked
			{
				return (float)((float)this.c[0] * (float)v.c[0] + (float)this.c[1] * (float)v.c[1]);
			}
		}

		/// <summary>
		/// Copy made through the copy constructor, so the result has its own array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(207)]
		public virtual Vector2Df vec()
		{
			return new Vector2Df(this);
		}

		/// <summary>
		/// Copies v's values into a new array rather than sharing v's array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 138, 162, 233, 53, 237, 76, 113,
			113
		})]
		public Vector2Df(Vector2Df v)
		{
			this.c = new float[2];
			this.c[0] = v.c[0];
			this.c[1] = v.c[1];
		}

		/// <summary>
		/// Distance to the point (x, y) without building a vector for it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(62)]
		public virtual float distance(float x, float y)
		{
			checked
			{
				return (float)global::java.lang.Math.sqrt((double)((float)((float)this.c[0] - (float)x) * (float)((float)this.c[0] - (float)x) + (float)((float)this.c[1] - (float)y) * (float)((float)this.c[1] - (float)y)));
			}
		}

		/// <summary>
		/// Scales this vector in place and returns it, with the same effect as scale.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 122, 162, 116, 116
		})]
		public virtual Vector2Df mulEq(float f)
		{
			ref float x = ref this.c[0];
			checked
			{
				x *= (float)f;
				ref float y = ref this.c[1];
				y *= (float)f;
				return this;
			}
		}

		/// <summary>
		/// Yields 31 plus Arrays.hashCode of c, matching equals, which also compares c. Because c
		/// is mutable, a vector used as a hash key must not change while it is stored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 120, 130, 100, 99, 114
		})]
		public override int hashCode()
		{
			int prime = 31;
			int result = 1;
			result = prime * result + global::java.util.Arrays.hashCode(this.c);
			return result;
		}

		/// <summary>
		/// Equal only for the exact same runtime type with matching c contents. Arrays.equals on
		/// float arrays compares bit patterns, so NaN equals NaN while 0.0 and -0.0 differ.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 118, 130, 101, 131, 100, 131, 111,
			131, 109, 116, 131
		})]
		public override bool equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}
			if (obj == null)
			{
				return false;
			}
			if (this.GetType() != obj.GetType())
			{
				return false;
			}
			Vector2Df other = (Vector2Df)obj;
			return global::java.util.Arrays.equals(this.c, other.c);
		}

		[LineNumberTable(new byte[]
		{
			159, 112, 98, 116, 116
		})]
		public virtual Vector2Df scale(float s)
		{
			ref float x = ref this.c[0];
			checked
			{
				x *= (float)s;
				ref float y = ref this.c[1];
				y *= (float)s;
				return this;
			}
		}

		/// <summary>
		/// Divides by its own length in place and leaves a zero vector as it is, so the result has
		/// unit length only for nonzero input; (0, 5) becomes (0, 1).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 111, 162, 104, 106, 115, 147
		})]
		public virtual Vector2Df normalize()
		{
			float len = this.length();
			checked
			{
				bool notZero = len != 0f;
				if (notZero)
				{
					ref float x = ref this.c[0];
					x /= len;
					ref float y = ref this.c[1];
					y /= len;
				}
				return this;
			}
		}

		/// <summary>
		/// Takes the angle from angle and signs it by the cross term x*v.y - y*v.x: the angle stays
		/// positive when that term is positive and is negated otherwise. With this (1, 0), v (0, 1)
		/// gives pi/2 and v (0, -1) gives -pi/2. Parallel vectors have a zero term and take the
		/// negated branch, so opposite vectors yield -pi.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 108, 66, 169, 127, 9
		})]
		public virtual float angleSigned(Vector2Df v)
		{
			float angleValue = this.angle(v);
			checked
			{
				float cross = (float)((float)this.c[0] * (float)v.c[1] - (float)this.c[1] * (float)v.c[0]);
				bool positive = cross > 0f;
				float result;
				if (positive)
				{
					result = angleValue;
				}
				else
				{
					result = -angleValue;
				}
				return result;
			}
		}

		/// <summary>
		/// Copies v's values into this vector's own array; the two arrays stay separate.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 102, 130, 113, 113
		})]
		public virtual Vector2Df set(Vector2Df v)
		{
			this.c[0] = v.c[0];
			this.c[1] = v.c[1];
			return this;
		}

		/// <summary>
		/// Turns (x, y) into (-y, x) in place, so (1, 0) becomes (0, 1). x is saved first because
		/// c[0] is overwritten before c[1] needs it.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 100, 66, 106, 114, 106
		})]
		public virtual void perpCW()
		{
			float x = this.c[0];
			this.c[0] = -this.c[1];
			this.c[1] = x;
		}

		/// <summary>
		/// Turns (x, y) into (y, -x) in place, so (1, 0) becomes (0, -1).
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 99, 130, 106, 113, 107
		})]
		public virtual void perpCCW()
		{
			float x = this.c[0];
			this.c[0] = this.c[1];
			this.c[1] = -x;
		}

		/// <summary>
		/// Returns the negation in a new vector when r is null, and otherwise writes it into r,
		/// which may be this.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 97, 66, 100, 155
		})]
		public virtual Vector2Df negate(Vector2Df r)
		{
			checked
			{
				Vector2Df result;
				if (r == null)
				{
					result = new Vector2Df(-this.c[0], -this.c[1]);
				}
				else
				{
					result = r.set(-this.c[0], -this.c[1]);
				}
				return result;
			}
		}

		/// <summary>
		/// Computes the same signed angle as angleSigned, then adds 2*pi when it is negative, so
		/// results fall between 0 and 2*pi. For this (1, 0) and v (0, -1), -pi/2 becomes 3*pi/2.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 96, 162, 137, 127, 9, 111
		})]
		public virtual float angleSignedPositive(Vector2Df v)
		{
			float angleValue = this.angle(v);
			checked
			{
				float cross = (float)((float)this.c[0] * (float)v.c[1] - (float)this.c[1] * (float)v.c[0]);
				bool positive = cross > 0f;
				if (!positive)
				{
					angleValue = -angleValue;
				}
				bool negative = angleValue < 0f;
				float result;
				if (negative)
				{
					result = (float)(6.2831855f + (float)angleValue);
				}
				else
				{
					result = angleValue;
				}
				return result;
			}
		}

		/// <summary>
		/// True when the cross term x*perp.y - y*perp.x is positive, the same test that keeps
		/// angleSigned positive. For (1, 0) and perp (0, 1) it is true, and collinear vectors give
		/// false.
		/// </summary>
		[LineNumberTable(195)]
		public virtual bool toTheLeftOf(Vector2Df perp)
		{
			checked
			{
				return (float)((float)this.c[0] * (float)perp.c[1] - (float)this.c[1] * (float)perp.c[0]) > 0f;
			}
		}

		/// <summary>
		/// Returns a unit-length copy and leaves this unchanged; a zero vector yields a zero copy
		/// through vec instead of being divided by zero.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 93, 162, 104, 105, 159, 0
		})]
		public virtual Vector2Df normalized()
		{
			float len = this.length();
			checked
			{
				Vector2Df result;
				if (len != 0f)
				{
					result = new Vector2Df((float)((float)this.c[0] / len), (float)((float)this.c[1] / len));
				}
				else
				{
					result = this.vec();
				}
				return result;
			}
		}

		/// <summary>
		/// Coordinates x then y; every constructor creates the array with two elements, and because
		/// it is public, outside code may read, write or share it directly.
		/// </summary>
		public float[] c;
	}
}
