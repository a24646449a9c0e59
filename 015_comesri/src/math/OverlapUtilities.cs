/*
 * Tests whether 2D and 3D primitives overlap: points against polygons, rectangles and boxes,
 * segments against segments, polygons against polygons, triangles and planes against axis-aligned
 * boxes, and a sphere against six planes built from eight corner points. The 3D polygon test
 * flattens points with a plane transform, keeps components 0 and 2, and hands them to the even-odd
 * PointPolygon2D. The polygon-polygon checks reuse that test together with the segment test built
 * on SameSide2D. TriBox3D ends with PlaneBox3D, and both, like LineBox3D, write into static
 * scratch arrays or a static result object, so intermediate values are only valid within one call.
 */
using System.Collections.Generic;

namespace com.esri.math
{

    /// <summary>
    /// 2D coordinate geometry utility functions for polygon-polygon overlap testing.
    /// </summary>
    internal sealed class OverlapUtilities
    {

        /// <summary>
        /// Even-odd crossing test over the first nPoints entries of x and y. Each edge runs from i
        /// to j, the next vertex wrapping to 0, and flips the result when it crosses the horizontal
        /// line through the point strictly left of pointX. Example with the square
        /// (0,0),(2,0),(2,2),(0,2) and point (1,1): only edges 1→2 and 3→0 straddle y=1, crossing
        /// at x=2 and x=0. Only x=0 is below 1, so one flip gives true. With nPoints 0 the loop is
        /// skipped and the result is false.
        /// </summary>
        internal static bool PointPolygon2D(double[] x, double[] y, double pointX, double pointY, int nPoints)
        {
            bool inside = false;
            int j = 0;
            for (int i = 0; i < nPoints; i++)
            {
                j++;
                if (j == nPoints)
                {
                    j = 0;
                }
                // One endpoint must be strictly below pointY and the other at or above it. A
                // vertex exactly on the line then counts for just one of its two edges, and
                // horizontal edges never pass, so the division below never has y[j] equal to y[i].
                if ((y[i] < pointY && y[j] >= pointY) || (y[j] < pointY && y[i] >= pointY))
                {
                    // X where the edge meets y = pointY, by linear interpolation between the
                    // edge's endpoints.
                    if (x[i] + (pointY - y[i]) / (y[j] - y[i]) * (x[j] - x[i]) < pointX)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        /// <summary>
        /// Builds a polygon with the same vertex count by transforming each point with planeTrafo
        /// and keeping components 0 and 2. Component 1 is dropped; PointPolygon3D treats it as the
        /// offset from the plane.
        /// </summary>
        internal static Polygon2D Convert3Dto2DPolygon(List<Vector3Df> points, Matrix4x4 planeTrafo)
        {
            int count = points.Count;
            Polygon2D poly2 = new Polygon2D(count);
            // One scratch vector is reused for every point, and Multiply4v gets it as both source
            // and destination.
            Vector3D p3 = new Vector3D();
            for (int i = 0; i < count; i++)
            {
                p3.Set(points[i].c);
                planeTrafo.Multiply4v(p3, p3);
                poly2.x[i] = p3.c[0];
                poly2.y[i] = p3.c[2];
            }
            return poly2;

        }

        internal static bool PointPolygon3D(Polygon2D poly, Matrix4x4 planeTrafo, Vector3Df point, float maxDistance)
        {
            // An empty polygon never contains the point.
            if (poly.x.Length == 0)
            {
                return false;
            }
            // Homogeneous w = 1 so the translation part of planeTrafo applies.
            double[] pointv = new double[] { point.c[0], point.c[1], point.c[2], 1.0 };
            double[] tmp = planeTrafo.Multiply(pointv, null);
            // Component 1 is the off-plane offset in the frame Convert3Dto2DPolygon uses, so a
            // point farther than maxDistance on either side is rejected before the 2D test.
            if (System.Math.Abs(tmp[1]) > maxDistance)
            {
                return false;
            }
            // Components 0 and 2 match the layout Convert3Dto2DPolygon stores, so the point and
            // the polygon share one 2D frame.
            double p2x = tmp[0];
            double p2y = tmp[2];
            return PointPolygon2D(poly.x, poly.y, p2x, p2y, poly.x.Length);
        }

        /// <summary>
        /// Tests the sphere at (midp0, midp1, midp2) with radius rad against six planes, each
        /// through three of the eight corners in frustum. For corners A, B and C, the normal is (B
        /// - A) × (C - A), normalized, and j is A's offset along it. The method returns false as
        /// soon as the centre's offset reaches j - rad, and true only when the centre lies more
        /// than rad below all six planes. Which side counts as below depends on the winding of each
        /// corner triple, so the corner order in frustum must match it.
        /// </summary>
        internal static bool SphereFrustum3D(float midp0, float midp1, float midp2, float rad, float[][] frustum)
        {
            float a;
            float b;
            float c;
            float d;
            float e;
            float f;
            float g;
            float h;
            float i;
            float j;
            float[][] planes = frustum;
            // Plane through corners 0, 1 and 3.
            a = planes[1][0] - planes[0][0];
            b = planes[1][1] - planes[0][1];
            c = planes[1][2] - planes[0][2];
            d = planes[3][0] - planes[0][0];
            e = planes[3][1] - planes[0][1];
            f = planes[3][2] - planes[0][2];
            g = b * f - c * e;
            h = c * d - a * f;
            i = a * e - b * d;
            float l = g * g + h * h + i * i;
            // The inverse length normalizes the normal so the offset comparison with rad is in
            // distance units; the three corners must not be collinear.
            l = 1f / System.MathF.Sqrt(l);
            g = g * l;
            h = h * l;
            i = i * l;
            j = planes[0][0] * g + planes[0][1] * h + planes[0][2] * i;

            // Offset of the sphere centre along the unit normal. At or above j - rad the sphere
            // touches or extends past this plane, so the test fails.
            if ((midp0) * g + (midp1) * h + (midp2) * i >= j - rad)
            {
                return false;
            }

            // Plane through corners 5, 4 and 6.
            a = planes[4][0] - planes[5][0];
            b = planes[4][1] - planes[5][1];
            c = planes[4][2] - planes[5][2];
            d = planes[6][0] - planes[5][0];
            e = planes[6][1] - planes[5][1];
            f = planes[6][2] - planes[5][2];
            g = b * f - c * e;
            h = c * d - a * f;
            i = a * e - b * d;
            l = g * g + h * h + i * i;
            l = 1f / System.MathF.Sqrt(l);
            g = g * l;
            h = h * l;
            i = i * l;
            j = planes[5][0] * g + planes[5][1] * h + planes[5][2] * i;
            if ((midp0) * g + (midp1) * h + (midp2) * i >= j - rad)
            {
                return false;
            }

            // Plane through corners 0, 3 and 4.
            a = planes[3][0] - planes[0][0];
            b = planes[3][1] - planes[0][1];
            c = planes[3][2] - planes[0][2];
            d = planes[4][0] - planes[0][0];
            e = planes[4][1] - planes[0][1];
            f = planes[4][2] - planes[0][2];
            g = b * f - c * e;
            h = c * d - a * f;
            i = a * e - b * d;
            l = g * g + h * h + i * i;
            l = 1f / System.MathF.Sqrt(l);
            g = g * l;
            h = h * l;
            i = i * l;
            j = planes[0][0] * g + planes[0][1] * h + planes[0][2] * i;
            if ((midp0) * g + (midp1) * h + (midp2) * i >= j - rad)
            {
                return false;
            }

            // Plane through corners 1, 5 and 2.
            a = planes[5][0] - planes[1][0];
            b = planes[5][1] - planes[1][1];
            c = planes[5][2] - planes[1][2];
            d = planes[2][0] - planes[1][0];
            e = planes[2][1] - planes[1][1];
            f = planes[2][2] - planes[1][2];
            g = b * f - c * e;
            h = c * d - a * f;
            i = a * e - b * d;
            l = g * g + h * h + i * i;
            l = 1f / System.MathF.Sqrt(l);
            g = g * l;
            h = h * l;
            i = i * l;
            j = planes[1][0] * g + planes[1][1] * h + planes[1][2] * i;
            if ((midp0) * g + (midp1) * h + (midp2) * i >= j - rad)
            {
                return false;
            }

            // Plane through corners 6, 7 and 2.
            a = planes[7][0] - planes[6][0];
            b = planes[7][1] - planes[6][1];
            c = planes[7][2] - planes[6][2];
            d = planes[2][0] - planes[6][0];
            e = planes[2][1] - planes[6][1];
            f = planes[2][2] - planes[6][2];
            g = b * f - c * e;
            h = c * d - a * f;
            i = a * e - b * d;
            l = g * g + h * h + i * i;
            l = 1f / System.MathF.Sqrt(l);
            g = g * l;
            h = h * l;
            i = i * l;
            j = planes[6][0] * g + planes[6][1] * h + planes[6][2] * i;
            if ((midp0) * g + (midp1) * h + (midp2) * i >= j - rad)
            {
                return false;
            }

            // Plane through corners 1, 0 and 5.
            a = planes[0][0] - planes[1][0];
            b = planes[0][1] - planes[1][1];
            c = planes[0][2] - planes[1][2];
            d = planes[5][0] - planes[1][0];
            e = planes[5][1] - planes[1][1];
            f = planes[5][2] - planes[1][2];
            g = b * f - c * e;
            h = c * d - a * f;
            i = a * e - b * d;
            l = g * g + h * h + i * i;
            l = 1f / System.MathF.Sqrt(l);
            g = g * l;
            h = h * l;
            i = i * l;
            j = planes[1][0] * g + planes[1][1] * h + planes[1][2] * i;
            if ((midp0) * g + (midp1) * h + (midp2) * i >= j - rad)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides whether the plane through vert with the given normal meets the box centred at
        /// the origin with half extents maxbox. Per axis it picks the box corners nearest and
        /// farthest along the normal, taken relative to vert. If even the nearest corner is above
        /// the plane, or even the farthest is below it, there is no contact. Example with normal
        /// (0,0,1), vert z = 2 and maxbox z = 1: vmin z is -3 and vmax z is -1, both dot products
        /// are negative, so the result is false.
        /// </summary>
        internal static bool PlaneBox3D(float[] normal, float[] vert, float[] maxbox)
        {
            int q;
            // Static scratch arrays shared by all calls; their contents only mean something during
            // one call.
            float[] vmin = vminAlloc;
            float[] vmax = vmaxAlloc;
            for (q = 0; q <= 2; q++)
            {
                float v = vert[q];
                if (normal[q] > 0f)
                {
                    vmin[q] = -maxbox[q] - v;
                    vmax[q] = maxbox[q] - v;
                }
                else
                {
                    vmin[q] = maxbox[q] - v;
                    vmax[q] = -maxbox[q] - v;
                }
            }
            if ((normal[0] * vmin[0] + normal[1] * vmin[1] + normal[2] * vmin[2]) > 0f)
            {
                return false;
            }
            // Touching counts: a farthest corner exactly on the plane gives 0 and returns true.
            if ((normal[0] * vmax[0] + normal[1] * vmax[1] + normal[2] * vmax[2]) >= 0f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Separating-axis test between the triangle triverts and the axis-aligned box at the given
        /// centre with half sizes boxhalfsize. The triangle is first moved into the box's frame. It
        /// is then tested against nine axes, each edge crossed with X, Y and Z, then the box's own
        /// three axes, and last the triangle's plane through PlaneBox3D. Any axis where the
        /// triangle's projection interval misses [-rad, rad] returns false; true means no
        /// separating axis was found.
        /// </summary>
        internal static bool TriBox3D(float boxcenter0, float boxcenter1, float boxcenter2,
                                             float[] boxhalfsize, float[][] triverts)
        {

            float[] v0 = v0Alloc_;
            float[] v1 = v1Alloc_;
            float[] v2 = v2Alloc;

            float min, max, p0, p1, p2, rad, fex, fey, fez;
            float[] normal = normalAlloc_;
            float[] e0 = e0Alloc;
            float[] e1 = e1Alloc;
            float[] e2 = e2Alloc;

            // Vertices relative to the box centre, so the box is symmetric about the origin and
            // every box projection is simply [-rad, rad].
            SUB(v0, triverts[0], boxcenter0, boxcenter1, boxcenter2);
            SUB(v1, triverts[1], boxcenter0, boxcenter1, boxcenter2);
            SUB(v2, triverts[2], boxcenter0, boxcenter1, boxcenter2);

            // Edges e0 = v1 - v0, e1 = v2 - v1, e2 = v0 - v2.
            SUB(e0, v1, v0[0], v0[1], v0[2]);
            SUB(e1, v2, v1[0], v1[1], v1[2]);
            SUB(e2, v0, v2[0], v2[1], v2[2]);

            // Absolute edge components give the box's projected radius on each edge-cross-axis.
            fex = System.Math.Abs(e0[0]);
            fey = System.Math.Abs(e0[1]);
            fez = System.Math.Abs(e0[2]);

            // Axis e0 × X: v0 and v1 project to the same value because e0 runs between them, so
            // only v0 and v2 need comparing.
            p0 = e0[2] * v0[1] - e0[1] * v0[2];
            p2 = e0[2] * v2[1] - e0[1] * v2[2];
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

            // Box radius on this axis is |e0z|·hy + |e0y|·hz. Example: e0 = (0,1,0) with half
            // sizes (1,1,1) gives rad 1, and p is -z. If every vertex has z = -2, min is 2 > 1, so
            // the result is false.
            rad = fez * boxhalfsize[1] + fey * boxhalfsize[2];
            if (min > rad || max < -rad)
            {
                return false;
            }

            // Axis e0 × Y, again comparing only v0 and v2.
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

            // Axis e0 × Z, using v1 and v2, since v1 projects like v0.
            p1 = e0[1] * v1[0] - e0[0] * v1[1];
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

            // Edge e1 joins v1 and v2, which project alike on its cross axes, so each test pairs
            // v0 with one of them.
            fex = System.Math.Abs(e1[0]);
            fey = System.Math.Abs(e1[1]);
            fez = System.Math.Abs(e1[2]);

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

            // Edge e2 joins v2 and v0, so each test pairs v1 with one of them.
            fex = System.Math.Abs(e2[0]);
            fey = System.Math.Abs(e2[1]);
            fez = System.Math.Abs(e2[2]);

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

            // Box face axes: the triangle's X extent must overlap [-hx, hx], and Y and Z follow
            // the same way.
            min = System.Math.Min(System.Math.Min(v0[0], v1[0]), v2[0]);
            max = System.Math.Max(System.Math.Max(v0[0], v1[0]), v2[0]);
            if (min > boxhalfsize[0] || max < -boxhalfsize[0])
            {
                return false;
            }

            min = System.Math.Min(System.Math.Min(v0[1], v1[1]), v2[1]);
            max = System.Math.Max(System.Math.Max(v0[1], v1[1]), v2[1]);
            if (min > boxhalfsize[1] || max < -boxhalfsize[1])
            {
                return false;
            }

            min = System.Math.Min(System.Math.Min(v0[2], v1[2]), v2[2]);
            max = System.Math.Max(System.Math.Max(v0[2], v1[2]), v2[2]);
            if (min > boxhalfsize[2] || max < -boxhalfsize[2])
            {
                return false;
            }

            // Triangle normal e0 × e1, passed to PlaneBox3D with v0 as a point on the plane.
            normal[0] = e0[1] * e1[2] - e0[2] * e1[1];
            normal[1] = e0[2] * e1[0] - e0[0] * e1[2];
            normal[2] = e0[0] * e1[1] - e0[1] * e1[0];

            if (!PlaneBox3D(normal, v0, boxhalfsize))
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// Static scratch buffers for PlaneBox3D and TriBox3D; every call overwrites them, so no
        /// values carry over between calls.
        /// </summary>
        private static readonly float[] vminAlloc = new float[3];
        private static readonly float[] vmaxAlloc = new float[3];
        private static readonly float[] v0Alloc_ = new float[3];
        private static readonly float[] v1Alloc_ = new float[3];
        private static readonly float[] v2Alloc = new float[3];
        private static readonly float[] normalAlloc_ = new float[3];
        private static readonly float[] e0Alloc = new float[3];
        private static readonly float[] e1Alloc = new float[3];
        private static readonly float[] e2Alloc = new float[3];

        /// <summary>
        /// Writes v1 minus the point (v20, v21, v22) into dest, one component at a time.
        /// </summary>
        private static void SUB(float[] dest, float[] v1, float v20, float v21, float v22)
        {
            dest[0] = v1[0] - v20;
            dest[1] = v1[1] - v21;
            dest[2] = v1[2] - v22;
        }

        /// <summary>
        /// Static result object that RayBox3D fills and LineBox3D reads right after the call.
        /// </summary>
        private static readonly IntersectionUtilities.RayBox3DResult tmpRayBox = new IntersectionUtilities.RayBox3DResult();

        /// <summary>
        /// Passes C, e, p0 and p1 to IntersectionUtilities.RayBox3D and maps its result type.
        /// INTERSECTING gives true. INTERSECTING_RAY gives true only when the t interval starts at
        /// 0 or below and ends at 1 or above. Any other type gives false.
        /// </summary>
        internal static bool LineBox3D(float[] C, float[] e, float[] p0, float[] p1)
        {
            IntersectionUtilities.RayBox3DResult.Type type = IntersectionUtilities.RayBox3D(C, e, p0, p1, tmpRayBox).type;
            if (type == IntersectionUtilities.RayBox3DResult.Type.INTERSECTING_RAY)
            {
                return (tmpRayBox.t[0] <= 0f && tmpRayBox.t[1] >= 1f);
            }
            else if (type == IntersectionUtilities.RayBox3DResult.Type.INTERSECTING)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Bounds are inclusive: with centre 0 and half size 1, a point at exactly 1 on every axis
        /// still returns true. The first axis outside the box returns false.
        /// </summary>
        internal static bool PointBox3D(float[] boxcenter, float[] boxhalfsize, float[] point)
        {
            for (int i = 0; i < 3; i++)
            {
                if (point[i] < boxcenter[i] - boxhalfsize[i] ||
                    point[i] > boxcenter[i] + boxhalfsize[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Classifies points p0 and p1 against the line through (x0,y0) and (x1,y1) by the signs of
        /// cross products. The result is 1 when both are strictly on the same side, -1 when they
        /// are strictly on opposite sides, and 0 otherwise. Example for the line (0,0)-(2,0) with
        /// p0 (1,1) and p1 (1,-1): sp0 is 2 and sp1 is -2, so the result is -1.
        /// </summary>
        internal static double SameSide2D(double x0, double y0, double x1, double y1, double px0, double py0, double px1, double py1)
        {
            double res = 0;
            double l_x = x1 - x0;
            double l_y = y1 - y0;
            double p0_x = px0 - x0;
            double p0_y = py0 - y0;
            // p1 is measured from (x1,y1) while p0 uses (x0,y0). Both origins lie on the line, so
            // the cross product signs are the same either way.
            double p1_x = px1 - x1;
            double p1_y = py1 - y1;
            double sp0 = l_x * p0_y - l_y * p0_x;
            double sp1 = l_x * p1_y - l_y * p1_x;
            if (sp0 != 0 && sp1 != 0)
            {
                res = ((sp0 < 0) != (sp1 < 0)) ? -1 : 1;
            }
            else if (l_x == 0 && p0_x == 0 && p1_x == 0)
            {
                res = !IsBetween(y0, y1, py0) && !IsBetween(y0, y1, py1) ? 1 : 0;
            }
            else if (l_y == 0 && p0_y == 0 && p1_y == 0)
            {
                res = !IsBetween(x0, x1, px0) && !IsBetween(x0, x1, px1) ? 1 : 0;
            }
            // Other zero cross products, such as one point exactly on the line, leave the result
            // at 0.
            return res;
        }

        private static bool IsBetween(double a, double b, double c)
        {
            // Inclusive range test that works whichever of a and b is larger.
            return (b > a) ? (c >= a && c <= b) : (c >= b && c <= a);
        }

        /// <summary>
        /// The segments cross or touch when neither segment has both endpoints strictly on the same
        /// side of the other's line, that is, when both results are 0 or -1.
        /// </summary>
        internal static bool LineLine2D(double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double s1 = SameSide2D(x0, y0, x1, y1, x2, y2, x3, y3);
            double s2 = SameSide2D(x2, y2, x3, y3, x0, y0, x1, y1);
            return (s1 <= 0 && s2 <= 0);
        }

        /// <summary>
        /// Returns true when any vertex of outer lies inside inner, any vertex of inner lies
        /// outside outer, or any pair of edges crosses or touches. The vertex loops run before the
        /// all-pairs edge test.
        /// </summary>
        internal static bool HolePolygonOverlap2D(Polygon2D outer, Polygon2D inner)
        {
            if (Polygon1HasVertexInsidePolygon2_2D(outer, inner))
            {
                return true;
            }
            if (Polygon1HasVertexOutsidePolygon2_2D(inner, outer))
            {
                return true;
            }
            return PolygonPolygonEdgesIntersect2D(outer, inner);

        }

        /// <summary>
        /// Stops at the first vertex of poly1 that poly2 contains under the even-odd rule; an empty
        /// poly1 gives false.
        /// </summary>
        internal static bool Polygon1HasVertexInsidePolygon2_2D(Polygon2D poly1, Polygon2D poly2)
        {
            int n1 = poly1.x.Length;
            for (int i = 0; i < n1; i++)
            {
                if (PointPolygon2D(poly2, poly1.x[i], poly1.y[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops at the first vertex of poly1 that poly2 does not contain; an empty poly1 gives
        /// false.
        /// </summary>
        internal static bool Polygon1HasVertexOutsidePolygon2_2D(Polygon2D poly1, Polygon2D poly2)
        {
            int n1 = poly1.x.Length;
            for (int i = 0; i < n1; i++)
            {
                if (!PointPolygon2D(poly2, poly1.x[i], poly1.y[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check whether a point is inside a 2D polygon or not.
        /// <para> This function uses the even-odd crossing rule and runs in linear time. </para>
        /// </summary>
        /// <param name="poly">A 2D polygon</param>
        /// <param name="pointX">X of the point</param>
        /// <param name="pointY">Y of the point</param>
        /// <returns> True if the point is inside the polygon; otherwise, False </returns>
        internal static bool PointPolygon2D(Polygon2D poly, double pointX, double pointY)
        {
            return PointPolygon2D(poly.x, poly.y, pointX, pointY, poly.x.Length);

        }

        /// <summary>
        /// Tests each closed edge of poly1 against each edge of poly2 with LineLine2D and returns
        /// at the first hit. Edges run from the previous vertex to the current one, starting at the
        /// last vertex, so the closing edge is included. Both polygons need at least one vertex, or
        /// index n - 1 would be -1.
        /// </summary>
        internal static bool PolygonPolygonEdgesIntersect2D(Polygon2D poly1, Polygon2D poly2)
        {
            int n1 = poly1.x.Length;
            int n2 = poly2.x.Length;
            double e1_v1_x = poly1.x[n1 - 1];
            double e1_v1_y = poly1.y[n1 - 1];
            for (int i = 0; i < n1; i++)
            {
                double e1_v2_x = poly1.x[i];
                double e1_v2_y = poly1.y[i];
                // Reset for every poly1 edge so poly2 is walked again from its closing edge.
                double e2_v1_x = poly2.x[n2 - 1];
                double e2_v1_y = poly2.y[n2 - 1];
                for (int j = 0; j < n2; j++)
                {
                    double e2_v2_x = poly2.x[j];
                    double e2_v2_y = poly2.y[j];
                    if (LineLine2D(e1_v1_x, e1_v1_y, e1_v2_x, e1_v2_y, e2_v1_x, e2_v1_y, e2_v2_x, e2_v2_y))
                    {
                        return true;
                    }
                    e2_v1_x = e2_v2_x;
                    e2_v1_y = e2_v2_y;
                }
                e1_v1_x = e1_v2_x;
                e1_v1_y = e1_v2_y;
            }
            return false;
        }

        /// <summary>
        /// Returns true for the first pair of an outer vertex and an inner vertex whose offset,
        /// narrowed to float and passed to GeometryUtilities.Length2DSq, gives less than
        /// thresholdSq. Otherwise all n1 × n2 pairs are checked and the result is false.
        /// </summary>
        internal static bool PolygonsHaveCloseVertices2D(Polygon2D outer, Polygon2D inner, double thresholdSq)
        {
            int n1 = outer.x.Length;
            int n2 = inner.x.Length;
            for (int i = 0; i < n1; i++)
            {
                for (int j = 0; j < n2; j++)
                {
                    if (GeometryUtilities.Length2DSq((float)(outer.x[i] - inner.x[j]), (float)(outer.y[i] - inner.y[j])) < thresholdSq)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Half-open rectangle: minimum edges are included and maximum edges excluded. With x0 = 0
        /// and x1 = 10, a point at x = 0 passes and one at x = 10 fails, so adjacent rectangles
        /// never both claim a shared edge.
        /// </summary>
        internal static bool PointRectangle2D(double x0, double y0, double x1, double y1, double x, double y)
        {
            return (x >= x0 && x < x1 && y >= y0 && y < y1);
        }

        /// <summary>
        /// A simple 2D polygon representation.
        /// </summary>
        internal sealed class Polygon2D
        {

            /* Both x[i] and y[i] together where i is between 0 and size-1 make a 2D vertex/point */
            internal readonly double[] x;                             /* x-coordinates array */
            internal readonly double[] y;                             /* y-coordinates array */

            /// <summary>
            /// Creates a 2D polygon.
            /// </summary>
            /// <param name="size">The number of vertices or 2D points a polygon has</param>
            internal Polygon2D(int size)
            {
                // Both arrays get the same length, and callers read x.Length as the vertex count
                // for both.
                x = new double[size];
                y = new double[size];
            }
        }
    }

}
