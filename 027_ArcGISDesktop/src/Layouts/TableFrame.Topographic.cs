namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class TableFrame
  {
    /// <summary>
    /// Whether the table's columns take one width: the name under which the feature guide panel
    /// writes the choice into its definition. The table frame's definition holds no such
    /// property (the legend's does), so the frame reads it as false.
    /// </summary>
    internal bool MakeColumnsSameWidth => false;
  }
}
