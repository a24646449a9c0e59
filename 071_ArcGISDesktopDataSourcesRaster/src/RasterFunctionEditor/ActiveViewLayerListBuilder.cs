using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// The layer kinds the pages' layer pickers (LayerListViewModel) list from the active map; the argument
  /// editors' list of the active map's layers that pass the filters, by URI, told again when the map or its layers change.
  /// </summary>
  internal class ActiveViewLayerListBuilder
  {
    private readonly Dictionary<string, Layer> _layers = new Dictionary<string, Layer>();
    private List<Predicate<Layer>> _filters = new List<Predicate<Layer>>();
    private Action _onChanged;

    public void Initialize(Action onChanged, List<Predicate<Layer>> filters)
    {
      _onChanged = onChanged;
      _filters = filters ?? new List<Predicate<Layer>>();
      LayersAddedEvent.Subscribe(OnLayersChanged);
      LayersRemovedEvent.Subscribe(OnLayersChanged);
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
      Rebuild();
    }

    public IEnumerable<string> GetLayerURIs() => _layers.Keys.ToList();

    public bool ContainsLayer(string uri) => uri != null && _layers.ContainsKey(uri);

    public Layer GetLayer(string uri) => ContainsLayer(uri) ? _layers[uri] : null;

    private void OnLayersChanged(LayerEventsArgs args) => Rebuild();

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args) => Rebuild();

    private void Rebuild()
    {
      _layers.Clear();
      var map = MapView.Active?.Map;
      if (map != null)
        foreach (var layer in map.GetLayersAsFlattenedList().Where(l => _filters.Count == 0 || _filters.Any(f => f(l))))
          _layers[layer.URI] = layer;
      _onChanged?.Invoke();
    }

    public static bool IsFeatureLayer(Layer layer) => layer is FeatureLayer;

    public static bool IsPolygonFeatureLayer(Layer layer) => layer is FeatureLayer fl && fl.ShapeType == mitaDorType.mitaDorPolygon;

    public static bool IsRasterLayer(Layer layer) => layer is RasterLayer;

    public static bool IsMosaicLayer(Layer layer) => layer is MosaicLayer;

    public static bool IsImageServiceLayer(Layer layer) => layer is ImageServiceLayer;

    /// <summary>True for a raster layer whose data is segmented (not a preview made on the fly).</summary>
    public static bool IsRealSegmentedRasterLayer(Layer layer) => layer is ArcGIS.Desktop.Internal.Mapping.IInternalBasicRasterLayer raster && raster.IsSegmented;
  }
}
