namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// Different builder modes
  /// </summary>
  public enum QueryBuilderMode
  {
    /// <summary>
    /// Normal builder mode suitable for building constrains
    /// </summary>
    Normal,
    /// <summary>
    /// Advanced builder mode suitable for building expressions where the 'where' clause does not apply to fields in the underlying tables
    /// </summary>
    Advanced
  }
}
