/*
 * Static routines compute intersections and closest points between rays, lines, segments, planes,
 * triangles, spheres and axis-aligned boxes in 3D, plus one 2D segment test. Most of them report
 * their outcome through a small nested result class whose Type enum names the case found. Most
 * accept an optional result object: when it is null a new one is allocated, otherwise the caller's
 * object is overwritten, so one instance can serve many queries. Intermediate vectors live in
 * static scratch arrays shared by every call, so calls must not overlap, for example from two
 * threads. The simpler overloads forward to fuller ones with fixed tolerances taken from the EPS
 * constants, and segmentSegment3D passes its near-touch cases to checkSharedVertices to refine the
 * classification.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;

namespace org {
namespace renleza {
namespace math {
	
	/// <summary>
	/// Holds only static methods and constants. The instance constructor creates an object with no
	/// state of its own.
	/// </summary>
	internal class IntersectionUtilities : global::java.lang.Object
	{
		
		public const global::System.Single EPS1 = 0.1f;
		
		public const global::System.Single EPS2 = 0.01f;
		
		/// <summary>
		/// Serves as the distance below which segmentSegment3D treats two segments as touching, and
		/// as the parameter margin in its endpoint tests. It is also the determinant cutoff in
		/// threePlaneIntersect3D and the default cutoff in SegmentSegment3DResult.isBelowTreshhold.
		/// </summary>
		public const global::System.Single EPS3 = 0.001f;
		
		/// <summary>
		/// Serves as the distance under which checkSharedVertices treats two endpoints as one
		/// vertex, and as the coincidence threshold for parallel planes in planePlaneIntersect3D.
		/// </summary>
		public const global::System.Single EPS4 = 0.0001f;
		
		/// <summary>
		/// Used for near-zero tests on the plane-plane cross product, the lineLineDistance parallel
		/// test, the ray-triangle determinant window and each ray-box direction component.
		/// </summary>
		public const global::System.Single EPS5 = 1e-05f;
		
		/// <summary>
		/// Default parallel tolerance for rayPlane and segmentSegment3D, and the cutoff in
		/// lineLine3D and segmentPlane. In segmentSegment3D it is also the size below which a
		/// parameter numerator is taken as exactly zero.
		/// </summary>
		public const global::System.Single EPS6 = 1e-06f;
		
		/// <summary>
		/// Receives p0 − p1 inside lineLine3D. Every call shares and overwrites it.
		/// </summary>
		private static global::org.renleza.math.Vector3Df tmpD2 = new global::org.renleza.math.Vector3Df();
		
		/// <summary>
		/// Scratch for pointRayDistance (slots 0 and 1) and lineLineDistance (slots 0 to 3). Both
		/// methods overwrite the same slots.
		/// </summary>
		private static global::org.renleza.math.Vector3Df[] tmpVecs = new global::org.renleza.math.Vector3Df[] { new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df() };
		
		/// <summary>
		/// Seven scratch vectors for the full segmentSegment3D: slots 0 to 2 hold u, v and w, and
		/// slots 3 to 6 hold the intermediate terms of the closest-point arithmetic.
		/// </summary>
		private static global::org.renleza.math.Vector3Df[] segmentSegment3DtempVecs = new global::org.renleza.math.Vector3Df[] { new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df() };
		
		/// <summary>
		/// Nine scratch slots for threePlaneIntersect3D: 0 to 2 hold the three cross products, and
		/// 3 to 8 hold the chained terms of the point formula.
		/// </summary>
		private static global::org.renleza.math.Vector3Df[] threePlaneIntersect3DTmp = new global::org.renleza.math.Vector3Df[] { new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df() };
		
		/// <summary>
		/// Holds the two plane points built by the offset overload of planePlaneIntersect3D. It is
		/// kept apart from tmpPlanePlaneIntersect3D so that the forwarded call does not overwrite
		/// its own inputs while it reads them.
		/// </summary>
		private static global::org.renleza.math.Vector3Df[] tmpPlanePlaneIntersect23D = new global::org.renleza.math.Vector3Df[] { new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df() };
		
		/// <summary>
		/// Inside the point-based planePlaneIntersect3D, slot 0 receives the cross product of the
		/// two normals and slot 1 the offset between the two plane points.
		/// </summary>
		private static global::org.renleza.math.Vector3Df[] tmpPlanePlaneIntersect3D = new global::org.renleza.math.Vector3Df[] { new global::org.renleza.math.Vector3Df(), new global::org.renleza.math.Vector3Df() };
		
		/// <summary>
		/// Holds the direction p1 − p0 of the current rayBox3D query and is overwritten by every
		/// call. lineLineDistance declares a local D that hides this field.
		/// </summary>
		private static global::System.Single[] D = new global::System.Single[3];
		
		/// <summary>
		/// Intersects the ray p + t·d with the plane normal·x + offset = 0, using EPS6 as the
		/// parallel cutoff; it forwards to the overload that takes eps.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult rayPlane(global::org.renleza.math.Vector3Df p, global::org.renleza.math.Vector3Df d, global::org.renleza.math.Vector3Df normal, global::System.Single offset, global::org.renleza.math.IntersectionUtilities.RayPlane3DResult result)
		{
			return global::org.renleza.math.IntersectionUtilities.rayPlane(p, d, normal, offset, result, global::org.renleza.math.IntersectionUtilities.EPS6);
		}
		
		/// <summary>
		/// Finds the closest points of the infinite lines p0 + g·d0 and p1 + h·d1 by solving the
		/// 2×2 normal equations of the squared distance. g and h go to t0 and t1, and the points go
		/// to result.p0 and result.p1, which are overwritten in place. Example: d0 = (1,0,0), d1 =
		/// (0,1,0), p0 = (0,0,1), p1 = (2,3,0) give f = 1, g = 2, h = −3, and the points (2,0,1)
		/// and (2,0,0).
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.LineLine3DResult lineLine3D(global::org.renleza.math.Vector3Df p0, global::org.renleza.math.Vector3Df d0, global::org.renleza.math.Vector3Df p1, global::org.renleza.math.Vector3Df d1, global::org.renleza.math.IntersectionUtilities.LineLine3DResult result)
		{
			{
				if (result == null)
					result = new global::org.renleza.math.IntersectionUtilities.LineLine3DResult();
			}
			// The offset between the line origins lands in shared scratch and is consumed at once
			// by d and e.
			p0.sub(p1, global::org.renleza.math.IntersectionUtilities.tmpD2);
			// With w = p0 − p1: a = |d0|², b = d0·d1, c = |d1|², d = d0·w and e = d1·w. These five
			// dot products are all the solution needs.
			global::System.Single a = d0.dot(d0), b = d0.dot(d1), c = d1.dot(d1), d = d0.dot(global::org.renleza.math.IntersectionUtilities.tmpD2), e = d1.dot(global::org.renleza.math.IntersectionUtilities.tmpD2);
			// f = |d0|²|d1|² − (d0·d1)² is never negative in exact arithmetic. It is zero exactly
			// when the directions are parallel or one of them is a zero vector.
			global::System.Single f = ((global::System.Single)((global::System.Single)(a * c) - (global::System.Single)(b * b)));
			{
				// The cutoff is absolute, so f scales with the squared lengths of both directions.
				// The same angle between the lines can land on either side of EPS6 depending on
				// how long d0 and d1 are.
				result.type = (!(f < global::org.renleza.math.IntersectionUtilities.EPS6)?global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type.NOT_PARALLEL:global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type.PARALLEL);
			}
			global::System.Single g, h;
			if (result.type == global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type.PARALLEL)
			{
				g = 0.0f;
				// For parallel directions d1 = k·d0, both e/c and d/b reduce to d/(k·a); d/b is
				// used only when b exceeds c, which picks the larger divisor. c must be nonzero,
				// so d1 must not be a zero vector. Example: d0 = (1,0,0), d1 = (2,0,0), p0 =
				// (0,1,0), p1 = (3,0,0) give b = 2 and c = 4, so h = −6/4 = −1.5 and result.p1 =
				// (0,0,0).
				h = !(b > c)?((global::System.Single)(e / c)):((global::System.Single)(d / b));
			}
			else
			{
				// Cramer's rule on a·g − b·h = −d and b·g − c·h = −e, the conditions that the
				// connecting vector is perpendicular to both directions.
				g = ((global::System.Single)((global::System.Single)((global::System.Single)(b * e) - (global::System.Single)(c * d)) / f));
				h = ((global::System.Single)((global::System.Single)((global::System.Single)(a * e) - (global::System.Single)(b * d)) / f));
			}
			result.t0 = g;
			result.t1 = h;
			// mul writes d0·g into result.p0, and add then sums p0 into that same vector. The
			// result points are therefore built in place without using scratch.
			p0.add(d0.mul(g, result.p0), result.p0);
			p1.add(d1.mul(h, result.p1), result.p1);
			return result;
		}
		
		/// <summary>
		/// Finds segment-segment closest points with both ends of each segment clamped, using the
		/// EPS6 parallel tolerance.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult segmentSegment3D(global::org.renleza.math.Vector3Df s1p0, global::org.renleza.math.Vector3Df s1p1, global::org.renleza.math.Vector3Df s2p0, global::org.renleza.math.Vector3Df s2p1, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult result)
		{
			return global::org.renleza.math.IntersectionUtilities.segmentSegment3D(s1p0, s1p1, s2p0, s2p1, false, false, result);
		}
		
		/// <summary>
		/// Intersects two planes, each given by a normal and a point on it. The line direction is
		/// n1 × n2; if that is nearly zero the planes are parallel and are reported as COINCIDE or
		/// DISJOUNT. Otherwise one point on the line is found by fixing at zero the coordinate
		/// where the direction is largest and solving the two plane equations for the other two.
		/// Only INTERSECTING writes intersectionPoint and direction; the other outcomes leave
		/// whatever a reused res held.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult planePlaneIntersect3D(global::org.renleza.math.Vector3Df p1n, global::org.renleza.math.Vector3Df p1v, global::org.renleza.math.Vector3Df p2n, global::org.renleza.math.Vector3Df p2v, global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult res)
		{
			{
				if (res == null)
					res = new global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult();
			}
			global::org.renleza.math.Vector3Df d = p1n.cross(p2n, global::org.renleza.math.IntersectionUtilities.tmpPlanePlaneIntersect3D[0]);
			// l1, l2 and l3 are the absolute components of the direction. Their sum is an L1
			// length that can be tested against EPS5 without a square root.
			global::System.Single l1 = ((global::System.Single)(!(d.x() >= 0)?-d.x():d.x()));
			global::System.Single l2 = ((global::System.Single)(!(d.y() >= 0)?-d.y():d.y()));
			global::System.Single l3 = ((global::System.Single)(!(d.z() >= 0)?-d.z():d.z()));
			// The thresholds are absolute, so their meaning scales with the lengths of the
			// normals. For unit normals the sum is at least the sine of the angle between the
			// planes.
			if ((global::System.Single)((global::System.Single)(l1 + l2) + l3) < global::org.renleza.math.IntersectionUtilities.EPS5)
			{
				global::org.renleza.math.Vector3Df tmp = p2v.sub(p1v, global::org.renleza.math.IntersectionUtilities.tmpPlanePlaneIntersect3D[1]);
				// A tiny value means the offset between the two given points is nearly
				// perpendicular to p1n. The second plane's point then lies on the first plane, so
				// the two parallel planes are one and the same.
				if (p1n.dotAbs(tmp) < global::org.renleza.math.IntersectionUtilities.EPS4)
				{
					res.type = global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.COINCIDE;
					return res;
				}
				res.type = global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.DISJOUNT;
				return res;
			}
			int maxc;
			// maxc picks the axis (1 = x, 2 = y, 3 = z) where |d| is largest. That component
			// becomes the divisor below, which keeps the division as well-conditioned as possible.
			// Ties fall to the later axis: for example, l1 = l2 > l3 gives 2.
			if (l1 > l2)
			{
				if (l1 > l3)
					maxc = 1;
				else
					maxc = 3;
			}
			else
			{
				if (l2 > l3)
					maxc = 2;
				else
					maxc = 3;
			}
			// A fresh vector is created on each call, so intersectionPoint belongs to the result
			// and is not shared scratch.
			global::org.renleza.math.Vector3Df I = new global::org.renleza.math.Vector3Df();
			// d1 and d2 are the constants of the plane equations n·x + d = 0.
			global::System.Single d1 = ((global::System.Single)(-p1n.dot(p1v)));
			global::System.Single d2 = ((global::System.Single)(-p2n.dot(p2v)));
			switch (maxc)
			{
				// Setting x = 0 leaves n1y·y + n1z·z = −d1 and n2y·y + n2z·z = −d2, whose
				// determinant n1y·n2z − n1z·n2y is d.x. The two lines below apply Cramer's rule
				// for y and z, and cases 2 and 3 do the same with y or z fixed at zero.
				case 1:
					I.x(0.0f);
					I.y(((global::System.Single)((global::System.Single)((global::System.Single)(d2 * p1n.z()) - (global::System.Single)(d1 * p2n.z())) / d.x())));
					I.z(((global::System.Single)((global::System.Single)((global::System.Single)(d1 * p2n.y()) - (global::System.Single)(d2 * p1n.y())) / d.x())));
					break;
				
				// Example: the planes z = 1 (normal (0,0,1) through (0,0,1)) and x = 2 (normal
				// (1,0,0) through (2,0,0)) give d = (0,1,0), maxc = 2, d1 = −1 and d2 = −2. That
				// yields x = (0 + 2)/1 = 2 and z = (0 + 1)/1 = 1, so I = (2,0,1).
				case 2:
					I.x(((global::System.Single)((global::System.Single)((global::System.Single)(d1 * p2n.z()) - (global::System.Single)(d2 * p1n.z())) / d.y())));
					I.y(0.0f);
					I.z(((global::System.Single)((global::System.Single)((global::System.Single)(d2 * p1n.x()) - (global::System.Single)(d1 * p2n.x())) / d.y())));
					break;
				
				case 3:
					I.x(((global::System.Single)((global::System.Single)((global::System.Single)(d2 * p1n.y()) - (global::System.Single)(d1 * p2n.y())) / d.z())));
					I.y(((global::System.Single)((global::System.Single)((global::System.Single)(d1 * p2n.x()) - (global::System.Single)(d2 * p1n.x())) / d.z())));
					I.z(0.0f);
					break;
				
			}
			res.intersectionPoint = I;
			// direction is the normalized cross product. Its sign follows the order of the planes,
			// so swapping them reverses it.
			res.direction = d.normalize(null);
			res.type = global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING;
			return res;
		}
		
		/// <summary>
		/// Plane-offset form: each plane passes through n·d, the point at distance d along its
		/// normal, which makes it the plane n·x = d·|n|². For unit normals that is n·x = d, the
		/// opposite sign convention to rayPlane, whose offset satisfies n·x + offset = 0.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult planePlaneIntersect3D(global::org.renleza.math.Vector3Df p1n, global::System.Single d1, global::org.renleza.math.Vector3Df p2n, global::System.Single d2, global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult res)
		{
			// These points live in tmpPlanePlaneIntersect23D, which the forwarded call never
			// touches, so they stay intact while it reads them.
			global::org.renleza.math.Vector3Df p1v = p1n.mul(((global::System.Single)(d1)), global::org.renleza.math.IntersectionUtilities.tmpPlanePlaneIntersect23D[0]);
			global::org.renleza.math.Vector3Df p2v = p2n.mul(((global::System.Single)(d2)), global::org.renleza.math.IntersectionUtilities.tmpPlanePlaneIntersect23D[1]);
			return global::org.renleza.math.IntersectionUtilities.planePlaneIntersect3D(p1n, p1v, p2n, p2v, res);
		}
		
		/// <summary>
		/// Solves n1·x = p1d, n2·x = p2d and n3·x = p3d with x = (p1d·(n2×n3) + p2d·(n3×n1) +
		/// p3d·(n1×n2)) / (n1·(n2×n3)). It reuses RayPlane3DResult: PARALLEL when the determinant
		/// is below EPS3 in magnitude, with point untouched, otherwise INTERSECTING with point set.
		/// Example: the three axis normals with distances 2, 3 and 4 give det = 1 and point
		/// (2,3,4).
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult threePlaneIntersect3D(global::org.renleza.math.Vector3Df p1n, global::System.Single p1d, global::org.renleza.math.Vector3Df p2n, global::System.Single p2d, global::org.renleza.math.Vector3Df p3n, global::System.Single p3d, global::org.renleza.math.IntersectionUtilities.RayPlane3DResult res)
		{
			{
				if (res == null)
					res = new global::org.renleza.math.IntersectionUtilities.RayPlane3DResult();
			}
			global::org.renleza.math.Vector3Df m1 = p2n.cross(p3n, global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[0]);
			// det is the scalar triple product of the normals. It is near zero when two normals
			// are parallel or all three lie in one plane, and then there is no single common
			// point.
			global::System.Single det = p1n.dot(m1);
			if (global::java.lang.Math.abs(det) < global::org.renleza.math.IntersectionUtilities.EPS3)
			{
				res.type = global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.PARALLEL;
				return res;
			}
			global::org.renleza.math.Vector3Df m2 = p3n.cross(p1n, global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[1]);
			global::org.renleza.math.Vector3Df m3 = p1n.cross(p2n, global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[2]);
			res.type = global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING;
			// Each partial term goes to its own scratch slot, from 8 down to 3, so no operand is
			// overwritten before it is read. set then copies the final vector out of scratch into
			// res.point.
			res.point.set(m1.mul(((global::System.Single)(p1d)), global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[8]).add(m2.mul(((global::System.Single)(p2d)), global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[7]), global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[6]).add(m3.mul(((global::System.Single)(p3d)), global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[5]), global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[4]).mul(((global::System.Single)(1.0f / det)), global::org.renleza.math.IntersectionUtilities.threePlaneIntersect3DTmp[3]));
			return res;
		}
		
		/// <summary>
		/// Passes the flags through unchanged and uses EPS6 as the parallel tolerance.
		/// isInfinitePos lifts the clamp at parameter 1 and isInfiniteNeg the clamp at 0, for both
		/// segments alike.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult segmentSegment3D(global::org.renleza.math.Vector3Df s1p0, global::org.renleza.math.Vector3Df s1p1, global::org.renleza.math.Vector3Df s2p0, global::org.renleza.math.Vector3Df s2p1, System.Boolean isInfinitePos, System.Boolean isInfiniteNeg, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult result)
		{
			int infPos = isInfinitePos?1:0;
			int infNeg = isInfiniteNeg?1:0;
			return global::org.renleza.math.IntersectionUtilities.segmentSegment3D(s1p0, s1p1, s2p0, s2p1, infPos != 0, infNeg != 0, result, global::org.renleza.math.IntersectionUtilities.EPS6);
		}
		
		/// <summary>
		/// Intersects the segment p0→p1 with the plane through planeVec that has the given normal.
		/// The parameter t = −n·(p0 − planeVec) / n·(p1 − p0) places the crossing at p0 + t·(p1 −
		/// p0), and t may reach EPS5 beyond either end so that hits at an endpoint survive
		/// rounding. Example: p0 = (0,0,−1), p1 = (0,0,1), normal (0,0,1) and planeVec at the
		/// origin give t = 1/2 and point (0,0,0). Only INTERSECTING writes result.point.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult segmentPlane(global::org.renleza.math.Vector3Df p0, global::org.renleza.math.Vector3Df p1, global::org.renleza.math.Vector3Df normal, global::org.renleza.math.Vector3Df planeVec, global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult result)
		{
			{
				if (result == null)
					result = new global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult();
			}
			global::org.renleza.math.Vector3Df dir = p1.sub(p0);
			global::org.renleza.math.Vector3Df other = p0.sub(planeVec);
			global::System.Single num = normal.dot(dir);
			global::System.Single num2 = -normal.dot(other);
			// The parallel test is absolute, so it depends on both the normal length and the
			// segment length; a very short segment can read as parallel.
			if (global::java.lang.Math.abs(num) < global::org.renleza.math.IntersectionUtilities.EPS6)
			{
				result.type = global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.PARALLEL;
				return result;
			}
			global::System.Single num3 = ((global::System.Single)(num2 / num));
			// The tolerance applies to the parameter, so the slack in distance grows with segment
			// length: about 0.001 units for a 100-unit segment.
			if (num3 < -0.00001f || num3 > 1.00001f)
			{
				result.type = global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.NOTINTERSECTING;
				return result;
			}
			result.type = global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.INTERSECTING;
			p0.add(dir.mul(num3), result.point);
			return result;
		}
		
		/// <summary>
		/// The plane is normal·x + offset = 0 and the ray is p + t·d, so the crossing parameter is
		/// t = −(normal·p + offset)/(normal·d). BACK marks t &lt; 0, a crossing behind p, but
		/// result.point is still filled in that case; only PARALLEL leaves it unchanged. Example: p
		/// = (0,0,5), d = (0,0,−1), normal (0,0,1) and offset 0 give t = 5 and point (0,0,0).
		/// Flipping d to (0,0,1) gives t = −5, BACK, and the same point.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult rayPlane(global::org.renleza.math.Vector3Df p, global::org.renleza.math.Vector3Df d, global::org.renleza.math.Vector3Df normal, global::System.Single offset, global::org.renleza.math.IntersectionUtilities.RayPlane3DResult result, global::System.Single eps)
		{
			{
				if (result == null)
					result = new global::org.renleza.math.IntersectionUtilities.RayPlane3DResult();
			}
			global::System.Single tmp = normal.dot(d);
			// eps bounds |normal·d|, which is the cosine of the angle scaled by both vector
			// lengths, so with unit vectors this is a pure angle test.
			if (global::java.lang.Math.abs(tmp) < ((global::System.Single)(eps)))
			{
				result.type = global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.PARALLEL;
				return result;
			}
			global::System.Single t = ((global::System.Single)(-((global::System.Single)(normal.dot(p) + ((global::System.Single)(offset)))) / tmp));
			result.type = !(t < 0)?global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING:global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.BACK;
			// mul writes d·t into result.point, and add then adds p to it in place.
			p.add(d.mul(t, result.point), result.point);
			return result;
		}
		
		/// <summary>
		/// Projects p onto the line through la and lb and returns the distance to that foot point.
		/// t is not clamped, so the foot may lie before la or past lb, and the distance is to the
		/// whole line. la and lb must differ, since |lb − la|² is the divisor. Example: la =
		/// (0,0,0), lb = (2,0,0) and p = (3,4,0) give t = 6/4 = 1.5, foot (3,0,0) and distance 4.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Single pointRayDistance(global::org.renleza.math.Vector3Df p, global::org.renleza.math.Vector3Df la, global::org.renleza.math.Vector3Df lb, global::org.renleza.math.Vector3Df nearest)
		{
			global::org.renleza.math.Vector3Df d = lb.sub(la, global::org.renleza.math.IntersectionUtilities.tmpVecs[0]);
			global::org.renleza.math.Vector3Df l1toP = p.sub(la, global::org.renleza.math.IntersectionUtilities.tmpVecs[1]);
			global::System.Single v1 = l1toP.dot(d);
			global::System.Single v2 = d.dot(d);
			global::System.Single t = ((global::System.Single)(v1 / v2));
			// d.mul(t, d) scales d in place. The foot point reuses slot 1, which l1toP no longer
			// needs once v1 has been read.
			global::org.renleza.math.Vector3Df pointOnLine = la.add(d.mul(t, d), global::org.renleza.math.IntersectionUtilities.tmpVecs[1]);
			// nearest receives a copy, so the caller's vector never aliases the scratch slot.
			if (nearest != null)
			{
				nearest.set(pointOnLine);
			}
			return pointOnLine.distance(p);
		}
		
		/// <summary>
		/// Returns the same distance without reporting the foot point.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Single pointRayDistance(global::org.renleza.math.Vector3Df p, global::org.renleza.math.Vector3Df la, global::org.renleza.math.Vector3Df lb)
		{
			return global::org.renleza.math.IntersectionUtilities.pointRayDistance(p, la, lb, null);
		}
		
		/// <summary>
		/// Computes the shortest distance between the infinite lines through l1a–l1b and l2a–l2b,
		/// using the same normal-equation solution as lineLine3D and no clamping. closestL1 and
		/// closestL2, when not null, receive copies of the closest points. Example: l1a = (0,0,1),
		/// l1b = (1,0,1), l2a = (2,3,0), l2b = (2,4,0) give sc = 2, tc = −3, distance 1, and
		/// closest points (2,0,1) and (2,0,0).
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Single lineLineDistance(global::org.renleza.math.Vector3Df l1a, global::org.renleza.math.Vector3Df l1b, global::org.renleza.math.Vector3Df l2a, global::org.renleza.math.Vector3Df l2b, global::org.renleza.math.Vector3Df closestL1, global::org.renleza.math.Vector3Df closestL2)
		{
			global::org.renleza.math.Vector3Df u = l1b.sub(l1a, global::org.renleza.math.IntersectionUtilities.tmpVecs[0]);
			global::org.renleza.math.Vector3Df v = l2b.sub(l2a, global::org.renleza.math.IntersectionUtilities.tmpVecs[1]);
			global::org.renleza.math.Vector3Df w = l1a.sub(l2a, global::org.renleza.math.IntersectionUtilities.tmpVecs[2]);
			// These are the same five dot products as in lineLine3D, with w = l1a − l2a.
			global::System.Single a = u.dot(u);
			global::System.Single b = u.dot(v);
			global::System.Single c = v.dot(v);
			global::System.Single d = u.dot(w);
			global::System.Single e = v.dot(w);
			// This local D hides the static array of the same name within this method.
			global::System.Single D = ((global::System.Single)((global::System.Single)(a * c) - (global::System.Single)(b * b)));
			global::System.Single sc, tc;
			if (D < global::org.renleza.math.IntersectionUtilities.EPS5)
			{
				sc = 0.0f;
				tc = !(b > c)?((global::System.Single)(e / c)):((global::System.Single)(d / b));
			}
			else
			{
				sc = ((global::System.Single)((global::System.Single)((global::System.Single)(b * e) - (global::System.Single)(c * d)) / D));
				tc = ((global::System.Single)((global::System.Single)((global::System.Single)(a * e) - (global::System.Single)(b * d)) / D));
			}
			// The blocks below add u and v to l1a and l2a. That gives the closest points only
			// because mul(sc, u) and mul(tc, v) here write the scaled vectors back into u and v,
			// so this line must stay before them.
			global::org.renleza.math.Vector3Df dP = w.add(u.mul(sc, u).sub(v.mul(tc, v)), w);
			if (closestL1 != null)
			{
				closestL1.set(l1a.add(u, global::org.renleza.math.IntersectionUtilities.tmpVecs[3]));
			}
			if (closestL2 != null)
			{
				closestL2.set(l2a.add(v, global::org.renleza.math.IntersectionUtilities.tmpVecs[3]));
			}
			return ((global::System.Single)(dP.length()));
		}
		
		/// <summary>
		/// Ray-triangle test with no edge tolerance, so a hit must lie inside the triangle or
		/// exactly on its border.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult rayTriangle3D(global::org.renleza.math.Vector3Df o, global::org.renleza.math.Vector3Df d, global::org.renleza.math.Vector3Df v0, global::org.renleza.math.Vector3Df v1, global::org.renleza.math.Vector3Df v2, global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult result)
		{
			return global::org.renleza.math.IntersectionUtilities.rayTriangle3D(o, d, v0, v1, v2, 0.0f, result);
		}
		
		/// <summary>
		/// Möller–Trumbore test of the ray o + t·d against the triangle v0 v1 v2, working on the
		/// raw component arrays c. It fills tuv with t, then the barycentric weights u of v1 and v
		/// of v2, so the hit is (1−u−v)·v0 + u·v1 + v·v2. Both windings are accepted and the sign
		/// of t is not checked, so a triangle behind o still reports INTERSECTING. Example:
		/// triangle (0,0,0), (1,0,0), (0,1,0) with o = (0.25,0.25,1) and d = (0,0,−1) gives det = 1
		/// and tuv = (1, 0.25, 0.25).
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult rayTriangle3D(global::org.renleza.math.Vector3Df o, global::org.renleza.math.Vector3Df d, global::org.renleza.math.Vector3Df v0, global::org.renleza.math.Vector3Df v1, global::org.renleza.math.Vector3Df v2, global::System.Single edgeEpsilon, global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult result)
		{
			{
				if (result == null)
					result = new global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult();
			}
			global::System.Single e1x = ((global::System.Single)(v1.c [0] - v0.c [0]));
			global::System.Single e1y = ((global::System.Single)(v1.c [1] - v0.c [1]));
			global::System.Single e1z = ((global::System.Single)(v1.c [2] - v0.c [2]));
			global::System.Single e2x = ((global::System.Single)(v2.c [0] - v0.c [0]));
			global::System.Single e2y = ((global::System.Single)(v2.c [1] - v0.c [1]));
			global::System.Single e2z = ((global::System.Single)(v2.c [2] - v0.c [2]));
			// Q = d × e2, written out component by component.
			global::System.Single Qx = ((global::System.Single)((global::System.Single)(d.c [1] * e2z) - (global::System.Single)(e2y * d.c [2])));
			global::System.Single Qy = ((global::System.Single)((global::System.Single)(d.c [2] * e2x) - (global::System.Single)(e2z * d.c [0])));
			global::System.Single Qz = ((global::System.Single)((global::System.Single)(d.c [0] * e2y) - (global::System.Single)(e2x * d.c [1])));
			// det = e1·(d × e2). A value near zero means the ray runs parallel to the triangle's
			// plane or the triangle is degenerate. The rejected window is symmetric around zero,
			// so negative determinants (the other winding) pass.
			global::System.Single det = ((global::System.Single)((global::System.Single)((global::System.Single)(e1x * Qx) + (global::System.Single)(e1y * Qy)) + (global::System.Single)(e1z * Qz)));
			if (det > -0.00001f && det < global::org.renleza.math.IntersectionUtilities.EPS5)
				return global::org.renleza.math.IntersectionUtilities.Fail(result);
			global::System.Single edet = ((global::System.Single)(1.0f / det));
			global::System.Single tx = ((global::System.Single)(o.c [0] - v0.c [0]));
			global::System.Single ty = ((global::System.Single)(o.c [1] - v0.c [1]));
			global::System.Single tz = ((global::System.Single)(o.c [2] - v0.c [2]));
			// u = (T·Q)/det with T = o − v0. It is stored before the range check, so a failed test
			// can leave partial values in tuv.
			result.tuv [1] = ((global::System.Single)(edet * ((global::System.Single)((global::System.Single)((global::System.Single)(tx * Qx) + (global::System.Single)(ty * Qy)) + (global::System.Single)(tz * Qz)))));
			// edgeEpsilon widens the accepted barycentric range when positive and narrows it when
			// negative.
			if (result.tuv [1] < ((global::System.Single)(0.0f - ((global::System.Single)(edgeEpsilon)))) || result.tuv [1] > ((global::System.Single)(1.0f + ((global::System.Single)(edgeEpsilon)))))
				return global::org.renleza.math.IntersectionUtilities.Fail(result);
			// R = T × e1, which is reused for both v and t.
			global::System.Single Rx = ((global::System.Single)((global::System.Single)(ty * e1z) - (global::System.Single)(e1y * tz)));
			global::System.Single Ry = ((global::System.Single)((global::System.Single)(tz * e1x) - (global::System.Single)(e1z * tx)));
			global::System.Single Rz = ((global::System.Single)((global::System.Single)(tx * e1y) - (global::System.Single)(e1x * ty)));
			result.tuv [2] = ((global::System.Single)(edet * ((global::System.Single)((global::System.Single)((global::System.Single)(d.c [0] * Rx) + (global::System.Single)(d.c [1] * Ry)) + (global::System.Single)(d.c [2] * Rz)))));
			// This comparison runs in double precision, but the bounds match those used for u: v ≥
			// −edgeEpsilon and u + v ≤ 1 + edgeEpsilon.
			if (result.tuv [2] < ((double)(0f) - (double)(edgeEpsilon)) || (float)(result.tuv [1] + result.tuv [2]) > ((double)(1f) + (double)(edgeEpsilon)))
				return global::org.renleza.math.IntersectionUtilities.Fail(result);
			result.type = global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.INTERSECTING;
			// t = (e2·R)/det, computed only after the hit is confirmed.
			result.tuv [0] = ((global::System.Single)(edet * ((global::System.Single)((global::System.Single)((global::System.Single)(e2x * Rx) + (global::System.Single)(e2y * Ry)) + (global::System.Single)(e2z * Rz)))));
			return result;
		}
		
		/// <summary>
		/// Intersects the segment s1p0→s1p1 with a sphere and always returns a new result. POINT
		/// carries one point in intersecions (a single crossing of the surface or a tangent touch),
		/// SEGMENT carries the entry point and then the exit point, and NOT_INTERSECTING carries
		/// none. A segment lying wholly inside the sphere never meets the surface and is reported
		/// as NOT_INTERSECTING.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.SegmentSphereResult segmentSphere3D(global::org.renleza.math.Vector3Df s1p0, global::org.renleza.math.Vector3Df s1p1, global::org.renleza.math.Vector3Df sphereCenter, global::System.Single radius)
		{
			// The segment is parametrised from its midpoint with a unit direction, t in [-len,
			// len], where len is half the segment length. The quadratic is then t² + 2bt + c = 0.
			global::org.renleza.math.Vector3Df midP = s1p0.add(s1p1).mul(0.5f);
			// dir must have unit length for the quadratic's leading coefficient to be 1.
			global::org.renleza.math.Vector3Df dir = s1p1.sub(s1p0).normalize();
			global::System.Single len = ((global::System.Single)(s1p1.distance(s1p0) * 0.5f));
			global::org.renleza.math.IntersectionUtilities.SegmentSphereResult result = new global::org.renleza.math.IntersectionUtilities.SegmentSphereResult();
			global::org.renleza.math.Vector3Df dif = midP.sub(sphereCenter);
			// c is the quadratic's value at the midpoint, and it is negative when the midpoint
			// lies inside the sphere.
			global::System.Single c = ((global::System.Single)(((global::System.Single)(dif.dot(dif) - ((global::System.Single)((global::System.Single)(radius) * (global::System.Single)(radius)))))));
			global::System.Single b = dir.dot(dif);
			// d is the quarter discriminant b² − c. A negative value means the whole line misses
			// the sphere; otherwise √d is half the chord length.
			global::System.Single d = ((global::System.Single)((global::System.Single)(b * b) - c));
			if (d < 0.0f)
			{
				result.type = global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.NOT_INTERSECTING;
				return result;
			}
			// ys and ye are the quadratic's values at the segment ends, t = -len and t = len.
			global::System.Single root_c_L2Sq = ((global::System.Single)((global::System.Single)(len * len) + c));
			global::System.Single product_b_L = ((global::System.Single)((global::System.Single)(2 * b) * len));
			global::System.Single ys = ((global::System.Single)(root_c_L2Sq - product_b_L));
			global::System.Single ye = ((global::System.Single)(root_c_L2Sq + product_b_L));
			// A sign change or a zero between the two ends means one end is inside or on the
			// sphere and the other is not, so the segment crosses the surface once. Example: s1p0
			// = (0,0,0), s1p1 = (2,0,0) and a unit sphere at the origin give mid (1,0,0), len 1, c
			// = 0, b = 1, d = 1, ys = −1 and ye = 3. The exit root t = −1 + 1 = 0 then gives the
			// point (1,0,0).
			if ((global::System.Single)(ys * ye) <= 0)
			{
				global::System.Single sqrtD = ((global::System.Single)(global::java.lang.Math.sqrt(((global::System.Single)(d)))));
				// Starting outside (ys > 0), the crossing is the smaller root, where the segment
				// enters; starting inside, it is the larger root, where it leaves. If both ends
				// lie exactly on the sphere, ys = ye = 0 and only the larger root, at the s1p1
				// end, is reported.
				global::System.Single t = ((global::System.Single)(ys > 0 ? (global::System.Single)(-b - sqrtD) : (global::System.Single)(-b + sqrtD)));
				global::org.renleza.math.Vector3Df pI = midP.add(dir.mul(t));
				result.intersecions.add(pI);
				result.type = global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.POINT;
				return result;
			}
			else if (ys > 0 && global::java.lang.Math.abs(b) < len)
			{
				// Since √d is half the chord, a d below 0.001 (a half chord of about 0.032) merges
				// the two crossings into one tangent point at t = −b. Example: the segment
				// (−2,0,0)→(2,0,0) through a unit sphere at the origin gives b = 0, c = −1, d = 1
				// and ys = ye = 3, so the points are (−1,0,0) and (1,0,0).
				if (d >= 0.001)
				{
					global::System.Single sqrtD = ((global::System.Single)(global::java.lang.Math.sqrt(((global::System.Single)(d)))));
					global::System.Single ts = ((global::System.Single)(-b - sqrtD));
					global::System.Single te = ((global::System.Single)(-b + sqrtD));
					global::org.renleza.math.Vector3Df pIS = midP.add(dir.mul(ts));
					global::org.renleza.math.Vector3Df pIE = midP.add(dir.mul(te));
					result.intersecions.add(pIS);
					result.intersecions.add(pIE);
					result.type = global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.SEGMENT;
					return result;
				}
				else
				{
					global::System.Single t = ((global::System.Single)(-b));
					global::org.renleza.math.Vector3Df pI = midP.add(dir.mul(t));
					result.intersecions.add(pI);
					result.type = global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.POINT;
					return result;
				}
			}
			else
			{
				result.type = global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.NOT_INTERSECTING;
				return result;
			}
		}
		
		/// <summary>
		/// Finds the closest points between two segments, s1p0 + sc·u and s2p0 + tc·v with u = s1p1
		/// − s1p0 and v = s2p1 − s2p0. It solves the unclamped problem, then clamps each parameter
		/// to [0, 1] and re-solves the other parameter after each clamp. The infinite flags switch
		/// off the lower or upper clamp for both segments. Once the points and distance are stored,
		/// a distance below EPS3 refines type into COLINEAR, T_JUNCTION, SHARED_VERTEX or EQUAL.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult segmentSegment3D(global::org.renleza.math.Vector3Df s1p0, global::org.renleza.math.Vector3Df s1p1, global::org.renleza.math.Vector3Df s2p0, global::org.renleza.math.Vector3Df s2p1, System.Boolean isInfinitePos, System.Boolean isInfiniteNeg, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult result, global::System.Single parallelEpsilon)
		{
			int isInfiniteNegi = isInfiniteNeg?1:0;
			int isInfinitePosi = isInfinitePos?1:0;
			{
				if (result == null)
					result = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult();
			}
			// Every call starts from NOT_PARALLEL and clears the vertex references further down,
			// so nothing from a reused result survives.
			result.type = global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL;
			global::org.renleza.math.Vector3Df u = s1p1.sub(s1p0, global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[0]);
			global::org.renleza.math.Vector3Df v = s2p1.sub(s2p0, global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[1]);
			global::org.renleza.math.Vector3Df w = s1p0.sub(s2p0, global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[2]);
			// These are the same five dot products as in lineLine3D, with w = s1p0 − s2p0.
			global::System.Single a = u.dot(u);
			global::System.Single b = u.dot(v);
			global::System.Single c = v.dot(v);
			global::System.Single d = u.dot(w);
			global::System.Single e = v.dot(w);
			global::System.Single D = ((global::System.Single)((global::System.Single)(a * c) - (global::System.Single)(b * b)));
			// sN/sD and tN/tD hold each parameter as a numerator over a denominator. A clamp can
			// then replace either part without dividing, and the only divisions come at the end.
			global::System.Single sc = D, sN, sD = D;
			global::System.Single tc = D, tN, tD = D;
			// When the segments are near-parallel, the s-problem is degenerate. s is fixed at 0
			// (sN = 0, sD = 1) and t becomes e/c, the projection of s1p0 onto segment 2; the t
			// clamp below then moves s if that projection leaves [0, 1].
			if (D < ((global::System.Single)(parallelEpsilon)))
			{
				sN = 0.0f;
				sD = 1.0f;
				tN = e;
				tD = c;
				result.type = global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.PARALLEL;
			}
			else
			{
				sN = ((global::System.Single)((global::System.Single)(b * e) - (global::System.Single)(c * d)));
				tN = ((global::System.Single)((global::System.Single)(a * e) - (global::System.Single)(b * d)));
				// s below 0 is clamped to the start of segment 1, and t is re-solved as the
				// projection of s1p0 onto segment 2, e/c.
				if (sN < ((global::System.Single)(0.0f)) && isInfiniteNegi == 0)
				{
					sN = 0.0f;
					tN = e;
					tD = c;
				}
				else if (sN > sD && isInfinitePosi == 0)
				{
					sN = sD;
					tN = ((global::System.Single)(e + b));
					tD = c;
				}
			}
			// t below 0 is clamped to 0, and s is re-solved for s2p0 as −d/a, itself clamped into
			// [0, 1].
			if (tN < 0.0f && isInfiniteNegi == 0)
			{
				tN = 0.0f;
				if (-d < 0.0f)
				{
					sN = 0.0f;
				}
				else if (-d > a)
				{
					sN = sD;
				}
				else
				{
					sN = ((global::System.Single)(-d));
					sD = a;
				}
			}
			else if (tN > tD && isInfinitePosi == 0)
			{
				tN = tD;
				if ((float)((float)(-d + b)) < 0.0f)
				{
					sN = 0.0f;
				}
				else if ((global::System.Single)(-d + b) > a)
				{
					sN = sD;
				}
				else
				{
					sN = ((global::System.Single)(-d + b));
					sD = a;
				}
			}
			// Numerators under EPS6 become exactly 0, which also avoids dividing by a zero
			// denominator whenever the numerator is near zero too. Example: s1 (−1,0,0)→(1,0,0)
			// and s2 (0,0,0)→(0,1,0) give a = 4, b = 0, c = 1, d = −2, e = 0, D = 4, sN = 2 and tN
			// = 0. So sc = 0.5, tc = 0 and the distance is 0, later classified as a T_JUNCTION at
			// s2p0.
			sc = !(global::java.lang.Math.abs(sN) < global::org.renleza.math.IntersectionUtilities.EPS6)?((global::System.Single)(sN / sD)):0.0f;
			tc = !(global::java.lang.Math.abs(tN) < global::org.renleza.math.IntersectionUtilities.EPS6)?((global::System.Single)(tN / tD)):0.0f;
			// dP = w + sc·u − tc·v, the vector between the two closest points. It lands in slot 3,
			// which the next two lines leave alone while they reuse slots 4 and 5.
			global::org.renleza.math.Vector3Df dP = w.add(u.mul(sc, global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[6]).sub(v.mul(tc, global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[5]), global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[4]), global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[3]);
			// p0 and p1 are copied out of scratch with set, so the result owns its own vectors.
			result.p0.set(s1p0.add(u.mul(sc, global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[5]), global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[4]));
			result.p1.set(s2p0.add(v.mul(tc, global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[5]), global::org.renleza.math.IntersectionUtilities.segmentSegment3DtempVecs[4]));
			result.sc = sc;
			result.tc = tc;
			result.distance = dP.length();
			result.tJunctionVec = null;
			result.sharedVec1 = null;
			result.sharedVec2 = null;
			// The segments touch or cross within EPS3. Parallel segments that touch become
			// COLINEAR.
			if (result.distance < global::org.renleza.math.IntersectionUtilities.EPS3)
			{
				if (result.type == global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.PARALLEL)
				{
					result.type = global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR;
				}
				// Counts the closest-point parameters that lie within EPS3 of 0 or at 0.999 and
				// above on either segment, that is, contacts at or next to an endpoint. Both
				// cutoffs leave a margin of 0.001 in parameter, and ends left unclamped by the
				// infinite flags are not counted.
				int numOfTJunctions = (sc <= global::org.renleza.math.IntersectionUtilities.EPS3 && isInfiniteNegi == 0?1:0) + (sc >= 0.999f && isInfinitePosi == 0?1:0);
				numOfTJunctions += (tc <= global::org.renleza.math.IntersectionUtilities.EPS3 && isInfiniteNegi == 0?1:0) + (tc >= 0.999f && isInfinitePosi == 0?1:0);
				// With no endpoint contact, the type stays NOT_PARALLEL or COLINEAR and
				// checkSharedVertices is not called.
				if (numOfTJunctions > 0)
				{
					// COLINEAR results keep their type and get no tJunctionVec, though
					// checkSharedVertices may still turn them into SHARED_VERTEX or EQUAL.
					if (result.type != global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR)
					{
						result.type = global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION;
						// The vertex is chosen with the same tolerances as the count above.
						if (sc <= global::org.renleza.math.IntersectionUtilities.EPS3 && isInfiniteNegi == 0)
						{
							// tJunctionVec refers to the caller's endpoint object itself, not a
							// copy, so later changes to that vector show through the result.
							result.tJunctionVec = s1p0;
						}
						else if (sc >= 0.999f && isInfinitePosi == 0)
						{
							result.tJunctionVec = s1p1;
						}
						else if (tc <= global::org.renleza.math.IntersectionUtilities.EPS3 && isInfiniteNegi == 0)
						{
							result.tJunctionVec = s2p0;
						}
						else if (tc >= 0.999f && isInfinitePosi == 0)
						{
							result.tJunctionVec = s2p1;
						}
					}
					// Endpoint matching here compares positions (checkOnlyReferences is false),
					// and a match overrides T_JUNCTION.
					global::org.renleza.math.IntersectionUtilities.checkSharedVertices(s1p0, s1p1, s2p0, s2p1, false, result);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Looks for endpoints of the two segments that coincide, either within EPS4 in distance
		/// or, when checkOnlyReferences is set, as the same object. The first matching pair, in the
		/// order s1p0–s2p0, s1p1–s2p0, s1p0–s2p1, s1p1–s2p1, is stored by reference in sharedVec1
		/// and sharedVec2; this sets the type to SHARED_VERTEX and clears tJunctionVec. When both
		/// ends match, directly or reversed, the type becomes EQUAL. The SHARED_VERTEX test reads
		/// sharedVec1, so it relies on the caller having cleared it, as segmentSegment3D does.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void checkSharedVertices(global::org.renleza.math.Vector3Df s1p0, global::org.renleza.math.Vector3Df s1p1, global::org.renleza.math.Vector3Df s2p0, global::org.renleza.math.Vector3Df s2p1, System.Boolean checkOnlyReferences, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult result)
		{
			int checkOnlyReferencesi = checkOnlyReferences?1:0;
			int s1p0s2p0 = checkOnlyReferencesi == 0?(s1p0.distance(s2p0) < global::org.renleza.math.IntersectionUtilities.EPS4?1:0):(s1p0 == s2p0?1:0);
			int s1p1s2p1 = checkOnlyReferencesi == 0?(s1p1.distance(s2p1) < global::org.renleza.math.IntersectionUtilities.EPS4?1:0):(s1p1 == s2p1?1:0);
			int s1p1s2p0 = checkOnlyReferencesi == 0?(s1p1.distance(s2p0) < global::org.renleza.math.IntersectionUtilities.EPS4?1:0):(s1p1 == s2p0?1:0);
			int s1p0s2p1 = checkOnlyReferencesi == 0?(s1p0.distance(s2p1) < global::org.renleza.math.IntersectionUtilities.EPS4?1:0):(s1p0 == s2p1?1:0);
			if (s1p0s2p0 != 0)
			{
				result.sharedVec1 = s1p0;
				result.sharedVec2 = s2p0;
			}
			else if (s1p1s2p0 != 0)
			{
				result.sharedVec1 = s1p1;
				result.sharedVec2 = s2p0;
			}
			else if (s1p0s2p1 != 0)
			{
				result.sharedVec1 = s1p0;
				result.sharedVec2 = s2p1;
			}
			else if (s1p1s2p1 != 0)
			{
				result.sharedVec1 = s1p1;
				result.sharedVec2 = s2p1;
			}
			if (result.sharedVec1 != null)
			{
				result.type = global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX;
				result.tJunctionVec = null;
			}
			if (s1p0s2p0 != 0 && s1p1s2p1 != 0 || s1p1s2p0 != 0 && s1p0s2p1 != 0)
			{
				result.type = global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL;
			}
		}
		
		/// <summary>
		/// Marks a ray-triangle miss and leaves tuv as it is, possibly holding u or v from the
		/// failed test.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult Fail(global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult result)
		{
			result.type = global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.NOT_INTERSECTING;
			return result;
		}
		
		/// <summary>
		/// Sets the type and returns the result, so that rayBox3D can exit in one statement.
		/// </summary>
		private static global::org.renleza.math.IntersectionUtilities.RayBox3DResult rayBox3D(global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type type, global::org.renleza.math.IntersectionUtilities.RayBox3DResult result)
		{
			result.type = type;
			return result;
		}
		
		/// <summary>
		/// Runs a slab test of the line through p0 and p1 against the box with centre C and
		/// half-extents h, all given as three-element arrays. For each axis, the line's entry and
		/// exit parameters are intersected into result.t, with t = 0 at p0 and t = 1 at p1.
		/// INTERSECTING means at least one boundary parameter lies in [0, 1]. INTERSECTING_RAY
		/// means the line meets the box but both lie outside that range, which includes a segment
		/// wholly inside the box or a box wholly behind p0. result.t keeps its values even after
		/// NOT_INTERSECTING.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.RayBox3DResult rayBox3D(global::System.Single[] C, global::System.Single[] h, global::System.Single[] p0, global::System.Single[] p1, global::org.renleza.math.IntersectionUtilities.RayBox3DResult result)
		{
			{
				if (result == null)
					result = new global::org.renleza.math.IntersectionUtilities.RayBox3DResult();
			}
			global::System.Single[] P0 = p0;
			// The direction goes into the static D, which every rayBox3D call overwrites.
			global::org.renleza.math.IntersectionUtilities.D [0] = ((global::System.Single)(p1 [0] - p0 [0]));
			global::org.renleza.math.IntersectionUtilities.D [1] = ((global::System.Single)(p1 [1] - p0 [1]));
			global::org.renleza.math.IntersectionUtilities.D [2] = ((global::System.Single)(p1 [2] - p0 [2]));
			global::System.Single[] t = result.t;
			int nullMask = 0;
			int totalNull = 0;
			// diff = C − P0, the box centre relative to the start point.
			global::System.Single[] diff = new global::System.Single[]{((global::System.Single)(C [0] - P0 [0])), ((global::System.Single)(C [1] - P0 [1])), ((global::System.Single)(C [2] - P0 [2]))};
			for (int i = 0; i < 3; i++)
			{
				// A nearly flat direction component cannot bound t on that axis. The axis is
				// recorded in nullMask and checked once the interval is known.
				if (global::java.lang.Math.abs(global::org.renleza.math.IntersectionUtilities.D [i]) < global::org.renleza.math.IntersectionUtilities.EPS5)
				{
					nullMask |= (1 << i);
				}
				else
				{
					// e carries the sign of D[i], so (diff − e)/D is always the entry and (diff +
					// e)/D the exit on this axis, whichever way the line runs. Example: C =
					// (0,0,0), h = (1,1,1), p0 = (−3,0.5,0) and p1 = (3,0.5,0) give D.x = 6 and
					// diff.x = 3, so t = [1/3, 2/3], with entry at x = −1 and exit at x = 1.
					global::System.Single e = !(global::org.renleza.math.IntersectionUtilities.D [i] > 0)?-h [i]:h [i];
					global::System.Single invD = ((global::System.Single)(1.0f / global::org.renleza.math.IntersectionUtilities.D [i]));
					// totalNull stays 0 until the first usable axis, which initialises t instead
					// of narrowing it.
					if (totalNull == 0)
					{
						t [0] = ((global::System.Single)((global::System.Single)(diff [i] - e) * invD));
						t [1] = ((global::System.Single)((global::System.Single)(diff [i] + e) * invD));
						totalNull = 1;
					}
					else
					{
						// Later axes can only shrink the interval, moving the entry later or the
						// exit earlier.
						global::System.Single ct = ((global::System.Single)((global::System.Single)(diff [i] - e) * invD));
						if (ct > t [0])
						{
							t [0] = ct;
						}
						ct = ((global::System.Single)((global::System.Single)(diff [i] + e) * invD));
						if (ct < t [1])
						{
							t [1] = ct;
						}
						// An empty interval means the per-axis slabs never overlap along the line.
						if (t [0] > t [1])
						{
							return global::org.renleza.math.IntersectionUtilities.rayBox3D(global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.NOT_INTERSECTING, result);
						}
					}
				}
			}
			// If all three components were tiny, t was never set on this call, and the check below
			// uses whatever t already held.
			if (nullMask != 0)
			{
				for (int i = 0; i < 3; i++)
				{
					if ((nullMask & 1 << i) != 0)
					{
						// On a flat axis the coordinate barely changes, so it is checked against
						// the half-extent at both ends of the interval. In the example, y stays
						// 0.5 from the centre, within h = 1, so the box is hit.
						if (global::java.lang.Math.abs(diff [i] - t [0] * global::org.renleza.math.IntersectionUtilities.D [i]) > h [i] || global::java.lang.Math.abs(diff [i] - t [1] * global::org.renleza.math.IntersectionUtilities.D [i]) > h [i])
						{
							return global::org.renleza.math.IntersectionUtilities.rayBox3D(global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.NOT_INTERSECTING, result);
						}
					}
				}
			}
			// In the example, t = [1/3, 2/3] lies inside [0, 1], so the type is INTERSECTING.
			global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type type = !(t [0] >= 0 && t [0] <= 1 || t [1] >= 0 && t [1] <= 1)?global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.INTERSECTING_RAY:global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.INTERSECTING;
			return global::org.renleza.math.IntersectionUtilities.rayBox3D(type, result);
		}
		
		/// <summary>
		/// Runs the 2D segment test on components 0 and 1 of each array.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.LineLine2DResult lineLine2D(global::System.Single[] p1, global::System.Single[] p2, global::System.Single[] p3, global::System.Single[] p4, global::org.renleza.math.IntersectionUtilities.LineLine2DResult result)
		{
			return global::org.renleza.math.IntersectionUtilities.lineLine2D(p1, p2, p3, p4, 1, result);
		}
		
		/// <summary>
		/// Intersects segment p1→p2 with segment p3→p4 in the plane spanned by component 0 and
		/// component y of each array; y = 2, for example, tests in the x–z plane. ua and ub are the
		/// parameters along each segment where the infinite lines cross, and point is that
		/// crossing, written even when it falls outside a segment. Only crossings strictly inside
		/// both segments count as INTERSECTING, so a touch at an endpoint is NOT_INTERSECTING.
		/// Example: (0,0)→(2,2) and (0,2)→(2,0) give denominator −8, ua = ub = 0.5 and point (1,1).
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::org.renleza.math.IntersectionUtilities.LineLine2DResult lineLine2D(global::System.Single[] p1, global::System.Single[] p2, global::System.Single[] p3, global::System.Single[] p4, int y, global::org.renleza.math.IntersectionUtilities.LineLine2DResult result)
		{
			{
				if (result == null)
					result = new global::org.renleza.math.IntersectionUtilities.LineLine2DResult();
			}
			global::System.Single denominator = ((global::System.Single)((global::System.Single)((p4 [y] - p3 [y]) * (p2 [0] - p1 [0])) - (global::System.Single)((p4 [0] - p3 [0]) * (p2 [y] - p1 [y]))));
			global::System.Single ua = ((global::System.Single)((global::System.Single)((p4 [0] - p3 [0]) * (p1 [y] - p3 [y])) - (global::System.Single)((p4 [y] - p3 [y]) * (p1 [0] - p3 [0]))));
			global::System.Single ub = ((global::System.Single)((global::System.Single)((p2 [0] - p1 [0]) * (p1 [y] - p3 [y])) - (global::System.Single)((p2 [y] - p1 [y]) * (p1 [0] - p3 [0]))));
			// This is an exact zero test with no tolerance, so nearly parallel lines fall through
			// with very large ua and ub. With a zero denominator, both numerators being zero means
			// the lines coincide; ua, ub and point are then left unchanged.
			if (denominator == 0)
			{
				result.type = !(ua == 0 && ub == 0)?global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.PARALLEL:global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.COINCIDENT;
				return result;
			}
			result.ua = ((global::System.Single)(ua / denominator));
			result.ub = ((global::System.Single)(ub / denominator));
			result.type = !(result.ua <= 0 || result.ua >= 1 || result.ub <= 0 || result.ub >= 1)?global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.INTERSECTING:global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.NOT_INTERSECTING;
			result.point [0] = ((global::System.Single)(p1 [0] + ((global::System.Single)(result.ua * (p2 [0] - p1 [0])))));
			// point[1] holds component y of the crossing, which is not necessarily component 1.
			result.point [1] = ((global::System.Single)(p1 [y] + ((global::System.Single)(result.ua * (p2 [y] - p1 [y])))));
			return result;
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IntersectionUtilities() : base()
		{
			
		}
		
		/// <summary>
		/// Carries only a Type enum and declares no fields.
		/// </summary>
		internal class LineCircle2DResult : global::java.lang.Object
		{
			
			/// <summary>
			/// A Java-style enum: the static constructor creates each constant with its name and
			/// ordinal and lists the constants in _Values in ordinal order. values() hands out a
			/// clone, so callers cannot alter the shared array, and valueOf looks a constant up by
			/// its exact name through java.lang.Enum.valueOf, which throws for an unknown name. The
			/// other nested Type classes follow the same pattern.
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type INTERSECTING;
				
				public static global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type NOT_INTERSECTING;
				
				private static global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type[])global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type.INTERSECTING = new global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type("INTERSECTING", 0);
					global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type.NOT_INTERSECTING = new global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type("NOT_INTERSECTING", 1);
					// The array order must match the ordinals passed above, since values() returns
					// the constants in this order.
					global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type[] { global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type.INTERSECTING, global::org.renleza.math.IntersectionUtilities.LineCircle2DResult.Type.NOT_INTERSECTING };
				}
			}
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LineCircle2DResult() : base()
			{
				
			}
		}
		
		/// <summary>
		/// Output of lineLine2D: ua and ub are the crossing parameters along the first and second
		/// segment, and point is the crossing in the two chosen components. The point array is
		/// allocated once and overwritten each time the result is reused.
		/// </summary>
		internal class LineLine2DResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type type;
			
			public System.Single ua;
			
			public System.Single ub;
			
			public global::System.Single[] point;
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LineLine2DResult() : base()
			{
				point = new global::System.Single[2];
			}

			
			/// <summary>
			/// PARALLEL and COINCIDENT both come from an exactly zero denominator. NOT_INTERSECTING
			/// still comes with ua, ub and point filled in.
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type PARALLEL;
				
				public static global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type COINCIDENT;
				
				public static global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type NOT_INTERSECTING;
				
				public static global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type INTERSECTING;
				
				private static global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type[] _Values;
				
				
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type[])global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.PARALLEL = new global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type("PARALLEL", 0);
					global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.COINCIDENT = new global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type("COINCIDENT", 1);
					global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.NOT_INTERSECTING = new global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type("NOT_INTERSECTING", 2);
					global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.INTERSECTING = new global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type("INTERSECTING", 3);
					global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type[] { global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.PARALLEL, global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.COINCIDENT, global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.NOT_INTERSECTING, global::org.renleza.math.IntersectionUtilities.LineLine2DResult.Type.INTERSECTING };
				}
			}
		}
		
		/// <summary>
		/// Output of lineLine3D: t0 and t1 are the line parameters of the closest points p0 and p1.
		/// p0 and p1 are allocated once and written in place, so a reference kept to them changes
		/// when the result is reused.
		/// </summary>
		internal class LineLine3DResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type type;
			
			public global::org.renleza.math.Vector3Df p0;
			
			public global::org.renleza.math.Vector3Df p1;
			
			public global::System.Single t0;
			
			public global::System.Single t1;
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public LineLine3DResult() : base()
			{
				p0 = new global::org.renleza.math.Vector3Df();
				p1 = new global::org.renleza.math.Vector3Df();
				
			}
			
			/// <summary>
			/// Returns (p0 + p1)/2 in result, allocating it when result is null. For lines that
			/// actually cross, this is the crossing point.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public virtual global::org.renleza.math.Vector3Df getMidPoint(global::org.renleza.math.Vector3Df result)
			{
				{
					if (result == null)
						result = new global::org.renleza.math.Vector3Df();
				}
				p0.add(p1, result);
				result.mulEq(0.5f);
				return result;
			}

			
			/// <summary>
			/// PARALLEL is chosen when f falls below EPS6; NOT_PARALLEL otherwise.
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type PARALLEL;
				
				public static global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type NOT_PARALLEL;
				
				private static global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type[] _Values;
				
				
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type[])global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type.PARALLEL = new global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type("PARALLEL", 0);
					global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type.NOT_PARALLEL = new global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type("NOT_PARALLEL", 1);
					global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type[] { global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type.PARALLEL, global::org.renleza.math.IntersectionUtilities.LineLine3DResult.Type.NOT_PARALLEL };
				}
			}
		}
		
		/// <summary>
		/// Output of planePlaneIntersect3D. intersectionPoint and direction are assigned only for
		/// INTERSECTING, as a point on the line and its unit direction. Both start as null in a new
		/// result.
		/// </summary>
		internal class PlanePlane3DResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type type;
			
			public global::org.renleza.math.Vector3Df intersectionPoint;
			
			public global::org.renleza.math.Vector3Df direction;
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public PlanePlane3DResult() : base()
			{
				
			}

			
			/// <summary>
			/// DISJOUNT means parallel and apart, COINCIDE means parallel and the same plane, and
			/// INTERSECTING means the planes meet in a line.
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type DISJOUNT;
				
				public static global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type COINCIDE;
				
				public static global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type INTERSECTING;
				
				private static global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type[])global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.DISJOUNT = new global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type("DISJOUNT", 0);
					global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.COINCIDE = new global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type("COINCIDE", 1);
					global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING = new global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type("INTERSECTING", 2);
					global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type[] { global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.DISJOUNT, global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.COINCIDE, global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING };
				}
			}
		}
		
		internal class PolylinePolyline2DResult : global::java.lang.Object
		{
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public PolylinePolyline2DResult() : base()
			{
				
			}
		}
		
		/// <summary>
		/// t holds the entry and exit parameters along p0→p1 and is written in place by rayBox3D.
		/// </summary>
		internal class RayBox3DResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type type;
			
			public global::System.Single[] t;
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public RayBox3DResult() : base()
			{
				t = new global::System.Single[2];
			}

			
			/// <summary>
			/// INTERSECTING_RAY means the line meets the box but neither boundary parameter lies in
			/// [0, 1].
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type NOT_INTERSECTING;
				
				public static global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type INTERSECTING_RAY;
				
				public static global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type INTERSECTING;
				
				private static global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type[])global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.NOT_INTERSECTING = new global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type("NOT_INTERSECTING", 0);
					global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.INTERSECTING_RAY = new global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type("INTERSECTING_RAY", 1);
					global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.INTERSECTING = new global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type("INTERSECTING", 2);
					global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type[] { global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.NOT_INTERSECTING, global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.INTERSECTING_RAY, global::org.renleza.math.IntersectionUtilities.RayBox3DResult.Type.INTERSECTING };
				}
			}
		}
		
		internal class RayMesh3DResult : global::java.lang.Object
		{
			
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type NOT_INTERSECTING;
				
				public static global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type INTERSECTING;
				
				private static global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type[])global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type.NOT_INTERSECTING = new global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type("NOT_INTERSECTING", 0);
					global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type.INTERSECTING = new global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type("INTERSECTING", 1);
					global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type[] { global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type.NOT_INTERSECTING, global::org.renleza.math.IntersectionUtilities.RayMesh3DResult.Type.INTERSECTING };
				}
			}
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public RayMesh3DResult() : base()
			{
				
			}
		}
		
		/// <summary>
		/// Shared by rayPlane and threePlaneIntersect3D. point is allocated once and written in
		/// place, and it is left unchanged for PARALLEL.
		/// </summary>
		internal class RayPlane3DResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type type;
			
			public global::org.renleza.math.Vector3Df point;
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public RayPlane3DResult() : base()
			{
				point = new global::org.renleza.math.Vector3Df();
				
			}

			
			/// <summary>
			/// BACK comes only from rayPlane, for a crossing at negative t. threePlaneIntersect3D
			/// reports only PARALLEL or INTERSECTING.
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type PARALLEL;
				
				public static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type BACK;
				
				public static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type INTERSECTING;
				
				private static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type[])global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.PARALLEL = new global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type("PARALLEL", 0);
					global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.BACK = new global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type("BACK", 1);
					global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING = new global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type("INTERSECTING", 2);
					global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type[] { global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.PARALLEL, global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.BACK, global::org.renleza.math.IntersectionUtilities.RayPlane3DResult.Type.INTERSECTING };
				}
			}
		}
		
		/// <summary>
		/// tuv holds [t, u, v]: the ray parameter and the barycentric weights of v1 and v2, written
		/// in place.
		/// </summary>
		internal class RayTriangle3DResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type type;
			
			public global::System.Single[] tuv;
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public RayTriangle3DResult() : base()
			{
				tuv = new global::System.Single[3];
			}

			
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type NOT_INTERSECTING;
				
				public static global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type INTERSECTING;
				
				private static global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type[])global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.NOT_INTERSECTING = new global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type("NOT_INTERSECTING", 0);
					global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.INTERSECTING = new global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type("INTERSECTING", 1);
					global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type[] { global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.NOT_INTERSECTING, global::org.renleza.math.IntersectionUtilities.RayTriangle3DResult.Type.INTERSECTING };
				}
			}
		}
		
		/// <summary>
		/// point is allocated once and written only for INTERSECTING.
		/// </summary>
		internal class SegmentPlane3DResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type type;
			
			public global::org.renleza.math.Vector3Df point;
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public SegmentPlane3DResult() : base()
			{
				point = new global::org.renleza.math.Vector3Df();
				
			}

			
			/// <summary>
			/// NOTINTERSECTING means the crossing falls more than EPS5 in parameter beyond an end
			/// of the segment.
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type PARALLEL;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type INTERSECTING;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type NOTINTERSECTING;
				
				private static global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type[])global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.PARALLEL = new global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type("PARALLEL", 0);
					global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.INTERSECTING = new global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type("INTERSECTING", 1);
					global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.NOTINTERSECTING = new global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type("NOTINTERSECTING", 2);
					global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type[] { global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.PARALLEL, global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.INTERSECTING, global::org.renleza.math.IntersectionUtilities.SegmentPlane3DResult.Type.NOTINTERSECTING };
				}
			}
		}
		
		/// <summary>
		/// Output of segmentSegment3D. p0 and p1 are copies of the closest points, sc and tc their
		/// parameters, and distance their separation. tJunctionVec, sharedVec1 and sharedVec2 refer
		/// to the caller's endpoint objects and stay null unless the contact classification sets
		/// them.
		/// </summary>
		internal class SegmentSegment3DResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type type;
			
			public global::org.renleza.math.Vector3Df p0;
			
			public global::org.renleza.math.Vector3Df p1;
			
			public global::System.Single distance;
			
			public global::System.Single sc;
			
			public global::System.Single tc;
			
			public global::org.renleza.math.Vector3Df tJunctionVec;
			
			public global::org.renleza.math.Vector3Df sharedVec1;
			
			public global::org.renleza.math.Vector3Df sharedVec2;
			
			/// <summary>
			/// True for contacts below EPS3 that are neither T_JUNCTION nor SHARED_VERTEX, that is,
			/// crossings, colinear overlaps and equal segments. For results from segmentSegment3D,
			/// PARALLEL never passes this test, because every PARALLEL contact below EPS3 is turned
			/// into COLINEAR there.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public virtual global::System.Boolean isIntersectingIgnoreSharedTvert()
			{
				return (isBelowTreshhold() && (type == global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.PARALLEL || type == global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL || type == global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR || type == global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL));
			}
			
			/// <summary>
			/// distance starts at Single.MaxValue, so a new result never reads as a contact.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public SegmentSegment3DResult() : base()
			{
				p0 = new global::org.renleza.math.Vector3Df();
				p1 = new global::org.renleza.math.Vector3Df();
				distance = global::System.Single.MaxValue;
				tJunctionVec = null;
				sharedVec1 = null;
				sharedVec2 = null;
			}

			
			/// <summary>
			/// The comparison is strict, so a distance equal to eps does not count.
			/// </summary>
			public virtual global::System.Boolean isBelowTreshhold(global::System.Single eps)
			{
				return distance < ((global::System.Single)(eps));
			}
			
			/// <summary>
			/// Returns (p0 + p1)/2 in result, allocating it when result is null.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public virtual global::org.renleza.math.Vector3Df getMidPoint(global::org.renleza.math.Vector3Df result)
			{
				{
					if (result == null)
						result = new global::org.renleza.math.Vector3Df();
				}
				p0.add(p1, result);
				result.scale(0.5f);
				return result;
			}
			
			/// <summary>
			/// Uses EPS3, the same cutoff segmentSegment3D applies when it classifies contacts.
			/// </summary>
			public virtual global::System.Boolean isBelowTreshhold()
			{
				return distance < global::org.renleza.math.IntersectionUtilities.EPS3;
			}
			
			/// <summary>
			/// Copies p0 and p1 by value but tJunctionVec, sharedVec1 and sharedVec2 by reference,
			/// so the copy still points at the original endpoint objects. The defaults set first
			/// are all overwritten.
			/// </summary>
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public SegmentSegment3DResult(global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult r) : base()
			{
				p0 = new global::org.renleza.math.Vector3Df();
				p1 = new global::org.renleza.math.Vector3Df();
				distance = global::System.Single.MaxValue;
				tJunctionVec = null;
				sharedVec1 = null;
				sharedVec2 = null;
				type = r.type;
				p0.set(r.p0);
				p1.set(r.p1);
				distance = r.distance;
				sc = r.sc;
				tc = r.tc;
				tJunctionVec = r.tJunctionVec;
				sharedVec1 = r.sharedVec1;
				sharedVec2 = r.sharedVec2;
			}

			
			/// <summary>
			/// NOT_PARALLEL and PARALLEL describe the directions alone. COLINEAR, T_JUNCTION,
			/// SHARED_VERTEX and EQUAL are set only when the closest points lie within EPS3.
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type PARALLEL;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type NOT_PARALLEL;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type COLINEAR;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type T_JUNCTION;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type SHARED_VERTEX;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type EQUAL;
				
				private static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type[])global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.PARALLEL = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type("PARALLEL", 0);
					global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type("NOT_PARALLEL", 1);
					global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type("COLINEAR", 2);
					global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type("T_JUNCTION", 3);
					global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type("SHARED_VERTEX", 4);
					global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type("EQUAL", 5);
					global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type[] { global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.PARALLEL, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX, global::org.renleza.math.IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL };
				}
			}
		}
		
		/// <summary>
		/// intersecions is a fresh list in each result, holding zero, one or two Vector3Df points
		/// according to type.
		/// </summary>
		internal class SegmentSphereResult : global::java.lang.Object
		{
			
			public global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type type;
			
			public global::java.util.List intersecions;
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public SegmentSphereResult() : base()
			{
				intersecions = new global::java.util.ArrayList();
			}

			
			/// <summary>
			/// POINT means one crossing or a tangent touch; SEGMENT means an entry and an exit,
			/// stored in that order.
			/// </summary>
			[global::System.Serializable()]
			internal sealed class Type : global::java.lang.Enum
			{
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type NOT_INTERSECTING;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type POINT;
				
				public static global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type SEGMENT;
				
				private static global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type[] _Values;
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				private Type(global::System.String str, int i1) : base(str, i1)
				{
					
					global::System.GC.KeepAlive(this);
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type[] values()
				{
					return ((global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type[])global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type._Values.Clone());
				}
				
				[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public static global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type valueOf(global::System.String name)
				{
					return ((global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type)(global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type>.Value, name)));
				}
				
				static Type()
				{
					global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.NOT_INTERSECTING = new global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type("NOT_INTERSECTING", 0);
					global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.POINT = new global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type("POINT", 1);
					global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.SEGMENT = new global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type("SEGMENT", 2);
					global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type._Values = new global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type[] { global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.NOT_INTERSECTING, global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.POINT, global::org.renleza.math.IntersectionUtilities.SegmentSphereResult.Type.SEGMENT };
				}
			}
		}
		
		internal class TwoPoints : global::java.lang.Object
		{
			
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public TwoPoints() : base()
			{
				
			}
		}
	}
}
}
}
