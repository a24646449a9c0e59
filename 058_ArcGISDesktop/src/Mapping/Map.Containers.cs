using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map as the container of its layers and standalone tables: the engine's notifications
  /// change its lists through the internal interfaces, and removing or moving a member asks the
  /// engine, which then notifies the change.
  /// </summary>
  public sealed partial class Map : ILayerContainerInternal, ILayerContainerEdit, IStandaloneTableContainerInternal, IStandaloneTableContainerEdit, ISuspendableObservableCollection
  {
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

    #region ILayerContainerEdit

    /// <summary>
    /// Whether the layer can be removed: it is a layer of this map and the composite layer that
    /// holds it (if any) lets its sublayers be removed.
    /// </summary>
    public bool CanRemoveLayer(Layer layer)
    {
      if (layer == null || layer.Map != this)
        return false;
      return layer.Parent is not CompositeLayer composite || composite.CanRemoveSublayers;
    }

    /// <summary>Removes the layer from the map (at any depth).</summary>
    public void RemoveLayer(Layer layer) => RemoveLayers(new[] { layer });

    /// <summary>Whether every one of the layers can be removed.</summary>
    public bool CanRemoveLayers(IEnumerable<Layer> layers) => layers != null && layers.Any() && layers.All(CanRemoveLayer);

    /// <summary>Removes the layers from the map; the removal can be undone.</summary>
    public void RemoveLayers(IEnumerable<Layer> layers)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (!CanRemoveLayers(layers))
        throw new ArgumentException("The layers cannot be removed from the map.", nameof(layers));
      MappingModule.Current.MapAuthoringService.RemoveLayers(Project.Current.GetID(), URI, layers.Select(l => l.URI).ToArray(), true);
    }

    /// <summary>
    /// Moves the layer to the position among the map's top-level layers; a position past the end
    /// puts it last. The move can be undone.
    /// </summary>
    public void MoveLayer(Layer layer, int position)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (layer == null)
        throw new ArgumentNullException(nameof(layer));
      if (position < 0 || position >= _layers.Count)
        position = Math.Max(0, _layers.Count - 1);
      _layerContainer.MoveLayerImpl(layer, position, this, null, OperationManager);
    }

    #endregion

    #region IStandaloneTableContainerInternal

    BulkObservableCollection<StandaloneTable> IStandaloneTableContainerInternal.InternalStandaloneTables => _standaloneTables;

    StandaloneTable IStandaloneTableContainerInternal.FindStandaloneTable(int tableID) => _tableContainer.FindByID(tableID);

    void IStandaloneTableContainerInternal.Add(StandaloneTable table) => _tableContainer.Add(table);

    void IStandaloneTableContainerInternal.Insert(int index, StandaloneTable table) => _tableContainer.Insert(index, table);

    void IStandaloneTableContainerInternal.Insert(IList<int> indices, IList<StandaloneTable> tables, IList<int> currentIndices) => _tableContainer.Insert(indices, tables, currentIndices);

    void IStandaloneTableContainerInternal.Remove(IEnumerable<StandaloneTable> tables) => _tableContainer.Remove(tables);

    void IStandaloneTableContainerInternal.Move(IList<StandaloneTable> tables, IList<int> indices) => _tableContainer.Move(tables, indices);

    #endregion

    #region IStandaloneTableContainerEdit

    /// <summary>Removes the standalone table from the map; the removal can be undone.</summary>
    public void RemoveStandaloneTable(StandaloneTable table) => RemoveStandaloneTables(new[] { table });

    /// <summary>Removes the standalone tables from the map; the removal can be undone.</summary>
    public void RemoveStandaloneTables(IEnumerable<StandaloneTable> tables)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var paths = tables?.Where(t => t != null && t.Map == this).Select(t => t.URI).ToArray();
      if (paths == null || paths.Length == 0)
        return;
      Events.StandaloneTablesRemovingEvent.PublishAsync(new Events.StandaloneTablesRemovingEventArgs(tables.Where(t => t != null && t.Map == this)));
      MappingModule.Current.MapAuthoringService.RemoveStandaloneTables(Project.Current.GetID(), URI, paths, true);
    }

    /// <summary>Moves the table to the position among the map's standalone tables.</summary>
    public void MoveStandaloneTable(StandaloneTable table, int position) => MoveStandaloneTable(table, null, position);

    /// <summary>Moves the table to the position in the composite layer (the map itself when it is null).</summary>
    public void MoveStandaloneTable(StandaloneTable table, CompositeLayerWithTables targetLayer, int position)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (table == null)
        throw new ArgumentNullException(nameof(table));
      MappingModule.Current.MapAuthoringService.MoveStandaloneTables(Project.Current.GetID(), URI, new[] { table.URI }, new[] { position }, targetLayer?.URI ?? string.Empty);
    }

    #endregion

    #region ISuspendableObservableCollection

    bool ISuspendableObservableCollection.IsNotificationSuspended
    {
      get => _layerContainer.IsNotificationSuspended || _tableContainer.IsNotificationSuspended;
      set
      {
        _layerContainer.IsNotificationSuspended = value;
        _tableContainer.IsNotificationSuspended = value;
      }
    }

    #endregion
  }
}
