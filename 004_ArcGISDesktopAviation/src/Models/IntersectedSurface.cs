/*
 * Records one surface that a coordinate intersects: the surface feature's OID, its name, the
 * elevation at the intersection, and the height difference, all set by the four-argument
 * constructor.
 */
namespace ArcGIS.Desktop.Aviation.Models
{
	internal class IntersectedSurface : IIntersectedSurface
	{
		public IntersectedSurface() { }

		public IntersectedSurface(long oid, string name, double elevation, double dHeight)
		{
			OID = oid;
			IntersectedSurfaceName = name;
			IntersectedElevation = elevation;
			DeltaHeight = dHeight;
		}

		public long OID { get; set; }
		public string IntersectedSurfaceName { get; set; }
		public double IntersectedElevation { get; set; }
		public double DeltaHeight { get; set; }
	}
}
