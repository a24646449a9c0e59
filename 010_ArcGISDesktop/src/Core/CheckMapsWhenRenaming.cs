namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Determines what maps are checked when renaming
  /// </summary>
  public enum CheckMapsWhenRenaming
  {
    /// <summary>
    /// Matches CheckMapsWhenDeleting member for member and value for value.
    /// </summary>
    None,
    Open,
    All
  }
}
