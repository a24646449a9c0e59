using com.esri.collections;

using System;
using System.Collections.Generic;
using System.Linq;

namespace com.esri.math
{
	internal static class GeometryUtilities
	{
		/// <summary>
		/// Scratch vectors used by AreaTriangle. Any other use would overwrite its intermediate
		/// values.
		/// </summary>
		private static readonly Vector3Df tmpAT1 = new Vector3Df();
		private static readonly Vector3Df tmpAT2 = new Vector3Df();
		private static readonly Vector3Df tmpAT3 = new Vector3Df();
		private static readonly Vector3Df tmpAT4 = new Vector3Df();

		/// <summary>
		/// Calculates the area of the projection of a closed 3D polygon onto the x-z plane.
		/// The projected area is calculated by a simple summation of the areas of all trapezoids
		/// formed from the edges of the polygon, called Sunday's algorithm. The sign of the result
		/// is negated.
		/// </summary>
		/// <param name="buffer"> an array of 3D coordinates for each vertex of the polygon, in the order
		/// x, y, z for the first vertex, x, y, z for the second vertex, etc. </param>
		/// <param name="length"> the number of coordinates defining the area and must be divisible by 3. </param>
		/// <returns> the area of the polygon </returns>
		internal static float Area3D(float[] buffer, int length)
		{
			double area = 0.0;

			// Any trailing coordinates beyond a multiple of 3 are ignored. The x-z square
			// (0,0,0),(1,0,0),(1,0,1),(0,0,1) sums to 2 and returns -1.
			int n = length / 3; // number of vertices
			for (int i = 0; i < n; i++)
			{
				int j = (i + n - 1) % n; // previous vertex
				int k = (i + 1) % n; // next vertex
				area += buffer[3 * i] * (buffer[3 * k + 2] - buffer[3 * j + 2]);
			}

			// the line integral is just half of the cross product of the outward normal (by right-handed rule)
			area *= -0.5;
			return (float) area;
		}

		/// <summary>
		/// Gets twice the signed area of a triangle. This method assumes that the input is in CCW order and
		/// has the normal.
		/// </summary>
		/// <param name="a">vertex a</param>
		/// <param name="b">vertex b</param>
		/// <param name="c">vertex c</param>
		/// <param name="n">normal vector</param>
		/// <returns>twice the area of the triangle</returns>
		internal static float AreaTriangle(Vector3Df a, Vector3Df b, Vector3Df c, Vector3Df n = null)
		{
			if (n == null)
			{
				// If no normal, calculate it using the right hand rule
				n = b.Sub(a,tmpAT1).Cross(c.Sub(a,tmpAT2),tmpAT3).Normalize();
			}

			// The result goes to tmpAT4, not tmpAT3, because a normal computed above lives in
			// tmpAT3. With that computed normal the result is |cross|. For a=(0,0,0), b=(1,0,0),
			// c=(0,1,0) this is 1, twice the area of 0.5.
			return b.Sub(a,tmpAT1).Cross(c.Sub(a,tmpAT2),tmpAT4).Dot(n);
		}

		/// <summary>
		/// Calculates the centroid of a set of 3D points.
		/// </summary>
		/// <param name="vertices"> a buffer of vertices: vertex 1 x, vertex 1 y, vertex 1 z, vertex 2 x,
		/// vertex 2 y, vertex 2 z, ... </param>
		/// <param name="start"> the position in the vertices array where the first vertex should be read. </param>
		/// <param name="end"> the position in the vertices array where the last vertex is. </param>
		/// <param name="result"> where to save the result and what to return. </param>
		/// <returns> the value of result </returns>
		internal static float[] Centroid3D(float[] vertices, int start, int end, float[] result)
		{
			if (result == null)
			{
				result = new float[3];
			}

			double sx = 0.0;
			double sy = 0.0;
			double sz = 0.0;
			int i = start;
			while (i < end)
			{
				sx += vertices[i++];
				sy += vertices[i++];
				sz += vertices[i++];
			}
			// The end index is exclusive and the range must hold whole triples. An empty range
			// gives 0/0, so every component is NaN.
			double sza = (end - start) / 3.0;
			result[0] = (float)(sx / sza);
			result[1] = (float)(sy / sza);
			result[2] = (float)(sz / sza);

			return result;
		}

