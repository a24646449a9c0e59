using System.Linq;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Well Known Text Interface (ISO/Open Geospatial Consortium) flags for importing from string.
  /// </summary>
  [GISEnum]
	public enum WktImportFlags
	{
		/// <summary>
		/// Defaults.
		/// </summary>
		WktImportDefaults = 0,

		/// <summary>
		/// Data is not trusted.
		/// </summary>
		WktImportNonTrusted = 0x0002
	}
}
