/*
 * Represents a line segment that takes part in selection, ray picking and vertex export.
 * GetIntersection transforms both endpoints by the caller's matrix and tests them against the box
 * spanned by Vector3Df.C_ZERO and C_ONE. GetRayIntersection uses that test as a gate before it
 * computes a hit point on the segment's line. The segment reports no bounding box, faces or
 * container, and exports two vertices.
 */
using System.Collections.Generic;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d
{
    internal sealed class C3DLine : IC3DIntersectableObject, IC3DObject, ISelectable, IC3DVertexProvider
    {
        internal C3DLine(Vector3Df p0, Vector3Df p1)
        {
            v0.Set(p0);
            v1.Set(p1);
        }

        internal Vector3Df V0
        {
            get { return v0; }
        }

        internal Vector3Df V1
        {
            get { return v1; }
        }

        internal Vector3Df Direction
        {
            get { return v1.Sub(v0, null).Normalize(); }
        }

        internal bool IsValidLine
        {
            get { return v0.DistanceSquared(v1) > 0; }
        }

        public C3DBoundingBox BoundingBox
        {
            get { return null; }
        }

        public int FaceCount
        {
            get { return 0; }
        }

        private readonly Vector3Df v0 = new Vector3Df();
        private readonly Vector3Df v1 = new Vector3Df();

        public bool GetIntersection(float[] matrix, IntersectionMode mode, ICollection<IC3DIntersectableObject> result)
        {
            // Intersect modes transform both endpoints into the shared scratch arrays before any
            // box test; unlisted modes return false.
            switch (mode)
            {
                case IntersectionMode.INTERSECTS_SHAPE:
                case IntersectionMode.INTERSECTS_COMPONENT:
                    Utilities3D.ApplyMatrix(matrix, v0.c, 0, sTp0);
                    Utilities3D.ApplyMatrix(matrix, v1.c, 0, sTp1);
                    if (OverlapUtilities.LineBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, sTp0, sTp1))
                    {
                        result.Add(this);
                        return true;
                    }
                    // When the segment does not cross the box, control falls through, so the
                    // segment can still be accepted if both transformed endpoints lie in the box.
                    goto case IntersectionMode.CONTAINS_SHAPE;
                case IntersectionMode.CONTAINS_SHAPE:
                case IntersectionMode.CONTAINS_COMPONENT:
                    Utilities3D.ApplyMatrix(matrix, v0.c, 0, sTp0);
                    // Tests v0 first and returns early, so v1 is transformed only when v0 is
                    // already inside.
                    if (!OverlapUtilities.PointBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, sTp0))
                    {
                        return false;
                    }
                    Utilities3D.ApplyMatrix(matrix, v1.c, 0, sTp1);
                    if (!OverlapUtilities.PointBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, sTp1))
                    {
                        return false;
                    }
                    result.Add(this);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Scratch buffers shared by all instances; each use writes them before reading them, so
        /// nothing in them carries over between calls.
        /// </summary>
        private static readonly float[] sTp0 = new float[3];
        private static readonly float[] sTp1 = new float[3];
        private static readonly IntersectionUtilities.LineLine3DResult tmpResult = new IntersectionUtilities.LineLine3DResult();

        public bool GetRayIntersection(float[] matrix, 
                                       IntersectionModeRay rayMode, 
                                       C3DRay ray, 
                                       RayIntersectionResult toAdd)
        {
            // The throwaway list only collects this line; the call serves as a yes/no test that
            // the segment touches the volume.
            if (GetIntersection(matrix, IntersectionMode.INTERSECTS_SHAPE, new List<IC3DIntersectableObject>()))
            {
                // The segment is passed as origin v0 with the unnormalized direction v1 - v0, and
                // tmpResult.p1 becomes the reported hit, ranked with edge preference.
                IntersectionUtilities.LineLine3D(ray.origin, ray.direction, v0.Clone(), v1.Sub(v0, null), tmpResult);
                toAdd.Add(this, new Vector3Df(tmpResult.p1), IC3DIntersectableObject.PREFERENCE_EDGE);
                return true;
            }
            return false;
        }

        int IC3DVertexProvider.VertexCount
        {
            get { return 2; }
        }

        public SnapType SnapType
        {
            // A zero-length segment, with v0 equal to v1, has no direction to guide along, so it
            // snaps as a point.
            get { return IsValidLine ? SnapType.GUIDE : SnapType.POINT; }
        }

        public IC3DSuperGeometryContainer Container
        {
            get { return null; }
        }
        void IC3DVertexProvider.CopyVertices(float[] vertices, int offset)
        {
            // Writes six floats, v0 then v1, each as x, y, z, so the array needs room up to offset
            // + 5.
            vertices[offset] = v0.X;
            vertices[offset + 1] = v0.Y;
            vertices[offset + 2] = v0.Z;
            vertices[offset + 3] = v1.X;
            vertices[offset + 4] = v1.Y;
            vertices[offset + 5] = v1.Z;
        }

        internal bool GeomEquals(C3DLine other)
        {
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Endpoints must match within 1e-5 in either order, so a line from (0,0,0) to (1,0,0)
            // equals one from (1,0,0) to (0,0,0).
            const float distanceThreshold = 1e-5f;
            var isOrientationEqual = v0.Distance(other.v0) < distanceThreshold &&
                v1.Distance(other.v1) < distanceThreshold;
            var isOrientationFlipped = v0.Distance(other.v1) < distanceThreshold &&
                v1.Distance(other.v0) < distanceThreshold;
            return isOrientationEqual || isOrientationFlipped;
        }

        public C3DBufferGeometry.Face GetFace(int face)
        {
            return null;
        }
    }
}
