using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>The map's ground: its first elevation surface layer (a map's ground surface comes first); null without one.</summary>
    public ElevationSurfaceLayer GetGroundElevationSurfaceLayer() =>
      ElevationSurfaceLayerContainer.Layers.OfType<ElevationSurfaceLayer>().FirstOrDefault();

    /// <summary>
    /// The geometry with the Zs of the elevation surface layer (the map's ground for none) at its vertices, as the engine
    /// works them out; the missing Z handler says which Zs are worked out and what a vertex off the surface gets. Runs on
    /// the worker thread.
    /// </summary>
    public SurfaceZsResult GetZsFromSurface(Geometry geometry, ElevationSurfaceLayer surface = null, SurfaceZsMissingHandler missingZHandler = null)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var zs = new SurfaceZsInterop(geometry?.SpatialReference ?? SpatialReference, missingZHandler ?? SurfaceZsMissingHandler.Default);
      if (geometry == null)
        return zs.Result;
      var service = MappingModule.Current.MapAuthoringService;
      if (surface == null)
        service.QueryElevationSurfaceGeometry(ProjectID, URI, null, geometry.Handle, zs);
      else
        service.QueryElevationLayerGeometry(ProjectID, surface.URI, geometry.Handle, zs);
      return zs.Result;
    }

    /// <summary>
    /// GetZsFromSurface on the worker thread, finished when the engine commits its answer; cancelling the token cancels
    /// the engine's query.
    /// </summary>
    public Task<SurfaceZsResult> GetZsFromSurfaceAsync(Geometry geometry, ElevationSurfaceLayer surface = null, SurfaceZsMissingHandler missingZHandler = null,
      CancellationToken cancelTokenSource = default)
    {
      if (geometry == null)
        return Task.FromResult(new SurfaceZsInterop(SpatialReference).Result);
      return QueuedTask.Run(() =>
      {
        var zs = new SurfaceZsInterop(geometry.SpatialReference ?? SpatialReference, missingZHandler ?? SurfaceZsMissingHandler.Default);
        var service = MappingModule.Current.MapAuthoringService;
        long request = surface == null
          ? service.QueryElevationSurfaceGeometryAsync(ProjectID, URI, null, geometry.Handle, zs)
          : service.QueryElevationLayerGeometryAsync(ProjectID, surface.URI, geometry.Handle, zs);
        cancelTokenSource.Register(() => service.CancelElevationSurfaceQuery(request));
        return zs.Completed;
      });
    }
  }
}
