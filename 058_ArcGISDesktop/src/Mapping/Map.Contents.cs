using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map's own state: its name and URI, and the layers and standalone tables it holds, kept in
  /// the order the engine reports (top of the drawing order first).
  /// </summary>
  public sealed partial class Map : PropertyChangedBase, ILayerContainer, IStandaloneTableContainer
  {
    private readonly LayerContainerImpl _layerContainer;
    private readonly MapMemberContainer<StandaloneTable> _tableContainer;
    private readonly MapMemberContainer<StandaloneVideo> _videoContainer = new MapMemberContainer<StandaloneVideo>(null);
    private readonly MapMemberContainer<LinkChart> _linkChartContainer = new MapMemberContainer<LinkChart>(null);
    private readonly MapMemberContainer<Timeline> _timelineContainer = new MapMemberContainer<Timeline>(null);
    private ElevationSurfaceLayerContainer _elevationSurfaceLayerContainer;
    private string _name;
    private ArcGIS.Desktop.Framework.OperationManager _operationManager;

    internal Map()
    {
      _layerContainer = new LayerContainerImpl(this);
      _tableContainer = new MapMemberContainer<StandaloneTable>(table => table.Container = this);
    }

    private BulkObservableCollection<Layer> _layers => _layerContainer.Members;

    private BulkObservableCollection<StandaloneTable> _standaloneTables => _tableContainer.Members;

    /// <summary>The map's name.</summary>
    public string Name
    {
      get => _name;
      internal set => SetProperty(ref _name, value, nameof(Name));
    }

    /// <summary>The map's URI, unique within its project.</summary>
    public string URI { get; internal set; }

    /// <summary>The map's own undo and redo stack, made on first use; the map's edit operations run through it.</summary>
    public ArcGIS.Desktop.Framework.OperationManager OperationManager => _operationManager ??= new ArcGIS.Desktop.Framework.OperationManager();

    /// <summary>The top-level layers.</summary>
    public ReadOnlyObservableCollection<Layer> Layers => _layerContainer.ReadOnlyMembers;

    /// <summary>The top-level standalone tables.</summary>
    public ReadOnlyObservableCollection<StandaloneTable> StandaloneTables => _tableContainer.ReadOnlyMembers;

    internal BulkObservableCollection<Layer> InternalLayers => _layers;

    internal BulkObservableCollection<StandaloneTable> InternalStandaloneTables => _standaloneTables;

    /// <summary>The map's elevation surface layers, kept apart from its operational layers.</summary>
    internal ElevationSurfaceLayerContainer ElevationSurfaceLayerContainer => _elevationSurfaceLayerContainer ??= new ElevationSurfaceLayerContainer(this);

    /// <summary>The map's standalone videos, link charts and timelines, as the engine reports them.</summary>
    internal BulkObservableCollection<StandaloneVideo> InternalStandaloneVideos => _videoContainer.Members;

    internal BulkObservableCollection<LinkChart> InternalLinkCharts => _linkChartContainer.Members;

    internal BulkObservableCollection<Timeline> InternalTimelines => _timelineContainer.Members;

    /// <summary>Every layer at any depth, each composite layer before its own sublayers.</summary>
    public IReadOnlyList<Layer> GetLayersAsFlattenedList() => LayerContainerUtil.Flatten(_layers);

    /// <summary>
    /// The layers of the map: at every depth when <paramref name="recursive"/> (else the map's own),
    /// the composite layers among them when <paramref name="includeCompositeLayers"/>.
    /// </summary>
    internal IReadOnlyList<Layer> GetLayersAsFlattenedListEx(bool includeCompositeLayers, bool recursive)
    {
      var layers = recursive ? LayerContainerUtil.Flatten(_layers) : _layers.ToList();
      return includeCompositeLayers ? layers : layers.Where(layer => layer is not CompositeLayer).ToList();
    }

    public Layer FindLayer(string layerURI, bool recursive = true) => LayerContainerUtil.FindLayer(_layers, layerURI, recursive);

    public IReadOnlyList<Layer> FindLayers(string name, bool recursive = true) => LayerContainerUtil.FindLayers(_layers, name, recursive);

    public IReadOnlyList<Layer> GetSnapshot() => _layers.ToList();

    /// <summary>The standalone table with the URI, in the map or inside any of its composite layers.</summary>
    public StandaloneTable FindStandaloneTable(string tableURI)
    {
      var table = _standaloneTables.FirstOrDefault(t => t.URI == tableURI);
      if (table != null)
        return table;
      return GetLayersAsFlattenedList().OfType<CompositeLayerWithTables>()
        .Select(l => l.FindStandaloneTable(tableURI)).FirstOrDefault(t => t != null);
    }

    public IReadOnlyList<StandaloneTable> FindStandaloneTables(string name) => _standaloneTables.Where(t => t.Name == name).ToList();

    /// <summary>Every standalone table: the map's own, then those of its composite layers at any depth.</summary>
    public IReadOnlyList<StandaloneTable> GetStandaloneTablesAsFlattenedList() =>
      _standaloneTables.Concat(GetLayersAsFlattenedList().OfType<CompositeLayerWithTables>().SelectMany(l => l.StandaloneTables)).ToList();

    IReadOnlyList<StandaloneTable> IStandaloneTableContainer.GetSnapshot() => _standaloneTables.ToList();
  }
}
