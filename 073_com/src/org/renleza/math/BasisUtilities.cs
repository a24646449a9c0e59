/*
 * Builds 4x4 basis matrices from one, two or three direction vectors, in float (Vector3Df,
 * Matrix4x4f) and double (Vector3D, Matrix4x4) versions. The one-vector builders pick a helper
 * axis that is not parallel to the input, take two cross products for the other axes and pass all
 * three to the three-vector builder. The plane-transformation methods transpose a Y-up basis and
 * store the plane offset as a translation.
 */
namespace org.renleza.math
{
    using System;
    using System.Runtime.CompilerServices;
    using IKVM.Attributes;
    using java.lang;
    
    internal sealed class BasisUtilities : global::java.lang.Object {
        
        /// <summary>
        /// Identity matrix, set once by the static constructor.
        /// </summary>
        public static Matrix4x4f CARTESIAN_BASIS;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 128, 162, 104, 104, 106, 106})]
        public static Matrix4x4 createPlaneTransformationD(Vector3D normal, Vector3D pt) {
            // Double version of createPlaneTransformation, with the same axis order and offset.
            org.renleza.math.Matrix4x4 transformation = org.renleza.math.BasisUtilities.createBasisYUpD(normal);
            transformation.transpose();
            double d = pt.dot(normal);
            transformation.m13 = -d;
            return transformation;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(75)]
        public static Matrix4x4f createBasis(Vector3Df v0, Vector3Df v1, Vector3Df v2) {
            // Arguments run component 0 of v0, v1, v2, then component 1, then component 2, then
            // 0,0,0,1; read row by row, each vector fills one column with no translation.
            return new Matrix4x4f(v0.c[0], v1.c[0], v2.c[0], 0f, v0.c[1], v1.c[1], v2.c[1], 0f, v0.c[2], v1.c[2], v2.c[2], 0f, 0f, 0f, 0f, 1f);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 136, 162, 127, 0, 152, 150, 106, 106})]
        public static Matrix4x4f createBasisYUp(Vector3Df e0) {
            Vector3Df e1;
            // On the x axis, (1,0,0) would be parallel to e0 and give a zero cross product, so
            // (0,0,1) is the helper instead.
            if (e0.c[1] == 0f && e0.c[2] == 0f) {
                e1 = new Vector3Df(0f, 0f, 1f);
            } else {
                e1 = new Vector3Df(1f, 0f, 0f);
            }
            // aux = e1 x e0, then e1 is overwritten with e0 x aux; both are normalized but e0 is
            // used as passed, so it must be unit length. Example: e0 (0,1,0) gives aux (0,0,1), e1
            // (1,0,0) and the identity.
            Vector3Df aux = e1.cross(e0, (Vector3Df)null);
            e0.cross(aux, e1);
            Vector3Df d = e1.normalize();
            Vector3Df e2 = aux.normalize();
            return org.renleza.math.BasisUtilities.createBasis(d, e0, e2);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 126, 162, 104, 104, 105, 105})]
        public static Matrix4x4f createPlaneTransformation(Vector3Df normal, Vector3Df pt) {
            // The normal is the second column, so after the transpose it is row 1, and m13 makes
            // output y the signed distance n.p - d. Example: normal (0,1,0), pt (0,5,0) give
            // identity and d = 5, so (x,7,z) maps to y = 2.
            Matrix4x4f transformation = org.renleza.math.BasisUtilities.createBasisYUp(normal);
            transformation.transpose();
            float d = pt.dot(normal);
            transformation.m13 = -d;
            return transformation;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 133, 130, 106})]
        public static Matrix4x4f createBasis(Vector3Df e0, Vector3Df e1) {
            // e0 and e1 are placed unchanged, so they must be unit and perpendicular for an
            // orthonormal result.
            Vector3Df d = e0.cross(e1, (Vector3Df)null);
            Vector3Df e2 = d.normalize();
            return org.renleza.math.BasisUtilities.createBasis(e0, e1, e2);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 139, 162, 127, 0, 152, 150, 106, 106})]
        public static Matrix4x4f createBasis(Vector3Df e0) {
            Vector3Df v;
            // A vector on the y axis would be parallel to the default helper (0,1,0), so (0,0,1)
            // is used.
            if (e0.c[0] == 0f && e0.c[2] == 0f) {
                v = new Vector3Df(0f, 0f, 1f);
            } else {
                v = new Vector3Df(0f, 1f, 0f);
            }
            // With e0 (1,0,0): d = (0,0,1), v becomes d x e0 = (0,1,0), giving the identity.
            Vector3Df d = e0.cross(v, (Vector3Df)null);
            d.cross(e0, v);
            Vector3Df d0 = v.normalize();
            Vector3Df e1 = d.normalize();
            return org.renleza.math.BasisUtilities.createBasis(e0, d0, e1);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(43)]
        public static Matrix4x4 createBasisD(Vector3D v0, Vector3D v1, Vector3D v2) {
            return new Matrix4x4(v0.c[0], v1.c[0], v2.c[0], 0.0, v0.c[1], v1.c[1], v2.c[1], 0.0, v0.c[2], v1.c[2], v2.c[2], 0.0, 0.0, 0.0, 0.0, 1.0);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 130, 66, 127, 0, 152, 150, 106, 106})]
        public static Matrix4x4 createBasisYUpD(Vector3D y) {
            Vector3D v;
            if (y.c[1] == 0.0 && y.c[2] == 0.0) {
                v = new Vector3D((double)0f, (double)0f, (double)1f);
            } else {
                v = new Vector3D((double)1f, (double)0f, (double)0f);
            }
            Vector3D aux = v.cross(y, null);
            y.cross(aux, v);
            Vector3D axis0 = v.normalize();
            Vector3D axis1 = aux.normalize();
            return org.renleza.math.BasisUtilities.createBasisD(axis0, y, axis1);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(6)]
        public BasisUtilities() {
        }
        
        [LineNumberTable(new byte[] {
                    159, 141, 162, 171, 109})]
        static BasisUtilities() {
            org.renleza.math.BasisUtilities.CARTESIAN_BASIS = new org.renleza.math.Matrix4x4f();
            org.renleza.math.BasisUtilities.CARTESIAN_BASIS.setIdentity();
        }
    }
}
