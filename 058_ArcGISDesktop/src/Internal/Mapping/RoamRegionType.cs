/*
 * Whether a roam region is laid out by rows (0) or by columns (1).
 */
namespace ArcGIS.Desktop.Internal.Mapping;

public enum RoamRegionType
{
	Rows,
	Columns
}
