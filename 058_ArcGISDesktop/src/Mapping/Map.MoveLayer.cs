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
  }
}
