/*
 * A line segment between two endpoints, used for hit tests and as a two-vertex source. The
 * constructor copies the endpoint coordinates into vectors the line creates itself.
 * GetIntersection maps both ends through a caller-supplied matrix and tests them against the box
 * spanned by Vector3Df.C_ZERO and Vector3Df.C_ONE. GetRayIntersection runs that test first and
 * only then computes the hit point against a ray. Scratch arrays and a result object are static,
 * so every instance shares them.
 */
using System.Collections.Generic;
using com.esri.math;
using com.esri.tool;
using com.esri.lib3d.ui3d;

namespace com.esri.lib3d
{
    /// <summary>
    /// Intended to be used for plotting/toolguiding only and therefore
    /// marked "internal".
    /// </summary>
    internal sealed class Line3Df : IC3DIntersectableObject, IC3DVertexProvider
    {
        /// <summary>
        /// The line owns these endpoint objects. V0 and V1 return these same instances, so changes
        /// made through those properties move the line.
        /// </summary>
        private readonly Vector3Df v0 = new Vector3Df();
        private readonly Vector3Df v1 = new Vector3Df();

        internal Line3Df(Vector3Df p0, Vector3Df p1)
        {
            v0.Set(p0);
            v1.Set(p1);
        }

        internal Vector3Df V0
        {
            get
            {
                return v0;
            }
        }

        internal Vector3Df V1
        {
            get
            {
                return v1;
            }
        }

        internal Vector3Df Direction
        {
            get
            {
                return v1.Sub(v0).Normalize();
            }
        }

        // needs to be true in order to later on calculate tool direction vector
        internal bool IsValidLine
        {
            get
            {
                // The squared distance avoids a square root. Any two distinct endpoints, however
                // close, give true.
                return v0.DistanceSquared(v1) > 0f;
            }
        }

        // implementation: C3DObject

        public C3DBoundingBox BoundingBox
        {
            get
            {
                return null;
            }
        }

        // implementation: C3DElementObject

        public int FaceCount
        {
            get
            {
                return 0;
            }
        }

        // implementation: IC3DIntersectableObject

        private static readonly float[] sTp0 = new float[3];
        /// <summary>
        /// Together with sTp0, this holds the transformed endpoints. Because both are static, all
        /// lines share them.
        /// </summary>
        private static readonly float[] sTp1 = new float[3];

        // implementation: IC3DIntersectableObject

        public bool GetIntersection(float[] matrix, IntersectionMode mode, ICollection<ISelectable> result)
        {
            switch (mode)
            {
                case IntersectionMode.INTERSECTS_OBJECT:
                    {
                        Utilities3D.ApplyMatrix(matrix, v0.c, 0, sTp0);
                        Utilities3D.ApplyMatrix(matrix, v1.c, 0, sTp1);
                        // Segment test: the line counts as hit when any part of the transformed
                        // segment overlaps the box, even if both endpoints lie outside it.
                        if (OverlapUtilities.LineBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, sTp0, sTp1))
                        {
                            if (result != null) result.Add(this);
                            return true;
                        }
                        else return false;
                    }
                // Both endpoints must lie inside the box, and because a box is convex the whole
                // segment is then inside. If the first endpoint is outside, the method returns
                // false before the second is transformed.
                case IntersectionMode.INTERSECTS_ALL:
                case IntersectionMode.INTERSECTS_ANY:
                    {
                        Utilities3D.ApplyMatrix(matrix, v0.c, 0, sTp0);
                        if (!OverlapUtilities.PointBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, sTp0))
                        {
                            return false;
                        }

                        Utilities3D.ApplyMatrix(matrix, v1.c, 0, sTp1);
                        if (!OverlapUtilities.PointBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, sTp1))
                        {
                            return false;
                        }

                        if (result != null) result.Add(this);
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        private static readonly IntersectionUtilities.LineLine3DResult tmpResult = new IntersectionUtilities.LineLine3DResult();

        public bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, RayIntersectionResult toAdd)
        {
            // The matrix overlap test acts as a cull, so only a hit leads to the ray computation.
            // Passing null means no selection set is filled.
            if (GetIntersection(matrix, IntersectionMode.INTERSECTS_OBJECT, null))
            {
                // The line is given as origin v0 and direction v1 minus v0. The recorded hit point
                // comes from tmpResult.p1 and is added with edge preference.
                com.esri.math.IntersectionUtilities.LineLine3D(rayOrig, rayDir, v0.Clone(), v1.Sub(v0), tmpResult);
                toAdd.Add(this, new Vector3Df(tmpResult.p1), IC3DIntersectableObject.PREFERENCE_EDGE);
                return true;
            }
            else return false;
        }

        // implementation: IC3DVertexProvider

        int IC3DVertexProvider.VertexCount
        {
            get
            {
                return 2;
            }
        }

        // implementation: IC3DVertexProvider

        void IC3DVertexProvider.CopyVertices(float[] vertices, int offset)
        {
            // Writes six floats starting at offset, v0 first and then v1, which matches
            // VertexCount 2. The array needs room up to offset + 5.
            vertices[offset + 0] = v0.X;
            vertices[offset + 1] = v0.Y;
            vertices[offset + 2] = v0.Z;
            vertices[offset + 3] = v1.X;
            vertices[offset + 4] = v1.Y;
            vertices[offset + 5] = v1.Z;
        }

        internal bool GeomEquals(Line3Df other)
        {
            if (other == this) return true;

            const float TOL = 0.00001f;

            // Endpoints are compared within 0.00001 in either pairing, so a line from A to B
            // equals one from B to A.
            bool o1 = v0.Distance(other.v0) < TOL && v1.Distance(other.v1) < TOL;
            bool o2 = v0.Distance(other.v1) < TOL && v1.Distance(other.v0) < TOL;
            return o1 || o2;
        }
    }
}
