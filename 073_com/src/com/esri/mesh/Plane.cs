/*
 * Represents a plane by a unit normal n, a point origin on it, the signed offset distance =
 * n·origin, and two in-plane unit axes u and v that setAxes rebuilds whenever the normal changes.
 * Points are classified by their signed distance n·p − d against PLANE_EPSILON, and segments and
 * edges are intersected parametrically, with t measured from the start point.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
namespace com.esri.mesh{
	internal sealed class Plane : java.lang.Object
	{
		/// <summary>
		/// Defaults mark an empty result: both t values at negative infinity, sqDist at positive
		/// infinity and dimension -1; a hit sets dimension 0, sqDist 0 and the hit point in object.
		/// </summary>
		internal class IntersectionResult : java.lang.Object
		{
			internal double t1;

			internal double t2;

			internal bool intersection;

			internal double sqDist;

			internal Vector @object;

			internal int dimension;

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159, 140, 66, 105, 113, 113, 104, 145
			})]
			internal IntersectionResult()
			{
				t1 = double.NegativeInfinity;
				t2 = double.NegativeInfinity;
				intersection = false;
				sqDist = double.PositiveInfinity;
				dimension = -1;
			}
		}

		private Vector n;

		private Vector origin;

		private double distance;

		private Vector u;

		private Vector v;

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 135, 66, 105, 109, 109, 109, 121,
			105
		})]
		internal Plane(Vector o, Vector n)
		{
			// Normalizing before the dot product keeps d in position units: origin (0,0,3) with
			// normal (0,0,2) gives n (0,0,1) and d 3.
			origin = o.get();
			this.n = n.get();
			this.n.normalize();
			distance = (double)this.n.dot(origin);
			this.setAxes();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 122, 130, 99, 99, 107, 159, 11,
			101, 131, 101, 131, 195, 105, 231, 50,
			234, 81, 101, 135, 101, 135
		})]
		internal Utils.Relation relation(Vector[] poly)
		{
			// Counts vertices strictly in front and behind, returning STRADDLE as soon as both are
			// seen; ON only if every vertex lies within PLANE_EPSILON, which also covers an empty
			// array.
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < poly.Length; i++)
			{
				Utils.Relation pointRelation = relation(poly[i]);
				if (pointRelation == Utils.Relation.FRONT)
				{
					num++;
				}
				else if (pointRelation == Utils.Relation.BACK)
				{
					num2++;
				}
				if (num2 > 0 && num > 0)
				{
					return Utils.Relation.STRADDLE;
				}
			}
			if (num > 0)
			{
				return Utils.Relation.FRONT;
			}
			if (num2 > 0)
			{
				return Utils.Relation.BACK;
			}
			return Utils.Relation.ON;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(54)]
		internal Vector getNormal()
		{
			return n.get();
		}

		[LineNumberTable(58)]
		internal double d()
		{
			return distance;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 126, 130, 118, 105
		})]
		internal void flipNormal()
		{
			// The normal and distance are both negated, so the plane keeps its position.
			n.mult(-1.0);
			distance = -distance;
			// Rebuilds the axes so u and v stay perpendicular to the negated normal.
			setAxes();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 115, 162, 115, 115, 101, 159, 11,
			159, 9, 109, 120
		})]
		private void setAxes()
		{
			// Builds u from the larger of |x| and |y| so it stays well away from zero length, and
			// either choice gives u·n = 0; for n (0,0,1) this yields u (1,0,0) and v (0,1,0).
			double num = (double)java.lang.Math.abs(n.x);
			double num2 = (double)java.lang.Math.abs(n.y);
			if (num >= num2)
			{
				u = new Vector((double)n.z, 0.0, -(double)n.x);
			}
			else
			{
				u = new Vector(0.0, (double)n.z, -(double)n.y);
			}
			u.normalize();
			v = Vector.cross(n, u);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 131, 98, 104, 113
		})]
		internal Vector closestPoint(Vector p)
		{
			Vector normal = getNormal();
			// Subtracts the signed distance along n, which is correct only because n is unit
			// length; p (1,1,5) against the plane z = 2 moves by 3 to (1,1,2).
			double num = normal.dot(p) - d();
			return new Vector(p.x - num * normal.x, p.y - num * normal.y, p.z - num * normal.z);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 125, 162, 118, 105, 135, 106, 135
		})]
		internal Utils.Relation relation(Vector p)
		{
			double num = getNormal().dot(p) - d();
			if (num > Utils.PLANE_EPSILON)
			{
				return Utils.Relation.FRONT;
			}
			if (num < -Utils.PLANE_EPSILON)
			{
				return Utils.Relation.BACK;
			}
			return Utils.Relation.ON;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 110, 162, 105, 127, 4, 126, 115,
			103, 104, 105, 105, 127, 47, 104, 109,
			131, 103, 104, 109, 109, 113
		})]
		internal Plane.IntersectionResult getIntersection(Vector a, Vector b)
		{
			Vector vector = b.subToVector(a);
			// t solves n·(a + t(b − a)) = d; for the plane z = 2 with a at z = 0 and b at z = 4, t
			// is 0.5 and the hit is at z = 2. A segment parallel to the plane divides by zero, and
			// the infinite or NaN t fails the range test, so it reports no hit.
			double num = (this.d() - getNormal().dot(a)) / getNormal().dot(vector);
			if (num >= -Utils.EPSILON && num <= 1f + Utils.EPSILON)
			{
				// Values up to EPSILON outside 0..1 are accepted and passed through clampEpsilon
				// with bounds 0 and 1, so end points touching the plane count as hits.
				num = Utils.clampEpsilon(num, 0f, 1f);
				Plane.IntersectionResult intersectionResult = new Plane.IntersectionResult();
				intersectionResult.intersection = true;
				intersectionResult.t1 = num;
				intersectionResult.t2 = num;
				intersectionResult.@object = new Vector(a.x + num * (b.x - a.x), a.y + num * (b.y - a.y), a.z + num * (b.z - a.z));
				intersectionResult.dimension = 0;
				intersectionResult.sqDist = 0.0;
				return intersectionResult;
			}
			Plane.IntersectionResult intersectionResult2 = new Plane.IntersectionResult();
			intersectionResult2.intersection = false;
			intersectionResult2.t1 = 0.0;
			intersectionResult2.t2 = 0.0;
			intersectionResult2.sqDist = double.PositiveInfinity;
			return intersectionResult2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 133, 98, 109, 109, 106, 114, 105
		})]
		internal void set(Vector n, double d)
		{
			// Takes the offset directly rather than from a point, then derives origin as the
			// closestPoint of a default Vector so origin and distance agree.
			this.n = n.get();
			this.n.normalize();
			distance = d;
			origin = closestPoint(new Vector());
			setAxes();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(50)]
		internal Plane get()
		{
			// Builds a new Plane from origin and n, so distance and axes are recomputed from them.
			return new Plane(origin, n);
		}

		[LineNumberTable(62)]
		internal Vector getOrigin()
		{
			return origin;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 112, 162, 116, 105, 139
		})]
		internal double getIntersection(Edge e)
		{
			// Returns the edge parameter t in 0..1 from start to end vertex, or -1 when the edge
			// does not reach the plane, so callers can test t < 0.
			Plane.IntersectionResult intersection = getIntersection(e.getStartVertex(), e.getEndVertex());
			if (!intersection.intersection)
			{
				return -1.0;
			}
			return intersection.t1;
		}
	}
}
