namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Determines what maps are checked when deleting
  /// </summary>
  public enum CheckMapsWhenDeleting
  {
    /// <summary>
    /// By declaration order, None is 0, Open is 1 and All is 2.
    /// </summary>
    None,
    Open,
    All
  }
}
