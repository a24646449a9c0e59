using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// The reclassification control's calls into the engine's spatial analyst service: each runs on the
  /// main CIM thread; an engine failure comes back as a <see cref="SpatialAnalystServiceException"/>,
  /// a cancel from the progress dialog as an <see cref="OperationCanceledException"/>.
  /// </summary>
  internal class service_wrapper
  {
    private static ISpatialAnalystService Service =>
      ServiceManager.Find<ISpatialAnalystService>() ?? throw new SpatialAnalystServiceException("The spatial analyst service is not available.");

    private static async Task<T> Call<T>(Func<ISpatialAnalystService, T> call, CancelableProgressorSource cbs = null)
    {
      try
      {
        T result = cbs == null ? await QueuedTask.Run(() => call(Service)) : await QueuedTask.Run(() => call(Service), cbs.Progressor);
        cbs?.CancellationTokenSource.Token.ThrowIfCancellationRequested();
        return result;
      }
      catch (COMException e)
      {
        throw new SpatialAnalystServiceException(e.Message, e);
      }
    }

    public Task<string> GetUVRemap(string cimPath, string catalogPath, string fieldName, string[] envNames, string[] envValues,
      ProgressDialog pd, CancelableProgressorSource cbs)
    {
      return Call(s => s.GetUVRemap(cimPath, catalogPath, fieldName, envNames, envValues), cbs);
    }

    public Task<ClassifyLayerInfo> CreateTempClassifiedRasterLayerAsync(int projectId, string mapUri, string layerPath, string catalogPath,
      string fieldName, string remap, string[] envNames, string[] envValues, bool highResolution, ProgressDialog pd, CancelableProgressorSource cbs)
    {
      return Call(s =>
      {
        s.CreateTempClassifiedRasterLayer(projectId, mapUri, layerPath, catalogPath, fieldName, remap, envNames, envValues, highResolution,
          out string mapPath, out string classLayerPath);
        // A cancel that comes while the layer is made throws in Call; the layer is removed first.
        if (cbs?.CancellationTokenSource.IsCancellationRequested == true)
          s.DeleteTempClassifiedRasterLayer(projectId, mapPath, classLayerPath);
        return new ClassifyLayerInfo { sMapPath = mapPath, sLayerPath = classLayerPath };
      }, cbs);
    }

    public Task<string> ClassifyColorizerToRemapTableAsync(int projectId, string mapPath, string layerPath)
    {
      return Call(s => s.ClassifyColorizerToRemapTable(projectId, mapPath, layerPath));
    }

    public Task DeleteTempClassifiedRasterLayer(int projectId, string mapPath, string layerPath)
    {
      return Call(s => { s.DeleteTempClassifiedRasterLayer(projectId, mapPath, layerPath); return true; });
    }

    public Task<string> LoadRemap(string fileName, string typeId)
    {
      return Call(s => s.LoadRemap(fileName, typeId));
    }

    public Task SaveRemap(string fileName, string typeId, string remap)
    {
      return Call(s => { s.SaveRemap(fileName, typeId, remap); return true; });
    }
  }

  /// <summary>An error the spatial analyst service reported; its message is shown to the user.</summary>
  internal class SpatialAnalystServiceException : Exception
  {
    public SpatialAnalystServiceException(string message, Exception inner = null) : base(message, inner) { }
  }
}
