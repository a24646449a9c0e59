
namespace ArcGIS.Core.Geometry
{
/// <summary>
/// Conversion options to be used where a geometry has more than one possible coordinate string in the syntax specified for the target format.
/// </summary>
	[GISEnum]
	public enum ToGeoCoordinateMode
	{
    /// <summary>
    /// Default behavior.
    /// </summary>
		Default = 0,

    /// <summary>
    /// Defaults to 5-digit coordinates.
    /// </summary>
		MgrsNewStyle = 18,

		/// <summary>
		/// The old-style and 180-in-zone-01 variants are separate modes; values are passed through
		/// as numbers and must not be renumbered.
		/// </summary>
		MgrsOldStyle = 19,

		MgrsNewWith180InZone01 = 27,

		MgrsOldWith180InZone01 = 28,

		/// <summary>
		/// Selects north/south hemisphere notation for UTM output instead of zone letters.
		/// </summary>
		UtmNorthSouth = 34
	}
}
