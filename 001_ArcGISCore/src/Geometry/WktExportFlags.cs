
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Well Known Text Interface (ISO/Open Geospatial Consortium) flags for exporting.
  /// </summary>
  [GISEnum]
	public enum WktExportFlags
	{
		/// <summary>
		/// Defaults.
		/// </summary>
		WktExportDefaults = 0,

		/// <summary>
		/// Export as a single Point.
		/// </summary>
		WktExportPoint = 1,

		/// <summary>
		/// Export as a Multipoint.
		/// </summary>
		WktExportMultipoint = 2,

		/// <summary>
		/// Export as a Polyline.
		/// </summary>
		WktExportLineString = 4,

		/// <summary>
		/// Export as a Multi-Polyline.
		/// </summary>
		WktExportMultiLineString = 8,

		/// <summary>
		/// Export as a Polygon.
		/// </summary>
		WktExportPolygon = 16,

		/// <summary>
		/// Export as a Multi-Polygon.
		/// </summary>
		WktExportMultiPolygon = 32,

		/// <summary>
		/// Export coordinates without the Z part.
		/// </summary>
		WktExportStripZs = 64,

		/// <summary>
		/// Export coordinates without the M part.
		/// </summary>
		WktExportStripMs = 128,

		/// <summary>
		/// Fail to export if geometry is no simple.
		/// </summary>
		WktExportFailIfNotSimple = 0x1000
	}
}
