namespace ArcGIS.Desktop.Internal.Core.DragDrop
{
  /// <summary>What a drop onto the catalog would do, shown beside the pointer while dragging.</summary>
  public class DragDropTooltip
  {
    /// <summary>The kind of drop (copy, move, add ...).</summary>
    public DragDropType Type { get; set; }

    /// <summary>The verb shown for the drop ("Copy", "Move" ...).</summary>
    public string Action { get; set; }

    /// <summary>The text shown after the verb (usually the target's name).</summary>
    public string Tooltip { get; set; }
  }
}
