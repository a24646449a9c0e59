/*
 * Holds a 4x4 single-precision matrix in sixteen public fields and uses it to build, combine,
 * invert and apply 3D transforms. Most operations overwrite this instance and return it so calls
 * can be chained. Constructors, copies, products, transposes and inverses compute every new entry
 * first and then write all sixteen at once through setRowFirst. translate, rotate and scale build
 * one step in a caller-supplied scratch matrix and post-multiply it into this one. Vectors are
 * treated as columns: output component r is row r of the matrix dotted with the input.
 */
using System;
using System.Runtime.CompilerServices;

namespace org.renleza.math
{
	
public class Matrix4x4f : System.Object
{
	/// <summary>
	/// Entries are named m&lt;row&gt;&lt;column&gt;. m03, m13 and m23 carry translation (see
	/// setTranslate). The bottom row m30..m33 is read only by the full four-component multiply, the
	/// matrix product, determinant, inverse and the whole-matrix operations; the three-component
	/// vector methods ignore it.
	/// </summary>
	public float m00;
	public float m01;
	public float m02;
	public float m03;
	public float m10;
	public float m11;
	public float m12;
	public float m13;
	public float m20;
	public float m21;
	public float m22;
	public float m23;
	public float m30;
	public float m31;
	public float m32;
	public float m33;
	/// <summary>
	/// Transforms a point: w is taken as 1, so the translation column is added. The bottom row is
	/// not applied and no divide by w happens. x, y and z are read into locals before any write, so
	/// result may be the same vector as p. A null result allocates a new vector.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Vector3Df multiply3p(Vector3Df p, Vector3Df result)
	{
		if (result == null)
		{
			result = new Vector3Df();
		}
		float x = p.c[0];
		float y = p.c[1];
		float z = p.c[2];
		float w = 1;
		result.c[0] = (float) (m00 * (float) (x) + m01 * (float) (y) + m02 * (float) (z) + m03 * (float) (w));
		result.c[1] = (float) (m10 * (float) (x) + m11 * (float) (y) + m12 * (float) (z) + m13 * (float) (w));
		result.c[2] = (float) (m20 * (float) (x) + m21 * (float) (y) + m22 * (float) (z) + m23 * (float) (w));
		return result;
	}
	/// <summary>
	/// Transforms a direction: the translation column is left out, as if w were 0. For example,
	/// with setTranslate(5, 0, 0), the direction (1, 0, 0) stays (1, 0, 0). Inputs are copied to
	/// locals first, so result may alias v.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Vector3Df multiply3v(Vector3Df v, Vector3Df result)
	{
		if (result == null)
		{
			result = new Vector3Df();
		}
		float x = v.c[0];
		float y = v.c[1];
		float z = v.c[2];
		result.c[0] = (float) (m00 * (float) (x) + m01 * (float) (y) + m02 * (float) (z));
		result.c[1] = (float) (m10 * (float) (x) + m11 * (float) (y) + m12 * (float) (z));
		result.c[2] = (float) (m20 * (float) (x) + m21 * (float) (y) + m22 * (float) (z));
		return result;
	}
	/// <summary>
	/// Leaves every field at the C# default of 0, so the result is the zero matrix, not the
	/// identity; use identity() or setIdentity() for that.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Matrix4x4f()
	{
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Matrix4x4f(float a00, float a01, float a02, float a03, float a10, float a11, float a12, float a13, float a20, float a21, float a22, float a23, float a30, float a31, float a32, float a33)
	{
		setRowFirst(a00, a01, a02, a03, a10, a11, a12, a13, a20, a21, a22, a23, a30, a31, a32, a33);
	}
	/// <summary>
	/// Reads a column-major array: a[4*c + r] becomes m&lt;r&gt;&lt;c&gt;, so a[12], a[13] and
	/// a[14] land in m03, m13 and m23. This is the layout toArrayColumnFirst writes, so the two
	/// round-trip. The array needs at least 16 elements.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Matrix4x4f(float[] a)
	{
		setRowFirst(a[0], a[4], a[8], a[12], a[1], a[5], a[9], a[13], a[2], a[6], a[10], a[14], a[3], a[7], a[11], a[15]);
	}
	/// <summary>
	/// Replaces this with this × p, in row-by-column order. All sixteen sums are evaluated as
	/// arguments before setRowFirst assigns any field, so p may be this itself. Because p is on the
	/// right, its transform acts on vectors before the existing one does.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Matrix4x4f multiply(Matrix4x4f p)
	{
		setRowFirst(m00 * (float) (p.m00) + m01 * (float) (p.m10) + m02 * (float) (p.m20) + m03 * (float) (p.m30), m00 * (float) (p.m01) + m01 * (float) (p.m11) + m02 * (float) (p.m21) + m03 * (float) (p.m31), m00 * (float) (p.m02) + m01 * (float) (p.m12) + m02 * (float) (p.m22) + m03 * (float) (p.m32), m00 * (float) (p.m03) + m01 * (float) (p.m13) + m02 * (float) (p.m23) + m03 * (float) (p.m33), m10 * (float) (p.m00) + m11 * (float) (p.m10) + m12 * (float) (p.m20) + m13 * (float) (p.m30), m10 * (float) (p.m01) + m11 * (float) (p.m11) + m12 * (float) (p.m21) + m13 * (float) (p.m31), m10 * (float) (p.m02) + m11 * (float) (p.m12) + m12 * (float) (p.m22) + m13 * (float) (p.m32), m10 * (float) (p.m03) + m11 * (float) (p.m13) + m12 * (float) (p.m23) + m13 * (float) (p.m33), m20 * (float) (p.m00) + m21 * (float) (p.m10) + m22 * (float) (p.m20) + m23 * (float) (p.m30), m20 * (float) (p.m01) + m21 * (float) (p.m11) + m22 * (float) (p.m21) + m23 * (float) (p.m31), m20 * (float) (p.m02) + m21 * (float) (p.m12) + m22 * (float) (p.m22) + m23 * (float) (p.m32), m20 * (float) (p.m03) + m21 * (float) (p.m13) + m22 * (float) (p.m23) + m23 * (float) (p.m33), m30 * (float) (p.m00) + m31 * (float) (p.m10) + m32 * (float) (p.m20) + m33 * (float) (p.m30), m30 * (float) (p.m01) + m31 * (float) (p.m11) + m32 * (float) (p.m21) + m33 * (float) (p.m31), m30 * (float) (p.m02) + m31 * (float) (p.m12) + m32 * (float) (p.m22) + m33 * (float) (p.m32), m30 * (float) (p.m03) + m31 * (float) (p.m13) + m32 * (float) (p.m23) + m33 * (float) (p.m33));
		return this;
	}
	/// <summary>
	/// Writes column-major order, d[4*c + r] = m&lt;r&gt;&lt;c&gt;. For example, d[1] is m10 and
	/// d[12] is m03. A null d allocates 16 floats; a supplied array must hold at least 16.
	/// </summary>
	public virtual float[] toArrayColumnFirst(float[] d)
	{
		if (d == null)
		{
			d = new float[16];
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
	/// Discards the previous contents by starting from the identity, then places the offsets in the
	/// translation column.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Matrix4x4f setTranslate(float tx, float ty, float tz)
	{
		setIdentity();
		m03 = (float) tx;
		m13 = (float) ty;
		m23 = (float) tz;
		return this;
	}
	/// <summary>
	/// Wraps the four-element array from getRow in a new vector; what Vector3Df keeps from it
	/// depends on that constructor.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Vector3Df getRowVec(int index)
	{
		Vector3Df.uk();
		return new Vector3Df(getRow(index));
	}
	/// <summary>
	/// Builds a rotation by angle radians about the axis (x, y, z) using the axis-angle formula,
	/// computed in double and narrowed to float. The axis is first scaled to unit length, so its
	/// magnitude does not matter, but it must be nonzero. Worked case: angle π/2 about (0, 0, 1)
	/// gives m00 = m11 ≈ 0, m01 = -1 and m10 = 1, which maps the x axis onto the y axis.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Matrix4x4f setRotate(double angle, double x, double y, double z)
	{
		double cos = (double) global::System.Math.Cos((double) angle);
		double sin = (double) global::System.Math.Sin((double) angle);
		double invLength = (double) (1 / global::System.Math.Sqrt(x * x + y * y + z * z));
		x = (double) (invLength * x);
		y = (double) (invLength * y);
		z = (double) (invLength * z);
		// The upper-left 3x3 block is overwritten below; setIdentity supplies the zero translation
		// column, the zero bottom row and m33 = 1.
		setIdentity();
		m00 = (float) (x * x * (1 - cos) + cos);
		m01 = (float) (x * y * (1 - cos) - z * sin);
		m02 = (float) (x * z * (1 - cos) + y * sin);
		m10 = (float) (y * x * (1 - cos) + z * sin);
		m11 = (float) (y * y * (1 - cos) + cos);
		m12 = (float) (y * z * (1 - cos) - x * sin);
		m20 = (float) (x * z * (1 - cos) - y * sin);
		m21 = (float) (y * z * (1 - cos) + x * sin);
		m22 = (float) (z * z * (1 - cos) + cos);
		return this;
	}
	/// <summary>
	/// Writes the inverse into m, or into a new matrix when m is null, and leaves this unchanged.
	/// It computes cofactor expressions of this matrix into m and then divides all entries by the
	/// determinant. Passing this as m would overwrite the source entries partway through the
	/// expressions.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Matrix4x4f createInverse(Matrix4x4f m)
	{
		if (m == null)
		{
			m = new Matrix4x4f();
		}
		float det = determinant();
		// float.Epsilon is the smallest positive float, so only a determinant of zero, or one that
		// has underflowed to a subnormal, is rejected. Nearly singular matrices still invert, with
		// large entries.
		if (global::System.Math.Abs((float) det) <= float.Epsilon)
		{
			global::System.String message = new System.Text.StringBuilder().Append("Matrix4 cannot be inverted. Determinant: ").Append((object) det).Append("\n").Append((object) this.ToString()).ToString();

			throw new System.Exception(message);
		}
		m.setRowFirst(m11 * (float) (m22 * m33 - m23 * m32) + m12 * (float) (m23 * m31 - m21 * m33) + m13 * (float) (m21 * m32 - m22 * m31), m21 * (float) (m02 * m33 - m03 * m32) + m22 * (float) (m03 * m31 - m01 * m33) + m23 * (float) (m01 * m32 - m02 * m31), m31 * (float) (m02 * m13 - m03 * m12) + m32 * (float) (m03 * m11 - m01 * m13) + m33 * (float) (m01 * m12 - m02 * m11), m01 * (float) (m13 * m22 - m12 * m23) + m02 * (float) (m11 * m23 - m13 * m21) + m03 * (float) (m12 * m21 - m11 * m22), m12 * (float) (m20 * m33 - m23 * m30) + m13 * (float) (m22 * m30 - m20 * m32) + m10 * (float) (m23 * m32 - m22 * m33), m22 * (float) (m00 * m33 - m03 * m30) + m23 * (float) (m02 * m30 - m00 * m32) + m20 * (float) (m03 * m32 - m02 * m33), m32 * (float) (m00 * m13 - m03 * m10) + m33 * (float) (m02 * m10 - m00 * m12) + m30 * (float) (m03 * m12 - m02 * m13), m02 * (float) (m13 * m20 - m10 * m23) + m03 * (float) (m10 * m22 - m12 * m20) + m00 * (float) (m12 * m23 - m13 * m22), m13 * (float) (m20 * m31 - m21 * m30) + m10 * (float) (m21 * m33 - m23 * m31) + m11 * (float) (m23 * m30 - m20 * m33), m23 * (float) (m00 * m31 - m01 * m30) + m20 * (float) (m01 * m33 - m03 * m31) + m21 * (float) (m03 * m30 - m00 * m33), m33 * (float) (m00 * m11 - m01 * m10) + m30 * (float) (m01 * m13 - m03 * m11) + m31 * (float) (m03 * m10 - m00 * m13), m03 * (float) (m11 * m20 - m10 * m21) + m00 * (float) (m13 * m21 - m11 * m23) + m01 * (float) (m10 * m23 - m13 * m20), m10 * (float) (m22 * m31 - m21 * m32) + m11 * (float) (m20 * m32 - m22 * m30) + m12 * (float) (m21 * m30 - m20 * m31), m20 * (float) (m02 * m31 - m01 * m32) + m21 * (float) (m00 * m32 - m02 * m30) + m22 * (float) (m01 * m30 - m00 * m31), m30 * (float) (m02 * m11 - m01 * m12) + m31 * (float) (m00 * m12 - m02 * m10) + m32 * (float) (m01 * m10 - m00 * m11), m00 * (float) (m11 * m22 - m12 * m21) + m01 * (float) (m12 * m20 - m10 * m22) + m02 * (float) (m10 * m21 - m11 * m20));
		// normalize divides every entry by det. The zero case was already rejected above.
		m.normalize(det);
		return m;
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static Matrix4x4f identity()
	{
		Matrix4x4f matrix = new Matrix4x4f();
		matrix.setIdentity();
		return matrix;
	}
	/// <summary>
	/// tmp is overwritten with the translation and then right-multiplied into this. This returns
	/// void, unlike rotate.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void translate(float tx, float ty, float tz, Matrix4x4f tmp)
	{
		multiply(tmp.setTranslate(tx, ty, tz));
	}
	/// <summary>
	/// tmp is clobbered by setRotate. The rotation is applied on the right, so it acts in this
	/// matrix's local frame.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Matrix4x4f rotate(double angle, double x, double y, double z, Matrix4x4f tmp)
	{
		return multiply(tmp.setRotate(angle, x, y, z));
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void scale(float sx, float sy, float sz, Matrix4x4f tmp)
	{
		multiply(tmp.setScale(sx, sy, sz));
	}
	/// <summary>
	/// Same point transform as multiply3p, but on float arrays: v needs three elements, and a null
	/// result allocates three floats.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual float[] multiply3(float[] v, float[] result)
	{
		if (result == null)
		{
			result = new float[3];
		}
		float x = v[0];
		float y = v[1];
		float z = v[2];
		float w = 1;
		result[0] = (float) (m00 * (float) (x) + m01 * (float) (y) + m02 * (float) (z) + m03 * (float) (w));
		result[1] = (float) (m10 * (float) (x) + m11 * (float) (y) + m12 * (float) (z) + m13 * (float) (w));
		result[2] = (float) (m20 * (float) (x) + m21 * (float) (y) + m22 * (float) (z) + m23 * (float) (w));
		return result;
	}
	/// <summary>
	/// Computes exactly what multiply3p does: w is 1, the bottom row is skipped, and there is no
	/// divide by w.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Vector3Df multiply4v(Vector3Df v, Vector3Df result)
	{
		if (result == null)
		{
			result = new Vector3Df();
		}
		float x = v.c[0];
		float y = v.c[1];
		float z = v.c[2];
		float w = 1;
		result.c[0] = (float) (m00 * (float) (x) + m01 * (float) (y) + m02 * (float) (z) + m03 * (float) (w));
		result.c[1] = (float) (m10 * (float) (x) + m11 * (float) (y) + m12 * (float) (z) + m13 * (float) (w));
		result.c[2] = (float) (m20 * (float) (x) + m21 * (float) (y) + m22 * (float) (z) + m23 * (float) (w));
		return result;
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void set(Matrix4x4f m)
	{
		setRowFirst(m.m00, m.m01, m.m02, m.m03, m.m10, m.m11, m.m12, m.m13, m.m20, m.m21, m.m22, m.m23, m.m30, m.m31, m.m32, m.m33);
	}
	/// <summary>
	/// Swaps rows and columns in place. Every argument is read from the old fields before
	/// setRowFirst writes, so no temporary copy is needed.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Matrix4x4f transpose()
	{
		setRowFirst(m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33);
		return this;
	}
	/// <summary>
	/// Writes all sixteen fields, so nothing from the previous contents survives.
	/// </summary>
	public virtual void setIdentity()
	{
		m00 = 1;
		m01 = 0;
		m02 = 0;
		m03 = 0;
		m10 = 0;
		m11 = 1;
		m12 = 0;
		m13 = 0;
		m20 = 0;
		m21 = 0;
		m22 = 1;
		m23 = 0;
		m30 = 0;
		m31 = 0;
		m32 = 0;
		m33 = 1;
	}
	/// <summary>
	/// Builds a pure rotation from three angles in radians; see setToEulerAngles for the order.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Matrix4x4f(float alpha, float beta, float gamma)
	{
		setToEulerAngles(alpha, beta, gamma);
	}
	/// <summary>
	/// Copies the sixteen entries one to one, narrowing each with a float cast.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void set(Matrix4x4 m)
	{
		setRowFirst((float) m.m00, (float) m.m01, (float) m.m02, (float) m.m03, (float) m.m10, (float) m.m11, (float) m.m12, (float) m.m13, (float) m.m20, (float) m.m21, (float) m.m22, (float) m.m23, (float) m.m30, (float) m.m31, (float) m.m32, (float) m.m33);
	}
	/// <summary>
	/// Arguments are given in row order: the first four fill row 0, m00 to m03.
	/// </summary>
	public virtual void setRowFirst(float a00, float a01, float a02, float a03, float a10, float a11, float a12, float a13, float a20, float a21, float a22, float a23, float a30, float a31, float a32, float a33)
	{
		m00 = (float) a00;
		m01 = (float) a01;
		m02 = (float) a02;
		m03 = (float) a03;
		m10 = (float) a10;
		m11 = (float) a11;
		m12 = (float) a12;
		m13 = (float) a13;
		m20 = (float) a20;
		m21 = (float) a21;
		m22 = (float) a22;
		m23 = (float) a23;
		m30 = (float) a30;
		m31 = (float) a31;
		m32 = (float) a32;
		m33 = (float) a33;
	}
	/// <summary>
	/// The result equals Rz(g)·Ry(b)·Rx(a), so a vector is rotated about x by a first, then about y
	/// by b, then about z by g. Check with a = b = 0 and g = θ: m00 = cosθ, m01 = -sinθ, m10 = sinθ
	/// and m11 = cosθ. Translation and the bottom row are reset to those of the identity.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void setToEulerAngles(float a, float b, float g)
	{
		double sinA = (double) global::System.Math.Sin((double) (a));
		double cosA = (double) global::System.Math.Cos((double) (a));
		double sinB = (double) global::System.Math.Sin((double) (b));
		double cosB = (double) global::System.Math.Cos((double) (b));
		double sinG = (double) global::System.Math.Sin((double) (g));
		double cosG = (double) global::System.Math.Cos((double) (g));
		m00 = (float) (cosB * cosG);
		m01 = (float) (sinA * sinB * cosG - cosA * sinG);
		m02 = (float) (sinA * sinG + cosA * sinB * cosG);
		m03 = 0;
		m10 = (float) (cosB * sinG);
		m11 = (float) (cosA * cosG + sinA * sinB * sinG);
		m12 = (float) (cosA * sinB * sinG - sinA * cosG);
		m13 = 0;
		m20 = (float) (-sinB);
		m21 = (float) (sinA * cosB);
		m22 = (float) (cosA * cosB);
		m23 = 0;
		m30 = 0;
		m31 = 0;
		m32 = 0;
		m33 = 1;
	}
	/// <summary>
	/// Expands by pairing each 2x2 minor from rows 0–1 with its complementary minor from rows 2–3,
	/// using six products with alternating signs. For the identity, only the first product,
	/// (1·1)·(1·1) = 1, is nonzero.
	/// </summary>
	public virtual float determinant()
	{	
		return (float) ((m00 * m11 - m01 * m10) * (m22 * m33 - m23 * m32) - (m00 * m12 - m02 * m10) * (m21 * m33 - m23 * m31) + (m00 * m13 - m03 * m10) * (m21 * m32 - m22 * m31) + (m01 * m12 - m02 * m11) * (m20 * m33 - m23 * m30) - (m01 * m13 - m03 * m11) * (m20 * m32 - m22 * m30) + (m02 * m13 - m03 * m12) * (m20 * m31 - m21 * m30));
	}
	/// <summary>
	/// Prints four lines in row order, with each entry passed through s, so round-off noise such as
	/// cos(π/2) ≈ -4.4e-8 shows as 0.
	/// </summary>
	public override global::System.String ToString()
	{
		return new System.Text.StringBuilder().Append(s(m00) + ", " + s(m01) + ", " + s(m02) + ", " + s(m03) + "\n").Append(s(m10) + ", " + s(m11) + ", " + s(m12) + ", " + s(m13) + "\n").Append(s(m20) + ", " + s(m21) + ", " + s(m22) + ", " + s(m23) + "\n").Append(s(m30) + ", " + s(m31) + ", " + s(m32) + ", " + s(m33) + "\n").ToString();
	}
	/// <summary>
	/// Divides every entry, m33 included, by d. A d of 0 gives infinities or NaN.
	/// </summary>
	public virtual void normalize(float d)
	{
		m00 = (float) (m00 / (float) d);
		m01 = (float) (m01 / (float) d);
		m02 = (float) (m02 / (float) d);
		m03 = (float) (m03 / (float) d);
		m10 = (float) (m10 / (float) d);
		m11 = (float) (m11 / (float) d);
		m12 = (float) (m12 / (float) d);
		m13 = (float) (m13 / (float) d);
		m20 = (float) (m20 / (float) d);
		m21 = (float) (m21 / (float) d);
		m22 = (float) (m22 / (float) d);
		m23 = (float) (m23 / (float) d);
		m30 = (float) (m30 / (float) d);
		m31 = (float) (m31 / (float) d);
		m32 = (float) (m32 / (float) d);
		m33 = (float) (m33 / (float) d);
	}
	/// <summary>
	/// Returns 0 for any magnitude below 1e-7, otherwise v unchanged. It is used only for display
	/// in ToString.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static float s(float v)
	{
		return global::System.Math.Abs((float) v) < 1.0e-007?0:v;
	}
	/// <summary>
	/// Resets to the identity first, so any earlier rotation or translation is lost; only the
	/// diagonal is set.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual Matrix4x4f setScale(float sx, float sy, float sz)
	{
		setIdentity();
		m00 = (float) sx;
		m11 = (float) sy;
		m22 = (float) sz;
		return this;
	}
	/// <summary>
	/// Copies the entries m0i, m1i, m2i and m3i, which is column index of the
	/// m&lt;row&gt;&lt;column&gt; naming. For example, index 3 returns the translation column. An
	/// index outside 0–3 returns four zeros.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual float[] getRow(int index)
	{
		float[] row = new float[4];
		if (index == 0)
		{
			row[0] = m00;
			row[1] = m10;
			row[2] = m20;
			row[3] = m30;
		}
		else
		{
			if (index == 1)
			{
				row[0] = m01;
				row[1] = m11;
				row[2] = m21;
				row[3] = m31;
			}
			else
			{
				if (index == 2)
				{
					row[0] = m02;
					row[1] = m12;
					row[2] = m22;
					row[3] = m32;
				}
				else
				{
					if (index == 3)
					{
						row[0] = m03;
						row[1] = m13;
						row[2] = m23;
						row[3] = m33;
					}
				}
			}
		}
		return row;
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Matrix4x4f(Matrix4x4f s)
	{
		set(s);
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Matrix4x4f(Matrix4x4 s)
	{
		set(s);
	}
	/// <summary>
	/// Reads row-major jagged input: a[r][c] becomes m&lt;r&gt;&lt;c&gt;. It needs four rows of at
	/// least four elements each.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Matrix4x4f(float[][] a)
	{
		setRowFirst(a[0][0], a[0][1], a[0][2], a[0][3], a[1][0], a[1][1], a[1][2], a[1][3], a[2][0], a[2][1], a[2][2], a[2][3], a[3][0], a[3][1], a[3][2], a[3][3]);
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Matrix4x4f(double[][] a)
	{
		setRowFirst((float) a[0][0], (float) a[0][1], (float) a[0][2], (float) a[0][3], (float) a[1][0], (float) a[1][1], (float) a[1][2], (float) a[1][3], (float) a[2][0], (float) a[2][1], (float) a[2][2], (float) a[2][3], (float) a[3][0], (float) a[3][1], (float) a[3][2], (float) a[3][3]);
	}
	/// <summary>
	/// Scales all sixteen entries, including m33, unlike setScale, which affects only the diagonal
	/// of a fresh identity.
	/// </summary>
	public virtual void multiply(float s)
	{
		m00 = (float) (m00 * (float) s);
		m01 = (float) (m01 * (float) s);
		m02 = (float) (m02 * (float) s);
		m03 = (float) (m03 * (float) s);
		m10 = (float) (m10 * (float) s);
		m11 = (float) (m11 * (float) s);
		m12 = (float) (m12 * (float) s);
		m13 = (float) (m13 * (float) s);
		m20 = (float) (m20 * (float) s);
		m21 = (float) (m21 * (float) s);
		m22 = (float) (m22 * (float) s);
		m23 = (float) (m23 * (float) s);
		m30 = (float) (m30 * (float) s);
		m31 = (float) (m31 * (float) s);
		m32 = (float) (m32 * (float) s);
		m33 = (float) (m33 * (float) s);
	}
	/// <summary>
	/// Full 4-component product that uses the bottom row and the input w. It does no divide by w.
	/// Inputs are copied to locals first, so result may be v itself.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual float[] multiply(float[] v, float[] result)
	{
		if (result == null)
		{
			result = new float[4];
		}
		float x = v[0];
		float y = v[1];
		float z = v[2];
		float w = v[3];
		result[0] = (float) (m00 * (float) (x) + m01 * (float) (y) + m02 * (float) (z) + m03 * (float) (w));
		result[1] = (float) (m10 * (float) (x) + m11 * (float) (y) + m12 * (float) (z) + m13 * (float) (w));
		result[2] = (float) (m20 * (float) (x) + m21 * (float) (y) + m22 * (float) (z) + m23 * (float) (w));
		result[3] = (float) (m30 * (float) (x) + m31 * (float) (y) + m32 * (float) (z) + m33 * (float) (w));
		return result;
	}
	/// <summary>
	/// Same as multiply3 but with the point passed as separate coordinates; w is fixed at 1.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual float[] multiply3(float x, float y, float z, float[] result)
	{
		if (result == null)
		{
			result = new float[3];
		}
		float w = 1;
		result[0] = (float) (m00 * (float) (x) + m01 * (float) (y) + m02 * (float) (z) + m03 * (float) (w));
		result[1] = (float) (m10 * (float) (x) + m11 * (float) (y) + m12 * (float) (z) + m13 * (float) (w));
		result[2] = (float) (m20 * (float) (x) + m21 * (float) (y) + m22 * (float) (z) + m23 * (float) (w));
		return result;
	}
	/// <summary>
	/// Compares all sixteen entries with exact float equality, so -0 equals 0 but any NaN entry
	/// makes the matrices unequal, even to themselves. Objects of other types, including
	/// subclasses' siblings, are not equal.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool Equals(System.Object @object)
	{
		if (@object != null && @object is Matrix4x4f)
		{
			Matrix4x4f other = (Matrix4x4f) @object;
			return (!(other.m00 == m00 && other.m01 == m01 && other.m02 == m02 && other.m03 == m03 && other.m10 == m10 && other.m11 == m11 && other.m12 == m12 && other.m13 == m13 && other.m20 == m20 && other.m21 == m21 && other.m22 == m22 && other.m23 == m23 && other.m30 == m30 && other.m31 == m31 && other.m32 == m32 && other.m33 == m33)?0:1) != 0;
		}
		return false;
	}
	/// <summary>
	/// Mixes the bits of only columns 0 and 2, with -0 taken as 0. Matrices differing only in columns 1 or 3 hash
	/// alike, which is still consistent with Equals. Overflow wraps silently in the default
	/// unchecked context.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public override int GetHashCode()
	{
		int hash = 1;
		hash = 15 * hash + global::System.BitConverter.ToInt32(BitConverter.GetBytes(m00 == 0 ? 0f : m00), 0);
		hash = 15 * hash + global::System.BitConverter.ToInt32(BitConverter.GetBytes(m02 == 0 ? 0f : m02), 0);
		hash = 15 * hash + global::System.BitConverter.ToInt32(BitConverter.GetBytes(m10 == 0 ? 0f : m10), 0);
		hash = 15 * hash + global::System.BitConverter.ToInt32(BitConverter.GetBytes(m12 == 0 ? 0f : m12), 0);
		hash = 15 * hash + global::System.BitConverter.ToInt32(BitConverter.GetBytes(m20 == 0 ? 0f : m20), 0);
		hash = 15 * hash + global::System.BitConverter.ToInt32(BitConverter.GetBytes(m22 == 0 ? 0f : m22), 0);
		hash = 15 * hash + global::System.BitConverter.ToInt32(BitConverter.GetBytes(m30 == 0 ? 0f : m30), 0);
		hash = 15 * hash + global::System.BitConverter.ToInt32(BitConverter.GetBytes(m32 == 0 ? 0f : m32), 0);
		return hash;
	}
}
}
