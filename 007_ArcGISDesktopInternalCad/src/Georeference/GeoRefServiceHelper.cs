/*
 * Wraps a georeferencing service, read from the current CAD module, in async methods that each run
 * the service call on QueuedTask and turn any exception raised inside it into a traced fallback
 * value. Validation and address lookup fall back to empty arrays, the UTM zone lookup to -1, the
 * move check to false and the spatial-reference lookup to null. GetOverlappingUTMSRSAsync builds
 * on GetOverlappingUTMWKIDAsync. MoveToAsync first fills in a missing Z from the active map's
 * ground surface and then moves the item.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Cad.Georeference
{
    static class GeoRefServiceHelper
    {
        /// <summary>
        /// Read from CadModule.Current on every access rather than cached, so each call uses
        /// whatever service the module holds at that moment.
        /// </summary>
        private static IGeoRefService GeoRefService
        {
            get { return CadModule.Current.GeoRefService; }
        }

        public static async Task<esriGeoreferenceValidationWarning[]> ValidateLocationAsync(ItemInfoValue itemInfoValue)
        {
            return await QueuedTask.Run<esriGeoreferenceValidationWarning[]>(() =>
            {
                try
                {
                    // The service receives the lambda's captured copy by ref, so any reassignment
                    // it makes never reaches the caller's argument.
                    GeoRefService.ValidateLocationFromItemInfoValue(ref itemInfoValue, out esriGeoreferenceValidationWarning[] warnings);
                    return warnings;
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    // An empty array here cannot be told apart from a location that validated with
                    // no warnings.
                    return new esriGeoreferenceValidationWarning[0];
                }
            }, System.Threading.Tasks.TaskCreationOptions.None);
        }

        public static async Task<esriGeoreferenceValidationWarning[]> ValidateLocationAsync(Item item)
        {
            // A null item returns no warnings without queuing any work.
            if (item == null)
                return new esriGeoreferenceValidationWarning[0];
            return await ValidateLocationAsync(item.ItemInfoValue());
        }

        public static async Task<int> GetOverlappingUTMWKIDAsync(MapPoint point)
        {
            return await QueuedTask.Run<int>(() =>
                                                              {
                                                                  try
                                                                  {
                                                                      // The point is handed over in its XML form, and -1
                                                                      // in the catch below is the failure marker callers
                                                                      // must check for.
                                                                      GeoRefService.GetOverlappingUTMSRS(point.ToXml(), out int WKID);
                                                                      return WKID;
                                                                  }
                                                                  catch (System.Exception ex)
                                                                  {
                                                                      Trace.WriteLine(ex.Message);
                                                                      return -1;
                                                                  }
                                                              }, System.Threading.Tasks.TaskCreationOptions.None);
        }

        public static async Task<SpatialReference> GetOverlappingUTMSRSAsync(MapPoint point)
        {
            // The WKID comes from its own queued task, and a -1 from a failed lookup is still
            // passed to the builder; anything the builder throws becomes null.
            int WKID = await GetOverlappingUTMWKIDAsync(point);
            return await QueuedTask.Run<SpatialReference>(() =>
                  {
                      try
                      {
                          // The builder is disposed as soon as the spatial reference has been
                          // produced.
                          using (SpatialReferenceBuilder srb = new SpatialReferenceBuilder(WKID))
                              return srb.ToSpatialReference();
                      }
                      catch (System.Exception ex)
                      {
                          Trace.WriteLine(ex.Message);
                          return null;
                      }
                  }, System.Threading.Tasks.TaskCreationOptions.None);
        }

        public static async Task<FoundLocation[]> LookupAddressAsync(ItemInfoValue item, string address, bool searchOnlyWithinExtent = false)
        {
            return await QueuedTask.Run<FoundLocation[]>(() =>
            {
                try
                {
                    GeoRefService.LookupAddress(ref item, address, searchOnlyWithinExtent, out FoundLocation[] founds);
                    return founds;
                }
                catch (System.Exception ex)
                {
                    // Unlike the methods above, failures here are logged through CadLog.Trace with
                    // the whole exception.
                    CadLog.Trace(ex);
                    return new FoundLocation[0];
                }
            }, System.Threading.Tasks.TaskCreationOptions.None);
        }

        public static async Task<bool> CanMoveToAsync(ItemInfoValue iiv, MapPoint mapPoint)
        {
            return await QueuedTask.Run<bool>(() =>
            {
                try
                {
                   // False covers both a move the service refuses and a check that threw.
                   return GeoRefService.CanMoveTo(ref iiv, mapPoint.ToXml());
                }
                catch (System.Exception ex)
                {
                    CadLog.Trace(ex);
                    return false;
                }
            }, System.Threading.Tasks.TaskCreationOptions.None);
        }

        public static async Task MoveToAsync(ItemInfoValue iiv, MapPoint mapPoint)
        {
            // The lambda is async so the surface query can be awaited, and its exceptions are
            // caught by the same try.
            await QueuedTask.Run(async () =>
            {
                try
                {
                    var newMapPoint = mapPoint;
                    // A Z that is NaN or exactly 0 counts as missing, so a point really at
                    // elevation 0 also takes the surface value.
                    if (double.IsNaN(newMapPoint.Z) || newMapPoint.Z == 0)
                    {
                        // With no active map view the point keeps its own Z.
                        var mapView = Statics.InternalMappingModule.ActiveMapView;
                        if(mapView != null)
                        {
                            var results = await mapView.Map.GetZsFromSurfaceAsync(newMapPoint, mapView.Map.GetGroundElevationSurfaceLayer());
                            // If the query fails or does not return a MapPoint, the original point
                            // is used unchanged.
                            if (results.Status == SurfaceZsResultStatus.Ok)
                            {
                                if (results.Geometry is MapPoint)
                                {
                                    var point = results.Geometry as MapPoint;
                                    var sr1 = point.SpatialReference;
                                    // Each factor comes from the Z unit, or the linear unit when
                                    // there is no Z unit, and defaults to 1. For example, a
                                    // surface Z of 100 in metres (factor 1) moved into a
                                    // foot-based point (factor 0.3048) gives 100 × 1 / 0.3048 ≈
                                    // 328.08.
                                    var f1 = (sr1.ZUnit ?? sr1.Unit)?.ConversionFactor ?? 1d;
                                    var sr2 = newMapPoint.SpatialReference;
                                    var f2 = (sr2.ZUnit ?? sr2.Unit)?.ConversionFactor ?? 1d;
                                    var newZ = (point.Z * f1) / f2;
                                    // Only Z changes. X, Y and the original spatial reference are
                                    // kept.
                                    newMapPoint = MapPointBuilder.CreateMapPoint(newMapPoint.X, newMapPoint.Y, newZ, sr2);
                                }
                            }
                        }                        
                    }
                    // Runs whether or not a surface Z was found.
                    GeoRefService.MoveTo(ref iiv, newMapPoint.ToXml());
                }
                catch (System.Exception ex)
                {
                    CadLog.Trace(ex);
                }
            }, System.Threading.Tasks.TaskCreationOptions.None);
        }

        public static async Task<bool> Update3dLayerProperties(ItemInfoValue iiv)
        {
            return await QueuedTask.Run<bool>(() =>
            {
                try
                {
                    // The current project's ID serves as the data connection for every map.
                    var ProjectDataConnection = Project.Current.GetID();
                    
                    // Keeps 2D maps and scenes. ToList takes a snapshot of the project items
                    // before any update runs.
                    foreach (var mapItem in Project.Current.GetItems<MapProjectItem>().Where(m => (m.GetMap()?.MapType ?? MapType.Map) is MapType.Map or MapType.Scene).ToList())
                    {
                        var map = mapItem.GetMap();
                        GeoRefService.Update3dLayerProperties(ProjectDataConnection, map.URI, ref iiv);
                    }
                    // True only after every selected map has been updated. An exception part way
                    // through stops the loop, leaves the earlier updates in place and returns
                    // false.
                    return true;
                }
                catch (System.Exception ex)
                {
                    CadLog.Trace(ex);
                    return false;
                }
            }, System.Threading.Tasks.TaskCreationOptions.None);
        }
    }
}
