namespace com.esri.math
{
    /// <summary>
    /// Bases (matrices whose columns are the axes) and plane transformations.
    /// </summary>
    internal static class BasisUtilities
    {
        /// <summary>
        /// The identity basis.
        /// </summary>
        internal static readonly Matrix4x4f CARTESIAN_BASIS = Matrix4x4f.Identity();

        /// <summary>
        /// Each vector fills one column: v0 is X, v1 is Y, v2 is Z.
        /// </summary>
        internal static Matrix4x4f CreateBasis(Vector3Df v0, Vector3Df v1, Vector3Df v2)
        {
            return new Matrix4x4f(v0.c[0], v1.c[0], v2.c[0], 0f, v0.c[1], v1.c[1], v2.c[1], 0f, v0.c[2], v1.c[2], v2.c[2], 0f, 0f, 0f, 0f, 1f);
        }

        /// <summary>
        /// A basis with e0 as X, e1 as Y and e0 x e1 as Z (both expected unit length and
        /// perpendicular).
        /// </summary>
        internal static Matrix4x4f CreateBasis(Vector3Df e0, Vector3Df e1)
        {
            return CreateBasis(e0, e1, e0.Cross(e1, null).Normalize());
        }

        /// <summary>
        /// A basis with e0 as X; Y is perpendicular to it, as upright as possible (Z when e0 lies
        /// along world Y).
        /// </summary>
        internal static Matrix4x4f CreateBasis(Vector3Df e0)
        {
            Vector3Df v = e0.c[0] == 0f && e0.c[2] == 0f ? new Vector3Df(0f, 0f, 1f) : new Vector3Df(0f, 1f, 0f);
            Vector3Df d = e0.Cross(v, null);
            d.Cross(e0, v);
            return CreateBasis(e0, v.Normalize(), d.Normalize());
        }

        /// <summary>
        /// A basis with e0 (a unit vector) as Y.
        /// </summary>
        internal static Matrix4x4f CreateBasisYUp(Vector3Df e0)
        {
            Vector3Df e1 = e0.c[1] == 0f && e0.c[2] == 0f ? new Vector3Df(0f, 0f, 1f) : new Vector3Df(1f, 0f, 0f);
            Vector3Df aux = e1.Cross(e0, null);
            e0.Cross(aux, e1);
            return CreateBasis(e1.Normalize(), e0, aux.Normalize());
        }

        private static Matrix4x4 CreateBasisYUpD(Vector3D y)
        {
            Vector3D v = y.c[1] == 0.0 && y.c[2] == 0.0 ? new Vector3D(0.0, 0.0, 1.0) : new Vector3D(1.0, 0.0, 0.0);
            Vector3D aux = v.Cross(y, null);
            y.Cross(aux, v);
            Vector3D x = v.NormalizeAndSet();
            Vector3D z = aux.NormalizeAndSet();
            return new Matrix4x4(x.c[0], y.c[0], z.c[0], 0.0, x.c[1], y.c[1], z.c[1], 0.0, x.c[2], y.c[2], z.c[2], 0.0, 0.0, 0.0, 0.0, 1.0);
        }

        /// <summary>
        /// Maps world points into plane space with the normal as Y: points on the plane through pt
        /// land at Y = 0.
        /// </summary>
        internal static Matrix4x4 CreatePlaneTransformationD(Vector3D normal, Vector3D pt)
        {
            Matrix4x4 transformation = CreateBasisYUpD(normal);
            transformation.Transpose();
            transformation.m13 = -pt.Dot(normal);
            return transformation;
        }
    }
}
