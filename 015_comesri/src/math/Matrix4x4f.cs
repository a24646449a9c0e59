extern alias comlib;

using ComVector = comlib::org.renleza.math.Vector3Df;

namespace com.esri.math
{
	
/// <summary>
/// com's (073) 4x4 matrix (fields mRC, row R, column C) in the form this part's callers use:
/// mutating operations change this instance and return it so calls can be chained; vectors go
/// over to com's by their components.
/// </summary>
internal sealed class Matrix4x4f : comlib::org.renleza.math.Matrix4x4f
{
	internal Matrix4x4f()
	{
	}
	internal Matrix4x4f(float a00, float a01, float a02, float a03, float a10, float a11, float a12, float a13, float a20, float a21, float a22, float a23, float a30, float a31, float a32, float a33)
		: base(a00, a01, a02, a03, a10, a11, a12, a13, a20, a21, a22, a23, a30, a31, a32, a33)
	{
	}
	internal Matrix4x4f(float[] a) : base(a)
	{
	}
	internal Matrix4x4f(float alpha, float beta, float gamma) : base(alpha, beta, gamma)
	{
	}
	internal Matrix4x4f(Matrix4x4f s) : base(s)
	{
	}
	internal Vector3Df Multiply3p(Vector3Df p, Vector3Df result) => Into(multiply3p(new ComVector(p.c), null), result);
	internal Vector3Df Multiply3v(Vector3Df v, Vector3Df result) => Into(multiply3v(new ComVector(v.c), null), result);
	internal Vector3Df Multiply4v(Vector3Df v, Vector3Df result) => Into(multiply4v(new ComVector(v.c), null), result);
	internal Matrix4x4f Multiply(Matrix4x4f p)
	{
		multiply(p);
		return this;
	}
	internal float[] ToArrayColumnFirst(float[] d) => toArrayColumnFirst(d);
	internal Matrix4x4f SetTranslate(float tx, float ty, float tz)
	{
		setTranslate(tx, ty, tz);
		return this;
	}
	internal Matrix4x4f SetRotate(double angle, double x, double y, double z)
	{
		setRotate(angle, x, y, z);
		return this;
	}
	/// <summary>
	/// The inverse written into m, or into a new matrix when m is null.
	/// </summary>
	internal Matrix4x4f CreateInverse(Matrix4x4f m = null) => (Matrix4x4f)createInverse(m ?? new Matrix4x4f());
	internal static Matrix4x4f Identity()
	{
		Matrix4x4f matrix = new Matrix4x4f();
		matrix.setIdentity();
		return matrix;
	}
	internal void Translate(float tx, float ty, float tz, Matrix4x4f tmp) => translate(tx, ty, tz, tmp);
	internal Matrix4x4f Rotate(double angle, double x, double y, double z, Matrix4x4f tmp)
	{
		rotate(angle, x, y, z, tmp);
		return this;
	}
	internal void Scale(float sx, float sy, float sz, Matrix4x4f tmp) => scale(sx, sy, sz, tmp);
	internal float[] Multiply3(float[] v, float[] result) => multiply3(v, result);
	internal void Set(Matrix4x4f m) => set(m);
	internal void SetIdentity() => setIdentity();
	internal Matrix4x4f SetScale(float sx, float sy, float sz)
	{
		setScale(sx, sy, sz);
		return this;
	}
	private static Vector3Df Into(ComVector v, Vector3Df result) => result == null ? new Vector3Df(v.c) : result.Set(v.c);
}
}
