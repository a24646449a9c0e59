namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// This enumeration represents the reason why an item may be invalid.
  /// </summary>
  public enum ItemIsInvalidReasonEnum
  {
    /// <summary>
    /// Invalid for a typical reason.
    /// </summary>
    General,
    /// <summary>
    /// If item is invalid for the reason it is stored in OneDrive and OneDrive is active but the item is not in sync
    /// </summary>
    OneDriveItemOutOfSync,
    /// <summary>
    /// If item is invalid for the reason it is stored in OneDrive and OneDrive is closed or not on the computer.
    /// </summary>
    OneDriveItemNotAvailable
  }
}
