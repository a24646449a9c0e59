/*
 * Holds a pick ray as an origin and a direction, built as new Vector3D instances from the values
 * given. The getters starting with an underscore return the stored vectors themselves, while get
 * writes their values into vectors the caller supplies. distance measures how far a point lies
 * from the infinite line through the ray, in both directions from the origin.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using org.renleza.math;

namespace org.renleza.lib3d2
{
	[Modifiers(Modifiers.Super, true)]
	internal class C3DPickRay : global::java.lang.Object
	{
		internal Vector3D origin;
		internal Vector3D direction;
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 138, 66, 105, 107 })]
		public C3DPickRay(Vector3D origin, Vector3D direction)
		{
			set(origin, direction);
		}

		[LineNumberTable(43)]
		public Vector3D _getOrigin()
		{
			return origin;
		}

		[LineNumberTable(47)]
		public Vector3D _getDirection()
		{
			return direction;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 136, 98, 109, 109 })]
		public virtual void set(Vector3D origin, Vector3D direction)
		{
			this.origin = new Vector3D(origin);
			this.direction = new Vector3D(direction);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 139, 98, 115 })]
		public C3DPickRay()
			: this(new Vector3D(), new Vector3D())
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 137, 66, 105, 127, 9 })]
		public C3DPickRay(float ox, float oy, float oz, float dx, float dy, float dz)
		{
			set(new Vector3D((double)ox, (double)oy, (double)oz), new Vector3D((double)dx, (double)dy, (double)dz));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 135, 130, 109, 111 })]
		public virtual void get(Vector3D origin, Vector3D direction)
		{
			origin.set(this.origin);
			direction.set(this.direction);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
			{
				159, 134, 162, 127, 30, 103, 111, 117
			})]
		public virtual double distance(float[] point)
		{
			// point must have at least three entries; this is the offset from the ray origin to
			// the point.
			Vector3D vector3D = new Vector3D((double)point[0] - origin.c[0], (double)point[1] - origin.c[1], (double)point[2] - origin.c[2]);
			Vector3D vector3D2 = new Vector3D();
			direction.cross(vector3D, vector3D2);
			// The length of the cross product divided by the length of the direction gives the
			// perpendicular distance. For origin (0,0,0), direction (0,0,2) and point (3,4,10),
			// the cross product has length 10, and 10 / 2 = 5. A zero-length direction makes this
			// a division by zero.
			return (double)(vector3D2.length() / direction.length());
		}
	}
}
