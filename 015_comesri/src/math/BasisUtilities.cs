extern alias comlib;

using ComBasis = comlib::org.renleza.math.BasisUtilities;
using ComVector = comlib::org.renleza.math.Vector3Df;

namespace com.esri.math
{
    /// <summary>
    /// Bases (matrices whose columns are the axes) and plane transformations: com's (073), given
    /// this part's vectors and giving its matrices.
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
        internal static Matrix4x4f CreateBasis(Vector3Df v0, Vector3Df v1, Vector3Df v2) =>
            Of(ComBasis.createBasis(new ComVector(v0.c), new ComVector(v1.c), new ComVector(v2.c)));

        /// <summary>
        /// A basis with e0 as X, e1 as Y and e0 x e1 as Z (both expected unit length and
        /// perpendicular).
        /// </summary>
        internal static Matrix4x4f CreateBasis(Vector3Df e0, Vector3Df e1) => Of(ComBasis.createBasis(new ComVector(e0.c), new ComVector(e1.c)));

        /// <summary>
        /// A basis with e0 as X; Y is perpendicular to it, as upright as possible (Z when e0 lies
        /// along world Y).
        /// </summary>
        internal static Matrix4x4f CreateBasis(Vector3Df e0) => Of(ComBasis.createBasis(new ComVector(e0.c)));

        /// <summary>
        /// A basis with e0 (a unit vector) as Y.
        /// </summary>
        internal static Matrix4x4f CreateBasisYUp(Vector3Df e0) => Of(ComBasis.createBasisYUp(new ComVector(e0.c)));

        /// <summary>
        /// Maps world points into plane space with the normal as Y: points on the plane through pt
        /// land at Y = 0.
        /// </summary>
        internal static Matrix4x4 CreatePlaneTransformationD(Vector3D normal, Vector3D pt)
        {
            comlib::org.renleza.math.Matrix4x4 m = ComBasis.createPlaneTransformationD(
                new comlib::org.renleza.math.Vector3D(normal.c[0], normal.c[1], normal.c[2]), new comlib::org.renleza.math.Vector3D(pt.c[0], pt.c[1], pt.c[2]));
            return new Matrix4x4(m.m00, m.m01, m.m02, m.m03, m.m10, m.m11, m.m12, m.m13, m.m20, m.m21, m.m22, m.m23, m.m30, m.m31, m.m32, m.m33);
        }

        private static Matrix4x4f Of(comlib::org.renleza.math.Matrix4x4f m) => new Matrix4x4f(m.toArrayColumnFirst(null));
    }
}
