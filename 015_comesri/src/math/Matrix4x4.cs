using System;

namespace com.esri.math
{
	/// <summary>
	/// <para>Represents a 4x4 matrix using doubles.
	/// </para>
	/// </summary>
	internal sealed class Matrix4x4
	{
		/// <summary>
		/// Constructs a <c>Matrix4x4</c>, the member variables are not guaranteed to be in any initial state. </summary>
		internal Matrix4x4()
		{
		}
				
		/// <summary>
		/// Constructs a copy of the given array of matrix elements. </summary>
		/// <param name="a"> the components in column first order </param>
		internal Matrix4x4(double[] a)
		{
			// a holds column-first data, so element (row r, column c) comes from a[4*c + r]. For
			// example, m01 = a[4] and m10 = a[1]. a needs at least 16 elements.
			SetRowFirst(a[0], a[4], a[8], a[12], a[1], a[5], a[9], a[13], a[2], a[6], a[10], a[14], a[3], a[7], a[11],a[15]);
		}
		
		/// <summary>
		/// Constructs a <c>Matrix4x4</c> setting all elements(the member variables are row first). </summary>
		internal Matrix4x4(double a00, double a01, double a02, double a03, double a10, double a11, double a12, double a13, double a20, double a21, double a22, double a23, double a30, double a31, double a32, double a33)
		{
			SetRowFirst(a00, a01, a02, a03, a10, a11, a12, a13, a20, a21, a22, a23, a30, a31, a32, a33);
		}

		//										row first
		//										=========
		internal double m00;
		internal double m01;
		internal double m02;
		internal double m03;
		internal double m10;
		internal double m11;
		internal double m12;
		internal double m13;
		internal double m20;
		internal double m21;
		internal double m22;
		internal double m23;
		internal double m30;
		internal double m31;
		internal double m32;
		internal double m33;

		/// <summary>
		/// Sets this <c>Matrix4x4</c> to the data given. </summary>
		/// <param name="a00"> row 1, col 1 </param>
		/// <param name="a01"> row 1, col 2 </param>
		/// <param name="a02"> row 1, col 3 </param>
		/// <param name="a03"> row 1, col 4 </param>
		/// <param name="a10"> row 2, col 1 </param>
		/// <param name="a11"> row 2, col 2 </param>
		/// <param name="a12"> row 2, col 3 </param>
		/// <param name="a13"> row 2, col 4 </param>
		/// <param name="a20"> row 3, col 1 </param>
		/// <param name="a21"> row 3, col 2 </param>
		/// <param name="a22"> row 3, col 3 </param>
		/// <param name="a23"> row 3, col 4 </param>
		/// <param name="a30"> row 4, col 1 </param>
		/// <param name="a31"> row 4, col 2 </param>
		/// <param name="a32"> row 4, col 3 </param>
		/// <param name="a33"> row 4, col 4 </param>
		internal void SetRowFirst(double a00, double a01, double a02, double a03, double a10, double a11, double a12,
								  double a13, double a20, double a21, double a22, double a23, double a30, double a31, double a32, double a33)
		{
			m00 = a00;
			m01 = a01;
			m02 = a02;
			m03 = a03;
			m10 = a10;
			m11 = a11;
			m12 = a12;
			m13 = a13;
			m20 = a20;
			m21 = a21;
			m22 = a22;
			m23 = a23;
			m30 = a30;
			m31 = a31;
			m32 = a32;
			m33 = a33;
		}

		/// <summary>
		/// Sets this <c>Matrix4x4</c> to the values of the given <c>Matrix4x4</c>.
		///  </summary>
		/// <param name="m">the matrix</param>
		internal void Set(Matrix4x4 m)
		{
			// Passing this is harmless, because every value is read into an argument before any
			// field is written.
			SetRowFirst(m.m00, m.m01, m.m02, m.m03, m.m10, m.m11, m.m12, m.m13, m.m20, m.m21, m.m22, m.m23, m.m30, m.m31,m.m32, m.m33);
		}

		/// <summary>
		/// Constructs a new identity <c>Matrix4x4</c>. </summary>
		internal static Matrix4x4 Identity()
		{
			// A default-constructed instance holds all zeros, as C# zero-initializes fields, so
			// use this when an identity start is needed.
			return new Matrix4x4(1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 0.0, 1.0);
		}