		/// <summary>
		/// Calculates the radius of the bounding sphere with center at the input centroid radius that will
		/// include all the vertices in the input array.
		/// </summary>
		/// <param name="vertices"> a buffer of 3D vertices </param>
		/// <param name="start"> the position in the vertices array where the first vertex should be read. </param>
		/// <param name="end"> the position in the vertices array where the last vertex is. </param>
		/// <param name="centroid"> the centroid of the vertices or the center of the sphere. </param>
		/// <returns> the radius of the bounding sphere </returns>
		internal static float BoundingSphereRadius3D(float[] vertices, int start, int end, float[] centroid)
		{
			float maxRadiusSq = 0.0f;
			float centerX = centroid[0];
			float centerY = centroid[1];
			float centerZ = centroid[2];
			int i = start;
			while (i < end)
			{
				float x = vertices[i++];
				float y = vertices[i++];
				float z = vertices[i++];

				float hx = centerX - x;
				float hy = centerY - y;
				float hz = centerZ - z;
				float radiusSq = hx * hx + hy * hy + hz * hz;

				if (radiusSq > maxRadiusSq)
				{
					maxRadiusSq = radiusSq;
				}
			}

			// Squares are compared so only one square root is needed, and an empty range returns
			// 0.
			return (float) Math.Sqrt(maxRadiusSq);
		}

		/// <summary>
		/// Gets the closest point on the plane from the input point.
		/// </summary>
		/// <param name="planeN"> normal vector of the plane </param>
		/// <param name="planeD"> distance constant </param>
		/// <param name="point"> the point to get the closest point on the plane </param>
		/// <returns> the closest point on the plane </returns>
		internal static Vector3Df ClosestPointOnPlane(Vector3Df planeN, float planeD, Vector3Df point)
		{
			// The plane is n·p = planeD, and s is the signed distance along planeN, exact only for
			// a unit normal. With n=(0,1,0), d=2 and point (1,5,1), s=-3 and the result is
			// (1,2,1).
			float s = planeD - point.Dot(planeN);
			return point.Add(planeN.Mul(s));
		}

		/// <summary>
		/// Gets the closest point on the line from the input point. This assumes that the length of the
		/// direction vector is one.
		/// </summary>
		/// <param name="origin"> the origin of the line </param>
		/// <param name="dir"> the direction of the line </param>
		/// <param name="point"> the input point </param>
		/// <returns> the closest point </returns>
		internal static Vector3Df ClosestPointOnLine(Vector3Df origin, Vector3Df dir, Vector3Df point)
		{
			float l = point.Sub(origin,null).Dot(dir);
			return origin.Add(dir.Mul(l));
		}

		/// <summary>
		/// Gets the closest point on the edge from the input point. If the closest point on the line is
		/// outside the edge segment, null is returned instead. 
		/// </summary>
		/// <param name="p0"> an end-point of the edge </param>
		/// <param name="p1"> an end-point of the edge </param>
		/// <param name="point"> the input point </param>
		/// <returns> the closest point on the edge, or null if the closest point on the line is outside
		/// the segment defined by the two end-points. </returns>
		internal static Vector3Df ClosestPointOnEdge(Vector3Df p0, Vector3Df p1, Vector3Df point)
		{
			Vector3Df w = p1.Sub(p0,null);
			// The length is taken before Normalize because l is compared in the edge's original
			// units.
			float dist = w.Length;
			w.Normalize();
			// The ends are inclusive, so l equal to exactly 0 or dist still yields a point.
			float l = point.Sub(p0,null).Dot(w);

			// check if the projected point is within the line segment
			return !(l < 0) && !(l > dist) ? p0.Add(w.Mul(l)) : null;
		}

