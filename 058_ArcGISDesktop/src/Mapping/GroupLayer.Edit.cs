using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The group layer as a container that layers and tables are made in, moved in and removed from (through its map).</summary>
  public sealed partial class GroupLayer : ILayerContainerEdit, IStandaloneTableContainerEdit
  {
    public bool CanRemoveLayer(Layer layer) => layer?.Parent == this && Map != null && Map.CanRemoveLayer(layer);

    public void RemoveLayer(Layer layer) => RemoveLayers(new[] { layer });

    public bool CanRemoveLayers(IEnumerable<Layer> layers) => layers != null && layers.Any() && layers.All(CanRemoveLayer);

    public void RemoveLayers(IEnumerable<Layer> layers)
    {
      if (!CanRemoveLayers(layers))
        throw new ArgumentException("The layers cannot be removed from the group layer.", nameof(layers));
      Map.RemoveLayers(layers);
    }

    /// <summary>Moves the layer to the position in this group layer; the move can be undone.</summary>
    public void MoveLayer(Layer layer, int position)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (layer == null)
        throw new ArgumentNullException(nameof(layer));
      _layerContainer.MoveLayerImpl(layer, position, Map, this, Map?.OperationManager);
    }

    public void RemoveStandaloneTable(StandaloneTable table) => Map?.RemoveStandaloneTables(new[] { table });

    public void RemoveStandaloneTables(IEnumerable<StandaloneTable> tables) => Map?.RemoveStandaloneTables(tables);

    public void MoveStandaloneTable(StandaloneTable table, int position) => Map?.MoveStandaloneTable(table, this, position);

    public void MoveStandaloneTable(StandaloneTable table, CompositeLayerWithTables targetLayer, int position) => Map?.MoveStandaloneTable(table, targetLayer, position);
  }
}
