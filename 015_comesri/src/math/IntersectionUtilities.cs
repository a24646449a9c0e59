/*
 * Computes intersections and closest points in 2D and 3D for lines, segments, rays, planes,
 * spheres, triangles and boxes, and builds a picking frustum with its transform matrix. Most
 * queries take an optional result object, create it when null, and fill it with a type enum plus
 * parameters or points, so callers can reuse one result across calls. Intermediate vectors live in
 * static readonly scratch arrays that every call shares, so calls running at once on different
 * threads would overwrite each other's intermediates. SegmentSegment3D classifies near hits
 * further and calls CheckSharedVertices to flag touching endpoints or equal segments.
 */
using System;
using System.Collections.Generic;
using com.esri.lib3d;
using com.esri.tool;

namespace com.esri.math {

	/*
	 * Intersection methods are based/copied on "Real-Time Collision" book (also referred as Ericson().
	 * Some methods are adopted to a specific scenario
	 */
	sealed class IntersectionUtilities {

		/// <summary>
		/// Output of LineLine2D. ua and ub are the parameters along the first and second segment,
		/// and point is p1 + ua*(p2-p1); ua, ub and point are written only when the lines are not
		/// parallel.
		/// </summary>
		internal sealed class LineLine2DResult {
			internal enum Type {
				PARALLEL,
				COINCIDENT,
				NOT_INTERSECTING,
				INTERSECTING
			}
			internal Type type;
			internal float[] point = new float[2];
			internal float ua;
			internal float ub;
		}

		/// <summary>
		/// Closest points p0 and p1 on two infinite lines, with t0 and t1 their parameters along
		/// the given direction vectors, measured in units of those vectors.
		/// </summary>
		internal sealed class LineLine3DResult {
			internal enum Type {
				PARALLEL,
				NOT_PARALLEL
			}
			internal Type type;
			internal Vector3Df GetMidPoint(Vector3Df result) {
				if ( result == null )  result = new Vector3Df();
				p0.Add(p1, result);
				result.MulEq(0.5f);
				return result;
			}
			internal Vector3Df p0 = new Vector3Df();
			internal Vector3Df p1 = new Vector3Df();
			internal float t0;
			internal float t1;
		}

		/// <summary>
		/// Classification of two segments' closest approach. sc and tc are fractions along each
		/// segment, and p0 and p1 are the closest points. distance starts at float.MaxValue, so a
		/// result that was never filled never passes IsBelowTreshhold.
		/// </summary>
		internal sealed class SegmentSegment3DResult {
			internal enum Type {
				PARALLEL,
				NOT_PARALLEL,
				COLINEAR,
				T_JUNCTION,
				SHARED_VERTEX,
				EQUAL
			}
			internal Type type;
			internal float sc;
			internal float tc;
			internal Vector3Df tJunctionVec;
			internal Vector3Df sharedVec1;
			internal Vector3Df sharedVec2;
			internal Vector3Df p0 = new Vector3Df();
			internal Vector3Df p1 = new Vector3Df();
			internal float distance = float.MaxValue;

			internal SegmentSegment3DResult() {
			}

			/// <summary>
			/// p0 and p1 are copied through Set, but tJunctionVec, sharedVec1 and sharedVec2 are
			/// reference assignments that still point at the caller's input vertices.
			/// </summary>
			internal SegmentSegment3DResult(SegmentSegment3DResult r) {
				type = r.type;
				p0.Set(r.p0);
				p1.Set(r.p1);
				distance = r.distance;
				sc = r.sc;
				tc = r.tc;
				tJunctionVec = r.tJunctionVec;
				sharedVec1 = r.sharedVec1;
				sharedVec2 = r.sharedVec2;
			}

			internal Vector3Df GetMidPoint(Vector3Df result) {
				if ( result == null )  result = new Vector3Df();
				p0.Add(p1, result);
				result.Scale(0.5f);
				return result;
			}

			internal bool IsBelowTreshhold(float eps) {
				return distance < eps;
			}

			/// <summary>
			/// True for closest distances under 0.001, the same threshold SegmentSegment3D uses,
			/// unless the contact was classified as T_JUNCTION or SHARED_VERTEX, that is, the
			/// segments only touch at an endpoint.
			/// </summary>
			internal bool IsIntersectingIgnoreSharedTvert {
				get {
					return IsBelowTreshhold(0.001f) && ( type == Type.PARALLEL || type == Type.NOT_PARALLEL || type == Type.COLINEAR || type == Type.EQUAL );
				}
			}
		}

		/// <summary>
		/// Scratch vectors shared by LineLine3D, LineLineDistance and PointRayDistance; their
		/// values are only meaningful within one call.
		/// </summary>
		private static readonly Vector3Df tmpD2 = new Vector3Df();
		private static readonly Vector3Df[] tmpVecs = {new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df()}; 
		private static readonly Vector3Df[] segmentSegment3DtempVecs = {new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df()};

		/// <summary>
		/// Solves the 2x2 system for the closest points of p0+s*d0 and p1+t*d1. The denominator is
		/// |d0|²|d1|²-(d0·d1)², which is never negative and near zero when the lines are parallel.
		/// Example: p0=(0,0,1), d0=(1,0,0), p1=(2,-3,0), d1=(0,1,0) gives w=(-2,3,1), a=c=1, b=0,
		/// d=-2, e=3, sc=2, tc=3, so the points are (2,0,1) and (2,0,0).
		/// </summary>
		internal static LineLine3DResult LineLine3D(Vector3Df p0, Vector3Df d0, Vector3Df p1, Vector3Df d1, LineLine3DResult result) {
			if ( result == null )  result = new LineLine3DResult();
			p0.Sub(p1, tmpD2);
			float a = d0.Dot(d0);
			float b = d0.Dot(d1);
			float c = d1.Dot(d1);
			float d = d0.Dot(tmpD2);
			float e = d1.Dot(tmpD2);
			float denominator = a*c - b*b;
			result.type = denominator < 0.000001f ? LineLine3DResult.Type.PARALLEL : LineLine3DResult.Type.NOT_PARALLEL;
			float /* OUT */ sc, tc;
			if ( result.type == LineLine3DResult.Type.PARALLEL ) {
				sc = 0;
				// Keeps p0 fixed with sc=0 and projects it onto the second line, dividing by the
				// larger of b and c to avoid a tiny divisor.
				tc = b > c ? d / b : e / c;
			}
			else {
				sc = (b*e - c*d) / denominator;
				tc = (a*e - b*d) / denominator;
			}
			result.t0 = sc;
			result.t1 = tc;
			// d0 scaled by sc is written into result.p0, and p0 is then added into that same
			// vector.
			p0.Add(d0.Mul(sc, result.p0), result.p0);
			p1.Add(d1.Mul(tc, result.p1), result.p1);
			return result;
		}

