namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A table of an ENC (electronic navigational chart) layer, the chart's features without shape.</summary>
  public sealed class ENCSubTable : StandaloneTable
  {
    internal ENCSubTable() { }
  }
}
