using System;
using ArcGIS.Core.Data.Topology;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    /// <summary>Queues the validation of the whole of the topology (or the parcel fabric's topology) of the layer.</summary>
    public void ValidateAll(Layer layer) => Validate(layer, topology => topology.GetExtent());

    /// <summary>Queues the validation of the topology of the layer within the active view's extent (the extent when queued).</summary>
    public void ValidateExtent(Layer layer)
    {
      var extent = MapView.Active?.Extent;
      Validate(layer, _ => extent);
    }

    private void Validate(Layer layer, Func<Topology, Geometry> extentOf)
    {
      if (layer == null)
        throw new ArgumentNullException(nameof(layer));
      AddCallback(() =>
      {
        using (var topology = OpenTopology(layer))
        {
          if (topology == null)
            return Tuple.Create(false, $"The layer {layer.Name} has no topology.");
          var extent = extentOf(topology);
          if (extent == null)
            return Tuple.Create(false, "There is no extent to validate.");
          topology.Validate(new ValidationDescription(extent));
          return Tuple.Create(true, (string)null);
        }
      }, new[] { layer }, null);
    }

    // The topology that a topology layer draws, or the topology of the parcel fabric that a parcel layer draws.
    internal static Topology OpenTopology(Layer layer)
    {
      if (layer is TopologyLayer topologyLayer)
        return topologyLayer.GetTopology();
      if (layer is ParcelLayer parcelLayer)
        using (var fabric = parcelLayer.GetParcelFabric())
          return fabric?.GetParcelTopology();
      return null;
    }
  }
}