		//see "Crash Course in Square Wheels"
		internal static float LineLineDistance(Vector3Df l1a, Vector3Df l1b, Vector3Df l2a, Vector3Df l2b, Vector3Df closestL1, Vector3Df closestL2) {
			// Same closest-point system as LineLine3D, but the directions come from the endpoint
			// differences, so the parameters run from 0 at l1a and l2a to 1 at l1b and l2b. The
			// parallel threshold here is 0.00001.
			Vector3Df u = l1b.Sub(l1a, tmpVecs[0]);								//direction line 1
			Vector3Df v = l2b.Sub(l2a, tmpVecs[1]);								//direction line 2
			Vector3Df w = l1a.Sub(l2a, tmpVecs[2]);
			float a = u.Dot(u);		//length^2 u
			float b = u.Dot(v);
			float c = v.Dot(v);		//length^2 v
			float d = u.Dot(w);
			float e = v.Dot(w);
			float D = a*c - b*b;
			float sc;
			float tc;
			// compute the line parameters of the two closest points
			if ( D < 0.00001f ) {										// lines are essentially parallel
				sc = 0.0f;
				tc = b > c ? d/b : e/c;									// use the largest denominator
			} 
			else {
				sc = ( b*e - c*d ) / D;
				tc = ( a*e - b*d ) / D;
			}
			// u and v are scaled in place by sc and tc, and w becomes the vector between the
			// closest points. The next two lines rely on this: l1a+u and l2a+v are then the
			// closest points themselves.
			Vector3Df tmp = w.Add( u.Mul(sc, u).Sub(v.Mul(tc, v), null), w );
			closestL1?.Set(l1a.Add(u, tmpVecs[3]));
			closestL2?.Set(l2a.Add(v, tmpVecs[3]));
			return tmp.Length;
		}

		internal static float PointRayDistance(Vector3Df p, Vector3Df la, Vector3Df lb) {
			return PointRayDistance(p, la, lb, null);
		}

		/// <summary>
		/// Perpendicular distance from p to the whole line through la and lb, because t is not
		/// clamped, so points before la or past lb still measure to the extended line. la must
		/// differ from lb, otherwise c1 is zero and t is NaN. Example: la=(0,0,0), lb=(2,0,0),
		/// p=(-3,4,0) gives t=-1.5, nearest=(-3,0,0) and distance 4.
		/// </summary>
		internal static float PointRayDistance(Vector3Df p, Vector3Df la, Vector3Df lb, Vector3Df nearest) {
			Vector3Df v = lb.Sub(la, tmpVecs[0]);
			float w = p.Sub(la, tmpVecs[1]).Dot(v);
			float c1 = v.Dot(v);
			float t = w / c1;
			// Reusing tmpVecs[1] is fine here because its dot product was already taken. v is
			// scaled in place by t.
			Vector3Df nearestVec = la.Add(v.Mul(t, v), tmpVecs[1]); //closest point laying on ray lb
			nearest?.Set(nearestVec);
			return nearestVec.Distance(p); 
		}

		internal static SegmentSegment3DResult SegmentSegment3D(Vector3Df s1p0, Vector3Df s1p1, Vector3Df s2p0, Vector3Df s2p1, SegmentSegment3DResult result) {
			return SegmentSegment3D(s1p0, s1p1, s2p0, s2p1, false, false, result);
		}

		internal static SegmentSegment3DResult SegmentSegment3D(Vector3Df s1p0, Vector3Df s1p1, Vector3Df s2p0, Vector3Df s2p1, bool isInfinitePos, bool isInfiniteNeg, SegmentSegment3DResult result) {
			return SegmentSegment3D(s1p0, s1p1, s2p0, s2p1, isInfinitePos, isInfiniteNeg, result, 0.000001f);
		}

