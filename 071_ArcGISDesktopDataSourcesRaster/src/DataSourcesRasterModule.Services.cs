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
  /// The module's start, the engine services it talks to and the queries of
  /// IInternalDataSourcesRasterModule that go straight to the raster service.
  /// </summary>
  public sealed partial class DataSourcesRasterModule
  {
    // Portal item types handed to the remote task processor when it checks or creates a service.
    private const string c_serviceTypeImage = "Image Service";
    private const string c_serviceTypeImageTilesOnly = "Tiled Imagery";
    private const string c_serviceTypeImageCollection = "Image Collection";

    private static DataSourcesRasterModule _this;
    private static IRasterService _rasterService;
    private static IRasterTypeService _rasterTypeService;
    private static IRasterPropertiesService _rasterPropertiesService;
    private static IImageClassificationService _imageClassificationService;
    private static IRasterFunctionEditorService _rasterFunctionEditorService;
    private static IRemoteTaskProcessorService _remoteTaskProcessorService;

    // Answers for the active portal; OnActivePortalChanged clears them.
    private static bool? _canDoRemoteRasterAnalysis;
    private static bool? _canDoRemoteOrthoMapping;
    private static INativePropertySet _portalSharingPrivileges;

    /// <summary>The module as the framework loaded it (id esri_datasourcesraster).</summary>
    internal static DataSourcesRasterModule Current =>
      _this ?? (_this = (DataSourcesRasterModule)FrameworkApplication.FindModule("esri_datasourcesraster"));

    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    internal static IInternalCoreModule CoreModuleInternal => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

    protected override bool Initialize()
    {
      _this = this;
      ActivePortalChangeEvent.Subscribe(OnActivePortalChanged);
      return true;
    }

    protected override void Uninitialize()
    {
      ActivePortalChangeEvent.Unsubscribe(OnActivePortalChanged);
      _this = null;
    }

    #region Engine services

    // Each service is looked up on first use, and the module registers once for its callbacks.
    private static T FindService<T>(ref T service) where T : class
    {
      if (service == null)
      {
        service = ServiceManager.Find<T>();
        (service as IDesktopServiceRegisterSync)?.Advise(Current);
      }
      return service;
    }

    internal static IRasterService RasterService => FindService(ref _rasterService);

    internal static IRasterPropertiesService RasterPropertiesService => FindService(ref _rasterPropertiesService);

    internal static IImageClassificationService ImageClassificationService => FindService(ref _imageClassificationService);

    internal static IRasterFunctionEditorService RasterFunctionEditorService => FindService(ref _rasterFunctionEditorService);

    #endregion

    #region _IRasterServiceCallback

    // The engine reports the download list and the progress of each download; the download panes
    // hear them through their events.
    void _IRasterServiceCallback.OnDownloadListComputed(INativePropertySet pItemInfos, int hr, bool isClippingResult) =>
      DownloadListComputedEvent.Publish(new DownloadListComputedEventArgs(pItemInfos, hr, isClippingResult));

    void _IRasterServiceCallback.OnReportDownloadStatus(string taskLookupKey, string uri, int completionValue, int hr) =>
      DownloadProgressEvent.Publish(new DownloadProgressEventArgs(taskLookupKey, uri, completionValue, hr));

    #endregion

    #region IInternalDataSourcesRasterModule

    Task<INativePropertySet> IInternalDataSourcesRasterModule.QueryMultidimensionalInfoAsync(int repositoryID, string mapPath, string layerPath) =>
      BackgroundTask.Run(() => RasterService.QueryMultidimensionalInfo(repositoryID, mapPath, layerPath), BackgroundProgressor.None);

    Task<string[]> IInternalDataSourcesRasterModule.QueryFieldValuesAsync(int repositoryID, string mapPath, string layerPath, string fieldName) =>
      BackgroundTask.Run(() => RasterPropertiesService.QueryFieldValues(repositoryID, mapPath, layerPath, fieldName), BackgroundProgressor.None);

    Task<string[]> IInternalDataSourcesRasterModule.QueryFieldValuesAtLocationAsync(string geometry, int repositoryID, string mapPath, string layerPath, string fieldName) =>
      BackgroundTask.Run(() => RasterService.QueryFieldValuesAtLocation(geometry, repositoryID, mapPath, layerPath, fieldName), BackgroundProgressor.None);

    Task<bool> IInternalDataSourcesRasterModule.HasMultidimensionalTransposeAsync(int repositoryID, string mapPath, string layerPath) =>
      BackgroundTask.Run(() => RasterService.HasMultidimensionalTranspose(repositoryID, mapPath, layerPath), BackgroundProgressor.None);

    Task<string> IInternalDataSourcesRasterModule.GetImageSupportDataAsync(string dataConnectionXml) =>
      BackgroundTask.Run(() => RasterPropertiesService.GetImageSupportData(dataConnectionXml, false) as string, BackgroundProgressor.None);

    Task<string> IInternalDataSourcesRasterModule.GetImageSupportDataByPathAsync(string dataConnectionXml, string path) =>
      BackgroundTask.Run(() => RasterPropertiesService.GetImageSupportDataByPath(dataConnectionXml, path), BackgroundProgressor.None);

    internal static Task<string> GetImageSupportDataNodeDetails(string nodePath, string dataConnectionXml) =>
      BackgroundTask.Run(() => RasterPropertiesService.GetImageSupportDataNodeDetails(nodePath, dataConnectionXml), BackgroundProgressor.None);

    // The validations report a bad input by throwing from the engine; the task carries the exception.
    Task IInternalDataSourcesRasterModule.ValidateCCDCAsync(int repositoryID, string mapPath, string layerPath, string dimension) =>
      BackgroundTask.Run(() => RasterService.ValidateCCDC(repositoryID, mapPath, layerPath, dimension), BackgroundProgressor.None);

    Task IInternalDataSourcesRasterModule.ValidateLandTrendrAsync(int repositoryID, string mapPath, string layerPath, string dimension, int MinimumObservations) =>
      BackgroundTask.Run(() => RasterService.ValidateLandTrendr(repositoryID, mapPath, layerPath, dimension, MinimumObservations), BackgroundProgressor.None);

    Task<string> IInternalDataSourcesRasterModule.QueryLayerMultidimensionalInfoAsync(LayerURI layerURI) =>
      BackgroundTask.Run(() => RasterService.QueryLayerMultidimensionalInfo(layerURI), BackgroundProgressor.None);

    string IInternalDataSourcesRasterModule.CreateBinaryReferenceForGeometry(string mapPath, string layerPath, ArcGIS.Core.Geometry.Geometry geometry)
    {
      // The geometry's core object lives only for the call; the engine copies what it keeps.
      using (var coreObj = Interop.CreateCoreObjectsBaseFromGeometry(geometry))
        return RasterService.CreateBinaryReferenceForGeometry(Project.Current.GetID(), mapPath, layerPath, coreObj.Handle);
    }

    ArcGIS.Core.Geometry.Geometry IInternalDataSourcesRasterModule.QueryGeometryFromBinaryReference(string mapPath, string layerPath, string geometryURI)
    {
      var handle = RasterService.QueryGeometryFromBinaryReference(Project.Current.GetID(), mapPath, layerPath, geometryURI);
      // The wrapper takes over the reference the engine handed out; no geometry gives null.
      return handle == IntPtr.Zero ? null : Interop.CreateGeometryWrapperOnHandle(handle);
    }

    #endregion
  }
}
