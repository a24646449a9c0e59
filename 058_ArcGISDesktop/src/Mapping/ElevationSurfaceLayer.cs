using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// An elevation surface of a scene as a layer: its sublayers are the surface's elevation
  /// source layers.
  /// </summary>
  public sealed class ElevationSurfaceLayer : CompositeLayer
  {
    private double _verticalExaggeration = 1;

    internal ElevationSurfaceLayer() { }

    /// <summary>The factor by which the surface's heights are drawn, as the engine reports it.</summary>
    public double VerticalExaggeration => _verticalExaggeration;

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.VerticalExaggeration, ref _verticalExaggeration, !creating, () => VerticalExaggeration);
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      if (prop == LayerProperty.VerticalExaggeration)
      {
        if (value != null)
        {
          _verticalExaggeration = System.Convert.ToDouble(value);
          NotifyPropertyChanged(nameof(VerticalExaggeration));
        }
        return;
      }
      base.SyncProperty(prop, value);
    }

    protected internal override object GetProperty(LayerProperty prop)
    {
      if (prop == LayerProperty.VerticalExaggeration)
        return _verticalExaggeration;
      return base.GetProperty(prop);
    }
  }
}
