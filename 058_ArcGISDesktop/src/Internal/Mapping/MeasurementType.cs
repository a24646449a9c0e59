/*
 * Ways of measuring distance: planar, geodesic, loxodrome or great elliptic, numbered 0 to 3.
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum MeasurementType
{
	Planar,
	Geodesic,
	Loxodrome,
	GreatElliptic
}
