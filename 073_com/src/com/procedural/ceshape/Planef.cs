/*
 * Represents a plane as a normal n and an offset d, where points p on the plane satisfy n·p = d.
 * It can be built from a normal with an offset, a normal with a point, or three points. Point
 * distance is n·p − d, which is a true distance only when n has unit length.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.lang;
using org.renleza.math;

namespace com.procedural.ceshape
{
	[Modifiers(Modifiers.Super, true)]
	internal class Planef : java.lang.Object
	{
		[LineNumberTable(new byte[]
		{
			159, 139, 66, 105, 109, 105
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Planef(Vector3Df normal, float d)
		{
			this.normal = new Vector3Df(normal);
			this.d = d;
		}

		[LineNumberTable(new byte[]
		{
			159, 138, 98, 105, 109, 110
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Planef(Vector3Df normal, Vector3Df ptOnPlane)
		{
			this.normal = new Vector3Df(normal);
			this.d = normal.dot(ptOnPlane);
		}

		[LineNumberTable(new byte[]
		{
			159, 137, 130, 105, 127, 11, 115
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Planef(Vector3Df p1, Vector3Df p2, Vector3Df p3)
		{
			// The normal is the cross product of p1−p2 and p3−p2, so the order of the three points
			// sets which way it faces.
			this.normal = p1.sub(p2).normalize().cross(p3.sub(p2).normalize(), (Vector3Df)null).normalize();
			this.d = this.normal.dot(p1);
		}

		[LineNumberTable(28)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Vector3Df getPtOnPlane()
		{
			// This lies on the plane only for a unit normal, since n·(n·d) = d|n|².
			return this.normal.mul(this.d);
		}

		[LineNumberTable(32)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual float pointDistance(Vector3Df pt)
		{
			return this.normal.dot(pt) - this.d;
		}

		[LineNumberTable(36)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual float pointDistanceAbs(Vector3Df pt)
		{
			return Math.abs(this.normal.dot(pt) - this.d);
		}

		[LineNumberTable(new byte[]
		{
			159, 132, 66, 115, 121, 131, 105, 120,
			163, 120, 163
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool planesMatch(float eps, Planef pd1, Planef pd2)
		{
			float dot = pd1.normal.dot(pd2.normal);
			// Planes match only if their normals are within eps of parallel or antiparallel.
			if (dot > -1f + eps && dot < 1f - eps)
			{
				return false;
			}
			if (dot < 0f)
			{
				// Opposite normals describe the same plane when the offsets are negated, for
				// example d = 2 and d = −2.
				return !(Math.abs(pd1.d + pd2.d) > eps);
			}
			return !(Math.abs(pd1.d - pd2.d) > eps);
		}

		[LineNumberTable(new byte[]
		{
			159, 128, 98, 120, 109, 131
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool planesParallel(Planef pd1, Planef pd2, float eps)
		{
			// The offsets are ignored, so coincident and separated planes both count as parallel.
			float dot = Math.abs(pd1.normal.dot(pd2.normal));
			return dot > 1f - eps;
		}

		public Vector3Df normal;

		public float d;
	}
}