		/// <summary>
		/// Multiplies a <c>double</c> 4 element vector by this <c>Matrix4x4</c>.
		/// <para>
		/// The format of the matrix is as follows:<br/>
		/// <c><br/>
		/// [ m00 m01 m02 m03 ]<br/>
		/// [ m10 m11 m12 m13 ]<br/>
		/// [ m20 m21 m22 m23 ]<br/>
		/// [ m30 m31 m32 m33 ]<br/>
		/// | v[0] |~| v[1] |~| v[2] |~| v[3] |<br/>
		/// </c><br/>
		/// </para> </summary>
		/// <param name="v"> the vector
		/// </param>
		/// <returns> result, the result of the multiplication
		///  </returns>
		internal double[] Multiply(double[] v, double[] result)
		{
			// result may be the same array as v, since all four inputs are copied to locals before
			// any element is written. Both arrays need at least four elements.
			if (result == null)
				result = new double[4];
			double v0 = v[0], v1 = v[1], v2 = v[2], v3 = v[3];
			result[0] = v0*m00 + v1*m01 + v2*m02 + v3*m03;
			result[1] = v0*m10 + v1*m11 + v2*m12 + v3*m13;
			result[2] = v0*m20 + v1*m21 + v2*m22 + v3*m23;
			result[3] = v0*m30 + v1*m31 + v2*m32 + v3*m33;
			return result;
		}
				
		/// <summary>
		/// Multiplies a vector (w=1) by the matrix represented by this object.
		/// <para>
		/// The format of the matrix is as follows:<br/>
		/// <c><br/>
		/// [ m00 m01 m02 m03 ]<br/>
		/// [ m10 m11 m12 m13 ]<br/>
		/// [ m20 m21 m22 m23 ]<br/>
		/// [ m30 m31 m32 m33 ]<br/>
		/// | v[0] |~| v[1] |~| v[2] |~| 1.0  |<br/>
		/// </c><br/>
		/// </para> </summary>
		/// <param name="v">
		///        the vector to multiply  </param>
		/// <param name="result">
		///        where an optional result <c>Vector3D</c> may be placed and 
		///         returned, or null   </param>
		/// <returns>
		///        the result                 </returns>
		internal Vector3D Multiply4v(Vector3D v, Vector3D result)
		{
			if (result == null)
				result = new Vector3D();
			// w is fixed at 1, so column 3 (m03, m13, m23) is added as a translation. Row 3 is
			// never used and no division by w takes place. Because the inputs are copied to locals
			// first, result may be v.
			double v0 = v.c[0], v1 = v.c[1], v2 = v.c[2], v3 = 1;
			result.c[0] = v0*m00 + v1*m01 + v2*m02 + v3*m03;
			result.c[1] = v0*m10 + v1*m11 + v2*m12 + v3*m13;
			result.c[2] = v0*m20 + v1*m21 + v2*m22 + v3*m23;
			return result;
		}

		/// <summary>
		/// Multiplies a vector (w=1) by the matrix represented by this object.
		/// <para>
		/// The format of the matrix is as follows:<br/>
		/// <c><br/>
		/// [ m00 m01 m02 m03 ]<br/>
		/// [ m10 m11 m12 m13 ]<br/>
		/// [ m20 m21 m22 m23 ]<br/>
		/// [ m30 m31 m32 m33 ]<br/>
		/// | v[0] |~| v[1] |~| v[2] |~| 1.0  |<br/>
		/// </c><br/>
		/// </para> </summary>
		/// <param name="v">
		///        the vector to multiply ignoring the w </param>
		/// <param name="result">
		///        where an optional result <c>Vector3Df</c> may be placed and 
		///         returned, or null       </param>
		/// <returns>
		///        the result                     </returns>
		internal Vector3Df Multiply4v(Vector3Df v, Vector3Df result)
		{
			if (result == null)
				result = new Vector3Df();
			// The products are formed in double because the fields are double, and then each sum
			// is rounded to float.
			float v0 = v.c[0], v1 = v.c[1], v2 = v.c[2], v3 = 1f;
			result.c[0] = (float)(v0*m00 + v1*m01 + v2*m02 + v3*m03);
			result.c[1] = (float)(v0*m10 + v1*m11 + v2*m12 + v3*m13);
			result.c[2] = (float)(v0*m20 + v1*m21 + v2*m22 + v3*m23);
			return result;
		}