		/// <summary>
		/// Segments are s1p0+sc*u and s2p0+tc*v. The parameters are kept as fractions sn/sd and
		/// tn/td so clamping to [0,1] can change the numerator and the denominator separately.
		/// isInfiniteNeg lifts the lower clamp and isInfinitePos the upper clamp on both segments
		/// at once.
		/// </summary>
		internal static SegmentSegment3DResult SegmentSegment3D(Vector3Df s1p0, Vector3Df s1p1, Vector3Df s2p0, Vector3Df s2p1, bool isInfinitePos, bool isInfiniteNeg, SegmentSegment3DResult result, float parallelEpsilon) {
			if ( result == null )  result = new SegmentSegment3DResult();
			result.type = SegmentSegment3DResult.Type.NOT_PARALLEL;
			Vector3Df u = s1p1.Sub(s1p0, segmentSegment3DtempVecs[0]);
			Vector3Df v = s2p1.Sub(s2p0, segmentSegment3DtempVecs[1]);
			Vector3Df w = s1p0.Sub(s2p0, segmentSegment3DtempVecs[2]);
			float a = u.Dot(u);         // always >= 0
			float b = u.Dot(v);
			float c = v.Dot(v);         // always >= 0
			float d = u.Dot(w);
			float e = v.Dot(w);
			float D = a*c - b*b;        // always >= 0
			float tn, sn, sd = D;
			float td = D;             // td is the same for both parameters
			float /* OUT */ sc;
			float /* OUT */ tc;
			// For near-parallel segments, s is pinned to s1p0 and t becomes its projection onto
			// the second line (e/c). The type stays PARALLEL unless the later distance test turns
			// it into COLINEAR.
			if ( D < parallelEpsilon ) {	// the lines are essentially parallel
				sn = 0.0f;					// use s1p0 to compute distance
				sd = 1.0f;					// this results s1p0 computation
				tn = e;
				td = c;
				result.type = SegmentSegment3DResult.Type.PARALLEL;
			}
			else {
				// Example: s1 from (0,0,0) to (2,0,0) and s2 from (1,-1,1) to (1,1,1) give a=c=4,
				// b=0, d=-2, e=2, D=16, sn=tn=8, so sc=tc=0.5, the points are (1,0,0) and (1,0,1),
				// and the distance is 1.
				sn = ( b*e - c*d );
				tn = ( a*e - b*d );
				if ( sn < 0.0 && !isInfiniteNeg ) {	// sn < 0 == outside s1p0
					sn = 0.0f;
					tn = e;
					td = c;
				}
				else if ( sn > sd && !isInfinitePos ) {	// sn > sd => s1p1 outside of s1p0
					sn = sd;
					tn = e + b;
					td = c;
				}
			}
			if ( tn < 0.0f && !isInfiniteNeg ) {          // tn < 0 => the t=0 edge is visible s2p0
				tn = 0.0f;
				// recompute sc for this edge
				if ( -d < 0.0f )
					sn = 0.0f;
				else if ( -d > a )
					sn = sd;
				else {
					sn = -d;
					sd = a;
				}
			}
			else if ( tn > td && !isInfinitePos ) {      // tn > td => the t=1 edge is visible s2p1
				tn = td;
				// recompute sc for this edge
				if ( ( -d + b ) < 0.0 )
					sn = 0;
				else if ( ( -d + b ) > a )
					sn = sd;
				else {
					sn = ( -d + b );
					sd = a;
				}
			}
			// finally do the division to get sc and tc
			sc = (Math.Abs(sn) < 0.000001f ? 0.0f : sn / sd);
			// Numerators within 0.000001 of zero become exactly 0, so an endpoint contact yields
			// sc or tc of 0 for the endpoint tests below.
			tc = (Math.Abs(tn) < 0.000001f ? 0.0f : tn / td);
			// get the difference of the two closest points
			Vector3Df dP = w.Add(u.Mul(sc, segmentSegment3DtempVecs[6]).Sub(v.Mul(tc, segmentSegment3DtempVecs[5]), segmentSegment3DtempVecs[4]), segmentSegment3DtempVecs[3]);   // =  s1 - s2 = w + (sc * u) - (tc * v)
			// Scratch slots 4 and 5 are reused only after dP has been stored in slot 3, so dP
			// stays intact.
			result.p0.Set(s1p0.Add(u.Mul(sc, segmentSegment3DtempVecs[5]), segmentSegment3DtempVecs[4]));
			result.p1.Set(s2p0.Add(v.Mul(tc, segmentSegment3DtempVecs[5]), segmentSegment3DtempVecs[4]));
			result.sc = sc;
			result.tc = tc;
			result.distance = dP.Length;
			// Clears references left from an earlier use of a reused result, so the shared-vertex
			// check below starts fresh.
			result.tJunctionVec = null;
			result.sharedVec1 = null;
			result.sharedVec2 = null;
			// Contact uses a fixed absolute tolerance of 0.001 that is independent of segment
			// length. An overlapping pair of near-parallel segments becomes COLINEAR.
			if ( result.distance < 0.001f ) { //intersecting
				if ( result.type == SegmentSegment3DResult.Type.PARALLEL ){
					result.type = SegmentSegment3DResult.Type.COLINEAR;				
				}
				// n0 and n1 mark contact at the start or end of segment 1, and s0 and s1 do the
				// same for segment 2, each within 0.001 of the parameter bound. They are disabled
				// on sides that were declared infinite.
				bool n0 = sc <= 0.001f && !isInfiniteNeg;
				bool n1 = sc >= 0.999f && !isInfinitePos;
				bool s0 = tc <= 0.001f && !isInfiniteNeg;
				bool s1 = tc >= 0.999f && !isInfinitePos;			
				// A non-colinear endpoint contact becomes T_JUNCTION, and tJunctionVec is set to
				// the first matching input vertex object in the order n0, n1, s0, s1. Example: s1
				// (0,0,0)-(1,0,0) and s2 (1,0,0)-(1,1,0) give sc=1, tc=0 and a T_JUNCTION at s1p1,
				// which CheckSharedVertices then turns into SHARED_VERTEX.
				if ( n0 || n1 || s0 || s1 ) {									//if it is not infinite line and intersection is a corner produce that corner
					if ( result.type != SegmentSegment3DResult.Type.COLINEAR ) {
						result.type = SegmentSegment3DResult.Type.T_JUNCTION;
						if ( n0 )  result.tJunctionVec = s1p0;
						else if ( n1 )  result.tJunctionVec = s1p1;
						else if ( s0 ) result.tJunctionVec = s2p0;
						else if ( s1 ) result.tJunctionVec = s2p1;
					}
					CheckSharedVertices(s1p0, s1p1, s2p0, s2p1, false, result);
				}
			}
			return result;
		}

		internal sealed class SegmentSphereResult {
			internal enum Type {
				NOT_INTERSECTING,
				POINT,
				SEGMENT
			}
			internal Type type;
			internal List<Vector3Df> intersecions = new List<Vector3Df>();
		}

