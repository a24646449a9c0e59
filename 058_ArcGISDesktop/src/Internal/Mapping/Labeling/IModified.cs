namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>
  /// Interface for indicating when a value in a control has been modified.
  /// </summary>
  internal interface IModified
  {
    /// <summary>
    /// Indicates if the value has been modified.
    /// </summary>
    bool SetModified { get; set; }
  }
}