		/// <summary>
		/// Transposes the <c>Matrix4x4</c> represented by this object.<br/>
		/// [ m00 m01 m02 m03 ]<br/>
		/// [ m10 m11 m12 m13 ]<br/>
		/// [ m20 m21 m22 m23 ]<br/>
		/// [ m30 m31 m32 m33 ]<br/> </summary>
		/// <returns> this matrix, after transposal            </returns>
		internal Matrix4x4 Transpose()
		{
			// Transposes in place without a temporary, because C# evaluates every argument before
			// SetRowFirst assigns any field. Returns this so calls can be chained.
			SetRowFirst(m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33);
			return this;
		}

		public override int GetHashCode()
		{
			// Hashes only columns 0 and 2 of each row. This stays consistent with Equals, which
			// compares all sixteen elements, and int overflow wraps in the default unchecked
			// context.
			int elf = 1;
			elf = 15 * elf + m00.GetHashCode();
			elf = 15 * elf + m02.GetHashCode();
			elf = 15 * elf + m10.GetHashCode();
			elf = 15 * elf + m12.GetHashCode();
			elf = 15 * elf + m20.GetHashCode();
			elf = 15 * elf + m22.GetHashCode();
			elf = 15 * elf + m30.GetHashCode();
			elf = 15 * elf + m32.GetHashCode();
			return elf;
		}


		public override bool Equals(object other)
		{
			// other as Matrix4x4 yields null for null or for any other type, so both cases return
			// false.
			Matrix4x4 eq = other as Matrix4x4;
			if (eq != null)
			{
				// Elements are compared exactly, with no tolerance. A NaN element makes a matrix
				// unequal even to itself.
				return eq.m00 == m00 && eq.m01 == m01 && eq.m02 == m02 && eq.m03 == m03 && eq.m10 == m10 &&
					   eq.m11 == m11 && eq.m12 == m12 && eq.m13 == m13 && eq.m20 == m20 && eq.m21 == m21 &&
					   eq.m22 == m22 && eq.m23 == m23 && eq.m30 == m30 && eq.m31 == m31 && eq.m32 == m32 && eq.m33 == m33;
			}
			return false;
		}

