/*
 * Exposes asynchronous wrappers around a lazily found IAnalyst3DDatasetService, each running one
 * service call for LAS datasets on the QueuedTask worker. Callers reach the service through the
 * static Analyst3DDatasetService property, which looks the service up once, caches it, and
 * registers a helper instance with it through Advise. Disposing that helper calls Unadvise and
 * clears the cache, so the next access looks the service up again. Most wrappers return a
 * completed default result without queuing when their input is null or missing, and each queued
 * call catches all exceptions, turning a failure into null, false or a quietly finished task.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Core.Events;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Analyst3D
{
  internal class Analyst3DDatasetHelper : IDisposable
  {
    #region Member variables
    /// <summary>
    /// The single helper registered with the service; it is replaced only when absent or already
    /// disposed, so repeated lookups after a shutdown do not advise a disposed object.
    /// </summary>
    static Analyst3DDatasetHelper _activeInstance = null;
    /// <summary>
    /// Cached service shared by every wrapper; null means the next property access will call
    /// ServiceManager.Find again.
    /// </summary>
    static IAnalyst3DDatasetService _analyst3DDatasetService = null;
    private bool _disposed = false;
    #endregion Member variables

    #region Statics
    /// <summary>
    /// Lazy accessor used by every wrapper, so the first wrapper to run triggers the lookup and the
    /// Advise registration.
    /// </summary>
    internal static IAnalyst3DDatasetService Analyst3DDatasetService
    {
      get
      {
        if (_analyst3DDatasetService == null)
        {
          _analyst3DDatasetService = ServiceManager.Find<IAnalyst3DDatasetService>();

          // create an Analyst3DDatasetHelper to register for service shut down
          IDesktopServiceRegisterSync service = _analyst3DDatasetService as IDesktopServiceRegisterSync;
          // After a dispose, the cache is null and the old helper is marked disposed, so a fresh
          // helper is created before re-advising.
          if (_activeInstance == null || _activeInstance._disposed)
            _activeInstance = new Analyst3DDatasetHelper();
          // Services that do not implement IDesktopServiceRegisterSync are still cached and
          // returned, just without any shutdown registration.
          if(service != null)
            service.Advise(_activeInstance);          
        }
        return _analyst3DDatasetService;
      }
    }
    #endregion Statics

    /// <summary>
    /// Finalizer path: runs the same cleanup but skips SuppressFinalize, since the object is
    /// already being finalized.
    /// </summary>
    ~Analyst3DDatasetHelper()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Cleanup is guarded by _disposed, so a second Dispose or a later finalizer does nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        // Set before Unadvise, so a re-entrant dispose triggered during Unadvise returns at once.
        _disposed = true;

        IDesktopServiceRegisterSync service = _analyst3DDatasetService as IDesktopServiceRegisterSync;
        if (service != null)
          service.Unadvise();
        // Clearing the static cache is what makes the property find and advise the service again
        // on next use.
        _analyst3DDatasetService = null;

        // Only an explicit Dispose suppresses finalization; the finalizer itself passes false.
        if (disposing)
          System.GC.SuppressFinalize(this);
      }
      return;
    }

    /// <summary>
    /// Has no null guard and swallows every exception, so the returned task always completes
    /// without fault and the caller cannot tell whether the save happened.
    /// </summary>
    internal static Task SaveLasDatasetAsync(ILasDatasetInterop lasInterop)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DDatasetService.SaveLasDataset(lasInterop);
        }
        catch { }
        return;
      });
    }

    /// <summary>
    /// A null interop or any service exception both yield false, so "not dirty" and "could not
    /// check" look the same to callers.
    /// </summary>
    internal static Task<bool> QueryDatasetDirtyAsync(ILasDatasetInterop lasInterop)
    {
      if (lasInterop == null)
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.QueryDatasetDirty(lasInterop);          
        }
        catch
        {
          return false;
        }        
      });      
    }

    /// <summary>
    /// A missing item info completes at once without queuing; the Progressor is handed to
    /// QueuedTask.Run for progress display while layers are updated.
    /// </summary>
    internal static Task UpdateLayersAsync(System.Nullable<ItemInfoValue> itemInfoValue, int projectID, string mapPath, Progressor progressor)
    {
      if (!itemInfoValue.HasValue)
        return Task.FromResult(0);
      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DDatasetService.UpdateLayers(itemInfoValue.Value, projectID, mapPath);
          return Task.FromResult(0);
        }
        catch
        { 
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// Returns null both for a null interop and when the service throws.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetLasDatasetDisplayPropertiesAsync(ILasDatasetInterop lasInterop)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.GetLasDatasetDisplayProperties(lasInterop);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// The service fills the byte count and a display string; a result is returned only when both
    /// are usable. For example, a size of 0 or an empty string yields null rather than a tuple.
    /// </summary>
    internal static Task<Tuple<double, string>> CalculateLasDatasetUncompressedSizeAsync(ILasDatasetInterop lasInterop, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          double uncompressSize = 0;
          // Passed by ref, so it must start initialized; it starts empty so an untouched value
          // fails the IsNullOrEmpty test below.
          string size = string.Empty;
          Analyst3DDatasetService.CalculateLasDatasetUncompressedSize(lasInterop, out uncompressSize, ref size);
          return ((uncompressSize > 0) && (!string.IsNullOrEmpty(size))) ? new Tuple<double, string>(uncompressSize, size) : null;
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// A null interop returns an already completed task, and a service exception is swallowed, so
    /// callers get no signal of failure.
    /// </summary>
    internal static Task UpdateLasDatasetUseRelativePathAsync(ILasDatasetInterop lasInterop, bool bRelativePath)
    {
      if (lasInterop == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DDatasetService.UpdateLasDatasetUseRelativePath(lasInterop, bRelativePath);
          return Task.FromResult(0);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Reads dataset statistics; unlike CalculateLasStatisticsAsync, it takes no force flag or
    /// Progressor.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetLasDatasetStatsAsync(ILasDatasetInterop lasInterop)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.GetLasDatasetStats(lasInterop);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// bForce is passed straight to the service; null comes back for a null interop or any
    /// exception.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> CalculateLasStatisticsAsync(ILasDatasetInterop lasInterop, bool bForce, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.CalculateLasStatistics(lasInterop, bForce);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// bShowFullPath is passed unchanged to the service, which builds the per-file statistics set.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetLasFilesStatsAsync(ILasDatasetInterop lasInterop, bool bShowFullPath, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.GetLasFilesStats(lasInterop, bShowFullPath);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// fileIndex goes to the service unchecked; an out-of-range index that makes the service throw
    /// ends as null.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetLasFileDetailsStatsAsync(ILasDatasetInterop lasInterop, long fileIndex, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.GetLasFileDetailsStats(lasInterop, fileIndex);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// The index array and force flag are forwarded as given; a null or empty array is left for the
    /// service to handle.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> CalculateLasFilesDetailsStatisticsAsync(ILasDatasetInterop lasInterop, long[] fileIndices, bool bForce, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.CalculateLasFilesDetailsStatistics(lasInterop, fileIndices, bForce);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// Returns the property set produced by the service after adding the files, or null on any
    /// failure.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> AddFilesToLasDatasetAsync(ILasDatasetInterop lasInterop, string[] fileNames, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.AddFilesToLasDataset(lasInterop, fileNames);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// Same pattern as AddFilesToLasDatasetAsync, but the names are folders handed to a separate
    /// service call.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> AddFoldersToLasDatasetAsync(ILasDatasetInterop lasInterop, string[] folderNames, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.AddFoldersToLasDataset(lasInterop, folderNames);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// The entries are forwarded unchanged to the service for removal.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> RemoveFilesFromLasDatasetAsync(ILasDatasetInterop lasInterop, string[] fileFolders, Progressor progressor)
    { 
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.RemoveFilesFromLasDataset(lasInterop, fileFolders);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// Only a null interop is checked before queuing; the Progressor reports progress while
    /// constraints are read.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> GetLasDatasetSurfaceConstraintsAsync(ILasDatasetInterop lasInterop, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.GetLasDatasetSurfaceConstraints(lasInterop);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// Constraint IDs are forwarded unchanged; null comes back for a null interop or any exception.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> RemoveSurfaceConstraintsFromLasDatasetAsync(ILasDatasetInterop lasInterop, string[] constraintIDs, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.RemoveSurfaceConstraintsFromLasDataset(lasInterop, constraintIDs);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// Bundles the three out values into one tuple, because a lambda run through QueuedTask.Run can
    /// hand back only one result.
    /// </summary>
    internal static Task<Tuple<string[], int, long>> QueryLasDatasetSurfaceConstraintFeatureClassInfoAsync(System.Nullable<ItemInfoValue> itemInfoValue)
    {
      if (!itemInfoValue.HasValue)
        return Task.FromResult(default(Tuple<string[], int, long>));

      return QueuedTask.Run(() =>
      {
        try
        {         
          string[] surfaceConstraintFeatureClassInfos;
          int surfaceConstraintFeatureClassInfosSize = 0;
          long workspaceFactoryHandle;
          // Nullable.Value is a property and cannot be passed by ref, so it is copied into a local
          // first.
          ItemInfoValue itemValue = itemInfoValue.Value;
          Analyst3DDatasetService.QueryLasDatasetSurfaceConstraintFeatureClassInfo(ref itemValue, out surfaceConstraintFeatureClassInfos, out surfaceConstraintFeatureClassInfosSize, out workspaceFactoryHandle);          
          // Tuple order is the info strings, then their count, then the workspace factory handle.
          return new Tuple<string[], int, long>(surfaceConstraintFeatureClassInfos, surfaceConstraintFeatureClassInfosSize, workspaceFactoryHandle);

        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Both the interop and the constraint item must be present; otherwise a null result is
    /// returned without queuing.
    /// </summary>
    internal static Task<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> AddSurfaceConstraintToLasDatasetAsync(ILasDatasetInterop lasInterop, System.Nullable<ItemInfoValue> constraintIIV, string fieldName, 
      esriTinSurfaceType surfaceType, Progressor progressor)
    {
      if ((lasInterop == null) || (!constraintIIV.HasValue))
        return Task.FromResult(default(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet));

      return QueuedTask.Run(() =>
      {
        try
        {          
          // Copied to a local so it can be passed by ref, as in
          // QueryLasDatasetSurfaceConstraintFeatureClassInfoAsync.
          ItemInfoValue constraintValue = constraintIIV.Value;
          return Analyst3DDatasetService.AddSurfaceConstraintToLasDataset(lasInterop, ref constraintValue, fieldName, surfaceType);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// The reference comes back as a string; null covers a null interop, a service exception, or a
    /// null service result.
    /// </summary>
    internal static Task<string> GetLasDatasetSpatialReferenceAsync(ILasDatasetInterop lasInterop, Progressor progressor)
    {
      if (lasInterop == null)
        return Task.FromResult((string)null);

      return QueuedTask.Run(() =>
      {
        try
        {
          return Analyst3DDatasetService.GetLasDatasetSpatialReference(lasInterop);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }

    /// <summary>
    /// spatialRefXml is not checked; a service exception on bad XML is swallowed like every other
    /// failure.
    /// </summary>
    internal static Task UpdateLasDatasetSpatialReferenceAsync(ILasDatasetInterop lasInterop, string spatialRefXml)
    {
      if (lasInterop == null)
        return Task.FromResult(0);

      return QueuedTask.Run(() =>
      {
        try
        {
          Analyst3DDatasetService.UpdateLasDatasetSpatialReference(lasInterop, spatialRefXml);
          return Task.FromResult(0);
        }
        catch
        {
          return null;
        }
      });
    }

    /// <summary>
    /// Checks the parent path rather than an interop; a null or empty path returns null without
    /// queuing.
    /// </summary>
    internal static Task<string> CreateEmptyLasDatasetAsync(string parentPath, Progressor progressor)
    {
      if (string.IsNullOrEmpty(parentPath))
        return Task.FromResult<string>(null);

      return QueuedTask.Run(() =>
      {
        try
        {
          // Returns whatever string the service reports for the new dataset; failures become null.
          return Analyst3DDatasetService.CreateEmptyLasDataset(parentPath);
        }
        catch
        {
          return null;
        }
      }, progressor);
    }
  }
}
