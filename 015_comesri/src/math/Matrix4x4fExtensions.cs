extern alias comlib;

global using Matrix4x4f = comlib::org.renleza.math.Matrix4x4f;
using ComVector = comlib::org.renleza.math.Vector3Df;

namespace com.esri.math
{
	
/// <summary>
/// com's (073) 4x4 matrix in the call forms this part's callers use: mutating operations change
/// the matrix and return it so calls can be chained; vectors go over to com's by their components.
/// </summary>
internal static class Matrix4x4fExtensions
{
	extension(Matrix4x4f m)
	{
		internal Vector3Df Multiply3p(Vector3Df p, Vector3Df result) => Into(m.multiply3p(new ComVector(p.c), null), result);
		internal Vector3Df Multiply3v(Vector3Df v, Vector3Df result) => Into(m.multiply3v(new ComVector(v.c), null), result);
		internal Vector3Df Multiply4v(Vector3Df v, Vector3Df result) => Into(m.multiply4v(new ComVector(v.c), null), result);
		internal Matrix4x4f Multiply(Matrix4x4f p) => m.multiply(p);
		internal float[] ToArrayColumnFirst(float[] d) => m.toArrayColumnFirst(d);
		internal Matrix4x4f SetTranslate(float tx, float ty, float tz) => m.setTranslate(tx, ty, tz);
		internal Matrix4x4f SetRotate(double angle, double x, double y, double z) => m.setRotate(angle, x, y, z);
		/// <summary>
		/// The inverse written into r, or into a new matrix when r is null.
		/// </summary>
		internal Matrix4x4f CreateInverse(Matrix4x4f r = null) => m.createInverse(r);
		internal void Translate(float tx, float ty, float tz, Matrix4x4f tmp) => m.translate(tx, ty, tz, tmp);
		internal Matrix4x4f Rotate(double angle, double x, double y, double z, Matrix4x4f tmp) => m.rotate(angle, x, y, z, tmp);
		internal void Scale(float sx, float sy, float sz, Matrix4x4f tmp) => m.scale(sx, sy, sz, tmp);
		internal float[] Multiply3(float[] v, float[] result) => m.multiply3(v, result);
		internal void Set(Matrix4x4f s) => m.set(s);
		internal void SetIdentity() => m.setIdentity();
		internal Matrix4x4f SetScale(float sx, float sy, float sz) => m.setScale(sx, sy, sz);
	}

	extension(Matrix4x4f)
	{
		internal static Matrix4x4f Identity() => Matrix4x4f.identity();
	}

	private static Vector3Df Into(ComVector v, Vector3Df result) => result == null ? new Vector3Df(v.c) : result.Set(v.c);
}
}
