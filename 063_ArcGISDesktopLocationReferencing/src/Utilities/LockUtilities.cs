using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  /// <summary>
  /// The conflict prevention locks the route edits take: where the network's LRS has conflict
  /// prevention on, a route (or, on a line network, its line) is locked before it is edited, and the
  /// locks go back once an edit on the default version is saved.
  /// </summary>
  internal static class LockUtilities
  {
    /// <summary>
    /// Locks the route (its line on a line network). True when it is locked, or when its LRS has no
    /// conflict prevention and nothing needs locking.
    /// </summary>
    public static async Task<bool> TryRouteLock(Route route)
    {
      var lrs = route?.NetworkLayerInfo?.Lrs;
      if (lrs == null || !lrs.ConflictPreventionEnabled)
        return true;

      string routeOrLineId = route.Network != null && route.Network.SupportsLines() ? route.LineId : route.RouteId;
      try
      {
        var status = await ServiceMethods.AcquireLockAsync(route.NetworkLayerId, routeOrLineId);
        if (status == esriLockAcquireStatus.esriSuccess)
          return true;

        Logger.Warn(LockRes.AcquireLockGenericError + " " + status);
      }
      catch (Exception e)
      {
        Logger.Error(e);
      }

      return false;
    }

    /// <summary>
    /// Gives back the locks of the routes or lines when the network's LRS has conflict prevention on
    /// and its layer is on the default version (edits there are saved at once, so the locks are no
    /// longer needed). The lists run in parallel, one entry a route or line.
    /// </summary>
    public static async Task TryRouteLockReleaseOnDefault(LrsLayerInfo networkLayerInfo, List<int> networkLayerIds, List<string> routeOrLineIds, List<int> serviceLayerIds, List<int> isLines)
    {
      var lrs = networkLayerInfo?.Lrs;
      if (lrs == null || !lrs.ConflictPreventionEnabled || networkLayerIds == null || networkLayerIds.Count == 0)
        return;

      try
      {
        if (!await IsOnDefaultVersion(networkLayerInfo.LayerId))
          return;

        var status = await ServiceMethods.ReleaseLocksAsync(networkLayerIds.First(), routeOrLineIds.ToArray(), serviceLayerIds.ToArray(), isLines.ToArray());
        if (status != esriLockReleaseStatus.esriSuccess)
          Logger.Warn(LockRes.CannotReleaseAllLocks + " " + status);
      }
      catch (Exception e)
      {
        Logger.Error(e);
      }
    }

    /// <summary>
    /// The Release Locks button: gives back the releasable locks that the engine reports on each
    /// network of the active map whose LRS, reached through a service, has conflict prevention on.
    /// </summary>
    public static async Task ReleaseLocks(LocationReferencingExtension extension)
    {
      var networks = extension?.ActiveMapLrsLayerInfos.Safe().Where(info => info.LrsEntityType == LrsEntityType.network &&
                                                                            info.LrsConnectionType == LrsConnectionType.service &&
                                                                            info.Lrs != null && info.Lrs.ConflictPreventionEnabled).ToList();
      foreach (var network in networks.Safe())
      {
        try
        {
          var locks = (await ServiceMethods.QueryLocksAsync(network.LayerId)).Where(l => l.LockReleasableStatus == ReleasableStatus.Yes).ToList();
          if (locks.Count == 0)
            continue;

          var status = await ServiceMethods.ReleaseLocksAsync(network.LayerId, locks.Select(l => l.RouteId).ToArray(),
            locks.Select(l => l.ServiceLayerId).ToArray(), locks.Select(l => l.IsLineId ? 1 : 0).ToArray());
          if (status != esriLockReleaseStatus.esriSuccess)
            Logger.Warn(LockRes.CannotReleaseAllLocks + " " + status);
        }
        catch (Exception e)
        {
          Logger.Error(e);
        }
      }
    }

    /// <summary>Whether the layer's data is in a geodatabase without versions or on its default version.</summary>
    private static Task<bool> IsOnDefaultVersion(int layerId)
    {
      return QueuedTask.Run(() =>
      {
        if (ExtendsLayer.GetLayer(MapUtilities.ActiveMap, layerId) is not FeatureLayer layer)
          return false;

        using (var featureClass = layer.GetFeatureClass())
        using (var datastore = featureClass?.GetDatastore())
        {
          var geodatabase = datastore as Geodatabase;
          if (geodatabase == null || !geodatabase.IsVersioningSupported())
            return true;

          using (var versionManager = geodatabase.GetVersionManager())
          using (var version = versionManager.GetCurrentVersion())
          using (var parent = version.GetParent())
            return parent == null;
        }
      });
    }
  }
}
