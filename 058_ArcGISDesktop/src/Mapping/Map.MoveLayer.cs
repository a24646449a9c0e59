using System;

namespace ArcGIS.Desktop.Mapping
{
  public partial class Map
  {
    /// <summary>
    /// Moves the layer into the group layer at the position (to the map's top level when the group
    /// layer is null); the move can be undone.
    /// </summary>
    public void MoveLayer(Layer layer, GroupLayer targetLayer, int position)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (layer == null)
        throw new ArgumentNullException(nameof(layer));
      _layerContainer.MoveLayerImpl(layer, position, this, targetLayer, OperationManager);
    }

    /// <summary>
    /// Puts the layer at the top of the map: a layer of this map is moved there, any other is
    /// copied there from its definition (see LayerFactory.CopyLayer).
    /// </summary>
    public void AddLayerToTop(Layer layer)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (layer == null)
        throw new ArgumentNullException(nameof(layer));
      if (FindLayer(layer.URI) != null)
        MoveLayer(layer, null, 0);
      else
        LayerFactory.Instance.CopyLayer(layer, this, 0);
    }
  }
}