		/// <summary>
		/// Treats the segment as centre mid, unit direction dir and half-length extent, and solves
		/// t²+2dt+c=0 for |mid+t*dir-centre|=radius with t in [-extent, extent]. It allocates new
		/// vectors instead of using shared scratch. Example: segment (-2,0,0)-(2,0,0) against the
		/// unit sphere at the origin gives c=-1, d=0, roots ±1 and a SEGMENT result with (-1,0,0)
		/// and (1,0,0).
		/// </summary>
		internal static SegmentSphereResult SegmentSphere3D(Vector3Df s1p0, Vector3Df s1p1, Vector3Df sphereCenter, float radius) {
			Vector3Df mid = s1p0.Add(s1p1).Mul(0.5f);
			Vector3Df dir = s1p1.Sub(s1p0, null).Normalize();
			float extent = s1p1.Distance(s1p0) * 0.5f;
			SegmentSphereResult res = new SegmentSphereResult();

			Vector3Df diff = mid.Sub(sphereCenter, null);
			float c = diff.Dot(diff) - radius*radius;
			float d = dir.Dot(diff);
			float discr = d*d - c;
			if ( discr < 0 ){
				res.type = SegmentSphereResult.Type.NOT_INTERSECTING;
				return res;
			}
			//result is less geometrically correct but is good enough for the push-pull edit
			float root = MathF.Sqrt(discr);
			// qc and qd are the quadratic's values at t=+extent and t=-extent. A sign change means
			// exactly one crossing lies on the segment; if the start is outside (qd>0), the
			// entering root -d-root is taken, otherwise the leaving root.
			float qa = extent*extent + c;
			float qb = 2*d*extent;
			float qc = qa + qb;
			float qd = qa - qb;
			if ( qc*qd <= 0 ) {
				float t = (qd > 0 ? -d - root : -d + root);
				Vector3Df p = mid.Add(dir.Mul(t));
				res.intersecions.Add(p);
				res.type = SegmentSphereResult.Type.POINT;
				return res;
			}			
			// Both ends are outside and the parabola's vertex -d lies within the segment, so the
			// line crosses twice. A discriminant under 0.001 is treated as tangent and gives one
			// point at t=-d. Both ends inside the sphere also fall through to NOT_INTERSECTING.
			if ( qd > 0 && Math.Abs(d) < extent) {
				if (discr >= 0.001) {
					float t0 = -d - root;
					float t1 = -d + root;
					Vector3Df p0 = mid.Add(dir.Mul(t0));
					Vector3Df p1 = mid.Add(dir.Mul(t1));
					res.intersecions.Add(p0);
					res.intersecions.Add(p1);
					res.type = SegmentSphereResult.Type.SEGMENT;
				} else {
					float t0 = -d;
					Vector3Df p0 = mid.Add(dir.Mul(t0));
					res.intersecions.Add(p0);
					res.type = SegmentSphereResult.Type.POINT;
				}
				return res;			
			}
			res.type = SegmentSphereResult.Type.NOT_INTERSECTING;
			return res;
		}

		/// <summary>
		/// Compares each endpoint of one segment with each endpoint of the other, by object
		/// identity or within 0.0001. The first match in the order start-start, end-start,
		/// start-end, end-end sets sharedVec1 and sharedVec2 and replaces any T_JUNCTION with
		/// SHARED_VERTEX. Matching both ends, in the same or reversed direction, gives EQUAL.
		/// </summary>
		private static void CheckSharedVertices(Vector3Df s1p0, Vector3Df s1p1, Vector3Df s2p0, Vector3Df s2p1, bool checkOnlyReferences, SegmentSegment3DResult result) {
			bool s1p0ss2p0 = checkOnlyReferences ? ReferenceEquals(s1p0, s2p0) :  s1p0.Distance(s2p0) < 0.0001f;
			bool s1p1ss2p1 = checkOnlyReferences ? ReferenceEquals(s1p1, s2p1) :  s1p1.Distance(s2p1) < 0.0001f;
			bool s1p1ss2p0 = checkOnlyReferences ? ReferenceEquals(s1p1, s2p0) :  s1p1.Distance(s2p0) < 0.0001f;
			bool s1p0ss2p1 = checkOnlyReferences ? ReferenceEquals(s1p0, s2p1) :  s1p0.Distance(s2p1) < 0.0001f;
			if ( s1p0ss2p0 ) {
				result.sharedVec1 = s1p0;
				result.sharedVec2 = s2p0;
			}
			else if ( s1p1ss2p0 ) {
				result.sharedVec1 = s1p1;
				result.sharedVec2 = s2p0;
			}
			else if ( s1p0ss2p1 ) {
				result.sharedVec1 = s1p0;
				result.sharedVec2 = s2p1;
			}
			else if ( s1p1ss2p1 ) {
				result.sharedVec1 = s1p1;
				result.sharedVec2 = s2p1;
			}
			if ( result.sharedVec1 != null ){
				result.type = SegmentSegment3DResult.Type.SHARED_VERTEX;
				result.tJunctionVec = null;
			}
			if ( (s1p0ss2p0 && s1p1ss2p1) || (s1p1ss2p0 && s1p0ss2p1) )
				result.type = SegmentSegment3DResult.Type.EQUAL;
		}

#region ThreePlaneIntersect
		/// <summary>
		/// Shared by RayPlane and ThreePlaneIntersect3D. BACK means the hit lies behind the ray
		/// origin; point is still written in that case.
		/// </summary>
		internal sealed class RayPlane3DResult {
			internal enum Type { PARALLEL, BACK, INTERSECTING }
			internal Type type;
			internal Vector3Df point = new Vector3Df();
			public override string ToString() {
				return type+" "+point;
			}
		}

		private static readonly Vector3Df[] threePlaneIntersect3DTmp = {new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df()};
		/**
		 * Intersect three planes specified by their normals and offset from 0
		 */
		internal static RayPlane3DResult ThreePlaneIntersect3D(Vector3Df p1n, float p1d, Vector3Df p2n, float p2d, Vector3Df p3n, float p3d, RayPlane3DResult res) {
			// Solves n1·X=d1, n2·X=d2, n3·X=d3 as X=(d1(n2×n3)+d2(n3×n1)+d3(n1×n2))/(n1·(n2×n3)).
			// Note the sign convention differs from RayPlane's n·X+offset=0. A triple product
			// under 0.001 means the normals are nearly coplanar, and point is left untouched.
			// Example: unit axes with d=1,2,3 give the point (1,2,3).
			if ( res == null )  res = new RayPlane3DResult();
			Vector3Df a = p2n.Cross(p3n, threePlaneIntersect3DTmp[0]);				
			float b = p1n.Dot(a);
			if ( Math.Abs(b) < 0.001f ) {
				res.type = RayPlane3DResult.Type.PARALLEL;
				return res;
			}
			Vector3Df a1 = p3n.Cross(p1n, threePlaneIntersect3DTmp[1]);
			Vector3Df a2 = p1n.Cross(p2n, threePlaneIntersect3DTmp[2]);											
			res.type = RayPlane3DResult.Type.INTERSECTING;
			// Each step of the chain writes into its own scratch slot (8 down to 3), so no step
			// overwrites an operand that a later step reads.
			res.point.Set(a.Mul(p1d, threePlaneIntersect3DTmp[8]).Add(a1.Mul(p2d, threePlaneIntersect3DTmp[7]), threePlaneIntersect3DTmp[6]).Add(a2.Mul(p3d, threePlaneIntersect3DTmp[5]), threePlaneIntersect3DTmp[4]).Mul(1/b, threePlaneIntersect3DTmp[3]));

			return res;
		}
#endregion

#region PlanePlaneIntersect
		/// <summary>
		/// intersectionPoint and direction are assigned new vectors only for INTERSECTING;
		/// otherwise they keep their previous values, which are null on a fresh result.
		/// </summary>
		internal sealed class PlanePlane3DResult {
			internal enum Type { DISJOUNT, COINCIDE, INTERSECTING }
			internal Type type;
			internal Vector3Df intersectionPoint;
			internal Vector3Df direction;
		}

/**
 * Compute intersection of two planes p1n*P + p1d = 0,  p2n*P + p2d = 0
 * where p1n and p2n are plane normals, and P is a point laying in both planes
 * and p1d and p2d the offest of the plane to the origin
 */
		private static readonly Vector3Df[] tmpPlanePlaneIntersect23D = {new Vector3Df(), new Vector3Df()}; 
		/// <summary>
		/// Builds a point on each plane as offset times normal, which lies on n·X=d when the normal
		/// has unit length, and then delegates to the point-based overload.
		/// </summary>
		internal static PlanePlane3DResult PlanePlaneIntersect3D(Vector3Df p1n, float d1, Vector3Df p2n, float d2, PlanePlane3DResult res) {
			Vector3Df p1v = p1n.Mul(d1, tmpPlanePlaneIntersect23D[0]);
			Vector3Df p2v = p2n.Mul(d2, tmpPlanePlaneIntersect23D[1]);
			return PlanePlaneIntersect3D(p1n, p1v, p2n, p2v, res);
		}

