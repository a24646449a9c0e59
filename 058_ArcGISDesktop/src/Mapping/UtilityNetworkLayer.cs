using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a utility network: its sublayers are the network's feature classes.</summary>
  public sealed partial class UtilityNetworkLayer : CompositeLayer
  {
    private int _unVersion;

    internal UtilityNetworkLayer() { }

    /// <summary>The version of the utility network's schema, as the engine reports it.</summary>
    internal int UNVersion => _unVersion;

    /// <summary>The utility network the layer draws, opened from the layer's data connection.</summary>
    public UtilityNetwork GetUtilityNetwork() => OpenDatasetOfDataConnection<UtilityNetwork>();

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.UNVersion, ref _unVersion, false);
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      if (prop == LayerProperty.UNVersion)
      {
        if (value != null) _unVersion = System.Convert.ToInt32(value);
        return;
      }
      base.SyncProperty(prop, value);
    }
  }

  /// <summary>A layer that draws the error features of a geodatabase (attribute rule and topology errors).</summary>
  public sealed class GeodatabaseErrorLayer : CompositeLayer
  {
    internal GeodatabaseErrorLayer() { }
  }
}
