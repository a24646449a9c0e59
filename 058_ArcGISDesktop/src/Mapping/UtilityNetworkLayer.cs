using ArcGIS.Core.Data.UtilityNetwork;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a utility network: its sublayers are the network's feature classes.</summary>
  public sealed class UtilityNetworkLayer : CompositeLayer
  {
    internal UtilityNetworkLayer() { }

    /// <summary>The utility network the layer draws, opened from the layer's data connection.</summary>
    public UtilityNetwork GetUtilityNetwork() => OpenDatasetOfDataConnection<UtilityNetwork>();
  }

  /// <summary>A layer that draws the error features of a geodatabase (attribute rule and topology errors).</summary>
  public sealed class GeodatabaseErrorLayer : CompositeLayer
  {
    internal GeodatabaseErrorLayer() { }
  }
}
