namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// Line style used to draw the connectors between nodes.
  /// </summary>
  public enum ConnectingLineTypeEnum
  {
    Solid,
    Dotted
  }
}
