/*
 * Static geometry helpers over Vector3Df values, lists of them and flat float arrays of x,y,z
 * triples: polygon areas, Newell normals, centroids, bounding radii, closest points, angles and
 * point-to-segment projection in 2D. The list-based area copies coordinates into padded arrays for
 * the nested AreaSunday shoelace routines. areaTriangle writes into four static scratch vectors
 * instead of allocating, so all callers share them. projectOnto2D fills a caller-supplied
 * Projection2DResult instead of returning a value.
 */
namespace org.renleza.math
{
    using System;
    using System.Runtime.CompilerServices;
    using IKVM.Attributes;
    using java.lang;
    using java.util;
    
    internal sealed class GeometryUtilities : global::java.lang.Object {
        
        /// <summary>
        /// Scratch destinations for areaTriangle; every call overwrites them.
        /// </summary>
        private static Vector3Df tmpAT1;
        
        private static Vector3Df tmpAT2;
        
        private static Vector3Df tmpAT3;
        
        private static Vector3Df tmpAT4;
        
        [LineNumberTable(new byte[] {
                    159, 135, 98, 103, 110, 114, 113, 254, 61, 234,
                    69, 110})]
        public static float area3D(float[] buffer, int length) {
            double result = 0.0;
            int index = 0;
            // length counts floats, so size is the vertex count, and indices wrap so first and
            // last are neighbours. Only x and z are read: the signed area of the outline projected
            // onto XZ, sign set by winding. Example: (0,0,0),(1,0,0),(1,0,1),(0,0,1) sums to 2 and
            // returns -1; fewer than three floats give zero.
            int size = length / 3;
            while (index < size) {
                int previous = (index + size - 1) % size;
                int next = (index + 1) % size;
                result += buffer[3 * index] * (buffer[3 * next + 2] - buffer[3 * previous + 2]);
                index = index + 1;
            }
            result *= -0.5;
            return (float)result;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.Signature("(Ljava/util/List<Lorg/renleza/math/Vector3Df;>;)Lorg/renleza/math/Vector3Df;")]
        [LineNumberTable(new byte[] {
                    159, 132, 66, 103, 111, 110, 127, 1, 127, 31,
                    127, 31, 255, 31, 59, 234, 71, 110, 136})]
        public static global::org.renleza.math.Vector3Df calculateNormal(global::java.util.List poly) {
            // Newell's method, one term per edge including last-to-first. Example:
            // (0,0,0),(1,0,0),(0,1,0) sums to (0,0,1).
            global::org.renleza.math.Vector3Df normal = new global::org.renleza.math.Vector3Df();
            int index = 0;
            while (index < poly.size()) {
                global::org.renleza.math.Vector3Df current = (global::org.renleza.math.Vector3Df)poly.get(index);
                global::org.renleza.math.Vector3Df next = (global::org.renleza.math.Vector3Df)poly.get((index + 1) % poly.size());
                normal.c[0] += (current.c[1] - next.c[1]) * (current.c[2] + next.c[2]);
                normal.c[1] += (current.c[2] - next.c[2]) * (current.c[0] + next.c[0]);
                normal.c[2] += (current.c[0] - next.c[0]) * (current.c[1] + next.c[1]);
                index = index + 1;
            }
            // A sum shorter than 0.0001, as for an empty list or collinear points, is returned
            // without normalizing.
            if (normal.length() >= 0.0001f) {
                normal.normalize();
            }
            return normal;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 115, 162, 111})]
        public static global::org.renleza.math.Vector3Df closestPointOnLine(global::org.renleza.math.Vector3Df origin, global::org.renleza.math.Vector3Df dir, global::org.renleza.math.Vector3Df point) {
            // t is the distance along dir only for unit dir; otherwise the offset is scaled by
            // dir's squared length.
            float t = point.sub(origin).dot(dir);
            return origin.add(dir.mul(t));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 116, 130, 109})]
        public static global::org.renleza.math.Vector3Df closestPointOnPlane(global::org.renleza.math.Vector3Df planeN, float planeD, global::org.renleza.math.Vector3Df point) {
            // Plane is x . planeN = planeD with unit planeN. Example: planeN (0,1,0), planeD 2,
            // point (3,5,0) give distance -3 and (3,2,0).
            float distance = planeD - point.dot(planeN);
            return point.add(planeN.mul(distance));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(160)]
        public static float distance3DSq(float[] a, int aOff, float[] b, int bOff) {
            // Squared distance between the triples at aOff and bOff, with no square root.
            return length3Dsq(a[aOff + 0] - b[bOff + 0], a[aOff + 1] - b[bOff + 1], a[aOff + 2] - b[bOff + 2]);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 80, 162, 105, 141, 117, 117, 117, 127, 30,
                    166, 117, 117, 117, 159, 26, 99})]
        public static float angleBetweenUnitVector3s(global::org.renleza.math.Vector3Df u, global::org.renleza.math.Vector3Df v) {
            // The chord form 2*asin(|v-u|/2) stays accurate for small angles; for obtuse ones the
            // chord nears 2, where asin loses precision, so the angle to -v is subtracted from pi.
            // Example: (1,0,0), (0,1,0) give chord sqrt 2 and pi/2. Chords over 2, possible only
            // for vectors longer than unit, make asin return NaN.
            float dot = u.dot(v);
            if (dot < 0f) {
                float sx = -v.c[0] - u.c[0];
                float sy = -v.c[1] - u.c[1];
                float sz = -v.c[2] - u.c[2];
                float sumSq = sx * sx + sy * sy + sz * sz;
                return (float)(3.141592653589793 - 2.0 * java.lang.Math.asin(java.lang.Math.sqrt(sumSq) / 2.0));
            }
            float dx = v.c[0] - u.c[0];
            float dy = v.c[1] - u.c[1];
            float dz = v.c[2] - u.c[2];
            float diffSq = dx * dx + dy * dy + dz * dz;
            return (float)(2.0 * java.lang.Math.asin(java.lang.Math.sqrt(diffSq) / 2.0));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.Signature("(Ljava/util/List<Lorg/renleza/math/Vector3Df;>;)F")]
        [LineNumberTable(new byte[] {
                    159, 101, 98, 136, 106, 106, 138, 137, 122, 122,
                    250, 60, 233, 71})]
        public static float areaPolygon3D(global::java.util.List vertices) {
            // Two spare slots per array hold the wrap-around copies findArea writes after the last
            // vertex. The result is unsigned, and fewer than three vertices give 0.
            int count = vertices.size();
            double[] x = new double[count + 2];
            double[] y = new double[count + 2];
            double[] z = new double[count + 2];
            int index = 0;
            while (index < count) {
                x[index] = ((global::org.renleza.math.Vector3Df)vertices.get(index)).c[0];
                y[index] = ((global::org.renleza.math.Vector3Df)vertices.get(index)).c[1];
                z[index] = ((global::org.renleza.math.Vector3Df)vertices.get(index)).c[2];
                index = index + 1;
            }
            return (float)global::org.renleza.math.GeometryUtilities.AreaSunday.findArea3D(count, x, y, z);
        }
        
        [LineNumberTable(new byte[] {
                    159, 125, 130, 100, 137, 103, 103, 103, 103, 109,
                    109, 143, 114, 105, 105, 105})]
        public static float[] centroid3D(float[] vertices, int start, int end, float[] result) {
            // A null result gets a new three-element array; otherwise the caller's array is filled
            // and returned.
            if (result == null) {
                result = new float[3];
            }
            double sumX = 0.0;
            double sumY = 0.0;
            double sumZ = 0.0;
            // start and end are float indices, end exclusive, read one triple at a time; sums are
            // in double.
            for (int i = start; i < end; )
            {
                sumX += vertices[i++];
                sumY += vertices[i++];
                sumZ += vertices[i++];
            }
            // count is vertices in the range; an empty range gives 0/0, so NaN components.
            double count = (end - start) / 3.0;
            result[0] = (float)(sumX / count);
            result[1] = (float)(sumY / count);
            result[2] = (float)(sumZ / count);
            return result;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 127, 162, 100, 159, 11})]
        public static float areaTriangle(global::org.renleza.math.Vector3Df a, global::org.renleza.math.Vector3Df b, global::org.renleza.math.Vector3Df c, global::org.renleza.math.Vector3Df n) {
            // Without n, the unit normal of a, b, c is used, so the result is non-negative.
            if (n == null) {
                n = b.sub(a, tmpAT1).cross(c.sub(a, tmpAT2), tmpAT3).normalize();
            }
            // The edge cross product has twice the triangle's area as its length, so this is that
            // doubled area, signed by n. Example: a (0,0,0), b (1,0,0), c (0,1,0), n null returns
            // 1.
            return b.sub(a, tmpAT1).cross(c.sub(a, tmpAT2), tmpAT4).dot(n);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 120, 98, 103, 101, 101, 101, 108, 109, 109,
                    109, 127, 13, 102, 132, 102})]
        public static float boundingSphereRadius3D(float[] vertices, int start, int end, float[] centroid) {
            // Largest distance from centroid to any vertex in [start, end); an empty range returns
            // 0. Any centre can be passed, such as centroid3D's output.
            double maxDistanceSq = 0.0;
            float cx = centroid[0];
            float cy = centroid[1];
            float cz = centroid[2];
            int index = start;
            while (index < end) {
                float vx = vertices[index++];
                float vy = vertices[index++];
                float vz = vertices[index++];
                double distanceSq = (float)((cx - vx) * (cx - vx) + (cy - vy) * (cy - vy) + (cz - vz) * (cz - vz));
                if (distanceSq > maxDistanceSq) {
                    maxDistanceSq = distanceSq;
                }
            }
            return (float)java.lang.Math.sqrt(maxDistanceSq);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 113, 98, 125})]
        public static void projectOnto2D(float px, float py, float x0, float y0, float x1, float y1, global::org.renleza.math.GeometryUtilities.Projection2DResult result) {
            // Same as the tolerance form with eps 0.
            global::org.renleza.math.GeometryUtilities.projectOnto2D(px, py, x0, y0, x1, y1, 0f, result);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[] {
                    159, 110, 130, 105, 105, 105, 106, 102, 134, 105,
                    137, 143, 111, 146, 127, 13, 127, 13, 159, 47})]
        public static void projectOnto2D(float px, float py, float x0, float y0, float x1, float y1, float eps, global::org.renleza.math.GeometryUtilities.Projection2DResult result) {
            // Normalizing the direction makes t a distance from (x0,y0) along the segment,
            // comparable with length.
            float dx = x1 - x0;
            float dy = y1 - y0;
            float length = global::org.renleza.math.GeometryUtilities.length2D(dx, dy);
            float invLength = 1f / length;
            dx *= invLength;
            dy *= invLength;
            float rx = px - x0;
            float ry = py - y0;
            float t = dx * rx + dy * ry;
            // A positive eps shrinks the inside range at both ends, snapping nearby points to an
            // endpoint; if both flags are set, outside0 wins and (x0,y0) is used.
            result.outside0 = t < eps;
            result.outside1 = t > length - eps;
            // Inside: perpendicular foot and perpendicular distance; outside: nearer endpoint and
            // plain distance. Example: segment (0,0)-(10,0), p (4,3) gives (4,0), distance 3; p
            // (-2,1) gives outside0, (0,0), sqrt 5.
            result.x = !result.isInside() ? (!result.outside0 ? x1 : x0) : x0 + t * dx;
            result.y = !result.isInside() ? (!result.outside0 ? y1 : y0) : y0 + t * dy;
            result.distance = !result.isInside()
                ? global::org.renleza.math.GeometryUtilities.distance2D(!result.outside0 ? x1 : x0, !result.outside0 ? y1 : y0, px, py)
                : java.lang.Math.abs(dy * rx + -dx * ry);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(121)]
        public static float length2D(float dx, float dy) {
            return (float)java.lang.Math.sqrt(dx * dx + dy * dy);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(125)]
        public static float distance2D(float x0, float y0, float x1, float y1) {
            return global::org.renleza.math.GeometryUtilities.length2D(x1 - x0, y1 - y0);
        }
        
        [LineNumberTable(156)]
        private static float length3Dsq(float dx, float dy, float dz) {
            return dx * dx + dy * dy + dz * dz;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(7)]
        public GeometryUtilities() {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(152)]
        public static float distance3DSq(float[] a, float[] b) {
            return length3Dsq(a[0] - b[0], a[1] - b[1], a[2] - b[2]);
        }
        
        [LineNumberTable(271)]
        public static float length2DSq(float dx, float dy) {
            return dx * dx + dy * dy;
        }
        
        [LineNumberTable(new byte[] {
                    159, 141, 162, 227, 111, 139, 139, 139})]
        static GeometryUtilities() {
            // Allocated once and reused by every areaTriangle call.
            global::org.renleza.math.GeometryUtilities.tmpAT1 = new global::org.renleza.math.Vector3Df();
            global::org.renleza.math.GeometryUtilities.tmpAT2 = new global::org.renleza.math.Vector3Df();
            global::org.renleza.math.GeometryUtilities.tmpAT3 = new global::org.renleza.math.Vector3Df();
            global::org.renleza.math.GeometryUtilities.tmpAT4 = new global::org.renleza.math.Vector3Df();
        }
        
        /// <summary>
        /// Shoelace-formula areas on parallel coordinate arrays.
        /// </summary>
        [Modifiers(Modifiers.Super)]
        [global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static)]
        internal class AreaSunday : global::java.lang.Object {
            
            [LineNumberTable(new byte[] {
                        159, 84, 130, 109, 145, 103, 135, 20, 199})]
            public static double findArea(int nVerts, double[] x, double[] y) {
                // Copying vertices 0 and 1 past the end keeps i-1 and i+1 in range; arrays need
                // nVerts + 2 entries and are modified. Signed, positive for counterclockwise
                // order. Example: square (0,0),(1,0),(1,1),(0,1) sums to 2 and returns 1.
                x[nVerts] = x[0];
                y[nVerts] = y[0];
                x[nVerts + 1] = x[1];
                y[nVerts + 1] = y[1];
                double area = 0.0;
                for (int i = 1; i <= nVerts; ) {
                    area += x[i] * (y[i + 1] - y[i - 1]);
                    i++;
                }
                return area * 0.5;
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(186)]
            public AreaSunday() {
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] {
                        159, 94, 66, 117, 117, 181, 131, 135, 133, 133,
                        180, 133, 212})]
            public static double findArea3D(int nVerts, double[] x, double[] y, double[] z, double nX, double nY, double nZ) {
                // Projects onto the plane of the dominant normal component, then divides by it to
                // undo foreshortening; true signed area for a unit normal. X wins only by
                // exceeding both others, Y by being at least X and exceeding Z, else XY.
                double absX = nX > 0.0 ? nX : -nX;
                double absY = nY > 0.0 ? nY : -nY;
                double absZ = nZ > 0.0 ? nZ : -nZ;
                if (absX > absY) {
                    if (absX > absZ) {
                        return findArea(nVerts, y, z) * (1.0 / nX);
                    }
                } else if (absY > absZ) {
                    return findArea(nVerts, z, x) * (1.0 / nY);
                }
                return findArea(nVerts, x, y) * (1.0 / nZ);
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(new byte[] {
                        159, 87, 66, 107, 107, 139})]
            public static double findArea3D(int nVerts, double[] x, double[] y, double[] z) {
                // The three projected areas form the area vector, so its length is the unsigned
                // area in any orientation; each call rewrites the same padding.
                double areaYZ = findArea(nVerts, y, z);
                double areaZX = findArea(nVerts, z, x);
                double areaXY = findArea(nVerts, x, y);
                return java.lang.Math.sqrt(areaYZ * areaYZ + areaZX * areaZX + areaXY * areaXY);
            }
        }
        
        /// <summary>
        /// projectOnto2D output: closest point, distance to it, and whether the projection fell
        /// before the start or past the end.
        /// </summary>
        [Modifiers(Modifiers.Super)]
        [global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static)]
        internal class Projection2DResult : global::java.lang.Object {
            
            public float x;
            
            public float y;
            
            public float distance;
            
            public bool outside0;
            
            public bool outside1;
            
            [LineNumberTable(24)]
            public virtual bool isInside() {
                return !this.outside0 && !this.outside1;
            }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            [LineNumberTable(8)]
            public Projection2DResult() {
            }
            
            /// <summary>
            /// Copies all five fields from ref.
            /// </summary>
            [LineNumberTable(new byte[] {
                        159, 138, 66, 109, 109, 109, 109, 109})]
            public virtual void set(global::org.renleza.math.GeometryUtilities.Projection2DResult @ref) {
                this.x = @ref.x;
                this.y = @ref.y;
                this.distance = @ref.distance;
                this.outside0 = @ref.outside0;
                this.outside1 = @ref.outside1;
            }
        }
    }
}
