namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A table of a service layer (a table of a map service), read through its service.</summary>
  public sealed class ServiceSubTable : StandaloneTable
  {
    private int _backingTransientTableID = -1;

    internal ServiceSubTable() { }

    /// <summary>
    /// The ID of the table the engine keeps behind the service table (-1 when none); the engine
    /// reports it by the property it reports a sublayer's backing layer by.
    /// </summary>
    internal int BackingTransientTableID => _backingTransientTableID;

    protected internal override void Initialize(ArcGIS.Desktop.Internal.Mapping.ILayerPropertySet properties, ArcGIS.Desktop.Internal.Mapping.ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, ArcGIS.Desktop.Internal.Mapping.LayerProperty.DynamicServiceSubLayer_BackingFeatureLayerID, ref _backingTransientTableID, false);
    }
  }
}
