namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A sublayer of a service layer (a layer of a map or image service), drawn by its service.</summary>
  public sealed class ServiceSubLayer : Layer
  {
    private int _backingFeatureLayerID = -1;

    internal ServiceSubLayer() { }

    /// <summary>The ID of the feature layer the engine keeps behind the sublayer (-1 when none).</summary>
    internal int BackingFeatureLayerID => _backingFeatureLayerID;

    protected internal override void Initialize(ArcGIS.Desktop.Internal.Mapping.ILayerPropertySet properties, ArcGIS.Desktop.Internal.Mapping.ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, ArcGIS.Desktop.Internal.Mapping.LayerProperty.DynamicServiceSubLayer_BackingFeatureLayerID, ref _backingFeatureLayerID, false);
    }
  }
}
