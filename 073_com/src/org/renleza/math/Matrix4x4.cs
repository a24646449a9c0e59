/*
 * A 4×4 double matrix stored as sixteen public fields mRC, where the first digit is the row and
 * the second the column. multiply4v treats vectors as columns with w = 1, so m03, m13 and m23 hold
 * the translation. multiply, transpose, rotate, translate and scale change this instance in place.
 * rotate, translate and scale post-multiply a fresh identity-based matrix, so each new step acts
 * on points before the transform already held. Arrays read by the array constructor and
 * setColumnFirst and written by toArrayColumnFirst are column-major.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Runtime;
namespace org.renleza.math
{

	public class Matrix4x4 : java.lang.Object
	{

		/// <summary>
		/// m01 is row 0, column 1, as the sums in multiply4v show.
		/// </summary>
		public double m00;
		public double m01;
		public double m02;
		public double m03;

		public double m10;
		public double m11;
		public double m12;
		public double m13;

		public double m20;
		public double m21;
		public double m22;
		public double m23;

		public double m30;
		public double m31;
		public double m32;
		public double m33;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Matrix4x4(double[] a)
		{
			setRowFirst((double) a[0], (double) a[4], (double) a[8], (double) a[12], (double) a[1], (double) a[5], (double) a[9], (double) a[13], (double) a[2], (double) a[6], (double) a[10], (double) a[14], (double) a[3], (double) a[7], (double) a[11], (double) a[15]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Matrix4x4()
		{

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void set(Matrix4x4 m)
		{
			setRowFirst((double) m.m00, (double) m.m01, (double) m.m02, (double) m.m03, (double) m.m10, (double) m.m11, (double) m.m12, (double) m.m13, (double) m.m20, (double) m.m21, (double) m.m22, (double) m.m23, (double) m.m30, (double) m.m31, (double) m.m32, (double) m.m33);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Vector3Df multiply4v(Vector3Df v, Vector3Df result)
		{
			if (result == null)
			{
				result = new Vector3Df();
			}

			float vx = v.c[0];
			float vy = v.c[1];
			float vz = v.c[2];
			float one = 1;

			result.c[0] = (float) (vx * this.m00 + vy * this.m01 + vz * this.m02 + one * this.m03);
			result.c[1] = (float) (vx * this.m10 + vy * this.m11 + vz * this.m12 + one * this.m13);
			result.c[2] = (float) (vx * this.m20 + vy * this.m21 + vz * this.m22 + one * this.m23);

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Matrix4x4(double a00, double a01, double a02, double a03, double a10, double a11, double a12, double a13, double a20, double a21, double a22, double a23, double a30, double a31, double a32, double a33)
		{
			setRowFirst((double) a00, (double) a01, (double) a02, (double) a03, (double) a10, (double) a11, (double) a12, (double) a13, (double) a20, (double) a21, (double) a22, (double) a23, (double) a30, (double) a31, (double) a32, (double) a33);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Matrix4x4 transpose()
		{
			setRowFirst((double) m00, (double) m10, (double) m20, (double) m30, (double) m01, (double) m11, (double) m21, (double) m31, (double) m02, (double) m12, (double) m22, (double) m32, (double) m03, (double) m13, (double) m23, (double) m33);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void set(Matrix4x4f m)
		{
			setRowFirst((double) m.m00, (double) m.m01, (double) m.m02, (double) m.m03, (double) m.m10, (double) m.m11, (double) m.m12, (double) m.m13, (double) m.m20, (double) m.m21, (double) m.m22, (double) m.m23, (double) m.m30, (double) m.m31, (double) m.m32, (double) m.m33);
		}

		/// <summary>
		/// The arguments come row by row. set, transpose, multiply(Matrix4x4) and the constructors
		/// all write through this method.
		/// </summary>
		public virtual void setRowFirst(double a00, double a01, double a02, double a03, double a10, double a11, double a12, double a13, double a20, double a21, double a22, double a23, double a30, double a31, double a32, double a33)
		{
			this.m00 = (double) a00;
			this.m01 = (double) a01;
			this.m02 = (double) a02;
			this.m03 = (double) a03;

			this.m10 = (double) a10;
			this.m11 = (double) a11;
			this.m12 = (double) a12;
			this.m13 = (double) a13;

			this.m20 = (double) a20;
			this.m21 = (double) a21;
			this.m22 = (double) a22;
			this.m23 = (double) a23;

			this.m30 = (double) a30;
			this.m31 = (double) a31;
			this.m32 = (double) a32;
			this.m33 = (double) a33;
		}

		/// <summary>
		/// The arguments come column by column: a00..a03 fill the first column, so the argument
		/// named aNM lands in field mMN.
		/// </summary>
		public virtual void setColumnFirst(double a00, double a01, double a02, double a03, double a10, double a11, double a12, double a13, double a20, double a21, double a22, double a23, double a30, double a31, double a32, double a33)
		{
			this.m00 = (double) a00;
			this.m10 = (double) a01;
			this.m20 = (double) a02;
			this.m30 = (double) a03;

			this.m01 = (double) a10;
			this.m11 = (double) a11;
			this.m21 = (double) a12;
			this.m31 = (double) a13;

			this.m02 = (double) a20;
			this.m12 = (double) a21;
			this.m22 = (double) a22;
			this.m32 = (double) a23;

			this.m03 = (double) a30;
			this.m13 = (double) a31;
			this.m23 = (double) a32;
			this.m33 = (double) a33;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Matrix4x4 identity()
		{
			return new Matrix4x4((double) 1, 0, 0, 0, 0, (double) 1, 0, 0, 0, 0, (double) 1, 0, 0, 0, 0, (double) 1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Matrix4x4 multiply(Matrix4x4 p)
		{
			setRowFirst(m00 * p.m00 + m01 * p.m10 + m02 * p.m20 + m03 * p.m30, m00 * p.m01 + m01 * p.m11 + m02 * p.m21 + m03 * p.m31, m00 * p.m02 + m01 * p.m12 + m02 * p.m22 + m03 * p.m32, m00 * p.m03 + m01 * p.m13 + m02 * p.m23 + m03 * p.m33, m10 * p.m00 + m11 * p.m10 + m12 * p.m20 + m13 * p.m30, m10 * p.m01 + m11 * p.m11 + m12 * p.m21 + m13 * p.m31, m10 * p.m02 + m11 * p.m12 + m12 * p.m22 + m13 * p.m32, m10 * p.m03 + m11 * p.m13 + m12 * p.m23 + m13 * p.m33, m20 * p.m00 + m21 * p.m10 + m22 * p.m20 + m23 * p.m30, m20 * p.m01 + m21 * p.m11 + m22 * p.m21 + m23 * p.m31, m20 * p.m02 + m21 * p.m12 + m22 * p.m22 + m23 * p.m32, m20 * p.m03 + m21 * p.m13 + m22 * p.m23 + m23 * p.m33, m30 * p.m00 + m31 * p.m10 + m32 * p.m20 + m33 * p.m30, m30 * p.m01 + m31 * p.m11 + m32 * p.m21 + m33 * p.m31, m30 * p.m02 + m31 * p.m12 + m32 * p.m22 + m33 * p.m32, m30 * p.m03 + m31 * p.m13 + m32 * p.m23 + m33 * p.m33);
			return this;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Matrix4x4(Matrix4x4 s)
		{
			this.set(s);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Matrix4x4(Matrix4x4f s)
		{
			this.set(s);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setColumnFirst(double[] ds)
		{
			setColumnFirst((double) ds[0], (double) ds[1], (double) ds[2], (double) ds[3], (double) ds[4], (double) ds[5], (double) ds[6], (double) ds[7], (double) ds[8], (double) ds[9], (double) ds[10], (double) ds[11], (double) ds[12], (double) ds[13], (double) ds[14], (double) ds[15]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void setColumnFirst(float[] ds)
		{
			setColumnFirst((double) ds[0], (double) ds[1], (double) ds[2], (double) ds[3], (double) ds[4], (double) ds[5], (double) ds[6], (double) ds[7], (double) ds[8], (double) ds[9], (double) ds[10], (double) ds[11], (double) ds[12], (double) ds[13], (double) ds[14], (double) ds[15]);
		}

		/// <summary>
		/// Every element is scaled, including row 3 and m33, so the homogeneous row scales too.
		/// </summary>
		public virtual void multiply(double s)
		{
			this.m00 = (double)(this.m00 * (double) s);
			this.m01 = (double)(this.m01 * (double) s);
			this.m02 = (double)(this.m02 * (double) s);
			this.m03 = (double)(this.m03 * (double) s);
			this.m10 = (double)(this.m10 * (double) s);
			this.m11 = (double)(this.m11 * (double) s);
			this.m12 = (double)(this.m12 * (double) s);
			this.m13 = (double)(this.m13 * (double) s);
			this.m20 = (double)(this.m20 * (double) s);
			this.m21 = (double)(this.m21 * (double) s);
			this.m22 = (double)(this.m22 * (double) s);
			this.m23 = (double)(this.m23 * (double) s);
			this.m30 = (double)(this.m30 * (double) s);
			this.m31 = (double)(this.m31 * (double) s);
			this.m32 = (double)(this.m32 * (double) s);
			this.m33 = (double)(this.m33 * (double) s);
		}

		/// <summary>
		/// This is the full four-component product, with w taken from v[3]. All of v is read before
		/// result is written, so the two may be the same array. A null result gets a new double[4].
		/// </summary>
		public virtual double[] multiply(double[] v, double[] result)
		{
			if (result == null)
			{
				result = new double[4];
			}

			double vx = v[0];
			double vy = v[1];
			double vz = v[2];
			double vw = v[3];

			result[0] = (double)(vx * this.m00 + vy * this.m01 + vz * this.m02 + vw * this.m03);
			result[1] = (double)(vx * this.m10 + vy * this.m11 + vz * this.m12 + vw * this.m13);
			result[2] = (double)(vx * this.m20 + vy * this.m21 + vz * this.m22 + vw * this.m23);
			result[3] = (double)(vx * this.m30 + vy * this.m31 + vz * this.m32 + vw * this.m33);

			return result;
		}

		/// <summary>
		/// Products are formed in double, because the fields are double, and narrowed to float per
		/// component.
		/// </summary>
		public virtual float[] multiply(float[] v, float[] result)
		{
			if (result == null)
			{
				result = new float[4];
			}

			float vx = v[0];
			float vy = v[1];
			float vz = v[2];
			float vw = v[3];

			result[0] = (float)(vx * this.m00 + vy * this.m01 + vz * this.m02 + vw * this.m03);
			result[1] = (float)(vx * this.m10 + vy * this.m11 + vz * this.m12 + vw * this.m13);
			result[2] = (float)(vx * this.m20 + vy * this.m21 + vz * this.m22 + vw * this.m23);
			result[3] = (float)(vx * this.m30 + vy * this.m31 + vz * this.m32 + vw * this.m33);

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Vector3D multiply4v(Vector3D v, Vector3D result)
		{
			if (result == null)
			{
				result = new Vector3D();
			}

			double vx = v.c[0];
			double vy = v.c[1];
			double vz = v.c[2];
			double one = 1;

			result.c[0] = (double)(vx * this.m00 + vy * this.m01 + vz * this.m02 + one * this.m03);
			result.c[1] = (double)(vx * this.m10 + vy * this.m11 + vz * this.m12 + one * this.m13);
			result.c[2] = (double)(vx * this.m20 + vy * this.m21 + vz * this.m22 + one * this.m23);

			return result;
		}

		/// <summary>
		/// This is the inverse of the array constructor's layout, so feeding d back in reproduces
		/// the matrix. A null d gets a new double[16].
		/// </summary>
		public virtual double[] toArrayColumnFirst(double[] d)
		{
			if (d == null)
			{
				d = new double[16];
			}

			d[0] = m00;
			d[1] = m10;
			d[2] = m20;
			d[3] = m30;
			d[4] = m01;
			d[5] = m11;
			d[6] = m21;
			d[7] = m31;
			d[8] = m02;
			d[9] = m12;
			d[10] = m22;
			d[11] = m32;
			d[12] = m03;
			d[13] = m13;
			d[14] = m23;
			d[15] = m33;
			return d;
		}

		/// <summary>
		/// Elements are compared exactly. -0.0 equals 0.0, but a NaN element makes a matrix unequal
		/// even to itself. Any object that is not a Matrix4x4, such as a Matrix4x4f, gives false.
		/// </summary>
		public override bool equals(object @object)
		{
			if (@object != null && @object is Matrix4x4)
			{
				Matrix4x4 m = (Matrix4x4) @object;
				return m.m00 != this.m00 || m.m01 != this.m01 || m.m02 != this.m02 || m.m03 != this.m03 || m.m10 != this.m10 || m.m11 != this.m11 || m.m12 != this.m12 || m.m13 != this.m13 || m.m20 != this.m20 || m.m21 != this.m21 || m.m22 != this.m22 || m.m23 != this.m23 || m.m30 != this.m30 || m.m31 != this.m31 || m.m32 != this.m32 || m.m33 != this.m33 ? false : true;
			}
			else
			{
				return false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int hashCode()
		{
			// Each element's bits are folded in row order with a multiplier of 31, starting from
			// 1; -0.0 is taken as 0.0, since equals counts them equal.
			long bits = 1L;
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m00 == 0.0 ? 0.0 : m00);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m01 == 0.0 ? 0.0 : m01);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m02 == 0.0 ? 0.0 : m02);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m03 == 0.0 ? 0.0 : m03);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m10 == 0.0 ? 0.0 : m10);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m11 == 0.0 ? 0.0 : m11);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m12 == 0.0 ? 0.0 : m12);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m13 == 0.0 ? 0.0 : m13);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m20 == 0.0 ? 0.0 : m20);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m21 == 0.0 ? 0.0 : m21);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m22 == 0.0 ? 0.0 : m22);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m23 == 0.0 ? 0.0 : m23);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m30 == 0.0 ? 0.0 : m30);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m31 == 0.0 ? 0.0 : m31);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m32 == 0.0 ? 0.0 : m32);
			bits = 31L * bits + (long) java.lang.Double.doubleToLongBits(m33 == 0.0 ? 0.0 : m33);
			// The high 32 bits are XORed onto the low 32 before truncation. The multiply-add steps
			// wrap on overflow in the default unchecked context.
			return (int)(bits ^ (long)((ulong) bits >> 32));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void rotate(double angle, double x, double y, double z)
		{
			double a = (double) java.lang.Math.cos(angle);
			double b = (double) java.lang.Math.sin(angle);
			// The float literal 1f is promoted to double, so s keeps full double precision.
			double s = (double)(1f / java.lang.Math.sqrt(x * x + y * y + z * z));
			x = (double)(s * x);
			y = (double)(s * y);
			z = (double)(s * z);
			Matrix4x4 r = identity();
			r.m00 = (double)(x * x * (1f - a) + a);
			r.m01 = (double)(x * y * (1f - a) - z * b);
			r.m02 = (double)(x * z * (1f - a) + y * b);

			r.m10 = (double)(y * x * (1f - a) + z * b);
			r.m11 = (double)(y * y * (1f - a) + a);
			r.m12 = (double)(y * z * (1f - a) - x * b);

			r.m20 = (double)(x * z * (1f - a) - y * b);
			r.m21 = (double)(y * z * (1f - a) + x * b);
			r.m22 = (double)(z * z * (1f - a) + a);

			// Post-multiplying means the rotation acts on points before the transform already
			// held.
			multiply(r);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void translate(double tx, double ty, double tz)
		{
			Matrix4x4 t = identity();
			t.m03 = (double)(double) tx;
			t.m13 = (double)(double) ty;
			t.m23 = (double)(double) tz;

			multiply(t);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void scale(double sx, double sy, double sz)
		{
			Matrix4x4 t = identity();
			t.m00 = (double)(double) sx;
			t.m11 = (double)(double) sy;
			t.m22 = (double)(double) sz;

			multiply(t);
		}
	}

}
