namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Supports lock information with status
  /// </summary>
  public enum ReleasableStatus
  {
    /// <summary>
    /// No is zero, so a default lock status reads as not releasable.
    /// </summary>
    No,

    Yes,

    OnPost,

    Undefined
  }
}
