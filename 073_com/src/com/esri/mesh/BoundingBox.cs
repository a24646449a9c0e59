/*
 * Holds an axis-aligned box as min and max corners and tests whether a plane passes through it.
 * The box is made from two corners, with each axis reordered so min ≤ max, or from the extremes of
 * a point collection.
 */
namespace com.esri.mesh
{
	
	internal sealed class BoundingBox : java.lang.Object
	{
		protected internal Vector min;
		protected internal Vector max;
		internal Vector getCenter()
		{
			return new Vector(0.5 * (max.x + min.x), 0.5 * (max.y + min.y), 0.5 * (max.z + min.z));
		}
		internal bool intersects(Plane P)
		{
			// h is the box center and box the half-extents; their dot product with the absolute
			// normal gives the box's projected radius along the normal.
			Vector h = max.addAndCopy(min).mult(0.5);
			Vector box = max.subAndCopy(h);
			
			double radiusBox = box.x * System.Math.Abs(P.getNormal().x) + box.y * System.Math.Abs(P.getNormal().y) + box.z * System.Math.Abs(P.getNormal().z);
			// The center's signed offset from the plane is n·h minus P.d(); the box touches the
			// plane when that offset is no larger than the radius.
			double distCenter = P.getNormal().dot(h) - P.d();
			return System.Math.Abs(distCenter) <= radiusBox;
		}
		private void  check()
		{
			if (min.x > max.x)
			{
				double tmp = min.x; min.x = max.x; max.x = tmp;
			}
			if (min.y > max.y)
			{
				double tmp = min.y; min.y = max.y; max.y = tmp;
			}
			if (min.z > max.z)
			{
				double tmp = min.z; min.z = max.z; max.z = tmp;
			}
		}
		internal BoundingBox(Vector min, Vector max)
		{
			// The corners are taken through get() before check() may swap components in place.
			this.min = min.get();
			this.max = max.get();
			check();
		}
		internal BoundingBox(java.util.Collection points)
		{
			// With an empty collection the box stays at +∞ min and −∞ max, an inverted box.
			min = new Vector(System.Double.PositiveInfinity, System.Double.PositiveInfinity, System.Double.PositiveInfinity);
			max = new Vector(System.Double.NegativeInfinity, System.Double.NegativeInfinity, System.Double.NegativeInfinity);
			for (java.util.Iterator i = points.iterator(); i.hasNext(); )
			{
				Vector p = (Vector) i.next();
				if (min.x > p.x)
					min.x = p.x;
				if (min.y > p.y)
					min.y = p.y;
				if (min.z > p.z)
					min.z = p.z;
				if (max.x <= p.x)
					max.x = p.x;
				if (max.y <= p.y)
					max.y = p.y;
				if (max.z <= p.z)
					max.z = p.z;
			}
		}
	}
}
