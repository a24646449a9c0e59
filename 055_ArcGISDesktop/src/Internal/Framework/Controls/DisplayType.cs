namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// display edit control as popup control of inline control
  /// </summary>
  public enum DisplayType
  {
    /// <summary>
    /// display edit control as popup control
    /// </summary>
    Popup = 0,
    /// <summary>
    /// display edit control directly on grid cell
    /// </summary>
    Inline = 1
  }
}
