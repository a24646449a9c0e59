using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map's own state: its name and URI, and the layers and standalone tables it holds, kept in
  /// the order the engine reports (top of the drawing order first).
  /// </summary>
  public sealed partial class Map : PropertyChangedBase, ILayerContainer, IStandaloneTableContainer
  {
    private readonly BulkObservableCollection<Layer> _layers = new BulkObservableCollection<Layer>();
    private readonly BulkObservableCollection<StandaloneTable> _standaloneTables = new BulkObservableCollection<StandaloneTable>();
    private ReadOnlyObservableCollection<Layer> _readOnlyLayers;
    private ReadOnlyObservableCollection<StandaloneTable> _readOnlyTables;
    private string _name;
    private ArcGIS.Desktop.Framework.OperationManager _operationManager;

    internal Map() { }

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
    public ReadOnlyObservableCollection<Layer> Layers => _readOnlyLayers ??= new ReadOnlyObservableCollection<Layer>(_layers);

    /// <summary>The top-level standalone tables.</summary>
    public ReadOnlyObservableCollection<StandaloneTable> StandaloneTables => _readOnlyTables ??= new ReadOnlyObservableCollection<StandaloneTable>(_standaloneTables);

    internal BulkObservableCollection<Layer> InternalLayers => _layers;

    internal BulkObservableCollection<StandaloneTable> InternalStandaloneTables => _standaloneTables;

    /// <summary>Every layer at any depth, each composite layer before its own sublayers.</summary>
    public IReadOnlyList<Layer> GetLayersAsFlattenedList() => LayerContainerUtil.Flatten(_layers);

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

    IReadOnlyList<StandaloneTable> IStandaloneTableContainer.GetSnapshot() => _standaloneTables.ToList();
  }
}
