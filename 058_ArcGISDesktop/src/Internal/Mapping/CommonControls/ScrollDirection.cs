namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Scroll Direction
  /// </summary>
  public enum ScrollDirection
  {
    /// <summary>
    /// Vertical
    /// </summary>
    Vertical = 0,
    /// <summary>
    /// Horizontal
    /// </summary>
    Horizontal = 1,
  }
}
