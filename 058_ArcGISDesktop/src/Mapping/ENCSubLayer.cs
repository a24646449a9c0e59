namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A sublayer of an ENC (electronic navigational chart) layer, one kind of the chart's features.</summary>
  public sealed class ENCSubLayer : Layer
  {
    internal ENCSubLayer() { }
  }
}
