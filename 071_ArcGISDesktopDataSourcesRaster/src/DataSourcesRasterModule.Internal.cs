/*
 * Forwards the engine's download callbacks to the download panes as published events, and answers
 * the mapping part's multidimensional, field-value, image support data and validation queries.
 * Each query makes one engine call on a background task with no progressor, so callers await a
 * Task instead of blocking the caller's thread. The two geometry members are synchronous instead:
 * one hands the engine a temporary core object's handle and gets back a reference string, the
 * other turns such a reference into a Geometry. Both geometry members read the current project's
 * ID, so they need an open project.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Utils.DownloadRasters;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The engine's raster service callbacks and the queries of IInternalDataSourcesRasterModule that go
  /// straight to the raster service (the module's class declares both interfaces with its other pieces).
  /// </summary>
  public sealed partial class DataSourcesRasterModule
  {
    #region _IRasterServiceCallback

    // The engine reports the download list and the progress of each download; the download panes
    // hear them through their events.
    void _IRasterServiceCallback.OnDownloadListComputed(INativePropertySet pItemInfos, int hr, bool isClippingResult) =>
      DownloadListComputedEvent.Publish(new DownloadListComputedEventArgs(pItemInfos, hr, isClippingResult));

    /// <summary>
    /// Each status report becomes one DownloadProgressEvent carrying the same four values; nothing
    /// is filtered or combined here.
    /// </summary>
    void _IRasterServiceCallback.OnReportDownloadStatus(string taskLookupKey, string uri, int completionValue, int hr) =>
      DownloadProgressEvent.Publish(new DownloadProgressEventArgs(taskLookupKey, uri, completionValue, hr));

    #endregion

    #region IInternalDataSourcesRasterModule

    /// <summary>
    /// repositoryID, mapPath and layerPath together name the layer to the engine; the queries below
    /// pass the same three values.
    /// </summary>
    Task<INativePropertySet> IInternalDataSourcesRasterModule.QueryMultidimensionalInfoAsync(int repositoryID, string mapPath, string layerPath) =>
      BackgroundTask.Run(() => RasterService.QueryMultidimensionalInfo(repositoryID, mapPath, layerPath), BackgroundProgressor.None);

    /// <summary>
    /// Same field query as the next method, but with no geometry to limit which values come back.
    /// </summary>
    Task<string[]> IInternalDataSourcesRasterModule.QueryFieldValuesAsync(int repositoryID, string mapPath, string layerPath, string fieldName) =>
      BackgroundTask.Run(() => RasterPropertiesService.QueryFieldValues(repositoryID, mapPath, layerPath, fieldName), BackgroundProgressor.None);

    Task<string[]> IInternalDataSourcesRasterModule.QueryFieldValuesAtLocationAsync(string geometry, int repositoryID, string mapPath, string layerPath, string fieldName) =>
      BackgroundTask.Run(() => RasterService.QueryFieldValuesAtLocation(geometry, repositoryID, mapPath, layerPath, fieldName), BackgroundProgressor.None);

    Task<bool> IInternalDataSourcesRasterModule.HasMultidimensionalTransposeAsync(int repositoryID, string mapPath, string layerPath) =>
      BackgroundTask.Run(() => RasterService.HasMultidimensionalTranspose(repositoryID, mapPath, layerPath), BackgroundProgressor.None);

    /// <summary>
    /// The as-cast gives null, not an exception, when the engine returns something other than a
    /// string.
    /// </summary>
    Task<string> IInternalDataSourcesRasterModule.GetImageSupportDataAsync(string dataConnectionXml) =>
      BackgroundTask.Run(() => RasterPropertiesService.GetImageSupportData(dataConnectionXml, false) as string, BackgroundProgressor.None);

    Task<string> IInternalDataSourcesRasterModule.GetImageSupportDataByPathAsync(string dataConnectionXml, string path) =>
      BackgroundTask.Run(() => RasterPropertiesService.GetImageSupportDataByPath(dataConnectionXml, path), BackgroundProgressor.None);

    // The validations report a bad input by throwing from the engine; the task carries the exception.
    Task IInternalDataSourcesRasterModule.ValidateCCDCAsync(int repositoryID, string mapPath, string layerPath, string dimension) =>
      BackgroundTask.Run(() => RasterService.ValidateCCDC(repositoryID, mapPath, layerPath, dimension), BackgroundProgressor.None);

    /// <summary>
    /// Unlike the CCDC check, this one also passes the minimum observation count to the engine.
    /// </summary>
    Task IInternalDataSourcesRasterModule.ValidateLandTrendrAsync(int repositoryID, string mapPath, string layerPath, string dimension, int MinimumObservations) =>
      BackgroundTask.Run(() => RasterService.ValidateLandTrendr(repositoryID, mapPath, layerPath, dimension, MinimumObservations), BackgroundProgressor.None);

    Task<string> IInternalDataSourcesRasterModule.QueryLayerMultidimensionalInfoAsync(LayerURI layerURI) =>
      BackgroundTask.Run(() => RasterService.QueryLayerMultidimensionalInfo(layerURI), BackgroundProgressor.None);

    /// <summary>
    /// The result is a reference string; the method below takes such a string with the same map and
    /// layer paths and returns a geometry.
    /// </summary>
    string IInternalDataSourcesRasterModule.CreateBinaryReferenceForGeometry(string mapPath, string layerPath, ArcGIS.Core.Geometry.Geometry geometry)
    {
      // The geometry's core object lives only for the call; the engine copies what it keeps.
      using (var coreObj = Interop.CreateCoreObjectsBaseFromGeometry(geometry))
        return RasterService.CreateBinaryReferenceForGeometry(Project.Current.GetID(), mapPath, layerPath, coreObj.Handle);
    }

    /// <summary>
    /// Synchronous, so the engine call runs on whatever thread calls it.
    /// </summary>
    ArcGIS.Core.Geometry.Geometry IInternalDataSourcesRasterModule.QueryGeometryFromBinaryReference(string mapPath, string layerPath, string geometryURI)
    {
      var handle = RasterService.QueryGeometryFromBinaryReference(Project.Current.GetID(), mapPath, layerPath, geometryURI);
      // The wrapper takes over the reference the engine handed out; no geometry gives null.
      return handle == IntPtr.Zero ? null : Interop.CreateGeometryWrapperOnHandle(handle);
    }

    #endregion

  }
}
