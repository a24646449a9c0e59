namespace ArcGIS.Core.Data {
  /// <summary>
  /// Starts at 1. Empty is 3.
  /// </summary>
  public enum SelectionOption {
    Normal = 1,
    OnlyOne,
    Empty,
    /// <summary>Every matching row, by its object ID: the normal selection under the name some callers use.</summary>
    OnlyIDs = Normal,
  }
}