		/// <summary>
		/// Inverts the given matrix without destroying the original.
		/// <para>
		/// If the supplied result parameter is non <c>null</c>, it will be used to store the
		/// result, and will be returned by this method.  Otherwise, a new
		/// result array will be allocated and returned, such that the original
		/// input parameter <i>msrc</i> will be unmodified.
		/// </para> </summary>
		/// <param name="msrc"> a matrix to be inverted
		/// </param>
		/// <returns>           the inverted matrix represented by <i>msrc</i>, or <c>null</c> if it is singular
		///  </returns>
		internal static double[] InvertMatrix(double[] msrc, double[] mres)
		{
			// Works for row-first and column-first storage alike, because the inverse of a
			// transpose is the transpose of the inverse; mres uses the same order as msrc. All
			// sixteen inputs are read into locals before mres is written, so mres may be msrc. On
			// a null return, mres is left untouched.
			double determinant_inv, scale, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10, t11, t12, t13, t14, t15, t16, m_00, m_01, m_02, m_03, m_10, m_11, m_12, m_13, m_20, m_21, m_22, m_23, m_30, m_31, m_32, m_33;

			// Scale the values to have larger values for better precision
			// of calculations given tolerance.  The scale is taken out
			// again when the determinant is computed.
			double tmp = System.Math.Abs(msrc[0]);
			for (int i = 1; i < 16; i++)
			{
				double atmp = System.Math.Abs(msrc[i]);
				if (atmp > tmp)
				{
					tmp = atmp;
				}
			}

			// Check for singular matrix
			if (tmp == 0.0)
			{
				return null;
			}

			// Dividing by the largest absolute element puts every scaled entry within [-1, 1].
			scale = 1.0 / tmp;

			m_00 = msrc[0]*scale;
			m_01 = msrc[1]*scale;
			m_02 = msrc[2]*scale;
			m_03 = msrc[3]*scale;

			m_10 = msrc[4]*scale;
			m_11 = msrc[5]*scale;
			m_12 = msrc[6]*scale;
			m_13 = msrc[7]*scale;

			m_20 = msrc[8]*scale;
			m_21 = msrc[9]*scale;
			m_22 = msrc[10]*scale;
			m_23 = msrc[11]*scale;

			m_30 = msrc[12]*scale;
			m_31 = msrc[13]*scale;
			m_32 = msrc[14]*scale;
			m_33 = msrc[15]*scale;

			// The adjugate (transposed cofactors) of the scaled matrix.
			t1 = (m_11*((m_22*m_33) - (m_32*m_23))) - (m_21*((m_12*m_33) - (m_32*m_13))) + (m_31*((m_12*m_23) - (m_22*m_13)));
			t2 = -((m_01*((m_22*m_33) - (m_32*m_23))) - (m_21*((m_02*m_33) - (m_32*m_03))) + (m_31*((m_02*m_23) - (m_22*m_03))));
			t3 = (m_01*((m_12*m_33) - (m_32*m_13))) - (m_11*((m_02*m_33) - (m_32*m_03))) + (m_31*((m_02*m_13) - (m_12*m_03)));
			t4 = -((m_01*((m_12*m_23) - (m_22*m_13))) - (m_11*((m_02*m_23) - (m_22*m_03))) + (m_21*((m_02*m_13) - (m_12*m_03))));
			t5 = -((m_10*((m_22*m_33) - (m_32*m_23))) - (m_20*((m_12*m_33) - (m_32*m_13))) + (m_30*((m_12*m_23) - (m_22*m_13))));
			t6 = (m_00*((m_22*m_33) - (m_32*m_23))) - (m_20*((m_02*m_33) - (m_32*m_03))) + (m_30*((m_02*m_23) - (m_22*m_03)));
			t7 = -((m_00*((m_12*m_33) - (m_32*m_13))) - (m_10*((m_02*m_33) - (m_32*m_03))) + (m_30*((m_02*m_13) - (m_12*m_03))));
			t8 = (m_00*((m_12*m_23) - (m_22*m_13))) - (m_10*((m_02*m_23) - (m_22*m_03))) + (m_20*((m_02*m_13) - (m_12*m_03)));
			t9 = (m_10*((m_21*m_33) - (m_31*m_23))) - (m_20*((m_11*m_33) - (m_31*m_13))) + (m_30*((m_11*m_23) - (m_21*m_13)));
			t10 = -((m_00*((m_21*m_33) - (m_31*m_23))) - (m_20*((m_01*m_33) - (m_31*m_03))) + (m_30*((m_01*m_23) - (m_21*m_03))));
			t11 = (m_00*((m_11*m_33) - (m_31*m_13))) - (m_10*((m_01*m_33) - (m_31*m_03))) + (m_30*((m_01*m_13) - (m_11*m_03)));
			t12 = -((m_00*((m_11*m_23) - (m_21*m_13))) - (m_10*((m_01*m_23) - (m_21*m_03))) + (m_20*((m_01*m_13) - (m_11*m_03))));
			t13 = -((m_10*((m_21*m_32) - (m_31*m_22))) - (m_20*((m_11*m_32) - (m_31*m_12))) + (m_30*((m_11*m_22) - (m_21*m_12))));
			t14 = (m_00*((m_21*m_32) - (m_31*m_22))) - (m_20*((m_01*m_32) - (m_31*m_02))) + (m_30*((m_01*m_22) - (m_21*m_02)));
			t15 = -((m_00*((m_11*m_32) - (m_31*m_12))) - (m_10*((m_01*m_32) - (m_31*m_02))) + (m_30*((m_01*m_12) - (m_11*m_02))));
			t16 = (m_00*((m_11*m_22) - (m_21*m_12))) - (m_10*((m_01*m_22) - (m_21*m_02))) + (m_20*((m_01*m_12) - (m_11*m_02)));
			determinant_inv = ((m_00*t1) + (m_10*t2) + (m_20*t3) + (m_30*t4)) / scale;

			// Check for singular matrix
			if (0.0 == determinant_inv)
			{
				// Only an exactly zero value is rejected. A nearly singular matrix yields very
				// large entries instead of null.
				return null;
			}

			if (mres == null)
				mres = new double[16];
			mres[0] = t1/determinant_inv;
			mres[1] = t2/determinant_inv;
			mres[2] = t3/determinant_inv;
			mres[3] = t4/determinant_inv;
			mres[4] = t5/determinant_inv;
			mres[5] = t6/determinant_inv;
			mres[6] = t7/determinant_inv;
			mres[7] = t8/determinant_inv;
			mres[8] = t9/determinant_inv;
			mres[9] = t10/determinant_inv;
			mres[10] = t11/determinant_inv;
			mres[11] = t12/determinant_inv;
			mres[12] = t13/determinant_inv;
			mres[13] = t14/determinant_inv;
			mres[14] = t15/determinant_inv;
			mres[15] = t16/determinant_inv;
			return mres;
		}

