using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer made of sublayers (a group layer, a service layer, a topology layer).</summary>
  public abstract class CompositeLayer : Layer, ILayerContainerInternal
  {
    private protected readonly LayerContainerImpl _layerContainer;
    private readonly ReadOnlyObservableCollection<Layer> _readOnlyLayers;

    internal CompositeLayer()
    {
      _layerContainer = new LayerContainerImpl(this);
      _readOnlyLayers = new ReadOnlyObservableCollection<Layer>(_layers);
    }

    private BulkObservableCollection<Layer> _layers => _layerContainer.Members;

    /// <summary>The sublayers, top of the drawing order first.</summary>
    public ReadOnlyObservableCollection<Layer> Layers => _readOnlyLayers;

    internal BulkObservableCollection<Layer> InternalLayers => _layers;

    /// <summary>Whether sublayers may be removed from this layer.</summary>
    internal virtual bool CanRemoveSublayers => true;

    /// <summary>Every sublayer at any depth, each composite layer before its own sublayers.</summary>
    public IReadOnlyList<Layer> GetLayersAsFlattenedList() => LayerContainerUtil.Flatten(_layers);

    /// <summary>The sublayer with the URI, searching nested composite layers when <paramref name="recursive"/>.</summary>
    public Layer FindLayer(string layerURI, bool recursive = true) => LayerContainerUtil.FindLayer(_layers, layerURI, recursive);

    /// <summary>The sublayers with the name (case sensitive).</summary>
    public IReadOnlyList<Layer> FindLayers(string name, bool recursive = true) => LayerContainerUtil.FindLayers(_layers, name, recursive);

    /// <summary>A copy of the sublayer list as it stands now.</summary>
    public IReadOnlyList<Layer> GetSnapshot() => _layers.ToList();

    #region ILayerContainerInternal

    BulkObservableCollection<Layer> ILayerContainerInternal.InternalLayers => _layers;

    Layer ILayerContainerInternal.FindLayer(int layerID, bool recurse) => _layerContainer.FindLayer(layerID, recurse);

    void ILayerContainerInternal.Add(Layer layer) => _layerContainer.Add(layer);

    void ILayerContainerInternal.Insert(int index, Layer layer) => _layerContainer.Insert(index, layer);

    void ILayerContainerInternal.Insert(IList<int> indices, IList<Layer> layers, IList<int> currentIndices) => _layerContainer.Insert(indices, layers, currentIndices);

    void ILayerContainerInternal.Remove(IEnumerable<Layer> layers) => _layerContainer.Remove(layers);

    void ILayerContainerInternal.Move(IList<Layer> layers, IList<int> indices) => _layerContainer.Move(layers, indices);

    void ILayerContainerInternal.Modify(Action modification) => _layerContainer.Modify(modification);

    #endregion
  }

  /// <summary>A composite layer that may also hold standalone tables.</summary>
  public abstract class CompositeLayerWithTables : CompositeLayer, IStandaloneTableContainer
  {
    private readonly BulkObservableCollection<StandaloneTable> _tables = new BulkObservableCollection<StandaloneTable>();
    private readonly ReadOnlyObservableCollection<StandaloneTable> _readOnlyTables;

    internal CompositeLayerWithTables()
    {
      _readOnlyTables = new ReadOnlyObservableCollection<StandaloneTable>(_tables);
    }

    /// <summary>The standalone tables the layer holds.</summary>
    public ReadOnlyObservableCollection<StandaloneTable> StandaloneTables => _readOnlyTables;

    internal BulkObservableCollection<StandaloneTable> InternalStandaloneTables => _tables;

    public StandaloneTable FindStandaloneTable(string tableURI) => _tables.FirstOrDefault(t => t.URI == tableURI);

    public IReadOnlyList<StandaloneTable> FindStandaloneTables(string name) => _tables.Where(t => t.Name == name).ToList();

    IReadOnlyList<StandaloneTable> IStandaloneTableContainer.GetSnapshot() => _tables.ToList();
  }

  /// <summary>A layer that groups other layers and tables.</summary>
  public sealed partial class GroupLayer : CompositeLayerWithTables
  {
    internal GroupLayer() { }
  }

  /// <summary>The searches a map and a composite layer share over their layer lists.</summary>
  internal static class LayerContainerUtil
  {
    internal static IReadOnlyList<Layer> Flatten(IEnumerable<Layer> layers)
    {
      var result = new List<Layer>();
      AddFlattened(layers, result);
      return result;
    }

    private static void AddFlattened(IEnumerable<Layer> layers, List<Layer> result)
    {
      foreach (var layer in layers)
      {
        result.Add(layer);
        if (layer is CompositeLayer composite)
          AddFlattened(composite.InternalLayers, result);
      }
    }

    internal static Layer FindLayer(IEnumerable<Layer> layers, string layerURI, bool recursive)
    {
      if (string.IsNullOrEmpty(layerURI))
        return null;
      var candidates = recursive ? Flatten(layers) : layers;
      return candidates.FirstOrDefault(l => string.Equals(l.URI, layerURI, StringComparison.Ordinal));
    }

    internal static IReadOnlyList<Layer> FindLayers(IEnumerable<Layer> layers, string name, bool recursive)
    {
      var candidates = recursive ? Flatten(layers) : layers;
      return candidates.Where(l => l.Name == name).ToList();
    }
  }
}