		private static readonly Vector3Df[] tmpPlanePlaneIntersect3D = {new Vector3Df(), new Vector3Df()}; 
		/// <summary>
		/// The cross product of the normals is the direction of the intersection line. If its
		/// absolute components sum to under 0.00001, the planes are parallel; they coincide when
		/// the gap between the two plane points has no component along p1n.
		/// </summary>
		internal static PlanePlane3DResult PlanePlaneIntersect3D(Vector3Df p1n, Vector3Df p1v, Vector3Df p2n, Vector3Df p2v, PlanePlane3DResult res) {
			if ( res == null )  res = new PlanePlane3DResult();
			Vector3Df td = p1n.Cross(p2n, tmpPlanePlaneIntersect3D[0]);
			float tdx = td.X >= 0 ? td.X : -td.X;
			float tdy = td.Y >= 0 ? td.Y : -td.Y;
			float tdz = td.Z >= 0 ? td.Z : -td.Z;
			if ( tdx + tdy + tdz < 0.00001f ) {
				Vector3Df pn = p2v.Sub(p1v, tmpPlanePlaneIntersect3D[1]);
				if ( p1n.DotAbs(pn) < 0.0001f )
					res.type = PlanePlane3DResult.Type.COINCIDE;
				else
					res.type = PlanePlane3DResult.Type.DISJOUNT;
				return res;
			}
			int code;
			// Picks the axis with the largest direction component, sets that coordinate to 0 and
			// solves the other two by Cramer's rule, so the division uses the largest available
			// divisor. Example: x=3 and y=5 give td=(0,0,1), code 3 and the point (3,5,0).
			if ( tdx > tdy ) {
				if ( tdx > tdz )
					code = 1;
				else
					code = 3;
			}
			else {
				if ( tdy > tdz )
					code = 2;
				else
					code = 3;
			}
			Vector3Df intersectionPoint = new Vector3Df();
			float c1 = -p1n.Dot(p1v);
			float c2 = -p2n.Dot(p2v);
			switch ( code ) {
			case 1:
				intersectionPoint.X = 0;
				intersectionPoint.Y = (c2*p1n.Z - c1*p2n.Z)/td.X;
				intersectionPoint.Z = (c1*p2n.Y - c2*p1n.Y)/td.X;
				break;
			case 2:
				intersectionPoint.X = (c1*p2n.Z - c2*p1n.Z)/td.Y;
				intersectionPoint.Y = 0;
				intersectionPoint.Z = (c2*p1n.X - c1*p2n.X)/td.Y;
				break;
			case 3:
				intersectionPoint.X = (c2*p1n.Y - c1*p2n.Y)/td.Z;
				intersectionPoint.Y = (c1*p2n.X - c2*p1n.X)/td.Z;
				intersectionPoint.Z = 0;
				break;
			}
			res.intersectionPoint = intersectionPoint;
			res.direction = td.Normalize(null);
			res.type = PlanePlane3DResult.Type.INTERSECTING;
			return res;
		}
#endregion

		internal static RayPlane3DResult RayPlane(Vector3Df p, Vector3Df d, Vector3Df normal, float offset, RayPlane3DResult result = null) {
			return RayPlane(p, d, normal, offset, result, 0.000001f);
		}

		/// <summary>
		/// Plane n·X+offset=0. t is measured in units of d, which need not be unit length. Example:
		/// p=(0,0,5), d=(0,0,-1), n=(0,0,1), offset 0 gives t=5 and the point (0,0,0); flipping d
		/// gives t=-5, BACK and the point (0,0,-5).
		/// </summary>
		internal static RayPlane3DResult RayPlane(Vector3Df p, Vector3Df d, Vector3Df normal, float offset, RayPlane3DResult result, float eps) {
			if ( result == null )  result = new RayPlane3DResult();
			float denomerator = normal.Dot(d);
			//parallel
			if ( Math.Abs(denomerator) < eps ) {
				result.type = RayPlane3DResult.Type.PARALLEL;
				return result;
			}
			float t = -(normal.Dot(p) + offset)/denomerator;
			result.type = t < 0 ? RayPlane3DResult.Type.BACK : RayPlane3DResult.Type.INTERSECTING;
			p.Add(d.Mul(t, result.point), result.point);
			return result;	
		}

		internal sealed class SegmentPlane3DResult {
			internal enum Type { PARALLEL, INTERSECTING, NOTINTERSECTING }
			internal Type type;
			internal Vector3Df point = new Vector3Df();
		}

