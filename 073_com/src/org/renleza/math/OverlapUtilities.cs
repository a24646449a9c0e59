/*
 * Geometric overlap predicates in 2D and 3D that return booleans (plus a signed side code from
 * sameSide2D) for pairs of points, segments, polygons, rectangles, boxes, triangles, spheres and
 * frustums. The polygon tests build on pointPolygon2D for containment and on lineLine2D, which in
 * turn uses sameSide2D, for edge crossings. 3D polygons are handled by transforming points with a
 * plane matrix and keeping components 0 and 2 as 2D coordinates. triBox3D, planeBox3D, rayBox3D
 * and lineBox3D write into static scratch arrays and a static result object shared by all callers,
 * so only one of these calls may run at a time.
 */
using System;

namespace org.renleza.math
{
    internal class OverlapUtilities : java.lang.Object
    {
        /// <summary>
        /// Scratch buffers for planeBox3D, holding the box corners nearest and farthest along the
        /// plane normal, measured from the plane's vertex; they are distinct from triBox3D's
        /// buffers, so triBox3D can call planeBox3D without clobbering its own data.
        /// </summary>
        private static float[] vminAlloc;

        private static float[] vmaxAlloc;

        /// <summary>
        /// Scratch buffers for triBox3D: the three triangle vertices moved into the box-centred
        /// frame, the three edge vectors and the triangle normal, overwritten on every call.
        /// </summary>
        private static float[] v0Alloc_;

        private static float[] v1Alloc_;

        private static float[] v2Alloc;

        private static float[] normalAlloc_;

        private static float[] e0Alloc;

        private static float[] e1Alloc;

        private static float[] e2Alloc;

        /// <summary>
        /// Shared result object that IntersectionUtilities.rayBox3D fills; lineBox3D reads its t
        /// interval right after the call, so another box query between the two would change the
        /// answer.
        /// </summary>
        private static IntersectionUtilities.RayBox3DResult tmpRayBox;

        /// <summary>
        /// Transforms each point by planeTrafo and keeps components 0 and 2 as the 2D x and y,
        /// dropping component 1, which pointPolygon3D treats as the distance from the plane. Each
        /// list element must be a Vector3Df, and the output arrays have exactly one entry per list
        /// element.
        /// </summary>
        public static OverlapUtilities.Polygon2D convert3Dto2DPolygon(java.util.List points, Matrix4x4 planeTrafo)
        {
            OverlapUtilities.Polygon2D polygon2D = new OverlapUtilities.Polygon2D();
            int num = points.size();
            polygon2D.x = new double[num];
            polygon2D.y = new double[num];
            // One Vector3D is reused for every point; it is reloaded from the source components
            // before each multiply, so nothing carries over between iterations.
            Vector3D vector3D = new Vector3D();
            for (int i = 0; i < num; i++)
            {
                vector3D.@set(((Vector3Df)points.@get(i)).c);
                planeTrafo.multiply4v(vector3D, vector3D);
                polygon2D.x[i] = vector3D.c[0];
                polygon2D.y[i] = vector3D.c[2];
            }
            return polygon2D;
        }

        /// <summary>
        /// Expects poly to have been built by convert3Dto2DPolygon with the same planeTrafo,
        /// because both keep components 0 and 2 of the transformed point. The point must lie within
        /// maxDistance of the plane along component 1 and also inside the 2D outline.
        /// </summary>
        public static bool pointPolygon3D(OverlapUtilities.Polygon2D poly, Matrix4x4 planeTrafo, Vector3Df point, float maxDistance)
        {
            if (poly.x.Length == 0)
            {
                return false;
            }
            // Homogeneous coordinate 1 makes the matrix apply its translation as well as its
            // rotation to the point.
            double[] src = new double[]
            {
                point.c[0], point.c[1], point.c[2], 1f
            };
            double[] array = planeTrafo.multiply(src, null);
            // For example, with maxDistance 0.5, a transformed point with component 1 at -0.7 is
            // rejected before the polygon test runs; a point at exactly 0.5 still passes.
            if (java.lang.Math.abs(array[1]) > maxDistance)
            {
                return false;
            }
            double num = array[0];
            double num2 = array[2];
            return OverlapUtilities.pointPolygon2D(poly.x, poly.y, num, num2, poly.x.Length);
        }

        /// <summary>
        /// Counts every result type other than NOT_INTERSECTING as a hit, including
        /// INTERSECTING_RAY.
        /// </summary>
        public static bool rayBox3D(float[] C, float[] e, float[] p0, float[] p1)
        {
            return IntersectionUtilities.rayBox3D(C, e, p0, p1, OverlapUtilities.tmpRayBox).type != IntersectionUtilities.RayBox3DResult.Type.NOT_INTERSECTING;
        }

