namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// Whether an operation adds items to the selection or removes them.
  /// </summary>
  public enum SelectionIntent
  {
    Select,
    Unselect,
    /// <summary>The item's descendants (those selected with it).</summary>
    Descendants
  }
}
