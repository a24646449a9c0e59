/*
 * Contract for one intersected surface: its object ID, name, elevation and height difference.
 */
namespace ArcGIS.Desktop.Aviation.Models
{
	internal interface IIntersectedSurface
	{
		long OID { get; set; }
		string IntersectedSurfaceName { get; set; }
		double IntersectedElevation	{ get; set; }
		double DeltaHeight { get;  set; }
	}
}
