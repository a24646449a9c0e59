using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal static partial class MapUtilities
  {
    /// <summary>The M resolution of the network layer's measures, as the engine holds it.</summary>
    internal static Task<double> GetMResolution(LrsLayerInfo networkLayer) =>
      QueuedTask.Run(() => ServiceManager.Find<ServiceContracts.ILocationReferencingService>().GetMResolution(CurrentProjectId, networkLayer.LayerId));

    /// <summary>The Z resolution of the network layer, as the engine holds it.</summary>
    internal static Task<double> GetZResolution(LrsLayerInfo networkLayer) =>
      QueuedTask.Run(() => ServiceManager.Find<ServiceContracts.ILocationReferencingService>().GetZResolution(CurrentProjectId, networkLayer.LayerId));
  }
}
