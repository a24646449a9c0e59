namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// Common interface for Code list, flag and enumeration attribute rows
  /// </summary>
  internal interface IS100AttributeRowVM
  {
    /// <summary>
    /// The attribute group.
    /// </summary>
    AttributeGroup AttributeGroup { get; }
  }
}
