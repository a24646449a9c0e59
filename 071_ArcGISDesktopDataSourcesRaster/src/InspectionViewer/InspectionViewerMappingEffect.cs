/*
 * Two inspection-viewer mapping effects, with implicit values DRA 0 and DEFAULT 1.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
	internal enum InspectionViewerMappingEffect
	{
		DRA,
		DEFAULT
	}
}
