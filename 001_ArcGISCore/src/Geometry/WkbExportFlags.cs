
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Well Known Binary Interface (ISO/Open Geospatial Consortium) flags for exporting.
  /// </summary>
  [GISEnum]
	public enum WkbExportFlags
	{
		/// <summary>
		/// Defaults.
		/// </summary>
		WkbExportDefaults = 0,

		/// <summary>
		/// Export as single Point.
		/// </summary>
		WkbExportPoint = 1,

		/// <summary>
		/// Export as a Multipoint.
		/// </summary>
		WkbExportMultipoint = 2,

		/// <summary>
		/// Export as a Polyline.
		/// </summary>
		WkbExportLineString = 4,

		/// <summary>
		/// Export as a Multi-Polyline.
		/// </summary>
		WkbExportMultiLineString = 8,

		/// <summary>
		/// Export as a Polygon.
		/// </summary>
		WkbExportPolygon = 16,

		/// <summary>
		/// Export as a Multi-Polygon.
		/// </summary>
		WkbExportMultiPolygon = 32,

		/// <summary>
		/// Export coordinates without the Z part.
		/// </summary>
		WkbExportStripZs = 64,

		/// <summary>
		/// Export coordinates without the M part.
		/// </summary>
		WkbExportStripMs = 128,

		/// <summary>
		/// Fail to export if geometry is no simple.
		/// </summary>
		WkbExportFailIfNotSimple = 0x1000
	}
}