		/// <summary>
		/// The plane is given by its normal and any point planeVec on it. t is the fraction along
		/// p0→p1 and is accepted up to 0.00001 beyond either end. point is written only for
		/// INTERSECTING.
		/// </summary>
		internal static SegmentPlane3DResult SegmentPlane(Vector3Df p0, Vector3Df p1, Vector3Df normal, Vector3Df planeVec, SegmentPlane3DResult result) {
			if ( result == null )  result = new SegmentPlane3DResult();
			Vector3Df p10 = p1.Sub(p0, null);
			Vector3Df p0p4 = p0.Sub(planeVec, null);
			float denomerator = normal.Dot(p10);
			//line is parallel to the plane
			if ( Math.Abs(denomerator) < 0.000001f ) {
				result.type = SegmentPlane3DResult.Type.PARALLEL;
				return result;
			}
			float c = -normal.Dot(p0p4);
			float t = c/denomerator;
			if ( t < -0.00001f || t > 1.00001f ) {
				result.type = SegmentPlane3DResult.Type.NOTINTERSECTING;
				return result;
			}
			result.type = SegmentPlane3DResult.Type.INTERSECTING;
			p0.Add(p10.Mul(t), result.point);
			return result;
		}

		/// <summary>
		/// Separating-axis test of a triangle against a box given by centre and half extents. The
		/// vertices are first moved into box-centred coordinates by writing into the argument
		/// vectors themselves. A zero-length edge returns false.
		/// </summary>
		private static bool AABB_Tri_Intersect(Vector3Df v0, Vector3Df v1, Vector3Df v2, Vector3Df aabbCentre, Vector3Df aabbExtents) {
			//  Ericsson subtracts the triangle from the AABB Centre, we move the AABB Centre
			v0.Sub(aabbCentre, v0);
			v1.Sub(aabbCentre, v1);
			v2.Sub(aabbCentre, v2);

			// Compute edge vectors for triangle
			Vector3Df vec01 = v1.Sub(v0, null);
			Vector3Df vec12 = v2.Sub(v1, null);
			Vector3Df vec20 = v0.Sub(v2, null);

			if ( vec01.Length == 0 || vec12.Length == 0 || vec20.Length == 0 ) return false; 

			vec01.Normalize();
			vec12.Normalize();
			vec20.Normalize();
			// Compute cross products of triangle edges and AABB edges
			Vector3Df axis0 = new Vector3Df(0, -vec01.Z, vec01.Y);
			Vector3Df axis1 = new Vector3Df(0, -vec12.Z, vec12.Y);
			Vector3Df axis2 = new Vector3Df(0, -vec20.Z, vec20.Y);
			Vector3Df axis3 = new Vector3Df(vec01.Z, 0, -vec01.X);
			Vector3Df axis4 = new Vector3Df(vec12.Z, 0, -vec12.X);
			Vector3Df axis5 = new Vector3Df(vec20.Z, 0, -vec20.X);
			Vector3Df axis6 = new Vector3Df(-vec01.Y, vec01.X, 0);
			Vector3Df axis7 = new Vector3Df(-vec12.Y, vec12.X, 0);
			Vector3Df axis8 = new Vector3Df(-vec20.Y, vec20.X, 0);
			Vector3Df axis9 = new Vector3Df(1, 0, 0);
			Vector3Df axis10 = new Vector3Df(0, 1, 0);
			Vector3Df axis11 = new Vector3Df(0, 0, 1);
			Vector3Df axis12 = vec01.Cross(vec12);
			// Test all axes with Seperating Axis Theorem
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis0) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis1) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis2) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis3) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis4) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis5) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis6) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis7) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis8) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis9) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis10) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis11) ) return false;
			if ( !AABB_Tri_SAT(v0, v1, v2, aabbExtents, axis12) ) return false;
			// No Separating Axis Found
			return true; //Triangle is Intersecting AABB
		}

		/// <summary>
		/// Projects the triangle onto the axis and compares it with the box's projection radius r=Σ
		/// extent·|axis component|. The axis need not be normalised because both sides scale alike.
		/// Example: extents 1, axis x and vertex x values 2,3,4 give max(-4,2)=2&gt;1, so the axis
		/// separates.
		/// </summary>
		private static bool AABB_Tri_SAT(Vector3Df v0, Vector3Df v1, Vector3Df v2, Vector3Df aabbExtents, Vector3Df axis) {
			float p0, p1, p2, r;
			p0 = v0.Dot(axis);
			p1 = v1.Dot(axis);
			p2 = v2.Dot(axis);
			r = aabbExtents.X * Math.Abs(new Vector3Df(1, 0, 0).Dot(axis)) +
				aabbExtents.Y * Math.Abs(new Vector3Df(0, 1, 0).Dot(axis)) +
				aabbExtents.Z * Math.Abs(new Vector3Df(0, 0, 1).Dot(axis));
			float maxp = Math.Max( p0, Math.Max(p1, p2) );
			float minp = Math.Min( p0, Math.Min(p1, p2) );
			float maxpa = Math.Max( -maxp, minp );
			return !( maxpa > r );
		}

		/// <summary>
		/// C is the box centre, e its half extents and p0..p2 the triangle, each passed as a
		/// three-element array.
		/// </summary>
		internal static bool BoxTriangle3D(float[] C, float[] e, float[] p0, float[] p1, float[] p2) {
			return AABB_Tri_Intersect(new Vector3Df(p0), new Vector3Df(p1), new Vector3Df(p2), new Vector3Df(C), new Vector3Df(e));
		}

		/// <summary>
		/// tuv holds t along the ray (in units of the ray direction) followed by the barycentric
		/// weights u and v of v1 and v2.
		/// </summary>
		internal sealed class RayTriangle3DResult {
			internal enum Type { NOT_INTERSECTING, INTERSECTING }
			internal Type type;
			internal float[] tuv = new float[3];
		}
		/**
		 * Fast minimum storage ray-triangle intersection
		 */
		internal static RayTriangle3DResult RayTriangle3D(C3DRay ray, Vector3Df v0, Vector3Df v1, Vector3Df v2, RayTriangle3DResult result) {
			return RayTriangle3D(ray, v0, v1, v2, 0, result);
		}

		/// <summary>
		/// Determinant-based test in which |Det|&lt;0.00001 means the ray is parallel to the
		/// triangle plane. Both winding directions are accepted, and t is not checked, so a
		/// triangle behind the origin still reports INTERSECTING with a negative tuv[0].
		/// edgeEpsilon widens the u, v and u+v bounds. Example: triangle (0,0,0),(1,0,0),(0,1,0)
		/// with a ray from (0.25,0.25,1) along -z gives t=1, u=v=0.25.
		/// </summary>
		internal static RayTriangle3DResult RayTriangle3D(C3DRay ray, Vector3Df v0, Vector3Df v1, Vector3Df v2, float edgeEpsilon, RayTriangle3DResult result) {
			Vector3Df D = ray.direction;
			Vector3Df O = ray.origin;
			if ( result == null )  result = new RayTriangle3DResult();
			float E1x = v1.c[0] - v0.c[0];
			float E1y = v1.c[1] - v0.c[1];
			float E1z = v1.c[2] - v0.c[2];

			float E2x = v2.c[0] - v0.c[0];
			float E2y = v2.c[1] - v0.c[1];
			float E2z = v2.c[2] - v0.c[2];

			float Px = D.c[1] * E2z - E2y * D.c[2];
			float Py = D.c[2] * E2x - E2z * D.c[0];
			float Pz = D.c[0] * E2y - E2x * D.c[1];

			float Det = E1x*Px + E1y*Py + E1z*Pz;
			if ( Det > -0.00001f && Det < 0.00001f )  return Fail(result);
			float INV_DET = 1/Det;
			float TX = O.c[0] - v0.c[0];
			float TY = O.c[1] - v0.c[1];
			float TZ = O.c[2] - v0.c[2];

			result.tuv[1] = INV_DET * (TX*Px + TY*Py + TZ*Pz);
			if ( result.tuv[1] < 0 - edgeEpsilon || result.tuv[1] > 1 + edgeEpsilon )  return Fail(result);
			float Qx = TY*E1z - E1y*TZ;
			float Qy = TZ*E1x - E1z*TX;
			float Qz = TX*E1y - E1x*TY;

			result.tuv[2] = INV_DET * (D.c[0]*Qx + D.c[1]*Qy + D.c[2]*Qz);
			if ( result.tuv[2] < 0.0 - edgeEpsilon || result.tuv[1] + result.tuv[2] > 1.0 + edgeEpsilon )  return Fail(result);
			result.type = RayTriangle3DResult.Type.INTERSECTING;
			result.tuv[0] = INV_DET * (E2x*Qx + E2y*Qy + E2z*Qz);
			return result;
		}

		private static RayTriangle3DResult Fail(RayTriangle3DResult result) {
			result.type = RayTriangle3DResult.Type.NOT_INTERSECTING;
			return result;
		}

		/// <summary>
		/// t[0] and t[1] are the entry and exit parameters along p0→p1. INTERSECTING means one of
		/// them lies in [0,1]; INTERSECTING_RAY means the infinite line hits the box but the
		/// segment does not reach it.
		/// </summary>
		internal sealed class RayBox3DResult {
			internal enum Type { NOT_INTERSECTING, INTERSECTING_RAY, INTERSECTING }
			internal Type type;
			internal float[] t = new float[2];
		}
		//Slab based ray-box intersection
		private static readonly float[] D = new float[3];
		/// <summary>
		/// Slab test with centre C and half extents h. w is signed so that the first plane is the
		/// near one; the largest entry and smallest exit are kept, and the line misses once entry
		/// exceeds exit. inside only marks the first non-parallel axis, which seeds t. Axes with
		/// |D|&lt;0.00001 are recorded as bits in quadrant. Example: the unit box and a segment
		/// from (-2,0,0) to (2,0,0) give t=[0.25,0.75], INTERSECTING.
		/// </summary>
		internal static RayBox3DResult RayBox3D(float[] C, float[] h, float[] p0, float[] p1, RayBox3DResult result) {
			if ( result == null ) result = new RayBox3DResult();
			float[] O = p0;
			D[0] = p1[0] - p0[0];
			D[1] = p1[1] - p0[1];
			D[2] = p1[2] - p0[2];
			bool inside = true;
			float[] candidatePlane = result.t;
			int quadrant = 0;
			for ( int i = 0; i < 3; i++ ) {
				if ( Math.Abs(D[i]) < 0.00001f ) {//Ray is parallel to the slab. No hit if origin not within slab
					quadrant |= 1 << i;	
				} else {
					float w = D[i] > 0 ? h[i] : -h[i];
					float invD = 1/D[i];
					float[] tmpC = new float[]{C[0] - O[0], C[1] - O[1], C[2] - O[2]};
					if ( inside ) {
						candidatePlane[0] = (tmpC[i] - w) * invD;
						candidatePlane[1] = (tmpC[i] + w) * invD;
						inside = false;
					} else {
						float temp = (tmpC[i] - w) * invD;
						if ( temp > candidatePlane[0] ) candidatePlane[0] = temp;
						temp = (tmpC[i] + w) * invD;
						if ( temp < candidatePlane[1] ) candidatePlane[1] = temp;
						if ( candidatePlane[0] > candidatePlane[1] )
							return RayBox3D(RayBox3DResult.Type.NOT_INTERSECTING, result);     // ray misses box
					}
				}
			}
			if ( quadrant != 0 ) {
				for ( int i = 0; i < 3; i++ ) {
					if ( (quadrant & (1 << i)) != 0 ) {
						float[] tmpC = new float[]{C[0] - O[0], C[1] - O[1], C[2] - O[2]};
						// On a parallel axis the D term is near zero, so this requires the origin
						// to lie within that slab, |C[i]-O[i]|<=h[i].
						if ( Math.Abs(tmpC[i]-candidatePlane[0]*D[i]) > h[i] || Math.Abs(tmpC[i]-candidatePlane[1]*D[i]) > h[i] )
							return RayBox3D(RayBox3DResult.Type.NOT_INTERSECTING, result);     // ray misses box
					}
				}
			}
			// && binds tighter than ||, so the result is INTERSECTING when either the entry or the
			// exit parameter lies in [0,1].
			return RayBox3D(candidatePlane[0] >= 0 && candidatePlane[0] <= 1 || candidatePlane[1] >= 0 && candidatePlane[1] <= 1 ? RayBox3DResult.Type.INTERSECTING : RayBox3DResult.Type.INTERSECTING_RAY, result);
		}
		
		private static RayBox3DResult RayBox3D(RayBox3DResult.Type type, RayBox3DResult result) {
			result.type = type;
			return result;
		}

		/**
		 * This version returns segment intersections, e.g. if not between 0 and 1 return NOT_INTERSECTING
		 */
		internal static LineLine2DResult LineLine2D(Vector2D p1, Vector2D p2, Vector2D p3, Vector2D p4, LineLine2DResult result, double parallelEps, double endsEps) {
			// d is the cross product of the two directions, and ua=c/d, ub=b/d are the parameters
			// on p1→p2 and p3→p4. Near-parallel lines are COINCIDENT only when both c and b are
			// exactly zero.
			if ( result == null )  result = new LineLine2DResult();
			Vector2D p43 = p4.Sub(p3);
			Vector2D p21 = p2.Sub(p1);
			Vector2D p13 = p1.Sub(p3);
			double d = p21.Cross(p43);
			double c = p43.Cross(p13);
			double b = p21.Cross(p13);
			if ( Math.Abs(d) < parallelEps ) {
				result.type = c == 0 && b == 0 ? LineLine2DResult.Type.COINCIDENT : LineLine2DResult.Type.PARALLEL;
				return result;
			}
			double ua = c/d;
			double ub = b/d;
			result.ua = (float)ua;
			result.ub = (float)ub;
			// The comparisons are strict, so with endsEps 0 a contact exactly at an endpoint (ua
			// or ub equal to 0 or 1) counts as intersecting, and a positive endsEps widens the
			// accepted range. point is written even for NOT_INTERSECTING.
			result.type = ua <= 0-endsEps || ua >= 1+endsEps || ub <= 0-endsEps || ub >= 1+endsEps ? LineLine2DResult.Type.NOT_INTERSECTING : LineLine2DResult.Type.INTERSECTING;
			result.point[0] = (float)(p1.c[0] + ua * p21.c[0]);
			result.point[1] = (float)(p1.c[1] + ua * p21.c[1]);
			return result;
		}
		private static readonly Vector3Df tmpOrigin = new Vector3Df();
		private static readonly Vector3Df tmpDirection = new Vector3Df();
		/// <summary>
		/// Copies the ray into shared scratch vectors before delegating, so the ray's own vectors
		/// are not passed on.
		/// </summary>
		internal static RayPlane3DResult RayPlane(C3DRay ray, Vector3Df planeNormal, float planeOffset, RayPlane3DResult result = null) {
			tmpOrigin.Set(ray.origin);
			tmpDirection.Set(ray.direction);
			return RayPlane(tmpOrigin, tmpDirection, planeNormal, planeOffset, result);
		}

		/**
		* Create 8x3 array (frustum corners + matrix in the end)
		*/
		internal static float[][] GetPickFrustumAndMatrix(Editor3DState est, Vector3Df center, C3DSize w, C3DSize h, bool raySnap = true) {
			// Converts the pick sizes at center into half-widths in pixels and world extents. With
			// raySnap the depth extent is the larger world extent, otherwise it is 10000. The four
			// view-plane points follow the pixel offsets (-w,-h), (w,-h), (w,h), (-w,h). extentZ
			// is passed in the second extent slot, which sets the frustum's Y span.
			int halfW = w.Pixel(center) / 2;
			int halfH = h.Pixel(center) / 2;
			float extentX = w.World(center);
			float extentY = h.World(center);
			float extentZ = raySnap ? Math.Max(extentX, extentY) : 10000;
			Vector3Df[] points = est.TaldaFenViewplane(center, new int[] { (-halfW), -halfH, halfW, -halfH, halfW, halfH, -halfW, halfH});
			return GetPickFrustumAndMatrix(center, extentX, extentZ, extentY, points);
		}

		internal static float[][] GetPickFrustumAndMatrix(Vector3Df center, float extentX, float extentY, float extentZ) {
			// Builds the four corners directly: x at ±extentX/2, z at ±5·extentZ. Only their X and
			// Z values are used by the builder.
			return GetPickFrustumAndMatrix(center, extentX, extentY, extentZ, new Vector3Df[] {new Vector3Df(-extentX*0.5f, extentY, -extentZ*5),
                                                                                               new Vector3Df(extentX*0.5f, extentY, -extentZ*5),
                                                                                               new Vector3Df(extentX*0.5f, extentY, extentZ*5),
                                                                                               new Vector3Df(-extentX*0.5f, extentY, extentZ*5)});
		}

		private static float[][] GetPickFrustumAndMatrix(Vector3Df center, float extentX, float extentY, float extentZ, Vector3Df[] points) {
			//Invert scale! Mind definitions in the shader!
			//big threshold for the ray picking, by analogy with the vertical ray snapping radius threshold
			Matrix4x4f m = new Matrix4x4f();
			// Scales each axis by 2/extent only when all three extents are positive; otherwise the
			// matrix stays identity.
			if ( extentX > 0 && extentY > 0 && extentZ > 0 ) {
				m.SetScale(2/extentX, 2/extentY, 2/extentZ);
			}
			else {
				m.SetIdentity();
			}
             m.Translate(-center.X, -center.Y, -center.Z, new Matrix4x4f());
			// The Y span is center.Y ± extentY/2. Rows 0-3 are the four corners at the bottom,
			// rows 4-7 the same corners at the top, and row 8 is the matrix in column-first order.
			float minOnX = center.Y - extentY/2;
			float maxOnX = center.Y + extentY/2;
			return new float[][] { new float[] { points[0].X, minOnX, points[0].Z }, 
								   new float[] { points[1].X, minOnX, points[1].Z }, 
								   new float[] { points[2].X, minOnX, points[2].Z }, 
								   new float[] { points[3].X, minOnX, points[3].Z},
								   new float[] { points[0].X, maxOnX, points[0].Z },
								   new float[] { points[1].X, maxOnX, points[1].Z },
								   new float[] { points[2].X, maxOnX, points[2].Z },
								   new float[] { points[3].X, maxOnX, points[3].Z },
								   m.ToArrayColumnFirst(null) };
		}
		/// <summary>
		/// Index of the matrix row in the array returned by GetPickFrustumAndMatrix.
		/// </summary>
		internal const int FRUSTUM_MATRIX = 8;
		internal const double DIVISOR_LIMIT = 1e-25d;
	}
}