		/// <summary>
		/// Multiplies a set of a 4-tuple by a given matrix as follows:
		/// <para>
		/// <i>v_out</i> = <i>m_in</i> * <i>v_in</i>.
		/// </para>
		/// <para>Where <i>v_in</i> and <i>v_out</i> are the same array the results
		/// are undefined.
		/// </para>
		/// </summary>
		/// <param name="m_in">  4x4 matrix in row order not <c>null</c> </param>
		/// <param name="m_in_off"> offset into array that the 4x4 matrix starts </param>
		/// <param name="v_in"> the input 4-tuple, not <c>null</c>, must not be the same array as v_out </param>
		/// <param name="v_in_off"> offset into v_in </param>
		/// <param name="v_out"> the output 4-tuple an array, must be of length of 4 or more            </param>
		/// <param name="v_out_off"> offset into v_out array                                                </param>
		/// <returns>            if not null returns v_out                                              </returns>
		internal static double[] MultMatrixVec(double[] m_in, int m_in_off, double[] v_in, int v_in_off, double[] v_out, int v_out_off)
		{
			// Element (row i, column j) is read from m_in[m_in_off + 4*j + i], so this computes M
			// times v for column-first storage. m_in needs 16 elements past m_in_off, and v_in and
			// v_out need four past their offsets.
			v_out[v_out_off + 0] = (v_in[v_in_off + 0]*m_in[m_in_off + 0]) + (v_in[v_in_off + 1]*m_in[4 + m_in_off + 0]) + (v_in[v_in_off + 2]*m_in[8 + m_in_off + 0]) + (v_in[v_in_off + 3]*m_in[12 + m_in_off + 0]);
			v_out[v_out_off + 1] = (v_in[v_in_off + 0]*m_in[m_in_off + 1]) + (v_in[v_in_off + 1]*m_in[4 + m_in_off + 1]) + (v_in[v_in_off + 2]*m_in[8 + m_in_off + 1]) + (v_in[v_in_off + 3]*m_in[12 + m_in_off + 1]);
			v_out[v_out_off + 2] = (v_in[v_in_off + 0]*m_in[m_in_off + 2]) + (v_in[v_in_off + 1]*m_in[4 + m_in_off + 2]) + (v_in[v_in_off + 2]*m_in[8 + m_in_off + 2]) + (v_in[v_in_off + 3]*m_in[12 + m_in_off + 2]);
			v_out[v_out_off + 3] = (v_in[v_in_off + 0]*m_in[m_in_off + 3]) + (v_in[v_in_off + 1]*m_in[4 + m_in_off + 3]) + (v_in[v_in_off + 2]*m_in[8 + m_in_off + 3]) + (v_in[v_in_off + 3]*m_in[12 + m_in_off + 3]);
			return v_out;
		}

