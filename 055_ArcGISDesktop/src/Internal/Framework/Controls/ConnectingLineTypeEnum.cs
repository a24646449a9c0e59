namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// Line style used to draw the connectors between nodes.
  /// </summary>
  public enum ConnectingLineTypeEnum
  {
    Solid,
    Dotted,
    /// <summary>No connector.</summary>
    None,
    /// <summary>A horizontal line from the parent's vertical line to the item.</summary>
    Horizontal,
    /// <summary>A dotted line joined to the parent's and the next sibling's lines.</summary>
    ConnectedDotted,
    /// <summary>A line that bends round from the parent down to the item.</summary>
    FullBendRound
  }
}