        /// <summary>
        /// SwitchMap turns the result type's ordinal into 1 for INTERSECTING and 2 for
        /// INTERSECTING_RAY; every other type maps to 0 and falls through to false.
        /// </summary>
        public static bool lineBox3D(float[] C, float[] e, float[] p0, float[] p1)
        {
            switch (OverlapUtilities.SwitchMap.rayBoxType[IntersectionUtilities.rayBox3D(C, e, p0, p1, OverlapUtilities.tmpRayBox).type.ordinal()])
            {
                case 1:
                    return true;

                // An INTERSECTING_RAY result counts only when the hit interval in tmpRayBox.t
                // reaches from at most 0 to at least 1, i.e. it spans the whole parameter range 0
                // to 1.
                case 2:
                    return OverlapUtilities.tmpRayBox.t[0] <= 0f && OverlapUtilities.tmpRayBox.t[1] >= 1f;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Bounds are inclusive on both sides: with centre (0,0,0) and half-sizes (1,1,1), the
        /// point (1,0,0) counts as inside and (1.001,0,0) does not. Each array needs three entries.
        /// </summary>
        public static bool pointBox3D(float[] boxcenter, float[] boxhalfsize, float[] point)
        {
            for (int i = 0; i < 3; i++)
            {
                if (point[i] < boxcenter[i] - boxhalfsize[i] || point[i] > boxcenter[i] + boxhalfsize[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The axis-aligned rectangle runs from (x0,y0) to (x1,y1) and uses pointRectangle2D's
        /// half-open bounds; n is the number of vertices to read from x and y. An empty polygon
        /// never overlaps, and a single vertex reduces to a point test.
        /// </summary>
        public static bool polygonRectangle2D(double[] x, double[] y, double x0, double y0, double x1, double y1, int n)
        {
            if (n == 0)
            {
                return false;
            }
            if (n == 1)
            {
                return OverlapUtilities.pointRectangle2D(x0, y0, x1, y1, x[0], y[0]);
            }
            // The tests are, in order: an edge of the closed outline touches the rectangle, the
            // rectangle corner (x0,y0) lies inside the polygon (rectangle enclosed by polygon), or
            // the first vertex lies in the rectangle.
            return OverlapUtilities.polylineRectangle2D(x, y, x0, y0, x1, y1, n) || (OverlapUtilities.pointPolygon2D(x, y, x0, y0, n) || OverlapUtilities.pointRectangle2D(x0, y0, x1, y1, x[0], y[0]));
        }

        /// <summary>
        /// True when any outer vertex lies inside inner, any inner vertex lies outside outer, or
        /// any edge of one crosses an edge of the other; only an inner polygon cleanly enclosed by
        /// outer, sharing no edge crossings, gives false.
        /// </summary>
        public static bool holePolygonOverlap2D(OverlapUtilities.Polygon2D outer, OverlapUtilities.Polygon2D inner)
        {
            return OverlapUtilities.polygon1HasVertexInsidePolygon2_2D(outer, inner) || (OverlapUtilities.polygon1HasVertexOutsidePolygon2_2D(inner, outer) || OverlapUtilities.polygonPolygonEdgesIntersect2D(outer, inner));
        }

        /// <summary>
        /// Compares every vertex pair, so the cost is the product of the two vertex counts; the
        /// first pair closer than the threshold returns true. thresholdSq is a squared distance:
        /// 0.01 means any pair nearer than 0.1.
        /// </summary>
        public static bool polygonsHaveCloseVertices2D(OverlapUtilities.Polygon2D outer, OverlapUtilities.Polygon2D inner, double thresholdSq)
        {
            int num = outer.x.Length;
            int num2 = inner.x.Length;
            int i = 0;
            while (i < num)
            {
                int j = 0;
                while (j < num2)
                {
                    // The coordinate differences are narrowed to float before the squared length
                    // is computed.
                    if (GeometryUtilities.length2DSq((float)(outer.x[i] - inner.x[j]), (float)(outer.y[i] - inner.y[j])) < thresholdSq)
                    {
                        return true;
                    }
                    j++;
                }
                i++;
            }
            return false;
        }

        /// <summary>
        /// frustum holds eight corner points; each of six planes is built from three corners, and
        /// its normal is the normalised cross product of the two corner differences. The method
        /// returns false as soon as the sphere's centre, projected on a normal, is at or above that
        /// plane's offset minus the radius, and true only when all six planes pass.
        /// </summary>
        public static bool sphereFrustum3D(float midp0, float midp1, float midp2, float rad, float[][] frustum)
        {
            float[][] corners = frustum;

            float ax = corners[1][0] - corners[0][0];
            float ay = corners[1][1] - corners[0][1];
            float az = corners[1][2] - corners[0][2];

            float bx = corners[3][0] - corners[0][0];
            float by = corners[3][1] - corners[0][1];
            float bz = corners[3][2] - corners[0][2];

            float nx = ay * bz - az * by;
            float ny = az * bx - ax * bz;
            float nz = ax * by - ay * bx;

            // Unit normals let planeDist and the projected centre be compared directly in distance
            // units with rad. If the three corners are collinear the length is 0, the normal
            // becomes NaN, and NaN comparisons are false, so that plane never rejects.
            float invLength = nx * nx + ny * ny + nz * nz;
            invLength = 1f / (float)java.lang.Math.sqrt((double)invLength);
            nx *= invLength;
            ny *= invLength;
            nz *= invLength;

            // Example: corners 0, 1 and 3 at (0,0,0), (1,0,0) and (0,1,0) give normal (0,0,1) and
            // planeDist 0; a sphere of radius 1 centred at z = -5 passes (-5 < -1), while one
            // centred at z = 0 returns false (0 >= -1).
            float planeDist = corners[0][0] * nx + corners[0][1] * ny + corners[0][2] * nz;
            if (midp0 * nx + midp1 * ny + midp2 * nz >= planeDist - rad)
            {
                return false;
            }

            // The remaining five planes repeat the same steps, each built from a different corner
            // triple and anchored at the corner that both difference vectors start from.
            ax = corners[4][0] - corners[5][0];
            ay = corners[4][1] - corners[5][1];
            az = corners[4][2] - corners[5][2];

            bx = corners[6][0] - corners[5][0];
            by = corners[6][1] - corners[5][1];
            bz = corners[6][2] - corners[5][2];

            nx = ay * bz - az * by;
            ny = az * bx - ax * bz;
            nz = ax * by - ay * bx;

            invLength = nx * nx + ny * ny + nz * nz;
            invLength = 1f / (float)java.lang.Math.sqrt((double)invLength);
            nx *= invLength;
            ny *= invLength;
            nz *= invLength;

            planeDist = corners[5][0] * nx + corners[5][1] * ny + corners[5][2] * nz;
            if (midp0 * nx + midp1 * ny + midp2 * nz >= planeDist - rad)
            {
                return false;
            }

            ax = corners[3][0] - corners[0][0];
            ay = corners[3][1] - corners[0][1];
            az = corners[3][2] - corners[0][2];

            bx = corners[4][0] - corners[0][0];
            by = corners[4][1] - corners[0][1];
            bz = corners[4][2] - corners[0][2];

            nx = ay * bz - az * by;
            ny = az * bx - ax * bz;
            nz = ax * by - ay * bx;

            invLength = nx * nx + ny * ny + nz * nz;
            invLength = 1f / (float)java.lang.Math.sqrt((double)invLength);
            nx *= invLength;
            ny *= invLength;
            nz *= invLength;

            planeDist = corners[0][0] * nx + corners[0][1] * ny + corners[0][2] * nz;
            if (midp0 * nx + midp1 * ny + midp2 * nz >= planeDist - rad)
            {
                return false;
            }

            ax = corners[5][0] - corners[1][0];
            ay = corners[5][1] - corners[1][1];
            az = corners[5][2] - corners[1][2];

            bx = corners[2][0] - corners[1][0];
            by = corners[2][1] - corners[1][1];
            bz = corners[2][2] - corners[1][2];

            nx = ay * bz - az * by;
            ny = az * bx - ax * bz;
            nz = ax * by - ay * bx;

            invLength = nx * nx + ny * ny + nz * nz;
            invLength = 1f / (float)java.lang.Math.sqrt((double)invLength);
            nx *= invLength;
            ny *= invLength;
            nz *= invLength;

            planeDist = corners[1][0] * nx + corners[1][1] * ny + corners[1][2] * nz;
            if (midp0 * nx + midp1 * ny + midp2 * nz >= planeDist - rad)
            {
                return false;
            }

            ax = corners[7][0] - corners[6][0];
            ay = corners[7][1] - corners[6][1];
            az = corners[7][2] - corners[6][2];

            bx = corners[2][0] - corners[6][0];
            by = corners[2][1] - corners[6][1];
            bz = corners[2][2] - corners[6][2];

            nx = ay * bz - az * by;
            ny = az * bx - ax * bz;
            nz = ax * by - ay * bx;

            invLength = nx * nx + ny * ny + nz * nz;
            invLength = 1f / (float)java.lang.Math.sqrt((double)invLength);
            nx *= invLength;
            ny *= invLength;
            nz *= invLength;

            planeDist = corners[6][0] * nx + corners[6][1] * ny + corners[6][2] * nz;
            if (midp0 * nx + midp1 * ny + midp2 * nz >= planeDist - rad)
            {
                return false;
            }

            ax = corners[0][0] - corners[1][0];
            ay = corners[0][1] - corners[1][1];
            az = corners[0][2] - corners[1][2];

            bx = corners[5][0] - corners[1][0];
            by = corners[5][1] - corners[1][1];
            bz = corners[5][2] - corners[1][2];

            nx = ay * bz - az * by;
            ny = az * bx - ax * bz;
            nz = ax * by - ay * bx;

            invLength = nx * nx + ny * ny + nz * nz;
            invLength = 1f / (float)java.lang.Math.sqrt((double)invLength);
            nx *= invLength;
            ny *= invLength;
            nz *= invLength;

            planeDist = corners[1][0] * nx + corners[1][1] * ny + corners[1][2] * nz;
            if (midp0 * nx + midp1 * ny + midp2 * nz >= planeDist - rad)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Separating axis test for a triangle against an axis-aligned box given by its centre and
        /// half-sizes: nine axes formed by crossing each triangle edge with the X, Y and Z axes,
        /// then the three box face axes, then the triangle's own plane. Any axis on which the
        /// projected intervals do not overlap returns false immediately; if none separates, the
        /// result is true.
        /// </summary>
        public static bool triBox3D(float boxcenter0, float boxcenter1, float boxcenter2, float[] boxhalfsize, float[][] triverts)
        {
            float[] v0 = OverlapUtilities.v0Alloc_;
            float[] v1 = OverlapUtilities.v1Alloc_;
            float[] v2 = OverlapUtilities.v2Alloc;
            float[] normal = OverlapUtilities.normalAlloc_;
            float[] e0 = OverlapUtilities.e0Alloc;
            float[] e1 = OverlapUtilities.e1Alloc;
            float[] e2 = OverlapUtilities.e2Alloc;
            // Moving the vertices into the box-centred frame lets the box be treated as symmetric
            // about the origin, so its projection on any axis is just the interval from -rad to
            // rad.
            OverlapUtilities.SUB(v0, triverts[0], boxcenter0, boxcenter1, boxcenter2);
            OverlapUtilities.SUB(v1, triverts[1], boxcenter0, boxcenter1, boxcenter2);
            OverlapUtilities.SUB(v2, triverts[2], boxcenter0, boxcenter1, boxcenter2);
            // Edge vectors run v0 to v1, v1 to v2 and v2 to v0, so e2 closes the loop.
            OverlapUtilities.SUB(e0, v1, v0[0], v0[1], v0[2]);
            OverlapUtilities.SUB(e1, v2, v1[0], v1[1], v1[2]);
            OverlapUtilities.SUB(e2, v0, v2[0], v2[1], v2[2]);

            // For an axis that is the cross product of an edge with a coordinate axis, the edge's
            // two endpoints project to the same value, so only one of them plus the third vertex
            // are projected; here v0 and v2 for edge e0.
            float fex = java.lang.Math.abs(e0[0]);
            float fey = java.lang.Math.abs(e0[1]);
            float fez = java.lang.Math.abs(e0[2]);
            float p0 = e0[2] * v0[1] - e0[1] * v0[2];
            float p2 = e0[2] * v2[1] - e0[1] * v2[2];
            float min;
            float max;
            if (p0 < p2)
            {
                min = p0;
                max = p2;
            }
            else
            {
                min = p2;
                max = p0;
            }
            // rad is the box's projected half-extent on this axis: the absolute axis components
            // weighted by the matching half-sizes. Worked case: e0 = (0,1,0) and half-sizes
            // (1,1,1) give rad = 0*1 + 1*1 = 1, so a projected triangle interval entirely above 1
            // or below -1 separates.
            float rad = fez * boxhalfsize[1] + fey * boxhalfsize[2];
            if (min > rad || max < -rad)
            {
                return false;
            }
            p0 = -e0[2] * v0[0] + e0[0] * v0[2];
            p2 = -e0[2] * v2[0] + e0[0] * v2[2];
            if (p0 < p2)
            {
                min = p0;
                max = p2;
            }
            else
            {
                min = p2;
                max = p0;
            }
            rad = fez * boxhalfsize[0] + fex * boxhalfsize[2];
            if (min > rad || max < -rad)
            {
                return false;
            }
            // On the Z-derived axis for e0, v0 and v1 project equally, so v1 stands in for both
            // and v2 supplies the other end.
            float p1 = e0[1] * v1[0] - e0[0] * v1[1];
            p2 = e0[1] * v2[0] - e0[0] * v2[1];
            if (p2 < p1)
            {
                min = p2;
                max = p1;
            }
            else
            {
                min = p1;
                max = p2;
            }
            rad = fey * boxhalfsize[0] + fex * boxhalfsize[1];
            if (min > rad || max < -rad)
            {
                return false;
            }

            // Same three axis tests for edge e1, whose endpoints v1 and v2 share a projection, so
            // v0 is paired with one of them.
            fex = java.lang.Math.abs(e1[0]);
            fey = java.lang.Math.abs(e1[1]);
            fez = java.lang.Math.abs(e1[2]);
            p0 = e1[2] * v0[1] - e1[1] * v0[2];
            p2 = e1[2] * v2[1] - e1[1] * v2[2];
            if (p0 < p2)
            {
                min = p0;
                max = p2;
            }
            else
            {
                min = p2;
                max = p0;
            }
            rad = fez * boxhalfsize[1] + fey * boxhalfsize[2];
            if (min > rad || max < -rad)
            {
                return false;
            }
            p0 = -e1[2] * v0[0] + e1[0] * v0[2];
            p2 = -e1[2] * v2[0] + e1[0] * v2[2];
            if (p0 < p2)
            {
                min = p0;
                max = p2;
            }
            else
            {
                min = p2;
                max = p0;
            }
            rad = fez * boxhalfsize[0] + fex * boxhalfsize[2];
            if (min > rad || max < -rad)
            {
                return false;
            }
            p0 = e1[1] * v0[0] - e1[0] * v0[1];
            p1 = e1[1] * v1[0] - e1[0] * v1[1];
            if (p0 < p1)
            {
                min = p0;
                max = p1;
            }
            else
            {
                min = p1;
                max = p0;
            }
            rad = fey * boxhalfsize[0] + fex * boxhalfsize[1];
            if (min > rad || max < -rad)
            {
                return false;
            }

            // Same three axis tests for edge e2, whose endpoints v2 and v0 share a projection, so
            // v1 is paired with one of them.
            fex = java.lang.Math.abs(e2[0]);
            fey = java.lang.Math.abs(e2[1]);
            fez = java.lang.Math.abs(e2[2]);
            p0 = e2[2] * v0[1] - e2[1] * v0[2];
            p1 = e2[2] * v1[1] - e2[1] * v1[2];
            if (p0 < p1)
            {
                min = p0;
                max = p1;
            }
            else
            {
                min = p1;
                max = p0;
            }
            rad = fez * boxhalfsize[1] + fey * boxhalfsize[2];
            if (min > rad || max < -rad)
            {
                return false;
            }
            p0 = -e2[2] * v0[0] + e2[0] * v0[2];
            p1 = -e2[2] * v1[0] + e2[0] * v1[2];
            if (p0 < p1)
            {
                min = p0;
                max = p1;
            }
            else
            {
                min = p1;
                max = p0;
            }
            rad = fez * boxhalfsize[0] + fex * boxhalfsize[2];
            if (min > rad || max < -rad)
            {
                return false;
            }
            p1 = e2[1] * v1[0] - e2[0] * v1[1];
            p2 = e2[1] * v2[0] - e2[0] * v2[1];
            if (p2 < p1)
            {
                min = p2;
                max = p1;
            }
            else
            {
                min = p1;
                max = p2;
            }
            rad = fey * boxhalfsize[0] + fex * boxhalfsize[1];
            if (min > rad || max < -rad)
            {
                return false;
            }

            // Box face axes reduce to comparing the triangle's bounding range with the half-size
            // per coordinate: for instance, with half-size 1 and all x coordinates between 2 and
            // 3, min 2 > 1 and the triangle is separated.
            min = java.lang.Math.min(java.lang.Math.min(v0[0], v1[0]), v2[0]);
            max = java.lang.Math.max(java.lang.Math.max(v0[0], v1[0]), v2[0]);
            if (min > boxhalfsize[0] || max < -boxhalfsize[0])
            {
                return false;
            }
            min = java.lang.Math.min(java.lang.Math.min(v0[1], v1[1]), v2[1]);
            max = java.lang.Math.max(java.lang.Math.max(v0[1], v1[1]), v2[1]);
            if (min > boxhalfsize[1] || max < -boxhalfsize[1])
            {
                return false;
            }
            min = java.lang.Math.min(java.lang.Math.min(v0[2], v1[2]), v2[2]);
            max = java.lang.Math.max(java.lang.Math.max(v0[2], v1[2]), v2[2]);
            if (min > boxhalfsize[2] || max < -boxhalfsize[2])
            {
                return false;
            }

            // The normal is e0 crossed with e1; its length does not matter because planeBox3D only
            // compares signs.
            normal[0] = e0[1] * e1[2] - e0[2] * e1[1];
            normal[1] = e0[2] * e1[0] - e0[0] * e1[2];
            normal[2] = e0[0] * e1[1] - e0[1] * e1[0];
            return OverlapUtilities.planeBox3D(normal, v0, boxhalfsize);
        }

        /// <summary>
        /// Even-odd crossing test: a horizontal ray goes from the point toward -x, and each edge
        /// from vertex i to i+1 (wrapping to 0) that straddles pointY and crosses to the left flips
        /// the inside flag. Example: square (0,0),(2,0),(2,2),(0,2) with point (1,1) flips only on
        /// the edge from (0,2) to (0,0), whose crossing at x = 0 lies left of 1, so the result is
        /// true.
        /// </summary>
        public static bool pointPolygon2D(double[] x, double[] y, double pointX, double pointY, int nPoints)
        {
            int num = 0;
            int num2 = 0;
            for (int i = 0; i < nPoints; i++)
            {
                num2++;
                if (num2 == nPoints)
                {
                    num2 = 0;
                }
                // One end strictly below pointY and the other at or above it; this half-open rule
                // counts a vertex lying exactly on the ray once, and it also guarantees the two y
                // values differ, so the division below never divides by zero.
                if ((y[i] < pointY && y[num2] >= pointY) || (y[num2] < pointY && y[i] >= pointY))
                {
                    if (x[i] + (pointY - y[i]) / (y[num2] - y[i]) * (x[num2] - x[i]) < pointX)
                    {
                        // Toggles the flag between 0 and 1; an odd number of crossings leaves it
                        // at 1, meaning inside.
                        num = ((num != 0) ? 0 : 1);
                    }
                }
            }
            return num != 0;
        }

        /// <summary>
        /// Writes v1 minus the three scalars into dest; dest may be the same array as v1 without
        /// harm, because each component is read before it is written.
        /// </summary>
        private static void SUB(float[] dest, float[] v1, float v20, float v21, float v22)
        {
            dest[0] = (float)(v1[0] - v20);
            dest[1] = (float)(v1[1] - v21);
            dest[2] = (float)(v1[2] - v22);
        }

        /// <summary>
        /// Tests whether the plane through vert with the given normal cuts a box of half-sizes
        /// maxbox centred at the origin. Per axis, the sign of the normal picks the box corner
        /// lowest and highest along the normal, stored relative to vert.
        /// </summary>
        public static bool planeBox3D(float[] normal, float[] vert, float[] maxbox)
        {
            float[] array = OverlapUtilities.vminAlloc;
            float[] array2 = OverlapUtilities.vmaxAlloc;
            for (int i = 0; i <= 2; i++)
            {
                float num = vert[i];
                if (normal[i] > 0f)
                {
                    array[i] = (float)(-maxbox[i] - num);
                    array2[i] = (float)(maxbox[i] - num);
                }
                else
                {
                    array[i] = (float)(maxbox[i] - num);
                    array2[i] = (float)(-maxbox[i] - num);
                }
            }
            // The plane touches the box when the lowest corner is on or below it (dot product <=
            // 0) and the highest is on or above it (>= 0); a plane passing exactly through a
            // corner therefore still counts as overlapping.
            return !((float)((float)(normal[0] * array[0]) + (float)(normal[1] * array[1]) + (float)(normal[2] * array[2])) > 0f) && (float)((float)(normal[0] * array2[0]) + (float)(normal[1] * array2[1]) + (float)(normal[2] * array2[2])) >= 0f;
        }

        /// <summary>
        /// Classifies points p0 and p1 against the infinite line through (x0,y0)-(x1,y1): 1 when
        /// both lie strictly on the same side, -1 when on opposite sides, 0 in the other cases
        /// except the collinear ones described inside. Example: segment (0,0)-(1,0) with p0 (0,1)
        /// and p1 (0,-1) gives cross products 1 and -1, so the result is -1.
        /// </summary>
        public static double sameSide2D(double x0, double y0, double x1, double y1, double px0, double py0, double px1, double py1)
        {
            double num = 0f;
            double num2 = (double)(x1 - x0);
            double num3 = (double)(y1 - y0);
            double num4 = (double)(px0 - x0);
            double num5 = (double)(py0 - y0);
            double num6 = (double)(px1 - x1);
            double num7 = (double)(py1 - y1);
            // Each cross product measures its point against the same line, p0 from endpoint
            // (x0,y0) and p1 from endpoint (x1,y1); the sign tells which side, and 0 means on the
            // line.
            double num8 = (double)(num2 * num5 - num3 * num4);
            double num9 = (double)(num2 * num7 - num3 * num6);
            if (num8 != 0f && num9 != 0f)
            {
                num = ((num8 < 0f == num9 < 0f) ? 1f : -1.0);
            }
            else
            {
                // Collinear with a vertical or horizontal line: 1 when both points lie beyond the
                // same end of the segment's range, else 0. Other collinear layouts keep 0.
                if (num2 == 0f && num4 == 0f && num6 == 0f)
                {
                    num = ((!OverlapUtilities.isBetween(y0, y1, py0) && !OverlapUtilities.isBetween(y0, y1, py1) && !OverlapUtilities.isBetween(py0, py1, y0)) ? 1f : 0f);
                }
                else if (num3 == 0f && num5 == 0f && num7 == 0f)
                {
                    num = ((!OverlapUtilities.isBetween(x0, x1, px0) && !OverlapUtilities.isBetween(x0, x1, px1) && !OverlapUtilities.isBetween(px0, px1, x0)) ? 1f : 0f);
                }
            }
            return num;
        }

        /// <summary>
        /// Inclusive range check that accepts a and b in either order: isBetween(3, 1, 2) and
        /// isBetween(1, 3, 3) are both true.
        /// </summary>
        private static bool isBetween(double a, double b, double c)
        {
            return (b > a) ? (c >= a && c <= b) : (c >= b && c <= a);
        }

        /// <summary>
        /// Uses even-odd containment for each poly1 vertex against poly2; an empty poly1 gives
        /// false. Points on a boundary may fall either way, according to pointPolygon2D's half-open
        /// rule.
        /// </summary>
        public static bool polygon1HasVertexInsidePolygon2_2D(OverlapUtilities.Polygon2D poly1, OverlapUtilities.Polygon2D poly2)
        {
            int num = poly1.x.Length;
            for (int i = 0; i < num; i++)
            {
                if (OverlapUtilities.pointPolygon2D(poly2, poly1.x[i], poly1.y[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The complement of the previous test per vertex: true as soon as one poly1 vertex is not
        /// inside poly2, and false when poly1 is empty.
        /// </summary>
        public static bool polygon1HasVertexOutsidePolygon2_2D(OverlapUtilities.Polygon2D poly1, OverlapUtilities.Polygon2D poly2)
        {
            int num = poly1.x.Length;
            for (int i = 0; i < num; i++)
            {
                if (!OverlapUtilities.pointPolygon2D(poly2, poly1.x[i], poly1.y[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tests every edge of poly1 against every edge of poly2, including both closing edges from
        /// the last vertex back to the first. Both polygons need at least one vertex; with none,
        /// reading index num - 1 throws.
        /// </summary>
        public static bool polygonPolygonEdgesIntersect2D(OverlapUtilities.Polygon2D poly1, OverlapUtilities.Polygon2D poly2)
        {
            int num = poly1.x.Length;
            int num2 = poly2.x.Length;
            // Starting the previous vertex at the last one makes the first edge checked the
            // closing edge, from the last vertex to vertex 0.
            double x = poly1.x[num - 1];
            double y = poly1.y[num - 1];
            for (int i = 0; i < num; i++)
            {
                double num3 = poly1.x[i];
                double num4 = poly1.y[i];
                double x2 = poly2.x[num2 - 1];
                double y2 = poly2.y[num2 - 1];
                for (int j = 0; j < num2; j++)
                {
                    double num5 = poly2.x[j];
                    double num6 = poly2.y[j];
                    if (OverlapUtilities.lineLine2D(x, y, num3, num4, x2, y2, num5, num6))
                    {
                        return true;
                    }
                    x2 = num5;
                    y2 = num6;
                }
                x = num3;
                y = num4;
            }
            return false;
        }

        public static bool pointPolygon2D(OverlapUtilities.Polygon2D poly, double pointX, double pointY)
        {
            return OverlapUtilities.pointPolygon2D(poly.x, poly.y, pointX, pointY, poly.x.Length);
        }

        /// <summary>
        /// Two segments meet when neither has both endpoints of the other strictly on one side of
        /// its line, so touching at an endpoint (a result of 0) counts as an intersection.
        /// </summary>
        public static bool lineLine2D(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double num = (double)OverlapUtilities.sameSide2D(x0, y0, x1, y1, x2, y2, x3, y3);
            double num2 = (double)OverlapUtilities.sameSide2D(x2, y2, x3, y3, x0, y0, x1, y1);
            return num <= 0f && num2 <= 0f;
        }

        /// <summary>
        /// Half-open rectangle: the minimum edges belong to it, the maximum edges do not. With
        /// corners (0,0) and (1,1), the point (0,0.5) is inside and (1,0.5) is outside; if x1 &lt;=
        /// x0 or y1 &lt;= y0 nothing is inside.
        /// </summary>
        public static bool pointRectangle2D(double x0, double y0, double x1, double y1, double x, double y)
        {
            return x >= x0 && x < x1 && y >= y0 && y < y1;
        }

        /// <summary>
        /// Treats the vertices as a closed outline: it checks the first vertex against the
        /// rectangle, then each consecutive edge, then the closing edge from the last vertex back
        /// to the first.
        /// </summary>
        public static bool polylineRectangle2D(double[] x, double[] y, double x0, double y0, double x1, double y1, int n)
        {
            if (n == 0)
            {
                return false;
            }
            if (OverlapUtilities.pointRectangle2D(x0, y0, x1, y1, x[0], y[0]))
            {
                return true;
            }
            if (n == 1)
            {
                return false;
            }
            for (int i = 1; i < n; i++)
            {
                // Consecutive duplicate vertices are skipped, so a zero-length edge is never
                // passed to lineRectangle2D; the closing edge below is tested without this check.
                if (x[i - 1] != x[i] || y[i - 1] != y[i])
                {
                    if (OverlapUtilities.lineRectangle2D(x[i - 1], y[i - 1], x[i], y[i], x0, y0, x1, y1))
                    {
                        return true;
                    }
                }
            }
            return OverlapUtilities.lineRectangle2D(x[n - 1], y[n - 1], x[0], y[0], x0, y0, x1, y1);
        }

        /// <summary>
        /// True when either endpoint lies in the half-open rectangle, or the segment meets the
        /// bottom edge at y0, the left edge at x0 or the top edge at y1.
        /// </summary>
        public static bool lineRectangle2D(double lx0, double ly0, double lx1, double ly1, double x0, double y0, double x1, double y1)
        {
            return OverlapUtilities.pointRectangle2D(x0, y0, x1, y1, lx0, ly0) || (OverlapUtilities.pointRectangle2D(x0, y0, x1, y1, lx1, ly1) || (OverlapUtilities.lineLine2D(lx0, ly0, lx1, ly1, x0, y0, x1, y0) || (OverlapUtilities.lineLine2D(lx0, ly0, lx1, ly1, x0, y0, x0, y1) || OverlapUtilities.lineLine2D(lx0, ly0, lx1, ly1, x0, y1, x1, y1))));
        }

        public OverlapUtilities()
        {
        }

        /// <summary>
        /// The point must be strictly on the same side as the opposite vertex for all three edges;
        /// a point on an edge gets 0 from sameSide2D and is rejected. Example: triangle
        /// (0,0),(2,0),(0,2) with point (0.5,0.5) gives cross products 1 and 4 for the first edge,
        /// so that edge passes.
        /// </summary>
        public static bool pointTriangle2D(double px, double py, double x0, double y0, double x1, double y1, double x2, double y2)
        {
            return OverlapUtilities.sameSide2D(x0, y0, x1, y1, px, py, x2, y2) > 0f && OverlapUtilities.sameSide2D(x1, y1, x2, y2, px, py, x0, y0) > 0f && OverlapUtilities.sameSide2D(x2, y2, x0, y0, px, py, x1, y1) > 0f;
        }

        /// <summary>
        /// Allocates the shared scratch buffers once, before first use; all of them hold three
        /// components.
        /// </summary>
        static OverlapUtilities()
        {
            OverlapUtilities.vminAlloc = new float[3];
            OverlapUtilities.vmaxAlloc = new float[3];
            OverlapUtilities.v0Alloc_ = new float[3];
            OverlapUtilities.v1Alloc_ = new float[3];
            OverlapUtilities.v2Alloc = new float[3];
            OverlapUtilities.normalAlloc_ = new float[3];
            OverlapUtilities.e0Alloc = new float[3];
            OverlapUtilities.e1Alloc = new float[3];
            OverlapUtilities.e2Alloc = new float[3];
            OverlapUtilities.tmpRayBox = new IntersectionUtilities.RayBox3DResult();
        }

        /// <summary>
        /// Maps the ordinals of IntersectionUtilities.RayBox3DResult.Type to the case numbers used
        /// in lineBox3D's switch; unmapped ordinals stay 0.
        /// </summary>
        internal class SwitchMap : java.lang.Object
        {
            internal static int[] rayBoxType;

            static SwitchMap()
            {
                // The array is sized to the number of enum constants, so any ordinal can index it
                // without going out of range.
                OverlapUtilities.SwitchMap.rayBoxType = new int[IntersectionUtilities.RayBox3DResult.Type.values().Length];
                try
                {
                    // If a constant is missing at run time, NoSuchFieldError is caught and its
                    // entry stays 0, which lineBox3D treats as no intersection.
                    OverlapUtilities.SwitchMap.rayBoxType[IntersectionUtilities.RayBox3DResult.Type.INTERSECTING.ordinal()] = 1;
                }
                catch (java.lang.NoSuchFieldError)
                {
                }
                try
                {
                    OverlapUtilities.SwitchMap.rayBoxType[IntersectionUtilities.RayBox3DResult.Type.INTERSECTING_RAY.ordinal()] = 2;
                }
                catch (java.lang.NoSuchFieldError)
                {
                }
            }
        }

        /// <summary>
        /// Vertex list as parallel coordinate arrays; x and y must have the same length, and the
        /// length of x is taken as the vertex count by every method here.
        /// </summary>
        internal class Polygon2D : java.lang.Object
        {
            internal double[] x;

            internal double[] y;

            public Polygon2D()
            {
            }
        }
    }
}
