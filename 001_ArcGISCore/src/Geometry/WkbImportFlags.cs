
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Well Known Binary Interface (ISO/Open Geospatial Consortium) flags for importing.
  /// </summary>
  [GISEnum]
	public enum WkbImportFlags
	{
		/// <summary>
		/// Defaults.
		/// </summary>
		WkbImportDefaults = 0,

		/// <summary>
		/// Data is not trusted.
		/// </summary>
		WkbImportNonTrusted = 0x0002
	}
}
