/*
 * Answers a viewer's drawing metrics request from the map authoring service, stopping first if a
 * cancelable progressor has already been canceled.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    IDrawingMetricsInterop IInternalMappingModule.QueryDrawingMetrics(int viewerID, Progressor progressor)
    {
      (progressor as CancelableProgressor)?.CancellationToken.ThrowIfCancellationRequested();
      // Returns null, without an exception, when no map authoring service is set.
      return MapAuthoringService?.QueryDrawingMetrics(viewerID);
    }
  }
}