		/// <summary>
		/// Returns the distance between two 2D points.
		/// </summary>
		/// <param name="dx"> the difference along x-axis of the two points </param>
		/// <param name="dy"> the difference along y-axis of the two points </param>
		/// <returns> the distance of the two points, equal to sqrt(dx*dx+dy*dy) </returns>
		internal static float Length2D(float dx, float dy)
		{
			return (float) Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// Returns the squared 3D length for the delta vector with dx, dy and dz.
		/// </summary>
		private static float Length3Dsq(float dx, float dy, float dz)
		{
			return dx * dx + dy * dy + dz * dz;
		}

		/// <summary>
		/// Returns the squared distance between two 3D points.
		/// </summary>
		internal static float Distance3DSq(float[] a, int aOff, float[] b, int bOff)
		{
			return Length3Dsq(a[aOff] - b[bOff], a[aOff + 1] - b[bOff + 1], a[aOff + 2] - b[bOff + 2]);
		}

		/// <summary>
		/// Returns the unsigned 3D area of the input polygon. This assumes that the vertices are given in the
		/// order that the polygon is formed. Vertices can be given in CW or CCW order without
		/// changing the results.
		/// </summary>
		/// <param name="vertices"> vertices of the polygon </param>
		/// <returns> the area </returns>
		internal static float AreaPolygon3D(List<Vector3Df> vertices)
		{
			int nVerts = vertices.Count; // EXCLUDE THE Duplcate FIRST on LAST POINTS HERE!
			// The two extra slots per array hold the wrapped copies that FindArea writes. All
			// three FindArea calls share these arrays and write the same values there, so one
			// allocation serves them all.
			double[] xArr = new double[nVerts + 2];
			double[] yArr = new double[nVerts + 2];
			double[] zArr = new double[nVerts + 2];
			
			for (int i = 0; i < nVerts; i++)
			{
				xArr[i] = vertices[i].c[0];
				yArr[i] = vertices[i].c[1];
				zArr[i] = vertices[i].c[2];
			}

			return (float) AreaSunday.FindArea3D(nVerts, xArr, yArr, zArr);
		}

		/// <summary>
		/// Gets the angle between two unit vectors in radians
		/// </summary>
		/// <param name="u"> the start vector </param>
		/// <param name="v"> the end vector </param>
		/// <returns> the angle in the range [0, pi] </returns>
		internal static float AngleBetweenUnitVectorsRad(Vector3Df u, Vector3Df v)
		{
			float angle;
			// A chord of unit vectors has length 2·sin(θ/2), which avoids acos and its precision
			// loss near 0 and pi. For obtuse angles the angle to -v is measured and subtracted
			// from pi. This keeps the asin argument at or below √2/2. For example, u=(1,0,0) and
			// v=(0,1,0) give a chord of √2, so the angle is 2·asin(√2/2) = pi/2.
			if (u.Dot(v) < 0.0)
			{
				float x = -v.c[0] - u.c[0];
				float y = -v.c[1] - u.c[1];
				float z = -v.c[2] - u.c[2];
				angle = (float)Math.PI - 2.0f * MathF.Asin(MathF.Sqrt(x * x + y * y + z * z) / 2.0f);
			}
			else
			{
				float x = v.c[0] - u.c[0];
				float y = v.c[1] - u.c[1];
				float z = v.c[2] - u.c[2];
				angle = 2.0f * MathF.Asin(MathF.Sqrt(x * x + y * y + z * z) / 2.0f);
			}

			return angle;
		}

		/// <summary>
		/// Returns the squared 2D length for the delta vector with dx and dy.
		/// </summary>
		internal static float Length2DSq(float dx, float dy)
		{
			return dx * dx + dy * dy;
		}

		/// <summary>
		/// Robustly computes normal of polygon (a different set of points than points from
		/// convex hull) using Newell's method.
		/// </summary>
		/// <param name="poly">polygon defining plane</param>
		/// <param name="setZeroToNull">true to return null on failure</param>
		/// <returns>normal of plane defined by polygon</returns>
		internal static Vector3D CalculateNormal(List<Vector3Df> poly, bool setZeroToNull = false)
		{
			var normal = new Vector3D();
			for (var i = 0; i < poly.Count; i++)
			{
				Vector3D pi = poly[i].Vector3D;
				Vector3D pNext = poly[(i + 1) % poly.Count].Vector3D;
				normal.c[0]+= (pi.c[1] - pNext.c[1])*(pi.c[2] + pNext.c[2]);
				normal.c[1]+= (pi.c[2] - pNext.c[2])*(pi.c[0] + pNext.c[0]);
				normal.c[2]+= (pi.c[0] - pNext.c[0])*(pi.c[1] + pNext.c[1]);
			}
			var len = normal.Length;
			// Collinear, repeated or empty input sums to about zero. The zero vector is then
			// returned, or null if requested. A CCW unit square in x-y sums to (0,0,2) and
			// normalizes to (0,0,1).
			if (len > 1e-25)
				normal.MultAndSet(1.0/len);
			else if (setZeroToNull)
				return null;
			return normal;
		}
		
		/// <summary>
        /// 2D cross product of OA and OB vectors (in the X-Z plane, ignoring Y)
        /// </summary>
        private static double CrossXZ(Vector3Df O, Vector3Df A, Vector3Df B)
        {
            return (A.X - O.X) * (B.Z - O.Z) - (A.Z - O.Z) * (B.X - O.X);
        }
		
		/// <summary>
        /// Andrew's monotone chain – 2D convex hull algorithm 
        /// The algorithm was originally posted to Wikibooks and has been copied to Wikibooks and to many
        /// other sources since, it is now considered public domain. See: 
        /// https://en.wikibooks.org/wiki/Computational_Geometry/Convex_Hull.
		/// Adapted to sort by X then by Z.
        /// </summary>
        /// <param name="points"> List of points as column vectors. </param>
        /// <returns> List of points defining the convex hull in counter-clockwise order (starting from
        /// the leftmost point). </returns>
        internal static List<Vector3Df> GetConvexHullXZ(List<Vector3Df> points)
        {
            if (points == null)
                return null;

            // A list with zero or one point is returned as the same instance.
            if (points.Count <= 1)
                return points;

            // The sort below reorders the caller's list in place.
            int n = points.Count;
            int k = 0;
            // Each point is pushed at most once per pass, so 2n entries are enough.
            var hull = new Vector3Df[2 * n].ToList();

            // Sort points lexicographically
            CollectionUtilities.StableSort(points, (a, b) => a.X == b.X ? a.Z.CompareTo(b.Z) : a.X.CompareTo(b.X));

            // Build lower hull
            for (int i = 0; i < n; i++)
            {
                // Using <= 0 also pops collinear and repeated points, so only corners remain.
                while (k >= 2 && CrossXZ(hull[k - 2], hull[k - 1], points[i]) <= 0)
                    k--;
                hull[k++] = points[i];
            }

            // Build upper hull
            for (int i = n - 2, t = k + 1; i >= 0; i--)
            {
                // Setting t = k + 1 stops the popping before it reaches back into the finished
                // lower hull.
                while (k >= t && CrossXZ(hull[k - 2], hull[k - 1], points[i]) <= 0)
                    k--;
                hull[k++] = points[i];
            }

            // The last point pushed is points[0] again, closing the loop, so it is dropped.
            return hull.Take(k - 1).ToList();
        }

		internal static class AreaSunday
		{
			internal static double FindArea3D(int nVerts, double[] x, double[] y, double[] z)
			{
				double areax = FindArea(nVerts, y, z);
				double areay = FindArea(nVerts, z, x);
				double areaz = FindArea(nVerts, x, y);
				// Each term is the area projected onto one coordinate plane, and their root sum of
				// squares is the unsigned planar area. A unit square in the x-y plane gives areaz
				// = ±1 and the others 0, so the result is 1.
				return Math.Sqrt(areax * areax + areay * areay + areaz * areaz);
			}

			/// <summary>
			/// Writes the first two points into slots nVerts and nVerts+1, so x and y need nVerts+2
			/// elements and nVerts must be at least 2. Returns the signed area of the polygon
			/// projected onto the plane of the two given axes.
			/// </summary>
			internal static double FindArea(int nVerts, double[] x, double[] y)
			{
				// Duplicate first on last point for now (but not allocate twice in FindArea3D)....
				x[nVerts] = x[0];
				y[nVerts] = y[0];
				x[nVerts + 1] = x[1];
				y[nVerts + 1] = y[1];

				// Sum up the areas
				double area = 0.0;
				for (int p = 1; p <= nVerts; p++)
				{
					area += x[p] * (y[p + 1] - y[p - 1]);
				}

				return area * 0.5;
			}
		}
	}
}
