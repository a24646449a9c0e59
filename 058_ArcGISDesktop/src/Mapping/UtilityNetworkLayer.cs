namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a utility network: its sublayers are the network's feature classes.</summary>
  public sealed class UtilityNetworkLayer : CompositeLayer
  {
    internal UtilityNetworkLayer() { }
  }

  /// <summary>A layer that draws the error features of a geodatabase (attribute rule and topology errors).</summary>
  public sealed class GeodatabaseErrorLayer : CompositeLayer
  {
    internal GeodatabaseErrorLayer() { }
  }
}
