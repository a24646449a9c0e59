using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The elevation surface layers of a map, kept apart from its operational layers; the
  /// sublayers of each are the surface's elevation source layers.
  /// </summary>
  public sealed class ElevationSurfaceLayerContainer : ILayerContainer
  {
    private readonly BulkObservableCollection<Layer> _layers = new BulkObservableCollection<Layer>();
    private ReadOnlyObservableCollection<Layer> _readOnlyLayers;

    internal ElevationSurfaceLayerContainer(Map map)
    {
      Map = map;
      _layers.CollectionChanged += (sender, args) =>
        ElevationSurfaceLayerCollectionChangedEvent.Publish(new ElevationSurfaceLayerCollectionChangedEventArgs(Map?.URI, sender, args));
    }

    /// <summary>The map whose elevation surfaces these are.</summary>
    public Map Map { get; }

    /// <summary>The elevation surface layers.</summary>
    public ReadOnlyObservableCollection<Layer> Layers => _readOnlyLayers ??= new ReadOnlyObservableCollection<Layer>(_layers);

    internal BulkObservableCollection<Layer> InternalLayers => _layers;

    public IReadOnlyList<Layer> GetLayersAsFlattenedList() => LayerContainerUtil.Flatten(_layers);

    public Layer FindLayer(string layerURI, bool recursive = true) => LayerContainerUtil.FindLayer(_layers, layerURI, recursive);

    public IReadOnlyList<Layer> FindLayers(string name, bool recursive = true) => LayerContainerUtil.FindLayers(_layers, name, recursive);

    public IReadOnlyList<Layer> GetSnapshot() => _layers.ToList();

    /// <summary>The elevation source layer with the URI in any of the surfaces, or null.</summary>
    public Layer FindElevationSourceLayer(string layerURI) =>
      _layers.OfType<ElevationSurfaceLayer>().Select(surface => surface.FindLayer(layerURI, true)).FirstOrDefault(layer => layer != null);

    /// <summary>Whether any of the surfaces has an elevation source layer.</summary>
    public bool HasElevationSourceLayers() => _layers.OfType<ElevationSurfaceLayer>().Any(surface => surface.Layers.Count > 0);
  }
}
