namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws an ENC (electronic navigational chart) cell; its sublayers and tables are the chart's kinds of features.</summary>
  public sealed class ENCLayer : CompositeLayerWithTables
  {
    internal ENCLayer() { }
  }
}
