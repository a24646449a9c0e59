namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a trace network: its sublayers are the network's feature classes.</summary>
  public sealed class TraceNetworkLayer : CompositeLayer
  {
    internal TraceNetworkLayer() { }
  }
}
