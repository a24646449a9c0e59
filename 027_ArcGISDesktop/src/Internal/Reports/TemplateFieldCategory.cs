namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// Catgories of fields.
  /// </summary>
  internal enum TemplateFieldCategory
  {
    /// <summary>
    /// Any is 0, so it is the default value of this enum.
    /// </summary>
    Any = 0,
    Text = 1,
    Numeric = 2,
    Date = 3,
    Explicit = 4
  }
}
