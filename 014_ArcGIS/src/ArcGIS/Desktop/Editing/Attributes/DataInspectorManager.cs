using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Parcels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing.Attributes
{
  /// <summary>What the inspection of a topology's errors asks of a topology or parcel layer.</summary>
  internal static class DataInspectorManager
  {
    /// <summary>
    /// The layers of a parcel layer that draw its parcel fabric's records (the parcels' history), connection lines and
    /// points; each null when the layer draws none, all null for a layer that is no parcel layer.
    /// </summary>
    internal static Task<Tuple<Layer, Layer, Layer>> GetTopologyInfo(Layer topologyLayer) => QueuedTask.Run(() =>
    {
      using (var fabric = (topologyLayer as ParcelLayer)?.GetParcelFabric())
      {
        if (fabric == null)
          return Tuple.Create<Layer, Layer, Layer>(null, null, null);
        var layers = ((ParcelLayer)topologyLayer).GetLayersAsFlattenedList().OfType<FeatureLayer>().ToList();
        Layer LayerOf(SystemTableType type)
        {
          if (!fabric.IsSystemTableSupported(type))
            return null;
          using (var table = fabric.GetSystemTable(type))
            return layers.FirstOrDefault(layer =>
            {
              using (var featureClass = layer.GetFeatureClass())
                return featureClass?.GetName() == table.GetName();
            });
        }
        return Tuple.Create(LayerOf(SystemTableType.Records), LayerOf(SystemTableType.Connections), LayerOf(SystemTableType.Points));
      }
    });
  }
}
