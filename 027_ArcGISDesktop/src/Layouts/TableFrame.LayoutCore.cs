namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class TableFrame
  {
    /// <summary>The smallest font size the frame's text is shrunk to as it fits (its definition's MinFontSize; the feature guide panel writes it by this name).</summary>
    internal double MinFontSize => CIMTableFrame?.MinFontSize ?? 0;
  }
}
