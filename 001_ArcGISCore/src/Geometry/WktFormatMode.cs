
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Used by SpatialReference.ExportToWKT.
  /// </summary>
  [GISEnum]
  public enum WktFormatMode
  {
    /// <summary>
    /// No elaboration.
    /// </summary>
    None = 0x0000,
    /// <summary>
    /// Elaborate the authority, if any, only at the base level; do not recurse.
    /// </summary>
    AuthorityTop = 0x0001,
    /// <summary>
    /// Elaborate the authority at the base and all lower levels, where applicable.
    /// </summary>
    AuthorityAll = 0x0002,
    /// <summary>
    /// Elaborate the authority version at the base and all lower levels, where applicable.
    /// </summary>
    AuthorityVersion = 0x0004,
    /// <summary>
    /// Elaborate the (usually) colloquial name at the base level; do not recurse.
    /// </summary>
    DisplayNameTop = 0x0010,
    /// <summary>
    /// Elaborate the (usually) colloquial name at the base level and all lower levels, where applicable.
    /// </summary>
    DisplayNameAll = 0x0020,
    /// <summary>
    /// I.e., format with indentation and delimiters.
    /// </summary>
    FormattedWithSpaces = 0x0100,
    /// <summary>
    /// I.e., format with indentation and delimiters.
    /// </summary>
    FormattedWithTabs = 0x0200,
    /// <summary>
    /// Do not include any metadata.
    /// </summary>
    NoMetadata = 0x8000,
    /// <summary>
    /// For compatibility.
    /// </summary>
    LegacyPrecision = 0x2000000
  };
}