		/// <summary>
		/// Multiplies one 4x4 matrix <i>a</i> by another 4x4 matrix <i>b</i> as follows:
		/// <para>
		/// <i>result</i> = <i>a</i> * <i>b</i>.
		/// </para>
		/// <para>All arrays must be different, otherwise the results
		/// are undefined.
		/// </para>
		/// </summary>
		/// <param name="a"> a 4x4 matrix in row order not <c>null</c> </param>
		/// <param name="a_off"> offset into a </param>
		/// <param name="b"> a 4x4 matrix in row order not <c>null</c> </param>
		/// <param name="b_off"> offset into b </param>
		/// <param name="d"> the output matrix , array indices 0-15,  must be of length of 16 or more, not <c>null</c> </param>
		/// <param name="d_off"> offset into d array </param>
		///<returns> d                                                                       </returns>
		internal static double[] MultMatrix(double[] a, int a_off, double[] b, int b_off, double[] d, int d_off)
		{
			// Every element is indexed as 4*column + row. Read as column-first, d = a times b;
			// read as row-first, the same code yields b times a. b is copied to locals first, and
			// each column of a is read just before the same four slots of d are written, so d may
			// share storage with a or b at the same offset.
			double b00 = b[b_off + 0*4 + 0], b01 = b[b_off + 0*4 + 1], b02 = b[b_off + 0*4 + 2], b03 = b[b_off + 0*4 + 3], b10 = b[b_off + 1*4 + 0], b11 = b[b_off + 1*4 + 1], b12 = b[b_off + 1*4 + 2], b13 = b[b_off + 1*4 + 3], b20 = b[b_off + 2*4 + 0], b21 = b[b_off + 2*4 + 1], b22 = b[b_off + 2*4 + 2], b23 = b[b_off + 2*4 + 3], b30 = b[b_off + 3*4 + 0], b31 = b[b_off + 3*4 + 1], b32 = b[b_off + 3*4 + 2], b33 = b[b_off + 3*4 + 3];
			double a00, a01, a02, a03, a10, a11, a12, a13, a20, a21, a22, a23, a30, a31, a32, a33;

			// this is the full matrix, do not take short cuts
			a00 = a[a_off + 0 + 0];
			a10 = a[a_off + 0 + 4];
			a20 = a[a_off + 0 + 8];
			a30 = a[a_off + 0 + 12];
			d[d_off + 0 + 0] = (a00*b00) + (a10*b01) + (a20*b02) + (a30*b03);
			d[d_off + 0 + 4] = (a00*b10) + (a10*b11) + (a20*b12) + (a30*b13);
			d[d_off + 0 + 8] = (a00*b20) + (a10*b21) + (a20*b22) + (a30*b23);
			d[d_off + 0 + 12] = (a00*b30) + (a10*b31) + (a20*b32) + (a30*b33);

			a01 = a[a_off + 1 + 0];
			a11 = a[a_off + 1 + 4];
			a21 = a[a_off + 1 + 8];
			a31 = a[a_off + 1 + 12];
			d[d_off + 1 + 0] = (a01*b00) + (a11*b01) + (a21*b02) + (a31*b03);
			d[d_off + 1 + 4] = (a01*b10) + (a11*b11) + (a21*b12) + (a31*b13);
			d[d_off + 1 + 8] = (a01*b20) + (a11*b21) + (a21*b22) + (a31*b23);
			d[d_off + 1 + 12] = (a01*b30) + (a11*b31) + (a21*b32) + (a31*b33);


			a02 = a[a_off + 2 + 0];
			a12 = a[a_off + 2 + 4];
			a22 = a[a_off + 2 + 8];
			a32 = a[a_off + 2 + 12];
			d[d_off + 2 + 0] = (a02*b00) + (a12*b01) + (a22*b02) + (a32*b03);
			d[d_off + 2 + 4] = (a02*b10) + (a12*b11) + (a22*b12) + (a32*b13);
			d[d_off + 2 + 8] = (a02*b20) + (a12*b21) + (a22*b22) + (a32*b23);
			d[d_off + 2 + 12] = (a02*b30) + (a12*b31) + (a22*b32) + (a32*b33);


			a03 = a[a_off + 3 + 0];
			a13 = a[a_off + 3 + 4];
			a23 = a[a_off + 3 + 8];
			a33 = a[a_off + 3 + 12];
			d[d_off + 3 + 0] = (a03*b00) + (a13*b01) + (a23*b02) + (a33*b03);
			d[d_off + 3 + 4] = (a03*b10) + (a13*b11) + (a23*b12) + (a33*b13);
			d[d_off + 3 + 8] = (a03*b20) + (a13*b21) + (a23*b22) + (a33*b23);
			d[d_off + 3 + 12] = (a03*b30) + (a13*b31) + (a23*b32) + (a33*b33);

			return d;
		}
	}
}
