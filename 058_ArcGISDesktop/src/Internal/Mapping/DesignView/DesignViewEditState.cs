namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>
  /// Unchanged is 0, so a new item defaults to no pending edit until it is set to New, Modified or
  /// Deleted.
  /// </summary>
  internal enum DesignViewEditState
  {
    Unchanged,
    New,
    Modified,
    Deleted,
    /// <summary>The name the field groups and rules views read for Unchanged.</summary>
    Unmodified = Unchanged,
    /// <summary>The name the polygon sliver rule reads for Unchanged.</summary>
    None = Unchanged,
  }
}
